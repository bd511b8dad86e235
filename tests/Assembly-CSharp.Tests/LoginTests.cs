// The app's launch scene, started through the player's scene table.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginSceneStartsItsControllerWhichAsksForADeviceAccount()
        {
            Environment.SetEnvironmentVariable("UNITY_DATA", Path.Combine(Path.GetTempPath(), "unity-login-" + Guid.NewGuid()));
            Environment.SetEnvironmentVariable("SOLRIVAN_SERVER", "http://127.0.0.1:1");
            PlayerPrefs.Reload();
            Engine.Reset();
            Player.Scenes.Install();
            Engine.LoadScene("Login");
            Assert.NotNull(GameObject.Find("Login").GetComponent<Login>());
            Engine.Run(0.5f);
            Assert.Equal(-1, PlayerPrefs.GetInt("userId", -1));
            Assert.Equal("Login", Engine.ActiveScene);
        }
    }
}
