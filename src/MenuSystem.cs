using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the menu screens (its children) as a stack: a screen opens over the one shown, going back
/// closes the top one and shows the one below.
/// </summary>
public class MenuSystem : MonoBehaviour
{
    public HUD HUD;

    private List<MenuScreen> screens;
    private List<MenuScreen> stack = new List<MenuScreen>();

    public MenuScreen CurrentScreen
    {
        get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
    }

    void Awake()
    {
        screens = new List<MenuScreen>(GetComponentsInChildren<MenuScreen>(true));
        screens.Remove(HUD);
    }

    void Start()
    {
        // Screens start switched on so that their scripts wake with the scene; only the ones
        // opened since stay up.
        foreach (MenuScreen screen in screens)
        {
            if (!stack.Contains(screen))
                screen.gameObject.SetActive(false);
        }
        if (HUD != null)
            HUD.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds a screen by name, inactive ones too; null if there is none.
    /// </summary>
    public MenuScreen GetScreen(string screenName)
    {
        if (screens == null)
            Awake();
        return screens.Find(x => x.name == screenName);
    }

    public void ShowScreen(MenuScreen screen, float fadeTime)
    {
        if (CurrentScreen != null && CurrentScreen != screen)
            CurrentScreen.Hide(fadeTime, MenuScreen.TransitionDirection.Forward);
        stack.Remove(screen);
        stack.Add(screen);
        screen.Show(fadeTime, MenuScreen.TransitionDirection.Forward);
    }

    public void GoBack(float fadeTime)
    {
        if (CurrentScreen == null)
            return;
        MenuScreen closing = CurrentScreen;
        stack.RemoveAt(stack.Count - 1);
        closing.Hide(fadeTime, MenuScreen.TransitionDirection.Back);
        if (CurrentScreen != null)
            CurrentScreen.Show(fadeTime, MenuScreen.TransitionDirection.Back);
    }

    public void ExitAll(float fadeTime)
    {
        while (stack.Count > 0)
        {
            MenuScreen closing = CurrentScreen;
            stack.RemoveAt(stack.Count - 1);
            closing.Hide(fadeTime, MenuScreen.TransitionDirection.Back);
        }
    }
}
