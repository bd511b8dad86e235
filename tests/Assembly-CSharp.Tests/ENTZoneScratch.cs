using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class ENTZoneScratch
    {
        readonly ITestOutputHelper o;
        public ENTZoneScratch(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Scratch()
        {
            App.StartSignedIn("Main");
            Engine.RunUntil(() => AppBootstrapManager.Instance.GetGameSwitchConf(), 5);
            o.WriteLine(Player.Commands.Run("send MainPageCtr LoadENTZone"));
            Engine.RunUntil(() => Engine.ActiveScene == "ENTZone", 5);
            Engine.RunUntil(() => Player.Commands.Run("dump").Contains("Item0"), 5); Engine.Run(1);
            Debug.unityLogger.logEnabled = true;
            Debug.unityLogger.logEnabled = false;
            o.WriteLine(Player.Commands.Run("dump"));
            Debug.unityLogger.logEnabled = true;
            foreach (var m in new[]{"ShowPlayingMovie"}) {
                o.WriteLine(Player.Commands.Run("send ENTZoneCtl " + m));
                Engine.RunUntil(() => Player.Commands.Run("dump").Contains("Item0"), 5); Engine.Run(1);
                o.WriteLine(Player.Commands.Run("dump"));
            }
            foreach (var r in Engine.Roots()) if (r.name=="Canvas") Walk(r.transform, "");
        }

        void Walk(Transform t, string ind)
        {
            o.WriteLine(ind + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " [" + string.Join(",", t.gameObject.GetComponents<Component>().Select(c => c.GetType().Name)) + "]");
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), ind + "  ");
        }
    }
}
