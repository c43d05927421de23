// The host's stand-in for the Unity player: starts MainScene, runs the player loop on the game clock, carries out steps and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syvitix.Assets.Code.Component.MainScene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Player
    {
        private const float SettleSeconds = 1f;
        private const float MaxSettleSeconds = 20f;
        private static bool _hasFocus;

        /// <summary>Registers the device's plugins, the scenes and the animation events, then loads MainScene and lets the boot settle.</summary>
        public static void Start()
        {
            _hasFocus = true;
            VkPlugin.VkSender.Register();
            // The chat server's stand-in runs on this machine, on the port SYVITIX_HOSTS gives its host name.
            Syvitix.ServerConnection.Host = "localhost";
            Syvitix.ServerConnection.Port = HostMap.Port("chat.example");
            Scenes.Register();
            AnimationEvents.Register();
            Engine.OnFrame = MobileNativeDialog.AnswerPending;
            SceneManager.OnLoadPrinted = Console.WriteLine;
            SceneManager.LoadScene(Scenes.MainScene);
            // The boot ends when the walls open on the first scene.
            RunPaced(() => WallManagerComponent.Instance != null && WallManagerComponent.Instance.ISOpen, MaxSettleSeconds);
            Settle();
        }

        /// <summary>Runs frames until the UI takes input again (no transition running) and no request is in flight, or the app
        /// has quit; past the first second, frames keep pace with real time, as the game times some waits with the device's clock.</summary>
        public static void Settle()
        {
            Engine.Run(SettleSeconds);
            RunPaced(() => Application.IsQuitting || EventSystem.current != null && EventSystem.current.enabled && Engine.RequestsInFlight == 0,
                MaxSettleSeconds);
        }

        /// <summary>Runs frames paced to real time, as on a device, until the condition holds or the seconds have passed;
        /// tells whether it holds.</summary>
        public static bool RunPaced(Func<bool> until, float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            var start = Time.unscaledTime;
            while (!until() && Time.unscaledTime < start + seconds - 1e-4f)
            {
                Engine.Frame();
                var ahead = Time.unscaledTime - start - clock.Elapsed.TotalSeconds;
                if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            return until();
        }

        /// <summary>Carries out one step: Type.Method[=arg], key=Escape, hit=TypeA,TypeB, wait=S, focus=false|true, answer=YES|NO,
        /// input=TEXT (typed into the active input field).</summary>
        public static void Step(string step)
        {
            var eq = step.IndexOf('=');
            var name = eq < 0 ? step : step.Substring(0, eq);
            var arg = eq < 0 ? null : step.Substring(eq + 1);
            switch (name)
            {
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                case "wait": RunPaced(() => false, float.Parse(arg, CultureInfo.InvariantCulture)); return;
                case "answer": MobileNativeDialog.NextAnswer = (MNDialogResult)Enum.Parse(typeof(MNDialogResult), arg); return;
                case "input": foreach (var field in Object.FindObjectsOfType<InputField>()) field.text = arg; return;
                case "focus": Focus(bool.Parse(arg)); break;
                case "hit":
                    var parts = arg.Split(',');
                    Physics2D.Contact(Find(parts[0]).gameObject, Find(parts[1]).gameObject);
                    break;
                default: Call(name, arg); break;
            }
            Settle();
        }

        /// <summary>The app closes: as on Android, the activity pauses first (focus lost), then every live behaviour gets
        /// OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            if (_hasFocus) Focus(false);
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>()) Engine.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        private static void Focus(bool focus)
        {
            _hasFocus = focus;
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Engine.Call(b, "OnApplicationFocus", focus);
                Engine.Call(b, "OnApplicationPause", !focus);
            }
        }

        private static Component Find(string typeName)
        {
            var found = Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
            if (found == null) throw new InvalidOperationException("No live " + typeName);
            return found;
        }

        /// <summary>Calls a handler on the live component (a tap on the button wired to it), or a static one of that live component's type.</summary>
        private static void Call(string typeAndMethod, string arg)
        {
            var dot = typeAndMethod.LastIndexOf('.');
            var methodName = typeAndMethod.Substring(dot + 1);
            var target = Find(typeAndMethod.Substring(0, dot));
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
            object[] args = null;
            if (arg != null)
            {
                var parameterType = method.GetParameters()[0].ParameterType;
                args = new[] { parameterType.IsEnum ? Enum.Parse(parameterType, arg) : Convert.ChangeType(arg, parameterType, CultureInfo.InvariantCulture) };
            }
            object result;
            try
            {
                result = method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            var routine = result as System.Collections.IEnumerator;
            if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
        }

        /// <summary>The screen: the loaded scenes, what the animators show (IsShow) or open (IsOpened), the dialogs shown
        /// (PanelOfferFliesShow), and the active texts.</summary>
        public static string Screen()
        {
            var scenes = string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            var animators = Object.FindObjectsOfType<Animator>();
            var shown = animators.Where(a => a.GetBool("IsShow")).Select(a => a.gameObject.name);
            var opened = animators.Where(a => a.GetBool("IsOpened")).Select(a => a.gameObject.name);
            var dialogs = animators.Where(a => a.GetBool("PanelOfferFliesShow")).Select(a => a.gameObject.name);
            var texts = Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.gameObject.name + ": " + t.text);
            return "scenes: " + scenes + Environment.NewLine + "shown: " + string.Join(", ", shown) + "; opened: " + string.Join(", ", opened)
                + "; dialogs: " + string.Join(", ", dialogs) + Environment.NewLine + string.Join(Environment.NewLine, texts.Select(t => "  " + t));
        }
    }
}
