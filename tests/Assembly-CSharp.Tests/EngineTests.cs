// The engine behaviour that the app's jobs rest on: lifecycle order, coroutine waits, messages to private methods, scene loads.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Recorder : MonoBehaviour
    {
        public static readonly List<string> Log = new List<string>();

        void Awake()
        {
            Log.Add("Awake");
        }

        void OnEnable()
        {
            Log.Add("OnEnable");
        }

        void Start()
        {
            Log.Add("Start");
        }

        void Update()
        {
            if (!Log.Contains("Update"))
                Log.Add("Update");
        }

        void OnDisable()
        {
            Log.Add("OnDisable");
        }

        void OnDestroy()
        {
            Log.Add("OnDestroy");
        }

        void Hidden(string value)
        {
            Log.Add("Hidden " + value);
        }

        public IEnumerator Waits()
        {
            Log.Add("before");
            yield return new WaitForSeconds(1f);
            Log.Add("after 1s");
            yield return Nested();
            Log.Add("after nested");
        }

        IEnumerator Nested()
        {
            yield return null;
            Log.Add("nested");
        }
    }

    public class EngineTests
    {
        public EngineTests()
        {
            Engine.Reset();
            Recorder.Log.Clear();
        }

        [Fact]
        public void LifecycleRunsInUnityOrderAndStartWaitsForTheFrame()
        {
            var go = new GameObject("r");
            go.AddComponent<Recorder>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, Recorder.Log);
            go.SetActive(false);
            go.SetActive(true);
            Assert.DoesNotContain("Start", Recorder.Log);
            Engine.Frame(0.02f);
            Assert.Equal(new[] { "Awake", "OnEnable", "OnDisable", "OnEnable", "Start", "Update" }, Recorder.Log);
            Object.Destroy(go);
            Assert.True(go != null);
            Engine.Frame(0.02f);
            Assert.True(go == null);
            Assert.Equal("OnDestroy", Recorder.Log[Recorder.Log.Count - 1]);
        }

        [Fact]
        public void CoroutineWaitsForSecondsAndNestedRoutines()
        {
            var r = new GameObject("r").AddComponent<Recorder>();
            r.StartCoroutine(r.Waits());
            Assert.Contains("before", Recorder.Log);
            Engine.Run(0.5f);
            Assert.DoesNotContain("after 1s", Recorder.Log);
            Assert.True(Engine.RunUntil(() => Recorder.Log.Contains("after 1s"), 0.6f));
            Assert.DoesNotContain("nested", Recorder.Log);
            Engine.Frame(0.02f);
            Assert.Contains("after nested", Recorder.Log);
        }

        [Fact]
        public void SendMessageReachesAPrivateMethod()
        {
            var go = new GameObject("AppGlobal");
            go.AddComponent<Recorder>();
            GameObject.Find("AppGlobal").SendMessage("Hidden", "x");
            Assert.Contains("Hidden x", Recorder.Log);
        }

        [Fact]
        public void SceneLoadKeepsOnlyDontDestroyOnLoadObjects()
        {
            Engine.Scenes["A"] = () => new GameObject("inA");
            Engine.Scenes["B"] = () => new GameObject("inB");
            SceneManager.LoadScene("A");
            var kept = new GameObject("kept");
            Object.DontDestroyOnLoad(kept);
            SceneManager.LoadScene("B");
            Assert.Null(GameObject.Find("inA"));
            Assert.NotNull(GameObject.Find("inB"));
            Assert.NotNull(GameObject.Find("kept"));
        }
    }
}
