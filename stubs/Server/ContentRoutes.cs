// Stand-in for the app's server: the catalogue (IPs and SKUs, toys, albums and videos, games,
// hot records, related content, SKU bundle versions), the app's start-up settings, reports and
// the watch and play history.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class AppServer
    {
        void AddContentRoutes()
        {
            Add("/app/bootstrap", Bootstrap, false);
            Add("/app/report", AppReport, false);
            Add("/misc/stat", MiscStat, false);
            Add("/SkuVersion/getSkuList", GetSkuList, false);
            Add("/product/getProductIpList", GetProductIpList, false);
            Add("/product/getIpList", GetIpList, false);
            Add("/product/getBrandZoneIdByProduct", GetBrandZoneIdByProduct, false);
            Add("/toy/getToyListByIp", GetToyListByIp, false);
            Add("/toy/getRecommend", GetToys, false);
            Add("/toy/getHot", GetToys, false);
            Add("/toy/guessBuy", GuessBuy, false);
            Add("/toy/getRecToy", GetRecToy, false);
            Add("/video/getAlbumPlaylist", GetAlbumPlaylist, false);
            Add("/video/getPlayVideoPlaylist", GetPlayVideoPlaylist, false);
            Add("/video/getVideoByPlaylistId", GetVideoByPlaylistId, false);
            Add("/video/getVideosByAlbum", GetVideosByAlbum, false);
            Add("/video/getAlbumById", GetAlbumById, false);
            Add("/video/getPlayVideo", GetPlayVideo, false);
            Add("/video/getRecommendAlbum", GetAlbums, false);
            Add("/video/getHotAlbum", GetAlbums, false);
            Add("/game/getGameTopics", GetGameTopics, false);
            Add("/game/getRecommend", GetGames, false);
            Add("/game/getHot", GetGames, false);
            Add("/hotRecord/getHotRecordAlbumVideo", GetAlbums, false);
            Add("/hotRecord/getHotRecordPlayVideo", GetHotRecordPlayVideo, false);
            Add("/hotRecord/getHotRecordGame", GetGames, false);
            Add("/tag/listRelContent", ListRelContent, false);
            Add("/user/watchVideo", WatchVideo, true);
            Add("/user/playGame", PlayGame, true);
            Add("/user/getVideoHistory", GetVideoHistory, true);
            Add("/user/getPlayVideoHistory", GetPlayVideoHistory, true);
            Add("/user/getPlayGameHistory", GetPlayGameHistory, true);
        }

        ProductInfo Product(int productId)
        {
            return Catalog.Products.FirstOrDefault(p => p.Id == productId);
        }

        AlbumInfo Album(int albumId)
        {
            return Catalog.Albums.FirstOrDefault(a => a.Id == albumId);
        }

        IEnumerable<SkuInfo> AllSkus()
        {
            return Catalog.Products.SelectMany(p => p.Skus);
        }

        SkuInfo Sku(int goodsId)
        {
            return AllSkus().FirstOrDefault(s => s.Id == goodsId);
        }

        ProductInfo ProductOfSku(int goodsId)
        {
            return Catalog.Products.FirstOrDefault(p => p.Skus.Any(s => s.Id == goodsId));
        }

        static string SkuName(SkuInfo sku)
        {
            return "sku_" + sku.Id;
        }

        // The link the app parses with ToolsUtils.ParseUrl (keys lower-cased, values not decoded).
        string AlbumLink(Call call, AlbumInfo album, int videoId)
        {
            string link = call.Base + "/web/album?albumId=" + album.Id + "&albumName=" + album.Name + "&sets=" + album.Videos.Count
                + "&mainImg=" + call.Img("album_" + album.Id) + "&playIndex=0";
            if (videoId > 0)
            {
                link += "&videoId=" + videoId;
            }
            return link;
        }

        string PlayUrl(Call call, VideoInfo video)
        {
            return call.Base + "/web/video/play?videoId=" + video.Id;
        }

        string GameUrl(Call call, GameItem game)
        {
            return call.Base + "/web/game/" + game.Id + "?gameId=" + game.Id;
        }

        // ENTVideoAlbumDtoBean (also fits ENTMovieBean and ENTToyMovieAlbumBean)
        JsonObject AlbumJson(Call call, AlbumInfo album)
        {
            JsonObject json = MovieJson(call, album);
            json["isIP"] = false;
            json["isRecent"] = false;
            json["isHistroy"] = false;
            json["isRecommand"] = false;
            json["defAlbumPic"] = call.Img("album_" + album.Id + "_def");
            return json;
        }

        // ENTToyMovieDtoBean
        JsonObject VideoDtoJson(Call call, AlbumInfo album, VideoInfo video)
        {
            return new JsonObject
            {
                ["albumId"] = album.Id,
                ["name"] = video.Name,
                ["pics"] = call.Pics("video_" + video.Id),
                ["setNo"] = album.Videos.IndexOf(video) + 1,
                ["sets"] = album.Videos.Count,
                ["videoId"] = video.Id,
                ["playUrl"] = PlayUrl(call, video),
                ["isIP"] = false,
                ["isRecent"] = false,
                ["isHistroy"] = false,
                ["isRecommand"] = false,
                ["defVideoPic"] = call.Img("video_" + video.Id + "_def"),
                ["isThirdFloor"] = false,
            };
        }

        // ENTGameDtoBean
        JsonObject GameDtoJson(Call call, GameItem game)
        {
            JsonObject json = GameJson(call, game, false);
            json.Remove("isRecommend");
            json["defGamePic"] = call.Img("game_" + game.Id + "_def");
            json["isIP"] = false;
            json["isRecent"] = false;
            json["isHistroy"] = false;
            json["isRecommand"] = false;
            return json;
        }

        // ENTGameBean
        JsonObject GameJson(Call call, GameItem game, bool recommend)
        {
            return new JsonObject
            {
                ["id"] = game.Id,
                ["name"] = game.Name,
                ["packageName"] = game.PackageName,
                ["url"] = GameUrl(call, game),
                ["pics"] = call.Pics("game_" + game.Id),
                ["desc"] = game.Desc,
                ["isH5"] = game.IsH5,
                ["readyDownloadPic"] = call.Img("game_" + game.Id + "_download"),
                ["isRecommend"] = recommend,
            };
        }

        // ENTToyBean
        JsonObject ToyJson(Call call, ToyInfo toy)
        {
            return new JsonObject
            {
                ["id"] = toy.Id,
                ["name"] = toy.Name,
                ["url"] = call.Base + "/web/toy/getToyDetailById?toyId=" + toy.Id,
                ["purchaseUrl"] = call.Base + "/web/toy/buy?toyId=" + toy.Id,
                ["pics"] = call.Pics("toy_" + toy.Id),
                ["desc"] = toy.Desc,
                ["productId"] = toy.ProductId,
            };
        }

        JsonNode Bootstrap(Call call)
        {
            BootstrapInfo info = Catalog.Bootstrap;
            // An app below the newest version is offered it, and made to take it when the newest one is marked forced.
            bool needUpgrade = call.Int("versionCode") < info.VersionCode;
            return new JsonObject
            {
                ["awardPoolId"] = info.AwardPoolId,
                ["upgrade"] = new JsonObject
                {
                    ["needUpgrade"] = needUpgrade,
                    ["downloadUrl"] = call.Base + "/web/download",
                    ["forceUpdate"] = needUpgrade && info.ForceUpdate,
                    ["versionName"] = info.VersionName,
                    ["versionCode"] = info.VersionCode,
                    ["updateRemark"] = info.UpdateRemark,
                },
                ["hooks"] = new JsonArray(
                    new JsonObject { ["type"] = 1, ["acceptCond"] = new JsonObject { ["minSeconds"] = info.MovieHookSeconds } },
                    new JsonObject { ["type"] = 2, ["acceptCond"] = new JsonObject { ["minSeconds"] = info.GameHookSeconds } }),
                ["abTest"] = new JsonObject { ["sound"] = info.Sound },
                ["acknowledgement"] = ToJsonArray(info.Acknowledgement.Select(a => (JsonNode)a)),
                ["switchConf"] = new JsonObject { ["store"] = info.Store, ["game"] = info.Game },
                ["scanPeriod"] = info.ScanPeriod,
                ["exchangeSoulPower"] = info.ExchangeSoulPower,
                ["practiceSoulPower"] = info.PracticeSoulPower,
            };
        }

        Report NewReport(Call call)
        {
            return new Report
            {
                Path = call.Path,
                UserId = call.User != null ? call.User.UserId : call.Int("userId"),
                Type = call.Int("type"),
                Data = call.Data.ToJsonString(WriteOptions),
                Time = NowMs(),
            };
        }

        JsonNode AppReport(Call call)
        {
            Report report = NewReport(call);
            report.Data = call.Str("reportData");
            Reports.Add(report);
            return new JsonObject { ["succ"] = true };
        }

        JsonNode MiscStat(Call call)
        {
            Stats.Add(NewReport(call));
            return new JsonObject();
        }

        // Answers the versions the device does not hold yet (by goodsId and versionNo).
        JsonNode GetSkuList(Call call)
        {
            Dictionary<int, int> held = new Dictionary<int, int>();
            foreach (JsonNode node in call.List("list"))
            {
                if (node is JsonObject entry)
                {
                    Call entryCall = new Call { Data = entry };
                    held[entryCall.Int("goodsId")] = entryCall.Int("versionNo");
                }
            }
            string platform = call.Str("platform") != "" ? call.Str("platform") : "android";
            JsonArray list = new JsonArray();
            foreach (ProductInfo product in Catalog.Products)
            {
                foreach (SkuInfo sku in product.Skus.Where(s => s.Bundle))
                {
                    int version;
                    if (held.TryGetValue(sku.Id, out version) && version == sku.Version)
                    {
                        continue;
                    }
                    list.Add(new JsonObject
                    {
                        ["id"] = sku.Id,
                        ["versionNo"] = sku.Version,
                        ["skuName"] = SkuName(sku),
                        ["goodsId"] = sku.Id,
                        ["productId"] = product.Id,
                        ["downloadUrl"] = call.Base + "/bundle/" + SkuName(sku) + ".ab",
                        ["createTime"] = 1700000000000L,
                        ["updateTime"] = 1700000000000L + sku.Version * 86400000L,
                        ["md5"] = Md5(BundleBytes(SkuName(sku))),
                        ["platform"] = platform,
                        ["minVersionCode"] = 1,
                        ["maxVersionCode"] = 999,
                        ["modelType"] = "3d",
                    });
                }
            }
            return new JsonObject { ["list"] = list, ["confDownloadUrl"] = call.Base + "/bundle/conf.ab" };
        }

        // Product with its SKUs (Goods); "owned" says the user has activated such a toy.
        JsonNode GetProductIpList(Call call)
        {
            User user = call.User;
            if (call.Int("userId") > 0 && !Users.TryGetValue(call.Int("userId"), out user))
            {
                throw new ApiError(5002003, "账号不存在");
            }
            JsonArray list = new JsonArray();
            foreach (ProductInfo product in Catalog.Products)
            {
                AlbumInfo album = Album(product.AlbumId);
                GameItem game = Catalog.Games.FirstOrDefault(g => g.Id == product.GameId);
                JsonArray skus = new JsonArray();
                foreach (SkuInfo sku in product.Skus)
                {
                    AlbumInfo playAlbum = Album(sku.PlayAlbumId);
                    skus.Add(new JsonObject
                    {
                        ["id"] = sku.Id,
                        ["assetBundleNum"] = SkuName(sku),
                        ["namePic"] = call.Img("sku_" + sku.Id + "_name"),
                        ["mainPic"] = call.Img("sku_" + sku.Id),
                        ["name"] = sku.Name,
                        ["playVideo"] = playAlbum != null ? AlbumLink(call, playAlbum, playAlbum.Videos[0].Id) : "",
                        ["hasPlayVideo"] = playAlbum != null,
                        ["hasPlayUrl"] = playAlbum != null,
                        ["payUrl"] = sku.ToyId > 0 ? call.Base + "/web/toy/getToyDetailById?toyId=" + sku.ToyId : "",
                        ["owned"] = user != null && Properties.Any(p => p.OwnerId == user.UserId && p.GoodsId == sku.Id),
                        ["code"] = sku.Code,
                        ["hasToy"] = sku.ToyId > 0,
                        ["toyId"] = sku.ToyId,
                    });
                }
                JsonObject info = new JsonObject
                {
                    ["id"] = game != null ? game.Id : 0,
                    ["url"] = game != null ? GameUrl(call, game) : "",
                    ["mainImg"] = game != null ? call.Img("game_" + game.Id) : "",
                    ["name"] = game != null ? game.Name : "",
                    ["isH5"] = game != null && game.IsH5,
                    ["readyDownloadPic"] = game != null ? call.Img("game_" + game.Id + "_download") : "",
                    ["packageName"] = game != null ? game.PackageName : "",
                };
                list.Add(new JsonObject
                {
                    ["id"] = product.Id,
                    ["name"] = product.Name,
                    ["typeId"] = product.TypeId,
                    ["pic"] = call.Img(product.Pic),
                    ["hasVideo"] = album != null,
                    ["videoUrl"] = album != null ? AlbumLink(call, album, 0) : "",
                    ["hasGame"] = game != null,
                    ["info"] = info,
                    ["hasAr"] = product.HasAr,
                    ["arUrl"] = product.HasAr ? call.Base + "/web/ar/" + product.Id : "",
                    ["ipCode"] = product.IpCode,
                    ["hasSports"] = product.HasSports,
                    ["ipSloganSound"] = call.Base + "/audio/" + product.Slogan + ".wav",
                    ["isHightlightBuy"] = product.IsHightlightBuy,
                    ["skuList"] = skus,
                });
            }
            return new JsonObject { ["count"] = list.Count, ["list"] = list };
        }

        // ENTToyProductBean
        JsonNode GetIpList(Call call)
        {
            return ListOf(Catalog.Products.Select(p => (JsonNode)new JsonObject
            {
                ["id"] = p.Id,
                ["name"] = p.Name,
                ["pic"] = call.Img(p.Pic),
                ["listCoverPic"] = call.Img(p.Pic + "_cover"),
                ["skipExternal"] = p.SkipExternal,
                ["isHightlightBuy"] = p.IsHightlightBuy,
            }));
        }

        // data is a bare number here: the app reads it with Deserialize<int>.
        JsonNode GetBrandZoneIdByProduct(Call call)
        {
            ProductInfo product = Product(call.Int("productId"));
            if (product == null)
            {
                throw new ApiError(5004001, "产品不存在");
            }
            return JsonValue.Create(product.BrandZoneId);
        }

        JsonNode GetToyListByIp(Call call)
        {
            int productId = call.Int("ipId");
            int skuId = call.Int("skuId");
            IEnumerable<ToyInfo> toys = Catalog.Toys.Where(t => t.ProductId == productId && (skuId <= 0 || t.GoodsId == skuId));
            return ListOf(toys.Select(t => (JsonNode)ToyJson(call, t)));
        }

        JsonNode GetToys(Call call)
        {
            return Paged(Catalog.Toys.Select(t => (JsonNode)ToyJson(call, t)), call.Int("page", 1), call.Int("pageSize", 0));
        }

        static JsonObject ToySummary(Call call, ToyInfo toy)
        {
            return new JsonObject { ["id"] = toy.Id, ["name"] = toy.Name, ["pic"] = call.Img("toy_" + toy.Id) };
        }

        // A toy the user does not own yet.
        JsonNode GuessBuy(Call call)
        {
            int userId = call.User != null ? call.User.UserId : call.Int("userId");
            ToyInfo toy = Catalog.Toys.FirstOrDefault(t => !Properties.Any(p => p.OwnerId == userId && p.GoodsId == t.GoodsId)) ?? Catalog.Toys[0];
            return ToySummary(call, toy);
        }

        // contentType 0/1/2: an album (animation or toy-play), 3: a game, 4: a toy.
        int ProductOfContent(int contentType, int contentId)
        {
            if (contentType == 3)
            {
                GameItem game = Catalog.Games.FirstOrDefault(g => g.Id == contentId);
                return game != null ? game.ProductId : 0;
            }
            if (contentType == 4)
            {
                ToyInfo toy = Catalog.Toys.FirstOrDefault(t => t.Id == contentId);
                return toy != null ? toy.ProductId : 0;
            }
            AlbumInfo album = Album(contentId);
            return album != null ? album.ProductId : 0;
        }

        JsonNode GetRecToy(Call call)
        {
            int productId = ProductOfContent(call.Int("contentType"), call.Int("contentId"));
            ToyInfo toy = Catalog.Toys.FirstOrDefault(t => t.ProductId == productId) ?? Catalog.Toys[0];
            return ToySummary(call, toy);
        }

        // ENTPlaylistBean: the animation albums grouped by IP; ipDefContent is the IP's first album.
        JsonNode GetAlbumPlaylist(Call call)
        {
            List<JsonNode> list = new List<JsonNode>();
            foreach (ProductInfo product in Catalog.Products)
            {
                List<AlbumInfo> albums = Catalog.Albums.Where(a => a.Type == 0 && a.ProductId == product.Id).ToList();
                if (albums.Count == 0)
                {
                    continue;
                }
                list.Add(new JsonObject
                {
                    ["id"] = product.Id,
                    ["ipLogo"] = product.Logo != "" ? call.Img(product.Logo) : "",
                    ["name"] = product.Name,
                    ["ipDefContent"] = AlbumLink(call, albums[0], 0),
                    ["defAlbumPic"] = call.Img("album_" + albums[0].Id + "_def"),
                    ["albums"] = ToJsonArray(albums.Select(a => (JsonNode)AlbumJson(call, a))),
                });
            }
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // ENTToyMoviePlaylistBean: the toy-play videos grouped by IP; the playlist id is the IP's id.
        JsonObject ToyPlaylistJson(Call call, ProductInfo product)
        {
            List<AlbumInfo> albums = Catalog.Albums.Where(a => a.Type == 1 && a.ProductId == product.Id).ToList();
            if (albums.Count == 0)
            {
                return null;
            }
            return new JsonObject
            {
                ["id"] = product.Id,
                ["ipLogo"] = product.Logo != "" ? call.Img(product.Logo) : "",
                ["ipLogo2"] = product.Logo != "" ? call.Img(product.Logo + "_2") : "",
                ["name"] = product.Name,
                ["ipDefContent"] = AlbumLink(call, albums[0], albums[0].Videos[0].Id),
                ["defVideoPic"] = call.Img("album_" + albums[0].Id + "_def"),
                ["videos"] = ToJsonArray(albums.SelectMany(a => a.Videos.Select(v => (JsonNode)VideoDtoJson(call, a, v)))),
            };
        }

        JsonNode GetPlayVideoPlaylist(Call call)
        {
            IEnumerable<JsonNode> list = Catalog.Products.Select(p => (JsonNode)ToyPlaylistJson(call, p)).Where(n => n != null);
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        JsonNode GetVideoByPlaylistId(Call call)
        {
            ProductInfo product = Product(call.Int("playlistId"));
            JsonObject playlist = product != null ? ToyPlaylistJson(call, product) : null;
            return ListOf(playlist != null ? new JsonNode[] { playlist } : new JsonNode[0]);
        }

        AlbumInfo AlbumOrFail(Call call)
        {
            AlbumInfo album = Album(call.Int("albumId"));
            if (album == null)
            {
                throw new ApiError(5004001, "专辑不存在");
            }
            return album;
        }

        // PlayMovieSetsBean; playUrl already has a "?" because the app appends "&autoplay=1...".
        JsonNode GetVideosByAlbum(Call call)
        {
            AlbumInfo album = AlbumOrFail(call);
            IEnumerable<JsonNode> sets = album.Videos.Select((v, i) => (JsonNode)new JsonObject
            {
                ["id"] = v.Id,
                ["name"] = v.Name,
                ["pics"] = call.Pics("video_" + v.Id),
                ["playUrl"] = PlayUrl(call, v),
                ["playOrder"] = i + 1,
            });
            return Paged(sets, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // PlayMovieAlbumBean; type 0 animation, 1 toy-play.
        JsonNode GetAlbumById(Call call)
        {
            AlbumInfo album = AlbumOrFail(call);
            return new JsonObject
            {
                ["id"] = album.Id,
                ["name"] = album.Name,
                ["pics"] = call.Pics("album_" + album.Id),
                ["desc"] = album.Desc,
                ["sets"] = album.Videos.Count,
                ["setNo"] = 1,
                ["type"] = album.Type,
            };
        }

        // ENTToyMovieBean (isRecommend is an int there)
        JsonNode GetPlayVideo(Call call)
        {
            IEnumerable<JsonNode> videos = Catalog.Albums.Where(a => a.Type == 1).SelectMany(a => a.Videos.Select(v => (JsonNode)new JsonObject
            {
                ["albumId"] = a.Id,
                ["name"] = v.Name,
                ["pics"] = call.Pics("video_" + v.Id),
                ["desc"] = a.Desc,
                ["sets"] = a.Videos.Count,
                ["setNo"] = a.Videos.IndexOf(v) + 1,
                ["isRecommend"] = 0,
                ["videoId"] = v.Id,
                ["albumName"] = a.Name,
            }));
            return Paged(videos, call.Int("page", 1), call.Int("pageSize", 0));
        }

        JsonNode GetAlbums(Call call)
        {
            return Paged(Catalog.Albums.Where(a => a.Type == 0).Select(a => (JsonNode)AlbumJson(call, a)), call.Int("page", 1), call.Int("pageSize", 0));
        }

        JsonNode GetHotRecordPlayVideo(Call call)
        {
            return ListOf(Catalog.Albums.Where(a => a.Type == 1).SelectMany(a => a.Videos.Select(v => (JsonNode)VideoDtoJson(call, a, v))));
        }

        JsonNode GetGames(Call call)
        {
            return Paged(Catalog.Games.Select(g => (JsonNode)GameDtoJson(call, g)), call.Int("page", 1), call.Int("pageSize", 0));
        }

        // ENTGamelistBean: the games grouped by IP. The IP header opens the IP's first game, so
        // its id and ipDefGame are that game's.
        JsonNode GetGameTopics(Call call)
        {
            List<JsonNode> list = new List<JsonNode>();
            foreach (ProductInfo product in Catalog.Products)
            {
                List<GameItem> games = Catalog.Games.Where(g => g.ProductId == product.Id).ToList();
                if (games.Count == 0)
                {
                    continue;
                }
                list.Add(new JsonObject
                {
                    ["id"] = games[0].Id,
                    ["ipLogo"] = product.Logo != "" ? call.Img(product.Logo) : "",
                    ["name"] = product.Name,
                    ["ipDefGame"] = GameUrl(call, games[0]),
                    ["defGamePic"] = call.Img("game_" + games[0].Id + "_def"),
                    ["isH5"] = games[0].IsH5,
                    ["games"] = ToJsonArray(games.Select(g => (JsonNode)GameDtoJson(call, g))),
                });
            }
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // contentType 1 animation album, 2 toy-play album, 3 game, 4 toy; the same IP comes first.
        JsonNode ListRelContent(Call call)
        {
            int type = call.Int("contentType");
            int id = call.Int("contentId");
            int productId = type == 2 || type == 1 ? ProductOfContent(0, id) : ProductOfContent(type, id);
            Func<int, int> order = p => p == productId ? 0 : 1;
            IEnumerable<AlbumInfo> albums = Catalog.Albums.Where(a => a.Type == 0 && !(type == 1 && a.Id == id)).OrderBy(a => order(a.ProductId));
            IEnumerable<AlbumInfo> plays = Catalog.Albums.Where(a => a.Type == 1 && !(type == 2 && a.Id == id)).OrderBy(a => order(a.ProductId));
            IEnumerable<GameItem> games = Catalog.Games.Where(g => !(type == 3 && g.Id == id)).OrderBy(g => order(g.ProductId));
            IEnumerable<ToyInfo> toys = Catalog.Toys.Where(t => !(type == 4 && t.Id == id)).OrderBy(t => order(t.ProductId));
            return new JsonObject
            {
                ["videoAlbums"] = ToJsonArray(albums.Select(a => (JsonNode)MovieJson(call, a))),
                ["playVideos"] = ToJsonArray(plays.Select(a => (JsonNode)MovieJson(call, a))),
                ["games"] = ToJsonArray(games.Select(g => (JsonNode)GameJson(call, g, false))),
                ["toys"] = ToJsonArray(toys.Select(t => (JsonNode)ToyJson(call, t))),
            };
        }

        // ENTMovieBean and ENTToyMovieAlbumBean
        JsonObject MovieJson(Call call, AlbumInfo album)
        {
            return new JsonObject
            {
                ["id"] = album.Id,
                ["name"] = album.Name,
                ["pics"] = call.Pics("album_" + album.Id),
                ["desc"] = album.Desc,
                ["sets"] = album.Videos.Count,
            };
        }

        // setsNo is 1-based; the answer's watchSeqId comes back in the episode reports.
        JsonNode WatchVideo(Call call)
        {
            AlbumInfo album = AlbumOrFail(call);
            WatchRecord record = new WatchRecord
            {
                SeqId = NextWatchSeqId++,
                UserId = call.User.UserId,
                AlbumId = album.Id,
                SetsNo = Math.Clamp(call.Int("setsNo", 1), 1, album.Videos.Count),
                Time = NowMs(),
            };
            Watches.Add(record);
            return new JsonObject { ["watchSeqId"] = record.SeqId };
        }

        JsonNode PlayGame(Call call)
        {
            GameItem game = Catalog.Games.FirstOrDefault(g => g.Id == call.Int("gameId"));
            if (game == null)
            {
                throw new ApiError(5004001, "游戏不存在");
            }
            Plays.Add(new PlayRecord { UserId = call.User.UserId, GameId = game.Id, Time = NowMs() });
            return new JsonObject();
        }

        // The latest watch of each album of one type, newest first.
        List<WatchRecord> LatestWatches(User user, int albumType)
        {
            return Watches.Where(w => w.UserId == user.UserId && Album(w.AlbumId).Type == albumType)
                .GroupBy(w => w.AlbumId)
                .Select(g => g.OrderByDescending(w => w.SeqId).First())
                .OrderByDescending(w => w.SeqId)
                .ToList();
        }

        // MovieHistoryBean
        JsonNode GetVideoHistory(Call call)
        {
            IEnumerable<JsonNode> list = LatestWatches(call.User, 0).Select(w =>
            {
                AlbumInfo album = Album(w.AlbumId);
                return (JsonNode)new JsonObject
                {
                    ["name"] = album.Name,
                    ["cover"] = call.Img("album_" + album.Id),
                    ["watchTime"] = w.Time,
                    ["albumId"] = album.Id,
                    ["sets"] = album.Videos.Count,
                    ["setsNo"] = w.SetsNo,
                    ["videoId"] = album.Videos[w.SetsNo - 1].Id,
                    ["isRecommend"] = false,
                };
            });
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // PlayingMovieHistoryBean; pics is a plain URL here.
        JsonNode GetPlayVideoHistory(Call call)
        {
            IEnumerable<JsonNode> list = LatestWatches(call.User, 1).Select(w =>
            {
                AlbumInfo album = Album(w.AlbumId);
                VideoInfo video = album.Videos[w.SetsNo - 1];
                return (JsonNode)new JsonObject
                {
                    ["id"] = (int)w.SeqId,
                    ["albumId"] = album.Id,
                    ["watchTime"] = w.Time,
                    ["ownerId"] = w.UserId,
                    ["setsNo"] = w.SetsNo,
                    ["createTime"] = w.Time,
                    ["name"] = video.Name,
                    ["pics"] = call.Img("video_" + video.Id),
                    ["cover"] = call.Img("video_" + video.Id),
                    ["sets"] = album.Videos.Count,
                    ["videoId"] = video.Id,
                    ["isRecommend"] = false,
                };
            });
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // ENTGameBean, the latest play of each game first.
        JsonNode GetPlayGameHistory(Call call)
        {
            IEnumerable<JsonNode> list = Plays.Where(p => p.UserId == call.User.UserId)
                .Select((p, i) => new { Play = p, Index = i })
                .GroupBy(x => x.Play.GameId)
                .Select(g => g.OrderByDescending(x => x.Index).First())
                .OrderByDescending(x => x.Index)
                .Select(x => (JsonNode)GameJson(call, Catalog.Games.First(g => g.Id == x.Play.GameId), false));
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }
    }
}
