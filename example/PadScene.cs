using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The gamepad's part of the game scene: a pad menu on each screen over its buttons, each button
    /// with its neighbours (up, right, down, left) and a highlight shown while it is selected.
    /// </summary>
    public static class PadScene
    {
        /// <summary>A pad menu over the buttons, walked from top to bottom in the order given.</summary>
        public static PadMenu Add(Component screen, PadMenu.MenuType type, PadController pad, ControllerButtons accept, params Button[] buttons)
        {
            var menu = screen.gameObject.AddComponent<PadMenu>();
            menu.padController = pad;
            menu.menu = type;
            menu.button = accept;
            PadButton[] padButtons = buttons.Select((b, i) => PadButton(b, i)).ToArray();
            menu.Buttons = padButtons.Select((b, i) => new PadButtonArray
            {
                PBArray = new[] { i > 0 ? padButtons[i - 1] : null, null, i < padButtons.Length - 1 ? padButtons[i + 1] : null, null }
            }).ToArray();
            menu.resetPosition = padButtons[0];
            return menu;
        }

        static PadButton PadButton(Button button, int id)
        {
            var padButton = button.gameObject.AddComponent<PadButton>();
            padButton.buttonId = id;
            padButton.button = button is ButtonOnceClicked ? global::PadButton.ButtonType.OnceClicked : global::PadButton.ButtonType.Default;
            Highlight(button.transform);
            return padButton;
        }

        public static GameObject Highlight(Transform button)
        {
            var highlight = Text("Highlight", button, "> " + button.name).gameObject;
            highlight.tag = "Highlight";
            highlight.SetActive(false);
            return highlight;
        }

        /// <summary>
        /// A ship store button for its pad menu: 1 confirm, 2 back, 3 the premium shop; in a ship's
        /// item 4 buy, 5 an upgrade's plus, 6 its info (the store numbers them per ship).
        /// </summary>
        public static PadButtonShipStore StoreButton(Button button, int id, Image upgradeImage = null)
        {
            var padButton = button.gameObject.AddComponent<PadButtonShipStore>();
            padButton.id = id;
            padButton.hangInput = true;
            padButton.upgradeImage = upgradeImage;
            padButton.highlight = Highlight(button.transform);
            return padButton;
        }

        /// <summary>Pad detection: with a pad the steering is touch (which adds the sticks), vibrations go off and their options hide.</summary>
        public static void AddDetector(Transform canvas, PadController pad, GameObject steering, GUIButtonPressedOptions vibrations)
        {
            var detector = canvas.gameObject.AddComponent<PadDetector>();
            detector.padController = pad;
            detector.Steering = steering;
            detector.steeringButton = steering.GetComponent<GUIButtonPressedOptions>();
            detector.Vibration = vibrations.gameObject;
            detector.vibrationsButton = vibrations;
        }
    }
}
