/*
 * Drives gamepad navigation in the ship store over buttons that PadButtonShipStore registers in
 * `buttons` by id. Ids 1, 2 and 3 are shared buttons, and each ship n owns ids from n*10+11 up;
 * the menu reads the last digit as a slot (1 for the ship's own button, 2/4/6 and 3/5/7 for two
 * columns). Each Update reads the sticks, lets HandleInput route D-pad or stick moves to the
 * Handle* methods, and then sends Selected back to button 1 if it became unusable. Every move
 * turns the highlight off before changing Selected and on again afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PadMenuShipStore : MonoBehaviour 
{
    /// <summary>
    /// Indexed by button id; Start resizes it, and PadButtonShipStore writes entries into it.
    /// </summary>
    public GameObject[] buttons;

    public ShipStoreManager ssm;

    /// <summary>
    /// The button the pad cursor is on; most navigation reads its id.
    /// </summary>
    public PadButtonShipStore Selected;
    public PadButtonShipStore Scroll;

    public ScrollRect scrollRect;

    bool movingEnabled = true;

    bool newButton = true;

    public MenuScreen hintMenu;

    /// <summary>
    /// Previous frame's value of `input`; ScrollMover compares against it so a held stick scrolls
    /// only once.
    /// </summary>
    int lastInput;
    int input;

    /// <summary>
    /// Cleared after any stick move and set again 0.3 seconds later, so one push gives one step
    /// instead of one per frame.
    /// </summary>
    bool analogEnable = true;

    List<Upgrade> upgradeList;

    public PadController padController;

    RoundedScroll roundedScroll;

    void Awake()
    {
    }

    void AnalogEnable()
    {
        analogEnable = true;
    }

    /// <summary>
    /// When true, HandleInput ignores all navigation and the accept button.
    /// </summary>
    bool noHighlight;

    int connectedPadCount;

    // Resaltado de botón
    void HighlightOff()
    {
        if (Selected != null)
        {
            if (Selected.id == 1 && Selected.highlight != null)
            {
                Selected.highlight.gameObject.SetActive(false);
            }
            else
            {
                foreach (Transform child in Selected.transform)
                {
                    if (child.tag == "Highlight")
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    void HighlightOn()
    {
        // The highlight only shows when a pad is connected and was the last input device used.
        if (padController.PadCount() > 0 && Selected != null && padController.wasPadControllerLast)
        {
            if (Selected.id == 1 && Selected.highlight != null)
            {
                Selected.highlight.gameObject.SetActive(true);
            }
            else
            {
                foreach (Transform child in Selected.transform)
                {
                    if (child.tag == "Highlight")
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }
    }



    bool canPause = true;

    /// <summary>
    /// Re-enables accept and puts the cursor back on button 1.
    /// </summary>
    void CanPause()
    {
        canPause = true;
        HighlightOff();
        Selected = GetButton(1);
        HighlightOn();
    }

    /// <summary>
    /// Called by name through Invoke, 0.3 seconds after a resetable button fires, to allow accept
    /// again.
    /// </summary>
    void HangAccept()
    {
        canPause = true;
    }

    /// <summary>
    /// Maps an axis to -1, 0 or 1 with a dead zone of 0.5 on each side; exactly ±0.5 gives 0.
    /// </summary>
    private int GetSingleInput(float value)
    {
        int ret;
        if (value > 0.5f)
        {
            ret = 1;
        }
        else if (value < -0.5f)
        {
            ret = -1;
        }
        else
        {
            ret = 0;
        }
        return ret;
    }

    /// <summary>
    /// Sums both vertical sticks, so the result ranges from -2 to 2; positive means the stick reads
    /// above 0.5.
    /// </summary>
    int GetInput()
    {
        int leftStick = GetSingleInput(padController.getAnalog(ControllerAnalogs.LEFTY));
        int rightStick = GetSingleInput(padController.getAnalog(ControllerAnalogs.RIGHTY));
        return leftStick + rightStick;
    }


    /// <summary>
    /// For each direction a D-pad press is checked first, then the right stick, then the left. The
    /// first stick move clears analogEnable, so at most one stick move happens per frame. D-pad
    /// presses in several directions can each apply in the same frame.
    /// </summary>
    void HandleInput()
    {
        if (!noHighlight)
        {
    if (padController.isPressed(ControllerButtons.RIGHT) && inputEnabled)
    {
        HighlightOff();
        HandleRight();
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.RIGHTX) > 0.5f && analogEnable)
    {
        HighlightOff();
        HandleRight();
        analogEnable = false;
        // Hands AnalogEnable to Game_Invoker with a 0.3-second delay to rearm stick moves.
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.LEFTX) > 0.5f && analogEnable)
    {
        HighlightOff();
        HandleRight();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }

    if (padController.isPressed(ControllerButtons.LEFT) && inputEnabled)
    {
        HighlightOff();
        HandleLeft();
        HighlightOn();
    }            
    else if (padController.getAnalog(ControllerAnalogs.RIGHTX) < -0.5f && analogEnable)
    {
        HighlightOff();
        HandleLeft();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.LEFTX) < -0.5f && analogEnable)
    {
        HighlightOff();
        HandleLeft();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
    
    if (padController.isPressed(ControllerButtons.UP) && inputEnabled)
    {
        HighlightOff();
        HandleUp();
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.RIGHTY) < -0.5f && analogEnable)
    {
        HighlightOff();
        HandleUp();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.LEFTY) < -0.5f && analogEnable)
    {
        HighlightOff();
        HandleUp();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }

    if (padController.isPressed(ControllerButtons.DOWN) && inputEnabled)
    {
        HighlightOff();
        HandleDown();
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.RIGHTY) > 0.5f && analogEnable)
    {
        HighlightOff();
        HandleDown();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
    else if (padController.getAnalog(ControllerAnalogs.LEFTY) > 0.5f && analogEnable)
    {
        HighlightOff();
        HandleDown();
        analogEnable = false;
        Game_Invoker.InvokeDelayed(new Invokable(AnalogEnable), 0.3f);
        HighlightOn();
    }
        }

    // Accept fires on release of the button, not on press, and is skipped while noHighlight is
    // set.
    if (!noHighlight && padController.isReleased(ControllerButtons.BUTA))
    {
        HighlightOff();
        HandleAccept();
        HighlightOn();
    }
}

    /// <summary>
    /// On button 1, acts on the ship at the scroll's centre: an owned ship confirms leaving the
    /// shop and opens world selection, and an unowned one clicks that ship's own button. On other
    /// buttons it only acts while canPause is true.
    /// </summary>
    void HandleAccept()
    {
        if (Selected.id == 1)
        {
            ShipItemInfo shipItemInfo = GameManager.ShipsInfo.GetShipItemInfo(roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum);
            if (shipItemInfo.isBought && roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum == roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum)
            {
                ssm.OnShopExitConfirmed();
                GameManager.OnShowWorldSelectionPressedStatic();
            }
            else if (!shipItemInfo.isBought && roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum == roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum)
            {
                // The ship's own button sits at ship*10+11, e.g. 31 for ship 2. If that slot is
                // empty, GetButton returns Selected, which is button 1, so button 1's own click
                // runs.
                GetButton((int)(roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum )* 10 + 11).GetComponent<Button>().onClick.Invoke();
            }
        }
        else if (canPause)
        {
            // hangInput buttons fire on each release unless the hint menu is open. Resetable
            // buttons fire and then block accept for 0.3 seconds until HangAccept runs.
            if (Selected.hangInput && !hintMenu.gameObject.activeInHierarchy)
            {
                Selected.GetComponent<Button>().onClick.Invoke();
            }
            else if (Selected.resetable)
            {
                Debug.Log("test");
                Selected.GetComponent<Button>().onClick.Invoke();
                canPause = false;
                Invoke("HangAccept", 0.3f);
            }
        }
    }

    bool inputEnabled = true;

    /// <summary>
    /// Moves right according to the id: 2 goes to 1 and 1 to 3, while 3 does not move. A ship's own
    /// button (last digit 1) goes to button 1. For example, id 34 goes to 31 if 31 is active, and
    /// otherwise to button 1.
    /// </summary>
    void HandleRight()
    {
        if (Selected.id == 1)
        {
            Selected = GetButton(3);
        }
        else if (Selected.id == 2)
        {
            Selected = GetButton(1);
        }
        else if (Selected.id == 3)
        {
            return;
        }
        else if (Selected.id % 10 == 1)
        {
            Selected = GetButton(1);
        }
        else if(Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {

            // Each of 2/4/6 maps back to the same ship's last-digit-1 button: 32→31, 34→31 and
            // 36→31.
            if (Selected.id % 10 == 2 && GetButton(Selected.id - 1).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 1);
            }
            else if(Selected.id % 10 == 4 && GetButton(Selected.id - 3).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 3);
            }
            else if (Selected.id % 10 == 6 && GetButton(Selected.id - 5).gameObject.activeInHierarchy)
            {
                Selected = GetButton(Selected.id - 5);
            }
            else
            {
                Selected = GetButton(1);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            // A 3/5/7 button steps right to id-1 only if that button is active and this one shows
            // the buy sprite; otherwise the cursor goes to button 1.
            if (GetButton(Selected.id - 1).gameObject.activeInHierarchy && Selected.upgradeImage.sprite.name == "store_shipSkil_buyButton")
            Selected = GetButton(Selected.id - 1);
            else
            {
                Selected = GetButton(1);
            }
        }
    }
    /// <summary>
    /// From button 1 with a centred ship above index 0, tries that ship's buttons in a fixed order:
    /// 2, 4 and 6 if they show the buy sprite, then 3, 5 and 7 if they do not. For ship 3 that is
    /// 42, 44, 46, then 43, 45, 47. If none matches, Selected stays as it is. With ship 0 centred
    /// it goes to button 2.
    /// </summary>
    void HandleLeft()
    {

        if (Selected.id == 1)
        {
            if((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum > 0)
            {
                int buttonNumber = (int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum * 10;
                if (GetDefinitiveButton(buttonNumber + 12).upgradeImage.sprite.name == "store_shipSkil_buyButton")
                {
                    Selected = GetButton(buttonNumber + 12);
                }
                else if (GetDefinitiveButton(buttonNumber + 14) != null && GetDefinitiveButton(buttonNumber + 14).upgradeImage.sprite.name == "store_shipSkil_buyButton")
                {
                    Selected = GetButton(buttonNumber + 14);
                }
                else if (GetDefinitiveButton(buttonNumber + 16) != null && GetDefinitiveButton(buttonNumber + 16).upgradeImage.sprite.name == "store_shipSkil_buyButton")
                {
                    Selected = GetButton(buttonNumber + 16);
                }
                else if (GetDefinitiveButton(buttonNumber + 13).upgradeImage.sprite.name != "store_shipSkil_buyButton")
                {
                    Debug.Log(GetButton(buttonNumber + 13));
                    Selected = GetButton(buttonNumber + 13);
                }
                else if (GetDefinitiveButton(buttonNumber + 15) != null && GetDefinitiveButton(buttonNumber + 15).upgradeImage.sprite.name != "store_shipSkil_buyButton")
                {
                    Selected = GetButton(buttonNumber + 15);
                }
                else if (GetDefinitiveButton(buttonNumber + 17) != null && GetDefinitiveButton(buttonNumber + 17).upgradeImage.sprite.name != "store_shipSkil_buyButton")
                {
                    Selected = GetButton(buttonNumber + 17);
                }
            }
            else
            {
                Selected = GetButton(2);
            }
        }
        else if (Selected.id == 2)
        {
            return;
        }
        else if (Selected.id == 3)
        {
            Selected = GetButton(2);
        }
        else if (Selected.id % 10 == 1)
        {
            // A ship's own button steps to the slot two above it, e.g. 31 to 33.
            Selected = GetButton(Selected.id + 2);
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // The 2/4/6 column steps one to the right-hand 3/5/7 slot, e.g. 34 to 35.
            Selected = GetButton(Selected.id + 1);
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            Selected = GetButton(2);
        }
    }

    /// <summary>
    /// Changes the centred ship. The stick part reacts only when `input` changes from the previous
    /// frame, so holding the stick scrolls once. The D-pad part steps one ship per press, DOWN to
    /// the previous ship and UP to the next.
    /// </summary>
    void ScrollMover()
    {
        if (input != 0 && lastInput != input)
        {
            // `&&` binds tighter than `||`: this moves back only when not on ship 0, and forward
            // only when not on the last ship.
            if ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != 0 && input < 0 || roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != (ShipEnum)ssm.GetShipsQuantity() - 1 && input > 0)
            {
                // With both sticks pushed the same way input is 2, and the step is two ships, up to
                // the first or last one.
                roundedScroll.GetShipToCenter((ShipEnum)Mathf.Clamp((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum + input, 0, ssm.GetShipsQuantity() - 1));
            }
        }
        if (padController.isPressed(ControllerButtons.DOWN) && (int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != 0)
        {
            roundedScroll.GetShipToCenter(roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum - 1);
        }
        if (padController.isPressed(ControllerButtons.UP) && roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum != (ShipEnum)ssm.GetShipsQuantity() - 1)
        {
            roundedScroll.GetShipToCenter(roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum + 1);
        }
    }

    /// <summary>
    /// From button 2 with a centred ship above index 0, goes to the highest of that ship's 17, 15
    /// and 13 slots that exists, and otherwise to button 1. From 3 it goes to 1. A ship's own
    /// button does not move.
    /// </summary>
    void HandleUp()
    {
        if (Selected.id == 1)
        {
            ScrollMover();
        }
        else if (Selected.id == 2)
        {
            if ((int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum > 0)
            {
                int buttonNumber = (int)roundedScroll.GetClosestCenterItem().GetComponent<ShipStoreInteraction>().shipEnum * 10;
                if (GetDefinitiveButton(buttonNumber + 17) != null)
                {
                    Selected = GetButton(buttonNumber + 17);
                }
                else if (GetDefinitiveButton(buttonNumber + 15) != null)
                {
                    Selected = GetButton(buttonNumber + 15);
                }
                else if (GetDefinitiveButton(buttonNumber + 13) != null)
                {
                    Selected = GetButton(buttonNumber + 13);
                }
                else
                {
                    Selected = GetButton(1);
                }
            }
            else
            {
                Selected = GetButton(1);
            }
        }
        else if (Selected.id == 3)
        {
            Selected = GetButton(1);
        }
        else if (Selected.id % 10 == 1)
        {
            return;
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6)
        {
            // In the 2/4/6 column the cursor moves up only onto a slot that shows the buy sprite;
            // 6 tries 4 first, then 2.
            if ((Selected.id % 10 == 4 || Selected.id % 10 == 6) && GetButton(Selected.id - 2).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id - 2);
            }
            else if (Selected.id % 10 == 6 && GetButton(Selected.id - 4).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id - 4);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            if (Selected.id % 10 == 5 || Selected.id % 10 == 7)
            {
                // 5 goes to 3 and 7 goes to 5. An empty slot makes GetButton return Selected, so
                // nothing moves.
                Selected = GetButton(Selected.id - 2);
            }
        }
    }

    /// <summary>
    /// Button 1 scrolls ships; buttons 2 and 3 and a ship's own button stay put. In the columns it
    /// moves to the next lower slot.
    /// </summary>
    void HandleDown()
    {
        if (Selected.id == 1)
        {
            ScrollMover();
        }
        else if (Selected.id == 2)
        {
            return;
        }
        else if (Selected.id == 3)
        {
            return;
        }
        else if (Selected.id % 10 == 1)
        {
            return;
        }
        else if (Selected.id % 10 == 2 || Selected.id % 10 == 4 || Selected.id % 10 == 6) 
        {
            // 2 and 4 step down by two when the target shows the buy sprite; failing that, 2 jumps
            // straight to 6.
            if ((Selected.id % 10 == 2 || Selected.id % 10 == 4) && GetButton(Selected.id + 2).upgradeImage.sprite.name != null && GetButton(Selected.id + 2).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id + 2);
            }
            else if (Selected.id % 10 == 2 && GetButton(Selected.id + 4).upgradeImage.sprite.name != null && GetButton(Selected.id + 4).upgradeImage.sprite.name == "store_shipSkil_buyButton")
            {
                Selected = GetButton(Selected.id + 4);
            }
        }
        else if (Selected.id % 10 == 3 || Selected.id % 10 == 5 || Selected.id % 10 == 7)
        {
            if(Selected.id % 10 == 3 || Selected.id % 10 == 5)
            {
                // GetButton returns Selected for an empty slot, so this comparison detects a
                // missing next slot. For example, from 33 the cursor goes to 35, or to button 2 if
                // 35 is empty.
                if(GetButton(Selected.id + 2) != Selected)
                {
                    Selected = GetButton(Selected.id + 2);
                }
                else
                {
                    Selected = GetButton(2);
                }
            }
            else if (Selected.id % 10 == 7)
            {
                Selected = GetButton(2);
            }

        }
    }

    void Start()
    {
        // Length is ships*10+9. With 4 ships that is 49 entries, indices 0 to 48, which covers
        // ship 3's slot 47. Array.Resize keeps any entries already written that fit the new
        // length.
        System.Array.Resize(ref buttons, ssm.GetShipsQuantity() * 10 + 9);
        roundedScroll = GameObject.Find("ContentScroll").GetComponent<RoundedScroll>();
        // Overwrites any padController set in the Inspector with the object named "PadController".
        padController = GameObject.Find("PadController").GetComponent<PadController>();



    }

    void Update()
    {
        // When the pad was not the last input, the highlight is cleared every frame.
        if (!padController.wasPadControllerLast) HighlightOff();

        connectedPadCount = padController.PadCount();

        // `input` must be read before HandleInput, because ScrollMover compares it with lastInput.
        input = GetInput();
        HandleInput();


        // Falls back to button 1 on the first frame or whenever nothing is selected.
        if (Selected == null)
        {
            Selected = GetButton(1);
            HighlightOn();
        }
        // A button with an upgrade image is only selectable while it shows the buy sprite; the
        // button named "ButtonInfo" is exempt.
        if(Selected.upgradeImage != null && Selected.upgradeImage.sprite.name != "store_shipSkil_buyButton" && Selected.name != "ButtonInfo")
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }
        if(Selected.id % 10 == 1 && Selected.id != 1 && !Selected.gameObject.activeInHierarchy)
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }
        // A selection that has become inactive returns to button 1.
        if (!Selected.gameObject.activeInHierarchy)
        {
            HighlightOff();
            Selected = GetButton(1);
            HighlightOn();
        }
        // Stored last so that next frame's ScrollMover sees this frame's value as the previous
        // one.
        lastInput = input;



    }
    /// <summary>
    /// An empty slot returns the current Selected, so assigning the result turns a move into an
    /// empty slot into a no-op; callers compare the result with Selected to detect this.
    /// </summary>
    public PadButtonShipStore GetButton(int index)
    {
        if (buttons[index] != null)
        {
            return buttons[index].GetComponent<PadButtonShipStore>();
        }
        return Selected;
    }

    /// <summary>
    /// Returns null for an empty slot, so callers can test whether a button exists before reading
    /// it.
    /// </summary>
    public PadButtonShipStore GetDefinitiveButton(int index)
    {
        if (buttons[index] != null)
        {
            return buttons[index].GetComponent<PadButtonShipStore>();
        }
        return null;
    }

}
