// Stand-in for the old version's game server: its sproto socket protocol on its own loopback port. Each packet is a
// 4-byte big-endian length and UTF-8 JSON {"op","proto","session","arg"}, as the app's sproto stand-in writes it.
// Accounts, profiles, daily task counts and download flags live in memory; a finished task adds its reward from the app's
// own TaskRewardConfig.xml to the account's score and exp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Xml.Linq;

namespace Server
{
    public class OldAccount
    {
        public string Account = "";
        public string Pwd = "";
        public string Name = "";
        public int Score;
        public int Vip;
        public int Icon;
        public string Address = "";
        public int Exp;
        public string Birth = "";
        public int DownFlag;
        public string TaskDay = "";
        public Dictionary<int, int> Tasks = new Dictionary<int, int>();
    }

    public class SocketServer
    {
        public readonly object Sync = new object();
        public Dictionary<string, OldAccount> Accounts = new Dictionary<string, OldAccount>();
        public string Version = "1.5.1";
        // Only for tests: protocols that get no reply.
        public HashSet<string> Silent = new HashSet<string>();

        TcpListener listener;

        static readonly XElement Rewards = Config("TaskRewardConfig"), Levels = Config("ExpConfig");

        public int Port { get; private set; }

        public static SocketServer Start(int port)
        {
            SocketServer server = new SocketServer();
            server.listener = new TcpListener(IPAddress.Loopback, port);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            Thread loop = new Thread(server.Accept);
            loop.IsBackground = true;
            loop.Start();
            return server;
        }

        public void Stop()
        {
            listener.Stop();
        }

        public OldAccount Find(string account)
        {
            lock (Sync)
            {
                OldAccount a;
                Accounts.TryGetValue(account, out a);
                return a;
            }
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread serve = new Thread(() => Serve(client));
                serve.IsBackground = true;
                serve.Start();
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                while (Read(stream, head))
                {
                    byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                    if (!Read(stream, body))
                        return;
                    JsonObject packet = JsonNode.Parse(body).AsObject();
                    string proto = (string)packet["proto"];
                    JsonObject arg = packet["arg"] as JsonObject ?? new JsonObject();
                    JsonObject reply;
                    lock (Sync)
                    {
                        if (Silent.Contains(proto))
                            continue;
                        reply = Answer(proto, arg);
                    }
                    if (reply == null)
                    {
                        Console.Error.WriteLine("socket: unknown protocol " + proto);
                        continue;
                    }
                    JsonObject response = new JsonObject { ["op"] = "response", ["proto"] = proto, ["session"] = (int)packet["session"], ["arg"] = reply };
                    byte[] data = Encoding.UTF8.GetBytes(response.ToJsonString());
                    byte[] size = { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
                    try
                    {
                        stream.Write(size, 0, 4);
                        stream.Write(data, 0, data.Length);
                    }
                    catch (IOException)
                    {
                        return;
                    }
                }
            }
        }

        static bool Read(NetworkStream stream, byte[] buffer)
        {
            int got = 0;
            try
            {
                while (got < buffer.Length)
                {
                    int n = stream.Read(buffer, got, buffer.Length - got);
                    if (n <= 0)
                        return false;
                    got += n;
                }
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }

        static string Str(JsonObject arg, string key)
        {
            return arg[key] is JsonValue v && v.TryGetValue(out string s) ? s : "";
        }

        static int Int(JsonObject arg, string key)
        {
            return arg[key] == null ? 0 : (int)arg[key];
        }

        static XElement Config(string name)
        {
            return XElement.Load(Path.Combine(Path.GetDirectoryName(typeof(SocketServer).Assembly.Location), name + ".xml"));
        }

        // The vip amounts from level 10 on, else the normal ones. As the app counts it, the level is that of the next
        // threshold the exp has not passed, so level 10 starts past level 9's threshold.
        static void Reward(OldAccount a, string table, int type)
        {
            XElement row = Rewards.Element(table).Elements("item").First(e => (int)e.Attribute("type") == type);
            bool vip = a.Exp > (int)Levels.Element("Config").Elements("item").First(e => (int)e.Attribute("level") == 9).Attribute("exp");
            a.Score += (int)row.Attribute(vip ? "vScore" : "nScore");
            a.Exp += (int)row.Attribute(vip ? "vExp" : "nExp");
        }

        JsonObject Answer(string proto, JsonObject arg)
        {
            OldAccount a;
            Accounts.TryGetValue(Str(arg, "account"), out a);
            if (a != null && a.TaskDay != DateTime.Today.ToString("yyyy-MM-dd"))
            {
                a.TaskDay = DateTime.Today.ToString("yyyy-MM-dd");
                a.Tasks.Clear();
            }
            switch (proto)
            {
                case "signup":
                    if (a != null)
                        return new JsonObject { ["err_code"] = 1 };
                    string account = Str(arg, "account");
                    Accounts[account] = new OldAccount { Account = account, Pwd = Str(arg, "pwd"), Name = account };
                    return new JsonObject { ["err_code"] = 0 };
                case "signin":
                    if (a == null)
                        return new JsonObject { ["err_code"] = 1 };
                    if (a.Pwd != Str(arg, "pwd"))
                        return new JsonObject { ["err_code"] = 2 };
                    return new JsonObject
                    {
                        ["err_code"] = 0, ["name"] = a.Name, ["score"] = a.Score, ["vip"] = a.Vip, ["icon"] = a.Icon,
                        ["address"] = a.Address, ["exp"] = a.Exp, ["birth"] = a.Birth, ["down_flag"] = a.DownFlag,
                    };
                case "change_icon":
                    int icon = Int(arg, "icon");
                    bool ok = a != null && icon >= 0 && icon <= 8;
                    if (ok)
                        a.Icon = icon;
                    return new JsonObject { ["ok"] = ok };
                case "change_name":
                    string name = Str(arg, "name");
                    ok = a != null && name != "" && !Accounts.Values.Any(o => o != a && o.Name == name);
                    if (ok)
                        a.Name = name;
                    return new JsonObject { ["ok"] = ok };
                case "change_birth":
                    string birth = Str(arg, "birth");
                    ok = a != null && DateTime.TryParseExact(birth, "yyyy-M-d", null, System.Globalization.DateTimeStyles.None, out DateTime day) && day <= DateTime.Today;
                    if (ok)
                        a.Birth = birth;
                    return new JsonObject { ["ok"] = ok };
                case "change_address":
                    string address = Str(arg, "address");
                    ok = a != null && address.Split('-').Length == 3 && !address.Split('-').Contains("");
                    if (ok)
                        a.Address = address;
                    return new JsonObject { ["ok"] = ok };
                case "get_daily_task_list":
                    JsonArray list = new JsonArray();
                    if (a != null)
                        foreach (KeyValuePair<int, int> t in a.Tasks)
                            list.Add(new JsonObject { ["id"] = t.Key, ["cnt"] = t.Value });
                    return new JsonObject { ["task_list"] = list };
                case "update_daily_task_data":
                    int id = Int(arg, "id");
                    if (a == null)
                        return new JsonObject { ["ok"] = false, ["id"] = id, ["cnt"] = 0 };
                    a.Tasks[id] = a.Tasks.GetValueOrDefault(id) + 1;
                    Reward(a, "DailyTaskConfig", id);
                    return new JsonObject { ["ok"] = true, ["id"] = id, ["cnt"] = a.Tasks[id] };
                case "set_down_flag":
                    int appid = Int(arg, "appid");
                    ok = a != null && appid >= 1 && appid <= 31;
                    if (ok)
                    {
                        Reward(a, "OnceTaskConfig", appid);
                        a.DownFlag |= 1 << (appid - 1);
                    }
                    return new JsonObject { ["ok"] = ok, ["down_flag"] = a == null ? 0 : a.DownFlag };
                case "check_need_update":
                    return new JsonObject { ["need_update"] = Str(arg, "version") != Version, ["version"] = Version };
            }
            return null;
        }
    }
}
