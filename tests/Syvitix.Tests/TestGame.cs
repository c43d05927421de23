using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Syvitix.Tests
{
    /// <summary>
    /// Starts the game as the host does, on a fresh engine and empty saved data.
    /// </summary>
    public static class TestGame
    {
        public static void UseFreshData()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "syvitix-tests", Guid.NewGuid().ToString("N"));
        }

        public static void Boot(bool loggedIn = false)
        {
            UseFreshData();
            VkPlugin.VkSender.LoggedIn = loggedIn;
            Player.Start();
        }

        public static string[] Scenes()
        {
            return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
        }
    }
}
