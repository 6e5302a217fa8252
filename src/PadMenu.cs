/*
 * Drives gamepad navigation of a Unity menu. Each frame, Update reads PadController, moves the
 * Selected PadButton between neighbours and lights its Highlight children. Neighbours come from
 * Buttons, indexed by the selected button's buttonId. The direction handlers read PBArray slot 0
 * for up, 1 for right, 3 for left and mostly 2 for down, with WorldMenu and Cloud cases rerouting
 * some moves. Every move runs as HighlightOff, handler, HighlightOn, so only the new selection
 * stays lit, and short timers rate-limit accepts and stick moves.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PadMenu : MonoBehaviour
{
	private void ResetInput()
	{
		this.inputEnabled = true;
	}

	private void Start()
	{
		// Start picks the first selection, and Update also snaps back to resetPosition on its
		// first frame with a pad, because reset starts true.
		this.Selected = this.resetPosition;
	}

	private void ResetPosition()
	{
		// Makes the next Update with a pad connected move the selection back to resetPosition and
		// relight it.
		this.reset = true;
	}

	private void Awake()
	{
		// Looked up once here; the world-menu checks read actualWorldItemInfo.isBought through it,
		// so a BuyButtonsVisual has to be in the scene when those paths run.
		this.ButtonHelper = (BuyButtonsVisual)UnityEngine.Object.FindObjectOfType(typeof(BuyButtonsVisual));
		this.padController = (PadController)UnityEngine.Object.FindObjectOfType(typeof(PadController));
	}

	private void CanPause()
	{
		// Scheduled by name with Invoke 0.5 seconds after an accept, ending the window in which
		// HandleAccept ignores presses in the Game menu.
		this.canPause = true;
	}

	private void AnalogEnable()
	{
		// Handed to Game_Invoker with a 0.3 delay after each stick move, so a held stick steps
		// once per 0.3 seconds instead of every frame.
		this.analogEnable = true;
	}

	private void HandleMusicLeft()
	{
		if (this.Selected.button == PadButton.ButtonType.MusicToggle)
		{
			// Left steps are 0.2002 and right steps 0.2; five left presses remove 1.001, enough to
			// reach the bottom of a 0..1 range despite float rounding, and Unity's Slider clamps
			// at its limits.
			this.musicSlider.value -= 0.2002f;
		}
	}

	private void HandleSoundLeft()
	{
		if (this.Selected.button == PadButton.ButtonType.SoundToggle)
		{
			this.soundSlider.value -= 0.2002f;
		}
	}

	private void HandleMusicRight()
	{
		if (this.Selected.button == PadButton.ButtonType.MusicToggle)
		{
			this.musicSlider.value += 0.2f;
		}
	}

	private void HandleSoundRight()
	{
		if (this.Selected.button == PadButton.ButtonType.SoundToggle)
		{
			this.soundSlider.value += 0.2f;
		}
	}

	private void HandleRight()
	{
		// Volume changes come first and do not consume the press, so the selection can still move
		// to the right neighbour in the same call.
		this.HandleSoundRight();
		this.HandleMusicRight();
		// Nothing moves in Game, and a WorldScroll selection cannot move right.
		if (this.menu != PadMenu.MenuType.Game && this.Selected.button != PadButton.ButtonType.WorldScroll)
		{
			if (this.Buttons[this.Selected.buttonId].PBArray[1] != null)
			{
				if (this.Buttons[this.Selected.buttonId].PBArray[1].gameObject.activeSelf)
				{
					// In WorldMenu a move right is allowed only from buttonId 2 when the world is
					// bought, or from buttonId 3 when it is not.
					if (this.menu == PadMenu.MenuType.WorldMenu)
					{
						if (this.ButtonHelper.actualWorldItemInfo.isBought && this.Selected.buttonId == 2)
						{
							this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
						}
						else if (!this.ButtonHelper.actualWorldItemInfo.isBought && this.Selected.buttonId == 3)
						{
							this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
						}
					}
					else
					{
						this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
						// A Cloud button is skipped unless SaveLoadManager reports a conflict: the
						// selection hops once more, to that Cloud button's own right neighbour.
						if (this.Selected.button == PadButton.ButtonType.Cloud && !SaveLoadManager.Instance.IsConflict())
						{
							this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
						}
					}
				}
				else if (this.menu == PadMenu.MenuType.WorldMenu)
				{
					// When the right neighbour is hidden in WorldMenu, a bought world routes the
					// move through slot 2 instead.
					if (this.Buttons[this.Selected.buttonId].PBArray[2] != null)
					{
						if (!this.ButtonHelper.actualWorldItemInfo.isBought)
						{
							if (this.Buttons[this.Selected.buttonId].PBArray[1].gameObject.activeSelf)
							{
								this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
							}
						}
						else
						{
							this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
						}
					}
				}
			}
		}
	}

	private void HandleLeft()
	{
		this.HandleSoundLeft();
		this.HandleMusicLeft();
		if (this.menu != PadMenu.MenuType.Game && this.Buttons[this.Selected.buttonId].PBArray[3] != null)
		{
			if (this.Buttons[this.Selected.buttonId].PBArray[3].gameObject.activeSelf)
			{
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[3];
				// Same Cloud skip as for right: with no conflict the selection continues to the
				// Cloud's own left neighbour.
				if (this.Selected.button == PadButton.ButtonType.Cloud && !SaveLoadManager.Instance.IsConflict())
				{
					this.Selected = this.Buttons[this.Selected.buttonId].PBArray[3];
				}
			}
			else if (this.Buttons[this.Selected.buttonId].PBArray[2] != null && this.Buttons[this.Selected.buttonId].PBArray[2].gameObject.activeSelf && this.Selected.button == PadButton.ButtonType.WorldButton && this.ButtonHelper.actualWorldItemInfo.isBought)
			{
				// Fallback for a bought WorldButton whose left neighbour is hidden: the move goes
				// through slot 2 instead.
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
			}
		}
	}

	private void HandleUp()
	{
		if (this.menu != PadMenu.MenuType.Game && this.Selected.button != PadButton.ButtonType.WorldScroll)
		{
			if (this.Buttons[this.Selected.buttonId].PBArray[0] != null && this.Buttons[this.Selected.buttonId].PBArray[0].gameObject.activeSelf)
			{
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[0];
			}
			// Checked even if no move happened; a Cloud landing with no conflict continues down
			// through the Cloud's slot 2.
			if (this.Selected.button == PadButton.ButtonType.Cloud && !SaveLoadManager.Instance.IsConflict())
			{
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
			}
		}
	}

	private void HandleDown()
	{
		if (this.menu != PadMenu.MenuType.Game)
		{
			if (this.Selected.button == PadButton.ButtonType.WorldScroll)
			{
				// From WorldScroll the move down always goes to slot 2.
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
			}
			else if ((this.menu != PadMenu.MenuType.WorldMenu || this.Selected.button != PadButton.ButtonType.OnceClicked) && this.Selected.button != PadButton.ButtonType.WorldButton && this.menu != PadMenu.MenuType.Game && this.Buttons[this.Selected.buttonId].PBArray[2] != null && this.Buttons[this.Selected.buttonId].PBArray[2].gameObject.activeSelf)
			{
				// Down is blocked from WorldButton, and from OnceClicked in WorldMenu; otherwise
				// slot 2 is taken when it exists and is active.
				this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
			}
		}
	}

	private void HandleAccept()
	{
		// Outside Game an accept always proceeds; in Game it needs canPause, which each Game
		// accept clears and CanPause restores 0.5 seconds later.
		if (this.menu != PadMenu.MenuType.Game || this.canPause)
		{
			if (this.menu == PadMenu.MenuType.Game && this.canPause)
			{
				if (this.Selected.button == PadButton.ButtonType.OnceClicked)
				{
					// OnceClicked buttons fire their ButtonOnceClicked onClick only while that
					// component is enabled; other buttons use the UI Button's onClick.
					if (this.Selected.GetComponent<ButtonOnceClicked>().enabled)
					{
						this.Selected.GetComponent<ButtonOnceClicked>().onClick.Invoke();
					}
				}
				else if (this.Selected.isActiveAndEnabled)
				{
					base.Invoke("CanPause", 0.5f);
					this.Selected.GetComponent<Button>().onClick.Invoke();
				}
				else
				{
					this.canPause = false;
				}
				this.canPause = false;
				base.Invoke("CanPause", 0.5f);
			}
			else if (this.Selected.button == PadButton.ButtonType.WorldScroll)
			{
				// WorldScroll is not clicked through a Button; the click goes to the current world
				// item's interaction.
				this.ButtonHelper.actualWorldItemInteraction.Clicked();
				this.canPause = false;
				base.Invoke("CanPause", 0.5f);
			}
			else if (this.Selected.isActiveAndEnabled)
			{
				if (this.Selected.button == PadButton.ButtonType.OnceClicked)
				{
					base.Invoke("CanPause", 0.5f);
					if (this.Selected.GetComponent<ButtonOnceClicked>().enabled)
					{
						this.Selected.GetComponent<ButtonOnceClicked>().onClick.Invoke();
					}
				}
				else
				{
					base.Invoke("CanPause", 0.5f);
					this.Selected.GetComponent<Button>().onClick.Invoke();
				}
			}
		}
	}

	public void HighlightOn()
	{
		if (this.padController.wasPadControllerLast && this.padController.PadCount() > 0)
		{
			// Only direct children of the selected button are walked, and each one tagged
			// Highlight is activated; nothing is lit unless the pad was the last input and at
			// least one pad is connected.
			IEnumerator enumerator = this.Selected.transform.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Transform transform = (Transform)enumerator.Current;
					if (transform.tag == "Highlight")
					{
						transform.gameObject.SetActive(true);
					}
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
		}
	}

	public void HighlightOff()
	{
		// Unlike HighlightOn this has no pad check, so it can clear the lights after the player
		// switches to another input.
		if (this.Selected == null)
		{
			return;
		}
		IEnumerator enumerator = this.Selected.transform.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Transform transform = (Transform)enumerator.Current;
				if (transform.tag == "Highlight")
				{
					transform.gameObject.SetActive(false);
				}
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	private void Update()
	{
		// Any non-pad input clears the highlight at once, even while a pad is still connected.
		if (!this.padController.wasPadControllerLast)
		{
			this.HighlightOff();
		}
		this.connectedPadCount = this.padController.PadCount();
		if (this.connectedPadCount > 0 && this.Selected != null)
		{
			if (this.reset)
			{
				this.HighlightOff();
				this.Selected = this.resetPosition;
				this.HighlightOn();
				this.reset = false;
			}
			// A WorldButton with buttonId 0 is left when the world is not bought or the button
			// shows the BTN_03_bw sprite: the selection goes to slot 2, or to slot 1 if slot 2 is
			// hidden.
			if (this.Selected.button == PadButton.ButtonType.WorldButton && this.Selected.buttonId == 0 && (!this.ButtonHelper.actualWorldItemInfo.isBought || this.Selected.GetComponent<Image>().sprite.name == "BTN_03_bw"))
			{
				this.HighlightOff();
				if (this.Buttons[this.Selected.buttonId].PBArray[2].gameObject.activeSelf)
				{
					this.Selected = this.Buttons[this.Selected.buttonId].PBArray[2];
				}
				else
				{
					this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
				}
				this.HighlightOn();
			}
			// A WorldButton with buttonId 2 that is hidden or faded below 0.99 alpha is left for
			// slot 3 if the world is not bought, else for slot 1.
			if (this.Selected.button == PadButton.ButtonType.WorldButton && this.Selected.buttonId == 2 && (!this.Selected.gameObject.activeSelf || this.Selected.gameObject.GetComponent<Image>().color.a < 0.99f))
			{
				this.HighlightOff();
				if (!this.ButtonHelper.actualWorldItemInfo.isBought)
				{
					this.Selected = this.Buttons[this.Selected.buttonId].PBArray[3];
				}
				else
				{
					this.Selected = this.Buttons[this.Selected.buttonId].PBArray[1];
				}
				this.HighlightOn();
			}
			if (this.Selected.button == PadButton.ButtonType.Bridge)
			{
				// A Bridge button hands the selection to an active child PadButton with the same
				// buttonId; GetComponentsInChildren also returns the Bridge's own PadButton.
				foreach (PadButton padButton in this.Selected.GetComponentsInChildren<PadButton>())
				{
					if (padButton.gameObject.activeInHierarchy && padButton.buttonId == this.Selected.buttonId)
					{
						this.Selected = padButton;
						this.HighlightOn();
					}
				}
			}
			this.noHighlight = false;
			// StoreMenu keeps the highlight but skips HandleInput, so neither moves nor accepts
			// happen there.
			if (this.menu != PadMenu.MenuType.StoreMenu)
			{
				this.HandleInput();
			}
		}
		else
		{
			// With no pad or no selection nothing is lit, and HandleInput is not called.
			this.noHighlight = true;
			this.HighlightOff();
		}
	}

	private void HandleInput()
	{
		// Direction input is ignored in Game, but the accept check below still runs there.
		if (!this.noHighlight && this.menu != PadMenu.MenuType.Game)
		{
			// For each direction only the first source counts: d-pad, then right stick, then left
			// stick, with a 0.5 threshold. Directions are checked independently, so one frame can
			// move both sideways and vertically.
			if (this.padController.isPressed(ControllerButtons.RIGHT) && this.inputEnabled)
			{
				this.HighlightOff();
				this.HandleRight();
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.RIGHTX) > 0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleRight();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.LEFTX) > 0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleRight();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			if (this.padController.isPressed(ControllerButtons.LEFT) && this.inputEnabled)
			{
				this.HighlightOff();
				this.HandleLeft();
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.RIGHTX) < -0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleLeft();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.LEFTX) < -0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleLeft();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			if (this.padController.isPressed(ControllerButtons.UP) && this.inputEnabled)
			{
				this.HighlightOff();
				this.HandleUp();
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.RIGHTY) < -0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleUp();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.LEFTY) < -0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleUp();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			if (this.padController.isPressed(ControllerButtons.DOWN) && this.inputEnabled)
			{
				this.HighlightOff();
				this.HandleDown();
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.RIGHTY) > 0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleDown();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
			else if (this.padController.getAnalog(ControllerAnalogs.LEFTY) > 0.5 && this.analogEnable)
			{
				this.HighlightOff();
				this.HandleDown();
				this.analogEnable = false;
				Game_Invoker.InvokeDelayed(new Invokable(this.AnalogEnable), 0.3f);
				this.HighlightOn();
			}
		}
		if (!this.noHighlight)
		{
			// Accept fires on release of the configured button or, failing that, on release of
			// JoystickButton0 read straight from Unity's Input.
			if (this.padController.isReleased(this.button))
			{
				this.HighlightOff();
				this.HandleAccept();
				this.HighlightOn();
			}
			else if (Input.GetKeyUp(KeyCode.JoystickButton0))
			{
				this.HighlightOff();
				this.HandleAccept();
				this.HighlightOn();
			}
		}
	}

	private void OnGUI()
	{
	}

	public PadController padController;

	public PadMenu.MenuType menu;

	public PadButton resetPosition;

	/// <summary>
	/// Neighbour table: entry n holds the PBArray of the PadButton whose buttonId is n, so every
	/// buttonId has to index into it.
	/// </summary>
	public PadButtonArray[] Buttons;

	private int buttonId;

	public PadButton Selected;

	/// <summary>
	/// Pad button whose release in HandleInput triggers an accept.
	/// </summary>
	public ControllerButtons button;

	[NonSerialized]
	public BuyButtonsVisual ButtonHelper;

	private int connectedPadCount;

	public Slider musicSlider;

	public Slider soundSlider;

	private bool inputEnabled = true;

	private bool wasClicked;

	private bool clickDelayActive;

	/// <summary>
	/// Gates accepts in the Game menu only.
	/// </summary>
	private bool canPause = true;

	private bool analogEnable = true;

	/// <summary>
	/// True while no pad is connected or nothing is selected; blocks all input in HandleInput.
	/// </summary>
	private bool noHighlight = true;

	private bool reset = true;

	/// <summary>
	/// Game disables navigation but keeps accepts, StoreMenu disables both in Update, and WorldMenu
	/// adds special routing around world buttons.
	/// </summary>
	public enum MenuType
	{
		MainMenu,
		RestartMenu,
		PauseMenu,
		StoreMenu,
		WorldMenu,
		ContinueAdMenu,
		OptionsMenu,
		UpgradeInfoMenu,
		Game
	}
}
