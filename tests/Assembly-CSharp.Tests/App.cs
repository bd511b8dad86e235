// Test helper: one server stand-in for the run, and a fresh start of the app (new data folder, the scene from the player's table).
using System;
using System.IO;
using Server;
using UnityEngine;
using Xunit;

// The app's and the engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class App
    {
        static AppServer server;

        // ConfigData reads SOLRIVAN_SOCKET once, so the servers start before any test can touch it.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void StartServers()
        {
            _ = Server;
        }

        public static AppServer Server
        {
            get
            {
                if (server == null)
                {
                    server = AppServer.Start(0);
                    Environment.SetEnvironmentVariable("SOLRIVAN_SERVER", server.Url);
                    Environment.SetEnvironmentVariable("SOLRIVAN_SOCKET", "127.0.0.1:" + server.SocketPort);
                }
                return server;
            }
        }

        // A new run of the app on a new device: empty PlayerPrefs, no objects, then the scene loaded.
        public static void Start(string scene, Action prefs = null)
        {
            Environment.SetEnvironmentVariable("SOLRIVAN_SERVER", Server.Url);
            Environment.SetEnvironmentVariable("UNITY_DATA", Path.Combine(Path.GetTempPath(), "unity-test-" + Guid.NewGuid()));
            Engine.Reset();
            PlayerPrefs.Reload();
            Debug.unityLogger.logEnabled = true;
            UnityEngine.Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            prefs?.Invoke();
            Player.Scenes.Install();
            Engine.LoadScene(scene);
        }

        // Starts on a device that already has an account from the server (as Login leaves it).
        public static void StartSignedIn(string scene)
        {
            Start("Login");
            Engine.RunUntil(() => Engine.ActiveScene == "Main", 10f);
            if (scene != "Main")
                Engine.LoadScene(scene);
        }

        public static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<T>();
        }
    }
}
