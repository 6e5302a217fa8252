using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The example's commands: what a player does with the device (taps, fingers held, tilt, keys,
    /// a gamepad) and what the host does (run frames, print what is up, quit).
    /// </summary>
    public class Commands
    {
        public const float Frame = 1f / 60f;

        private readonly TextWriter output;
        private readonly bool realTime;

        /// <summary>With realTime, frames keep pace with the wall clock, as on a device.</summary>
        public Commands(TextWriter output, bool realTime = false)
        {
            this.output = output;
            this.realTime = realTime;
        }

        public void Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            string argument = words.Length > 1 ? string.Join(" ", words.Skip(1)) : "";
            switch (words[0])
            {
                case "click": Click(argument); break;
                case "hold": Hold(argument); break;
                case "swipe": Swipe(argument); break;
                case "tilt": UnityHost.SetAcceleration(new Vector3(Number(argument), 0f, -1f)); Step(); break;
                case "key": Key(argument); break;
                case "pad": Pad(words.Skip(1).ToArray()); break;
                case "wait": Wait(Number(argument)); break;
                case "background": Background(Number(argument)); break;
                case "show": Show(); break;
                case "quit": UnityHost.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static void Step()
        {
            UnityHost.Step(Frame);
        }

        void Wait(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int frame = 1; frame <= Math.Round(seconds / Frame); frame++)
            {
                Step();
                int ahead = (int)(frame * Frame * 1000f - clock.ElapsedMilliseconds);
                if (realTime && ahead > 0)
                    System.Threading.Thread.Sleep(ahead);
            }
        }

        /// <summary>
        /// Taps the button on the active object of that name (or path; NAME#N for the N-th where
        /// several match), as the event system would: the pointer goes to the button's place.
        /// </summary>
        public void Click(string name)
        {
            GameObject target = FindButton(name);
            if (target == null)
            {
                output.WriteLine("no active button " + name);
                return;
            }
            UnityHost.SetMousePosition(target.transform.position);
            var data = new PointerEventData { pointerPress = target, position = target.transform.position };
            // As the event system does, an exception in a handler is logged and the tap goes on.
            foreach (IEventSystemHandler handler in target.GetComponents<IEventSystemHandler>())
            {
                if (!((Behaviour)handler).isActiveAndEnabled) continue;
                try
                {
                    if (handler is IPointerDownHandler) ((IPointerDownHandler)handler).OnPointerDown(data);
                    if (handler is IPointerUpHandler) ((IPointerUpHandler)handler).OnPointerUp(data);
                    if (handler is IPointerClickHandler) ((IPointerClickHandler)handler).OnPointerClick(data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is System.Reflection.TargetInvocationException ? e.InnerException : e);
                }
            }
            Step();
        }

        static GameObject FindButton(string name)
        {
            string[] parts = name.Split('#');
            string[] path = parts[0].Split('/');
            int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                Transform t = button.transform;
                bool match = true;
                for (int i = path.Length - 1; i >= 0 && match; i--, t = t.parent)
                    match = t != null && t.name == path[i];
                if (match && --index == 0)
                    return button.gameObject;
            }
            return null;
        }

        /// <summary>A finger swiping across the middle of the screen, to the left or right.</summary>
        void Swipe(string direction)
        {
            float step = direction == "left" ? -5f : 5f;
            var position = new Vector2(Screen.width * 0.5f - 5f * step, Screen.height * 0.5f);
            for (int i = 0; i <= 10; i++)
            {
                UnityHost.Touch(0, position + new Vector2(step * i, 0f));
                Step();
            }
            UnityHost.Release(0);
            Step();
        }

        /// <summary>A finger on the lower left or right half of the screen, or none.</summary>
        void Hold(string side)
        {
            UnityHost.Release(0);
            if (side == "left" || side == "right")
            {
                Step();
                UnityHost.Touch(0, new Vector2((side == "left" ? 0.25f : 0.75f) * Screen.width, 0.25f * Screen.height));
            }
            Step();
        }

        void Key(string name)
        {
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            UnityHost.SetKey(key, true);
            Step();
            UnityHost.SetKey(key, false);
            Step();
        }

        /// <summary>pad connect|disconnect, pad stick X Y, pad dpad up|down|left|right, pad press a|b|x|y|start.</summary>
        void Pad(string[] words)
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "connect": UnityHost.SetJoysticks("Gamepad"); Step(); break;
                case "disconnect": UnityHost.SetJoysticks(); Step(); break;
                case "stick":
                    UnityHost.SetAxis("LeftStickX", Number(words[1]));
                    UnityHost.SetAxis("LeftStickY", Number(words[2]));
                    Step();
                    break;
                case "dpad":
                    string axis = words[1] == "up" || words[1] == "down" ? "DPadY" : "DPadX";
                    UnityHost.SetAxis(axis, words[1] == "up" || words[1] == "right" ? 1f : -1f);
                    Step();
                    UnityHost.SetAxis(axis, 0f);
                    Step();
                    break;
                case "press":
                    var button = new[] { "a", "b", "x", "y", "", "", "", "start" };
                    var key = KeyCode.JoystickButton0 + Array.IndexOf(button, words[1].ToLowerInvariant());
                    UnityHost.SetKey(key, true);
                    Step();
                    UnityHost.SetKey(key, false);
                    Step();
                    break;
                default: output.WriteLine("pad connect|disconnect|stick X Y|dpad DIR|press BUTTON"); break;
            }
        }

        /// <summary>The app goes to the background for a while (no frames run; the clock goes on) and comes back.</summary>
        void Background(float seconds)
        {
            UnityHost.Pause(true);
            if (realTime)
                System.Threading.Thread.Sleep((int)(seconds * 1000f));
            UnityHost.Pause(false);
            Step();
        }

        /// <summary>Prints the screens that are up with the texts they show, the game state, credits, distance and records.</summary>
        public void Show()
        {
            var menuSystem = UnityEngine.Object.FindObjectOfType<MenuSystem>();
            if (menuSystem != null)
            {
                foreach (MenuScreen screen in menuSystem.GetComponentsInChildren<MenuScreen>())
                {
                    string texts = string.Join(" | ", screen.GetComponentsInChildren<Text>().Where(t => t.text != "" && t.transform.lossyScale.x != 0f).Select(t => t.name + ": " + t.text.Trim()));
                    output.WriteLine("screen " + screen.name + (texts == "" ? "" : "  [" + texts + "]"));
                }
            }
            foreach (Text text in menuSystem.GetComponentsInChildren<Text>().Where(t => t.text != "" && t.GetComponentInParent<MenuScreen>() == null && t.GetComponentInParent<InfoPopup>() == null))
                output.WriteLine(text.name + ": " + text.text.Trim().Replace("\n", " | "));
            var popup = UnityEngine.Object.FindObjectOfType<InfoPopup>();
            if (popup != null && popup.messageText.gameObject.activeInHierarchy)
                output.WriteLine("message " + popup.messageText.text);
            PlayerControl ship = GameManager.Player;
            output.WriteLine("state " + GameManager.CurrentState + ", time scale " + Time.timeScale + (ship.gameObject.activeInHierarchy ? string.Format(CultureInfo.InvariantCulture, ", ship at x {0:F1} z {1:F1}", ship.transform.position.x, ship.transform.position.z) : ""));
            output.WriteLine("credits " + GameManager.TotalCredits + " (this race " + GameManager.CreditsThisRace + ")");
            output.WriteLine("distance " + GameManager.LevelManager.TotalDistance);
            output.WriteLine("records " + string.Join(", ", GameManager.WorldsInfo.worldItemInfoList.Select(w => "world " + w.worldID + ": " + w.record + (w.isBought ? "" : " (locked)"))));
        }
    }
}
