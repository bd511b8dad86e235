// Stand-in for the app's server: the HTTP side (HttpListener on 127.0.0.1), the route table,
// the reply envelope, the files it hands out (/img, /web, /bundle, /audio) and the state that
// tests may read. The routes themselves are in the *Routes.cs files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
    // An error reply: {"state":{"code":Code,"msg":Message},"data":{}}.
    public class ApiError : Exception
    {
        public int Code;

        public ApiError(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    // One POST: the path, the "data" object, the session and the address the app used.
    public class Call
    {
        public string Path = "";
        public JsonObject Body = new JsonObject();
        public JsonObject Data = new JsonObject();
        public string SessionId = "";
        public User User;
        public string Base = "";
        public byte[] Raw = new byte[0];
        public string ContentType = "";

        public int Int(string key, int fallback = 0)
        {
            JsonValue value = Data[key] as JsonValue;
            if (value == null)
            {
                return fallback;
            }
            if (value.TryGetValue(out int i))
            {
                return i;
            }
            if (value.TryGetValue(out long l))
            {
                return (int)l;
            }
            if (value.TryGetValue(out double d))
            {
                return (int)d;
            }
            if (value.TryGetValue(out string s) && int.TryParse(s, out i))
            {
                return i;
            }
            return fallback;
        }

        public decimal Decimal(string key)
        {
            JsonValue value = Data[key] as JsonValue;
            if (value != null && value.TryGetValue(out decimal d))
            {
                return d;
            }
            if (value != null && value.TryGetValue(out string s) && decimal.TryParse(s, out d))
            {
                return d;
            }
            return 0m;
        }

        public string Str(string key)
        {
            JsonNode node = Data[key];
            if (node == null)
            {
                return "";
            }
            if (node is JsonValue value && value.TryGetValue(out string s))
            {
                return s;
            }
            return node.ToJsonString();
        }

        public bool Has(string key)
        {
            return Data[key] != null;
        }

        public JsonArray List(string key)
        {
            return Data[key] as JsonArray ?? new JsonArray();
        }

        public string Img(string name)
        {
            return Base + "/img/" + name + ".png";
        }

        // PicsBean: the app shows url + def.
        public JsonObject Pics(string name)
        {
            return new JsonObject
            {
                ["url"] = Base + "/img/",
                ["def"] = name + ".png",
                ["small"] = name + "_s.png",
                ["mid"] = name + "_m.png",
                ["large"] = name + "_l.png",
            };
        }
    }

    public partial class AppServer
    {
        class Route
        {
            public Func<Call, JsonNode> Handler;
            public bool NeedsUser;
        }

        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        HttpListener listener;
        Thread loop;
        readonly Dictionary<string, Route> routes = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase);
        readonly byte[] blankPng = MakeBlankPng();
        readonly byte[] silentWav = MakeSilentWav();

        // Everything below is the state; lock Sync when changing it from a test while the app runs.
        public readonly object Sync = new object();
        public Catalog Catalog;
        public Dictionary<int, User> Users = new Dictionary<int, User>();
        public Dictionary<string, int> Sessions = new Dictionary<string, int>();
        public HashSet<string> ExpiredSessions = new HashSet<string>();
        public Dictionary<string, Device> Devices = new Dictionary<string, Device>();
        public List<Address> Addresses = new List<Address>();
        public List<Order> Orders = new List<Order>();
        public List<Property> Properties = new List<Property>();
        public List<BattleRecord> Battles = new List<BattleRecord>();
        public List<WatchRecord> Watches = new List<WatchRecord>();
        public List<PlayRecord> Plays = new List<PlayRecord>();
        public List<Report> Reports = new List<Report>();
        public List<Report> Stats = new List<Report>();
        public List<Report> PredictAdjustments = new List<Report>();
        public Dictionary<string, CodeScan> CodeScans = new Dictionary<string, CodeScan>(StringComparer.OrdinalIgnoreCase);
        public int NextUserId = 1001;
        public int NextAddressId = 1;
        public int NextRecordId = 1;
        public long NextWatchSeqId = 1;
        public int NextOrderNo = 1;
        public int NextPredictNo = 1;

        public int Port { get; private set; }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port; }
        }

        AppServer(string catalogPath)
        {
            Catalog = Catalog.Load(catalogPath);
            foreach (CodeInfo code in Catalog.Codes)
            {
                if (code.Type == 2 && code.PropertyId > 0)
                {
                    Properties.Add(new Property
                    {
                        PropertyId = code.PropertyId,
                        Code = code.Code,
                        Nfc = code.Nfc,
                        GoodsId = code.GoodsId,
                        SoulPower = code.SoulPower,
                    });
                }
            }
            AddAccountRoutes();
            AddStoreRoutes();
            AddContentRoutes();
            AddBattleRoutes();
        }

        // The old version's socket server, on its own port.
        public SocketServer Socket;

        public int SocketPort
        {
            get { return Socket.Port; }
        }

        // Starts the server on 127.0.0.1:port and the socket server on socketPort; port 0 picks a free port.
        public static AppServer Start(int port, int socketPort = 0)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "catalog.json");
            if (!File.Exists(path))
            {
                path = Path.Combine(Path.GetDirectoryName(typeof(AppServer).Assembly.Location), "catalog.json");
            }
            AppServer server = new AppServer(path);
            server.Listen(port);
            server.Socket = SocketServer.Start(socketPort);
            return server;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
            Socket.Stop();
        }

        // ---- what tests may call; nothing in the server calls these ----

        public User FindUser(int userId)
        {
            lock (Sync)
            {
                User user;
                Users.TryGetValue(userId, out user);
                return user;
            }
        }

        public User FindUserBySession(string sessionId)
        {
            lock (Sync)
            {
                int userId;
                return Sessions.TryGetValue(sessionId ?? "", out userId) ? Users[userId] : null;
            }
        }

        public Order GetOrder(string orderCode)
        {
            lock (Sync)
            {
                return Orders.FirstOrDefault(o => o.OrderCode == orderCode);
            }
        }

        // Only for tests: payment stays unpaid unless a test calls this.
        public void MarkOrderPaid(string orderCode)
        {
            lock (Sync)
            {
                Order order = Orders.First(o => o.OrderCode == orderCode);
                order.PayStatus = 1;
                if (order.OrderStatus == 1)
                {
                    order.OrderStatus = 2;
                }
            }
        }

        // Only for tests: moves an order on, e.g. to 5 (shipped) or 6 (signed for) for logistics.
        public void SetOrderStatus(string orderCode, int orderStatus)
        {
            lock (Sync)
            {
                Orders.First(o => o.OrderCode == orderCode).OrderStatus = orderStatus;
            }
        }

        // Only for tests: later posts with this session get 5001002.
        public void ExpireSession(string sessionId)
        {
            lock (Sync)
            {
                ExpiredSessions.Add(sessionId);
            }
        }

        public List<Report> GetReports()
        {
            lock (Sync)
            {
                return new List<Report>(Reports);
            }
        }

        // ---- transport ----

        void Listen(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                listener.Prefixes.Add("http://localhost:" + chosen + "/");
                try
                {
                    listener.Start();
                    Port = chosen;
                    break;
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 10)
                    {
                        throw;
                    }
                }
            }
            HttpListener current = listener;
            loop = new Thread(() => Loop(current));
            loop.IsBackground = true;
            loop.Start();
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Loop(HttpListener current)
        {
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string host = request.Headers["Host"];
            string baseUrl = string.IsNullOrEmpty(host) ? Url : "http://" + host;
            string path = request.Url.AbsolutePath;
            try
            {
                if (request.HttpMethod == "GET")
                {
                    ServeGet(context, path, baseUrl);
                    return;
                }
                MemoryStream body = new MemoryStream();
                request.InputStream.CopyTo(body);
                string reply;
                lock (Sync)
                {
                    reply = Dispatch(path, body.ToArray(), request, baseUrl);
                }
                Send(context.Response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("server: " + path + ": " + e);
                try
                {
                    Send(context.Response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(Envelope(500, "服务器内部错误", new JsonObject())));
                }
                catch (Exception)
                {
                }
            }
        }

        string Dispatch(string path, byte[] raw, HttpListenerRequest request, string baseUrl)
        {
            Call call = new Call();
            call.Path = path;
            call.Base = baseUrl;
            call.Raw = raw;
            call.ContentType = request.ContentType ?? "";
            if (!call.ContentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    call.Body = JsonNode.Parse(Encoding.UTF8.GetString(raw)) as JsonObject ?? new JsonObject();
                }
                catch (JsonException)
                {
                    call.Body = new JsonObject();
                }
                call.Data = call.Body["data"] as JsonObject ?? new JsonObject();
            }
            call.SessionId = call.Str("sessionId");
            if (call.SessionId == "" && call.Body["sessionId"] is JsonValue top && top.TryGetValue(out string topSession))
            {
                call.SessionId = topSession;
            }
            Cookie cookie = request.Cookies["sid"];
            if (call.SessionId == "" && cookie != null)
            {
                call.SessionId = cookie.Value;
            }

            Route route;
            if (!routes.TryGetValue(path.TrimEnd('/'), out route))
            {
                return Envelope(404, "接口不存在: " + path, new JsonObject());
            }
            try
            {
                call.User = SessionUser(call.SessionId, route.NeedsUser);
                JsonNode data = route.Handler(call) ?? new JsonObject();
                return Envelope(200, "", data);
            }
            catch (ApiError e)
            {
                return Envelope(e.Code, e.Message, new JsonObject());
            }
        }

        // The user behind the session; routes that need one get 5001003 (none sent),
        // 5001002 (expired) or 5001001 (unknown).
        User SessionUser(string sessionId, bool needed)
        {
            int userId;
            if (string.IsNullOrEmpty(sessionId))
            {
                if (needed)
                {
                    throw new ApiError(5001003, "请先登录");
                }
                return null;
            }
            if (ExpiredSessions.Contains(sessionId))
            {
                if (needed)
                {
                    throw new ApiError(5001002, "会话已过期，请重新登录");
                }
                return null;
            }
            if (!Sessions.TryGetValue(sessionId, out userId))
            {
                if (needed)
                {
                    throw new ApiError(5001001, "会话不存在，请重新登录");
                }
                return null;
            }
            return Users[userId];
        }

        static string Envelope(int code, string msg, JsonNode data)
        {
            JsonObject reply = new JsonObject
            {
                ["state"] = new JsonObject { ["code"] = code, ["msg"] = msg ?? "" },
                ["data"] = data,
            };
            return reply.ToJsonString(WriteOptions);
        }

        void Add(string path, Func<Call, JsonNode> handler, bool needsUser)
        {
            routes[path] = new Route { Handler = handler, NeedsUser = needsUser };
        }

        // The paths this server answers to POSTs.
        public List<string> RoutePaths
        {
            get { return routes.Keys.ToList(); }
        }

        static void Send(HttpListenerResponse response, int status, string contentType, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        // ---- GET: images, web pages, asset bundles, audio ----

        void ServeGet(HttpListenerContext context, string path, string baseUrl)
        {
            string lower = path.ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(path);
            if (lower.StartsWith("/img/"))
            {
                Send(context.Response, 200, "image/png", blankPng);
            }
            else if (lower.StartsWith("/bundle/"))
            {
                Send(context.Response, 200, "application/octet-stream", BundleBytes(name));
            }
            else if (lower.StartsWith("/audio/"))
            {
                Send(context.Response, 200, "audio/wav", silentWav);
            }
            else if (lower.StartsWith("/web/"))
            {
                string html;
                lock (Sync)
                {
                    html = WebPage(path, context.Request.QueryString, baseUrl);
                }
                Send(context.Response, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
            }
            else
            {
                Send(context.Response, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
            }
        }

        // What GET /bundle/<skuName>.ab answers; SkuVersion.md5 is the MD5 of these bytes.
        public static byte[] BundleBytes(string skuName)
        {
            return Encoding.UTF8.GetBytes("AB:" + skuName);
        }

        public static string Md5(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        }

        string WebPage(string path, System.Collections.Specialized.NameValueCollection query, string baseUrl)
        {
            StringBuilder html = new StringBuilder();
            string title = "小天马";
            StringBuilder body = new StringBuilder();
            if (path.StartsWith("/web/toy/getToyDetailById", StringComparison.OrdinalIgnoreCase))
            {
                int toyId;
                int.TryParse(query["toyId"], out toyId);
                ToyInfo toy = Catalog.Toys.FirstOrDefault(t => t.Id == toyId);
                title = toy != null ? toy.Name : "玩具详情";
                body.Append("<img src=\"" + baseUrl + "/img/toy_" + toyId + ".png\">");
                if (toy != null)
                {
                    body.Append("<p>" + toy.Desc + "</p><p>¥" + toy.Price + "</p>");
                }
                body.Append("<p><a href=\"misafen://moreButtonClick\">更多</a> ");
                body.Append("<a href=\"misafen://buyToy?goodId=" + toyId + "\">购买</a></p>");
            }
            else if (path.StartsWith("/web/store/getServiceAgree", StringComparison.OrdinalIgnoreCase))
            {
                title = "服务协议";
                body.Append("<p>" + Catalog.Bootstrap.ServiceAgree + "</p>");
            }
            else if (path.StartsWith("/web/store/contactUs", StringComparison.OrdinalIgnoreCase))
            {
                title = "联系我们";
                body.Append("<p>客服电话：400-000-0000</p>");
            }
            else
            {
                body.Append("<p>" + WebUtility.HtmlEncode(path) + "</p>");
            }
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body>");
            html.Append("<h1>" + title + "</h1>");
            html.Append(body);
            html.Append("<p><a href=\"misafen://closeWebView\">关闭</a></p></body></html>");
            return html.ToString();
        }

        static byte[] MakeBlankPng()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                zlib.Write(new byte[] { 0, 255, 255, 255, 0 });
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteBigEndian(stream, (uint)data.Length);
            stream.Write(typeBytes);
            stream.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeBytes.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(stream, ~crc);
        }

        static void WriteBigEndian(Stream stream, uint value)
        {
            stream.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        // 0.1 s of silence, 8 kHz mono 16-bit PCM.
        static byte[] MakeSilentWav()
        {
            int samples = 800;
            int dataSize = samples * 2;
            MemoryStream wav = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(wav);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + dataSize);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(16000);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(dataSize);
            writer.Write(new byte[dataSize]);
            writer.Flush();
            return wav.ToArray();
        }

        // ---- small helpers shared by the routes ----

        static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        static JsonArray ToJsonArray(IEnumerable<JsonNode> items)
        {
            return new JsonArray(items.ToArray());
        }

        // {count, list} with a 1-based page; pageSize 0 or less means all.
        static JsonObject Paged(IEnumerable<JsonNode> items, int page, int pageSize)
        {
            List<JsonNode> all = items.ToList();
            IEnumerable<JsonNode> shown = all;
            if (pageSize > 0)
            {
                shown = all.Skip(Math.Max(page - 1, 0) * pageSize).Take(pageSize);
            }
            return new JsonObject { ["count"] = all.Count, ["list"] = ToJsonArray(shown) };
        }

        static JsonObject ListOf(IEnumerable<JsonNode> items)
        {
            return Paged(items, 1, 0);
        }

        string NewSession(User user)
        {
            string sessionId = Guid.NewGuid().ToString("N");
            Sessions[sessionId] = user.UserId;
            return sessionId;
        }
    }
}
