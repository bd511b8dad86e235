// Stand-in for the app's server: code scanning, activated toys, AR recognition and the offline
// top battles (soul power, practice, battle records, rankings).
//
// Codes come from catalog.json: type 1 P codes (an IP), 2 T codes (one toy, with its propertyId
// and NFC id), 3/4 V codes (anti-fake, top and bottom layer); any http(s) link is type 5.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class AppServer
    {
        /// <summary>
        /// Registers the handlers for code scanning, toy activation, property lists, photo
        /// prediction and offline top battles, all of which read and change the in-memory
        /// catalogue, users, properties, scan counts and battle records. A battle runs as scans of
        /// each top, then StartBattle stores both teams under a new record id, and then VictoryScan
        /// moves that record's soul power from the losing team to the winning one and closes the
        /// record. DeleteRecord marks a top's unfinished records as deleted, which makes a later
        /// VictoryScan on them fail.
        /// </summary>
        void AddBattleRoutes()
        {
            Add("/code/scan", ScanCode, false);
            Add("/user/activateGoods", ActivateGoods, true);
            Add("/user/getProperties", GetProperties, true);
            Add("/upload/predict", UploadPredict, true);
            Add("/toy/adjustPredict", AdjustPredict, false);
            Add("/offLineBattle/getBattleToys", GetBattleToys, true);
            Add("/offLineBattle/battleScan", BattleScan, false);
            Add("/offLineBattle/startBattle", StartBattle, true);
            Add("/offLineBattle/victoryScan", VictoryScan, true);
            Add("/offLineBattle/buySoulpower", BuySoulpower, true);
            Add("/offLineBattle/practice", Practice, true);
            Add("/offLineBattle/getRegion", GetRegion, false);
            Add("/offLineBattle/getTopList", GetTopList, false);
            Add("/offLineBattle/getMyList", GetMyList, false);
            Add("/offLineBattle/deleteRecord", DeleteRecord, true);
        }

        static string CleanCode(string content)
        {
            return (content ?? "").Replace(" ", "").Trim();
        }

        CodeInfo FindCode(string content)
        {
            string code = CleanCode(content);
            return Catalog.Codes.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase)
                || (c.Nfc != "" && string.Equals(c.Nfc, code, StringComparison.OrdinalIgnoreCase)));
        }

        Property FindProperty(string content)
        {
            CodeInfo code = FindCode(content);
            return code != null ? Properties.FirstOrDefault(p => p.PropertyId == code.PropertyId) : null;
        }

        Property ScannedProperty(Call call)
        {
            Property property = FindProperty(call.Str("content"));
            if (property == null)
            {
                throw new ApiError(50061001, "无法识别这个陀螺码");
            }
            return property;
        }

        Property OwnProperty(Call call)
        {
            Property property = Properties.FirstOrDefault(p => p.PropertyId == call.Int("propertyId") && p.OwnerId == call.User.UserId);
            if (property == null)
            {
                throw new ApiError(50061002, "这个陀螺还没有绑定到你的账号");
            }
            return property;
        }

        bool IsTop(int goodsId)
        {
            ProductInfo product = ProductOfSku(goodsId);
            return product != null && product.HasSports;
        }

        JsonNode ScanCode(Call call)
        {
            string content = CleanCode(call.Str("content"));
            CodeInfo code = FindCode(content);
            int type = code != null ? code.Type : -1;
            if (code == null && (content.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || content.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                type = 5;
            }
            CodeScan scan;
            if (!CodeScans.TryGetValue(content, out scan))
            {
                scan = new CodeScan { FirstTime = NowMs() };
                CodeScans[content] = scan;
            }
            scan.Times++;

            SkuInfo sku = code != null ? Sku(code.GoodsId) : null;
            ProductInfo product = code == null ? null : code.Type == 1 ? Product(code.ProductId) : ProductOfSku(code.GoodsId);
            Property property = code != null ? Properties.FirstOrDefault(p => p.PropertyId == code.PropertyId) : null;
            User owner = null;
            if (property != null && property.OwnerId != 0)
            {
                Users.TryGetValue(property.OwnerId, out owner);
            }
            ToyInfo toy = sku != null ? Catalog.Toys.FirstOrDefault(t => t.Id == sku.ToyId) : null;
            JsonObject result = new JsonObject
            {
                ["code"] = content,
                ["isValidate"] = code != null && !code.Invalid && (code.Type != 2 || property != null),
                ["activate"] = owner != null,
                ["userId"] = owner != null ? owner.UserId : 0,
                ["userName"] = owner != null ? owner.NickName : "",
                ["account"] = owner != null ? owner.AccountName : "",
                ["nickName"] = owner != null ? owner.NickName : "",
                ["companyName"] = "小天马玩具有限公司",
                ["productName"] = product != null ? product.Name : "",
                ["goodsName"] = sku != null ? sku.Name : "",
                ["goodsId"] = sku != null ? sku.Id : 0,
                ["pic"] = sku != null ? call.Img("sku_" + sku.Id) : "",
                ["purchaseUrl"] = toy != null ? call.Base + "/web/toy/getToyDetailById?toyId=" + toy.Id : "",
                ["url"] = type == 5 ? content : "",
                ["isFirst"] = scan.Times == 1,
                ["firstTime"] = scan.FirstTime,
                ["validateTimes"] = scan.Times,
                ["productId"] = product != null ? product.Id : 0,
                ["propertyId"] = property != null ? property.PropertyId : 0,
                ["sourceUrl"] = "",
                ["hasBundle"] = sku != null && sku.Bundle,
                ["toyId"] = toy != null ? toy.Id : 0,
            };
            return new JsonObject { ["type"] = type, ["result"] = result };
        }

        JsonNode ActivateGoods(Call call)
        {
            CodeInfo code = FindCode(call.Str("code"));
            Property property = code != null && !code.Invalid ? Properties.FirstOrDefault(p => p.PropertyId == code.PropertyId) : null;
            if (property == null)
            {
                throw new ApiError(50061001, "无效的玩具码");
            }
            if (property.OwnerId != 0 && property.OwnerId != call.User.UserId)
            {
                throw new ApiError(50061003, "这个玩具已经被其他小朋友激活了");
            }
            property.OwnerId = call.User.UserId;
            return new JsonObject { ["activate"] = true, ["propertyId"] = property.PropertyId };
        }

        // UserToyBean: the app reads propertyId as the SKU (goods) id that Main selects.
        JsonNode GetProperties(Call call)
        {
            IEnumerable<JsonNode> list = Properties.Where(p => p.OwnerId == call.User.UserId).Select(p =>
            {
                SkuInfo sku = Sku(p.GoodsId);
                return (JsonNode)new JsonObject
                {
                    ["name"] = sku.Name,
                    ["pic"] = call.Img("sku_" + sku.Id),
                    ["productId"] = ProductOfSku(sku.Id).Id,
                    ["propertyId"] = sku.Id,
                    ["hasBundle"] = sku.Bundle,
                };
            });
            return Paged(list, call.Int("page", 1), call.Int("pageSize", 0));
        }

        // The multipart part named "file"; an empty or missing photo stops the recognition.
        static byte[] UploadedFile(Call call)
        {
            int at = call.ContentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                return new byte[0];
            }
            string boundary = "--" + call.ContentType.Substring(at + 9).Split(';')[0].Trim('"', ' ');
            string body = Encoding.Latin1.GetString(call.Raw);
            foreach (string part in body.Split(boundary))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd < 0 || part.Substring(0, headerEnd).IndexOf("name=\"file\"", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n"))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                return Encoding.Latin1.GetBytes(content);
            }
            return new byte[0];
        }

        // ARListBean<ARResultBean>: the first three SKUs of the catalogue, best guess first; a photo that is
        // no JPEG or PNG stops the recognition.
        JsonNode UploadPredict(Call call)
        {
            byte[] photo = UploadedFile(call);
            bool readable = photo.Length > 2 && ((photo[0] == 0xFF && photo[1] == 0xD8) || (photo[0] == 0x89 && photo[1] == (byte)'P'));
            decimal[] probs = { 0.86m, 0.09m, 0.05m };
            JsonArray list = new JsonArray();
            if (readable)
            {
                List<SkuInfo> skus = AllSkus().Take(probs.Length).ToList();
                for (int i = 0; i < skus.Count; i++)
                {
                    list.Add(new JsonObject
                    {
                        ["productId"] = ProductOfSku(skus[i].Id).Id,
                        ["name"] = skus[i].Name,
                        ["goodsId"] = skus[i].Id,
                        ["prob"] = probs[i],
                        ["skuPic"] = call.Img("sku_" + skus[i].Id),
                    });
                }
            }
            return new JsonObject
            {
                ["pid"] = "PR" + (NextPredictNo++).ToString("D6"),
                ["isForceStop"] = !readable,
                ["count"] = list.Count,
                ["list"] = list,
            };
        }

        JsonNode AdjustPredict(Call call)
        {
            PredictAdjustments.Add(NewReport(call));
            return new JsonObject();
        }

        // BattleToyBean list of the user's tops; IPId is the tops' IP (for the buy button).
        JsonNode GetBattleToys(Call call)
        {
            ProductInfo tops = Catalog.Products.FirstOrDefault(p => p.HasSports);
            IEnumerable<JsonNode> list = Properties.Where(p => p.OwnerId == call.User.UserId && IsTop(p.GoodsId)).Select(p =>
            {
                SkuInfo sku = Sku(p.GoodsId);
                return (JsonNode)new JsonObject
                {
                    ["soulPower"] = p.SoulPower,
                    ["goodsName"] = sku.Name,
                    ["goodsId"] = sku.Id,
                    ["propertyId"] = p.PropertyId,
                    ["pic"] = call.Img("sku_" + sku.Id),
                    ["sumVictory"] = p.SumVictory,
                    ["practiceEndTime"] = p.PracticeEndTime,
                };
            });
            JsonObject reply = ListOf(list);
            reply["IPId"] = tops != null ? tops.Id : 0;
            return reply;
        }

        // GyroBean; hasBundle is an int here.
        JsonNode BattleScan(Call call)
        {
            Property property = ScannedProperty(call);
            if (!IsTop(property.GoodsId))
            {
                throw new ApiError(50061007, "这个玩具不能参加对战哦");
            }
            SkuInfo sku = Sku(property.GoodsId);
            User owner = null;
            if (property.OwnerId != 0)
            {
                Users.TryGetValue(property.OwnerId, out owner);
            }
            return new JsonObject
            {
                ["soulPower"] = property.SoulPower,
                ["activate"] = owner != null,
                ["userId"] = owner != null ? owner.UserId : 0,
                ["nickName"] = owner != null ? owner.NickName : "",
                ["goodsName"] = sku.Name,
                ["goodsId"] = sku.Id,
                ["propertyId"] = property.PropertyId,
                ["pic"] = call.Img("sku_" + sku.Id),
                ["avatarUrl"] = owner != null ? AvatarOf(call, owner) : "",
                ["sumVictory"] = property.SumVictory,
                ["hasBundle"] = sku.Bundle ? 1 : 0,
            };
        }

        List<TeamMember> Team(Call call, string key)
        {
            List<TeamMember> team = new List<TeamMember>();
            foreach (JsonNode node in call.List(key))
            {
                if (node is JsonObject entry)
                {
                    Call entryCall = new Call { Data = entry };
                    int propertyId = entryCall.Int("propertyId");
                    if (!Properties.Any(p => p.PropertyId == propertyId))
                    {
                        throw new ApiError(50061001, "无法识别这个陀螺");
                    }
                    team.Add(new TeamMember { UserId = entryCall.Int("userId"), PropertyId = propertyId });
                }
            }
            return team;
        }

        JsonNode StartBattle(Call call)
        {
            BattleRecord record = new BattleRecord();
            record.SoulPower = call.Int("soulPower");
            record.ATeams = Team(call, "ATeams");
            record.BTeams = Team(call, "BTeams");
            if (record.ATeams.Count == 0 || record.BTeams.Count == 0)
            {
                throw new ApiError(50061005, "对战双方都需要陀螺");
            }
            record.RecordId = NextRecordId++;
            Battles.Add(record);
            return new JsonObject { ["recordId"] = record.RecordId };
        }

        // The scanned top wins for its team: its team gains the battle's soul power, the other
        // team loses it.
        JsonNode VictoryScan(Call call)
        {
            Property winner = ScannedProperty(call);
            BattleRecord record = Battles.FirstOrDefault(b => b.RecordId == call.Int("recordId"));
            if (record == null || record.Finished || record.Deleted)
            {
                throw new ApiError(50061004, "这局对战已经结束了");
            }
            List<TeamMember> winners = record.ATeams.Any(m => m.PropertyId == winner.PropertyId) ? record.ATeams
                : record.BTeams.Any(m => m.PropertyId == winner.PropertyId) ? record.BTeams : null;
            if (winners == null)
            {
                throw new ApiError(50061006, "这个陀螺没有参加这局对战");
            }
            List<TeamMember> losers = winners == record.ATeams ? record.BTeams : record.ATeams;
            foreach (Property property in Properties)
            {
                if (winners.Any(m => m.PropertyId == property.PropertyId))
                {
                    property.SoulPower += record.SoulPower;
                    property.SumVictory++;
                }
                else if (losers.Any(m => m.PropertyId == property.PropertyId))
                {
                    property.SoulPower = Math.Max(property.SoulPower - record.SoulPower, 0);
                }
            }
            record.Finished = true;
            record.WinnerPropertyId = winner.PropertyId;
            return new JsonObject { ["result"] = true, ["propertyId"] = winner.PropertyId };
        }

        JsonNode BuySoulpower(Call call)
        {
            Property property = OwnProperty(call);
            int coins = call.Int("goldCoins");
            if (coins <= 0)
            {
                throw new ApiError(50061008, "请输入要兑换的金币数");
            }
            if (call.User.GoldCoins < coins)
            {
                throw new ApiError(50061009, "金币不够了");
            }
            call.User.GoldCoins -= coins;
            property.SoulPower += coins * Catalog.Bootstrap.ExchangeSoulPower;
            return new JsonObject { ["newSoulPower"] = property.SoulPower };
        }

        // A practice adds practiceSoulPower once and lasts practiceMinutes; endTime is in ms.
        JsonNode Practice(Call call)
        {
            Property property = OwnProperty(call);
            long now = NowMs();
            if (property.PracticeEndTime <= now)
            {
                property.PracticeEndTime = now + Catalog.Bootstrap.PracticeMinutes * 60000L;
                property.SoulPower += Catalog.Bootstrap.PracticeSoulPower;
            }
            return new JsonObject { ["endTime"] = property.PracticeEndTime };
        }

        JsonNode GetRegion(Call call)
        {
            RegionInfo region = Catalog.Regions[0];
            return new JsonObject { ["regionCode"] = region.Code, ["regionName"] = region.Name };
        }

        // BattleRankBean rows: the catalogue's players and every user with a top (strongest top);
        // region -1 is the whole world, users count in the first region.
        List<JsonObject> Ranking(Call call, int region)
        {
            List<RankInfo> rows = new List<RankInfo>(Catalog.Rankings);
            foreach (User user in Users.Values)
            {
                List<Property> tops = Properties.Where(p => p.OwnerId == user.UserId && IsTop(p.GoodsId)).ToList();
                if (tops.Count > 0)
                {
                    rows.Add(new RankInfo { UserId = user.UserId, NickName = user.NickName, SoulPower = tops.Max(p => p.SoulPower), Region = Catalog.Regions[0].Code, Avatar = AvatarOf(call, user) });
                }
            }
            List<RankInfo> shown = rows.Where(r => region == -1 || r.Region == region).OrderByDescending(r => r.SoulPower).ThenBy(r => r.UserId).ToList();
            return shown.Select((r, i) => new JsonObject
            {
                ["userId"] = r.UserId,
                ["soulPower"] = r.SoulPower,
                ["nickName"] = r.NickName,
                ["ranking"] = i + 1,
                ["avatarUrl"] = r.Avatar.StartsWith("http") ? r.Avatar : call.Img(r.Avatar),
            }).ToList();
        }

        JsonNode GetTopList(Call call)
        {
            int userId = call.User != null ? call.User.UserId : call.Int("userId");
            List<JsonObject> rows = Ranking(call, call.Int("region", -1));
            JsonObject mine = rows.FirstOrDefault(r => (int)r["userId"] == userId);
            JsonObject reply = ListOf(rows);
            reply["myRanking"] = mine != null ? (int)mine["ranking"] : 0;
            return reply;
        }

        JsonNode GetMyList(Call call)
        {
            return ListOf(Ranking(call, call.Int("region", -1)));
        }

        // Drops the unfinished battles of a top when its player leaves the battle screen.
        JsonNode DeleteRecord(Call call)
        {
            int propertyId = call.Int("propertyId");
            foreach (BattleRecord record in Battles.Where(b => !b.Finished))
            {
                if (record.ATeams.Concat(record.BTeams).Any(m => m.PropertyId == propertyId))
                {
                    record.Deleted = true;
                }
            }
            return new JsonObject { ["results"] = true };
        }
    }
}
