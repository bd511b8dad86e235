// Stand-in for the app's server: the in-memory records the app changes, and the catalogue read
// from catalog.json. Everything is public so that tests can read and change it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Server
{
    public class User
    {
        public int UserId;
        public string AccountName = "";
        public string Password = "";
        public string NickName = "";
        public string AvatarUrl = "";
        public int Icon;
        public int Exp;
        public int GoldCoins;
        public int WsStone;
        public int QkFire;
        public string QqOpenId = "";
        public string JiguangRegId = "";
        public string DeviceId = "";
        public List<DateTime> SignIns = new List<DateTime>();
        public Dictionary<int, int> Cart = new Dictionary<int, int>();

        public bool IsOfficial
        {
            get { return AccountName != "" || QqOpenId != ""; }
        }
    }

    public class Device
    {
        public string DeviceId = "";
        public int SystemType;
        public string SystemVersion = "";
        public string PhoneModel = "";
        public List<int> UserIds = new List<int>();
    }

    public class Address
    {
        public int Id;
        public int UserId;
        public int IsDefault;
        public string Province = "";
        public string City = "";
        public string District = "";
        public string Detail = "";
        public string Phone = "";
        public string Contact = "";
        public string CreateTime = "";
    }

    public class OrderItem
    {
        public int ToyId;
        public string Name = "";
        public string Pic = "";
        public int Amount;
        public decimal Price;
    }

    public class Order
    {
        public string OrderCode = "";
        public int UserId;
        public List<OrderItem> Items = new List<OrderItem>();
        public decimal TotalPrice;
        public int PayStatus;
        public int OrderStatus;
        public long BuyTime;
        public string Province = "";
        public string City = "";
        public string District = "";
        public string AddressDetail = "";
        public string Phone = "";
        public string Contact = "";
        public string PayType = "";
        public string PrepayId = "";
    }

    public class Property
    {
        public int PropertyId;
        public string Code = "";
        public string Nfc = "";
        public int GoodsId;
        public int OwnerId;
        public int SoulPower;
        public int SumVictory;
        public long PracticeEndTime;
    }

    public class TeamMember
    {
        public int UserId;
        public int PropertyId;
    }

    public class BattleRecord
    {
        public int RecordId;
        public int SoulPower;
        public List<TeamMember> ATeams = new List<TeamMember>();
        public List<TeamMember> BTeams = new List<TeamMember>();
        public int WinnerPropertyId;
        public bool Finished;
        public bool Deleted;
    }

    public class WatchRecord
    {
        public long SeqId;
        public int UserId;
        public int AlbumId;
        public int SetsNo;
        public long Time;
    }

    public class PlayRecord
    {
        public int UserId;
        public int GameId;
        public long Time;
    }

    public class Report
    {
        public string Path = "";
        public int UserId;
        public int Type;
        public string Data = "";
        public long Time;
    }

    public class CodeScan
    {
        public int Times;
        public long FirstTime;
    }

    // The catalogue: what catalog.json holds.
    public class Catalog
    {
        public BootstrapInfo Bootstrap;
        public List<RegionInfo> Regions;
        public List<string> Avatars;
        public List<ProductInfo> Products;
        public List<AlbumInfo> Albums;
        public List<GameItem> Games;
        public List<ToyInfo> Toys;
        public List<CodeInfo> Codes;
        public List<RankInfo> Rankings;
        public List<RewardInfo> MonthRewards;

        public static Catalog Load(string path)
        {
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IncludeFields = true;
            options.PropertyNameCaseInsensitive = true;
            options.ReadCommentHandling = JsonCommentHandling.Skip;
            return JsonSerializer.Deserialize<Catalog>(File.ReadAllText(path), options);
        }
    }

    public class BootstrapInfo
    {
        public long AwardPoolId;
        public string VersionName = "";
        public int VersionCode;
        public bool ForceUpdate;
        public string UpdateRemark = "";
        public int MovieHookSeconds;
        public int GameHookSeconds;
        public bool Sound;
        public List<string> Acknowledgement;
        public bool Store;
        public bool Game;
        public int ScanPeriod;
        public int ExchangeSoulPower;
        public int PracticeSoulPower;
        public int PracticeMinutes;
        public int StartGoldCoins;
        public string ServiceAgree = "";
    }

    public class RegionInfo
    {
        public int Code;
        public string Name = "";
    }

    public class ProductInfo
    {
        public int Id;
        public string Name = "";
        public int TypeId;
        public string Pic = "";
        public string Logo = "";
        public bool HasAr;
        public string IpCode = "";
        public bool HasSports;
        public string Slogan = "";
        public bool IsHightlightBuy;
        public int SkipExternal;
        public int BrandZoneId;
        public int AlbumId;
        public int GameId;
        public List<SkuInfo> Skus;
    }

    public class SkuInfo
    {
        public int Id;
        public string Name = "";
        public string Code = "";
        public int ToyId;
        public int PlayAlbumId;
        public bool Bundle;
        public int Version;
    }

    public class AlbumInfo
    {
        public int Id;
        public int Type;
        public int ProductId;
        public string Name = "";
        public string Desc = "";
        public List<VideoInfo> Videos;
    }

    public class VideoInfo
    {
        public int Id;
        public string Name = "";
    }

    public class GameItem
    {
        public int Id;
        public int ProductId;
        public string Name = "";
        public bool IsH5;
        public string PackageName = "";
        public string Desc = "";
    }

    public class ToyInfo
    {
        public int Id;
        public int GoodsId;
        public int ProductId;
        public string Name = "";
        public decimal Price;
        public string Desc = "";
    }

    public class CodeInfo
    {
        public string Code = "";
        public int Type;
        public int ProductId;
        public int GoodsId;
        public int PropertyId;
        public int SoulPower;
        public string Nfc = "";
        public bool Invalid;
    }

    public class RankInfo
    {
        public int UserId;
        public string NickName = "";
        public int SoulPower;
        public int Region;
        public string Avatar = "";
    }

    public class RewardInfo
    {
        public string Name = "";
        public int Amount;
        public int RewardType;
        public string Pic = "";
    }
}
