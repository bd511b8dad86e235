// The old version's socket protocol: Message.Send with the callers' requests → NetUtil → the socket server stand-in,
// and back through Message.Dispatch to the callback, pumped as GameManager.Update does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MessagePump : MonoBehaviour
    {
        void Update()
        {
            Message.ProcessTimeDelayOrOut();
            Message.ProcessReceive();
        }
    }

    public class OldNetTests
    {
        static Server.SocketServer Socket
        {
            get { return App.Server.Socket; }
        }

        public OldNetTests()
        {
            Engine.Reset();
            Debug.unityLogger.logEnabled = true;
            new GameObject("GameManager").AddComponent<MessagePump>();
            GameData.isLoginOK = false;
            GameData.taskCnt.Clear();
        }

        static SpObject Table(params object[] args)
        {
            return new SpObject(SpObject.ArgType.Table, args);
        }

        // Sends as the callers do and returns the codes and replies the callback got for this request.
        static List<(TimeCode code, SpObject response)> Send(string proto, SpObject request)
        {
            List<(TimeCode, SpObject)> got = new List<(TimeCode, SpObject)>();
            Message.Send(proto, request, (code, response, req) =>
            {
                if (req == null || req == request)
                    got.Add((code, response));
            });
            return got;
        }

        static SpObject Reply(string proto, SpObject request)
        {
            List<(TimeCode code, SpObject response)> got = Send(proto, request);
            Assert.True(Engine.RunUntil(() => got.Any(g => g.response != null), 30f));
            (TimeCode code, SpObject response) reply = got.First(g => g.response != null);
            Assert.Equal(TimeCode.Success, reply.code);
            return reply.response;
        }

        // A new account on the server, signed in as UIAccess leaves GameData.
        static string NewAccount()
        {
            string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Assert.Equal(0, Reply(MsgType.CG_SIGN_UP, Table("account", account, "pwd", "secret1"))["err_code"].AsInt());
            GameData.account = account;
            GameData.isLoginOK = true;
            return account;
        }

        [Fact]
        public void SignUpThenSignInWithTheSameRequestAndTheErrCodes()
        {
            string account = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
            SpObject request = Table("account", account, "pwd", "secret1");
            Assert.Equal(0, Reply(MsgType.CG_SIGN_UP, request)["err_code"].AsInt());
            Assert.Equal(1, Reply(MsgType.CG_SIGN_UP, Table("account", account, "pwd", "other12"))["err_code"].AsInt());

            request.Insert("type", 1);
            SpObject r = Reply(MsgType.CG_SIGN_IN, request);
            Assert.Equal(0, r["err_code"].AsInt());
            Assert.Equal(account, r["name"].AsString());
            Assert.Equal(0, r["score"].AsInt() + r["vip"].AsInt() + r["icon"].AsInt() + r["exp"].AsInt() + r["down_flag"].AsInt());
            Assert.Equal("", r["address"].AsString() + r["birth"].AsString());

            Assert.Equal(1, Reply(MsgType.CG_SIGN_IN, Table("type", 1, "account", account + "x", "pwd", "secret1"))["err_code"].AsInt());
            Assert.Equal(2, Reply(MsgType.CG_SIGN_IN, Table("type", 1, "account", account, "pwd", "wrong12"))["err_code"].AsInt());
        }

        [Fact]
        public void ChangeIconAnswersOkAndFalse()
        {
            string account = NewAccount();
            Assert.True(Reply(MsgType.CG_CHANGE_ICON, Table("account", account, "icon", 4))["ok"].AsBoolean());
            Assert.Equal(4, Socket.Find(account).Icon);
            Assert.False(Reply(MsgType.CG_CHANGE_ICON, Table("account", account, "icon", 9))["ok"].AsBoolean());
            Assert.Equal(4, Reply(MsgType.CG_SIGN_IN, Table("type", 1, "account", account, "pwd", "secret1"))["icon"].AsInt());
        }

        [Fact]
        public void ChangeNameAnswersFalseWhenTheNameIsTaken()
        {
            string other = NewAccount();
            string account = NewAccount();
            Assert.True(Reply(MsgType.CG_CHANGE_NAME, Table("account", account, "name", "小明同学"))["ok"].AsBoolean());
            Assert.Equal("小明同学", Socket.Find(account).Name);
            Assert.False(Reply(MsgType.CG_CHANGE_NAME, Table("account", other, "name", "小明同学"))["ok"].AsBoolean());
            Assert.Equal(other, Socket.Find(other).Name);
        }

        [Fact]
        public void ChangeBirthAnswersOkAndFalse()
        {
            string account = NewAccount();
            Assert.True(Reply(MsgType.CG_CHANGE_BIRTHDAY, Table("account", account, "birth", "2012-6-1"))["ok"].AsBoolean());
            Assert.False(Reply(MsgType.CG_CHANGE_BIRTHDAY, Table("account", account, "birth", "2012-2-30"))["ok"].AsBoolean());
            Assert.Equal("2012-6-1", Reply(MsgType.CG_SIGN_IN, Table("type", 1, "account", account, "pwd", "secret1"))["birth"].AsString());
        }

        [Fact]
        public void ChangeAddressAnswersOkAndFalse()
        {
            string account = NewAccount();
            Assert.True(Reply(MsgType.CG_CHANGE_ADDRESS, Table("account", account, "address", "广东省-深圳市-南山区"))["ok"].AsBoolean());
            Assert.False(Reply(MsgType.CG_CHANGE_ADDRESS, Table("account", account, "address", "广东省-深圳市"))["ok"].AsBoolean());
            Assert.Equal("广东省-深圳市-南山区", Socket.Find(account).Address);
        }

        [Fact]
        public void DailyTasksFillTaskCountsAndStopAtTheMaximum()
        {
            bool added = ConfigData.instance.dailyTaskConfig.TryAdd(5, new ConfigData.CTaskReward { type = 5, maxCnt = 2 });
            ConfigData.instance.dailyTaskConfig.TryAdd(2, new ConfigData.CTaskReward { type = 2, maxCnt = 1 });
            try
            {
                string account = NewAccount();
                Message.Send(MsgType.CG_GET_DAILY_TASK_LIST, Table("account", GameData.account), NetCommonCallBack.Net_CallBack_GetDailyTask);
                Assert.True(Engine.RunUntil(() => GameData.taskCnt.Count == ConfigData.instance.dailyTaskConfig.Count, 30f));
                Assert.All(GameData.taskCnt.Values, c => Assert.Equal(0, c));

                // UIAnim after a watched film, GameItem after a launched game.
                Message.Send(MsgType.CG_UPDATE_DAILY_TASK_DATA, Table("account", GameData.account, "id", 2), NetCommonCallBack.Net_CallBack_UpdateDailyTaskData);
                int max = ConfigData.instance.dailyTaskConfig[5].maxCnt;
                for (int i = 1; i <= max + 1; i++)
                {
                    GameData.CompleteDailyTask(5);
                    Engine.RunUntil(() => GameData.taskCnt[5] == i, i <= max ? 30f : 1f);
                }
                Assert.Equal(1, GameData.taskCnt[2]);
                Assert.Equal(max, GameData.taskCnt[5]);
                Assert.Equal(max, Socket.Find(account).Tasks[5]);

                GameData.taskCnt.Clear();
                Message.Send(MsgType.CG_GET_DAILY_TASK_LIST, Table("account", GameData.account), NetCommonCallBack.Net_CallBack_GetDailyTask);
                Assert.True(Engine.RunUntil(() => GameData.taskCnt.GetValueOrDefault(5) == max, 30f));
            }
            finally
            {
                if (added)
                {
                    ConfigData.instance.dailyTaskConfig.Remove(5);
                    ConfigData.instance.dailyTaskConfig.Remove(2);
                }
            }
        }

        [Fact]
        public void DownloadFlagSetsTheGamesBitOnceAndOkFalseLeavesIt()
        {
            string account = NewAccount();
            GameData.downFlag = 0;
            GameData.CompleteOnceTask(3);
            Assert.True(Engine.RunUntil(() => GameData.downFlag == 4, 30f));
            Assert.Equal(4, Socket.Find(account).DownFlag);

            List<SpObject> replies = new List<SpObject>();
            Message.PtAction listen = (code, response, request) => { if (response != null) replies.Add(response); };
            Message.AddProtocolCallback(MsgType.CG_SET_DOWN_FLAG, listen);
            GameData.CompleteOnceTask(3);
            GameData.account = account + "x";
            GameData.CompleteOnceTask(4);
            Assert.True(Engine.RunUntil(() => replies.Count == 1, 30f));
            Message.RemoveProtocolCallback(MsgType.CG_SET_DOWN_FLAG, listen);
            Assert.False(replies[0]["ok"].AsBoolean());
            Assert.Equal(4, GameData.downFlag);
        }

        [Fact]
        public void UpdateCheckLogsWhetherANewVersionIsOut()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                Message.Send(MsgType.CG_CHECK_NEED_UPDATE, Table("version", "1.5.1"), NetCommonCallBack.Net_CallBack_Check_Need_Update);
                Assert.True(Engine.RunUntil(() => log.ToString().Contains("已是最新版本"), 30f));
                Socket.Version = "1.6.0";
                Message.Send(MsgType.CG_CHECK_NEED_UPDATE, Table("version", "1.5.1"), NetCommonCallBack.Net_CallBack_Check_Need_Update);
                Assert.True(Engine.RunUntil(() => log.ToString().Contains("有新版本：1.6.0"), 30f));
            }
            finally
            {
                Socket.Version = "1.5.1";
                Console.SetOut(console);
            }
        }

        [Fact]
        public void AReplyThatNeverComesGivesTimeDelayThenTimeOut()
        {
            lock (Socket.Sync)
                Socket.Silent.Add(MsgType.CG_SIGN_IN);
            try
            {
                List<(TimeCode code, SpObject response)> got = Send(MsgType.CG_SIGN_IN, Table("type", 1, "account", "nobody1", "pwd", "secret1"));
                Assert.True(Engine.RunUntil(() => got.Any(g => g.code == TimeCode.TimeOut), 600f));
                Assert.Equal(new[] { TimeCode.TimeDelay, TimeCode.TimeOut }, got.Select(g => g.code));
                Assert.All(got, g => Assert.Null(g.response));
            }
            finally
            {
                lock (Socket.Sync)
                    Socket.Silent.Clear();
            }
        }
    }
}
