using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Syvitix.Tests
{
    /// <summary>
    /// Starts the game as the host does, on a fresh engine and empty saved data.
    /// </summary>
    public static class TestGame
    {
        /// <summary>Fresh data; a player who has been through the shared (shop, sticky mat) tutorials unless told otherwise.</summary>
        public static void UseFreshData(bool sharedTutorialsDone = true)
        {
            Engine.Reset();
            // A new device: the server clock not synced yet, saved data writable.
            typeof(TimeServerSyncComponet).GetProperty("IsSync").SetValue(null, false);
            typeof(Preferences).GetProperty("IsReadOnly").SetValue(null, false);
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "syvitix-tests", Guid.NewGuid().ToString("N"));
            if (sharedTutorialsDone)
                foreach (TutorialSharedName name in Enum.GetValues(typeof(TutorialSharedName))) PlayerPrefs.SetInt("TutorialSharedKey_" + name, 1);
        }

        public static void Boot(bool loggedIn = false, bool sharedTutorialsDone = true)
        {
            UseFreshData(sharedTutorialsDone);
            VkPlugin.VkSender.LoggedIn = loggedIn;
            Player.Start();
        }

        /// <summary>A free port on this machine for a stand-in server.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Starts a stand-in server on a free port and points its host name there.</summary>
        public static T Serve<T>(T server, string host) where T : Servers.HttpServer
        {
            server.Start(FreePort());
            HostMap.Set(host, server.Port);
            return server;
        }

        public static string[] Scenes()
        {
            return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
        }
    }
}
