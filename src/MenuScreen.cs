using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen of the menu system. Shown screens fade in through their CanvasGroup in unscaled time,
/// since screens open while the game is paused; hidden screens are switched off.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    public enum TransitionDirection
    {
        Forward, Back
    }

    [Tooltip("Pressed when the player goes back from this screen (Escape)")]
    public Button backButton;

    public virtual void Show(float fadeTime = 0.3f, TransitionDirection direction = TransitionDirection.Forward)
    {
        gameObject.SetActive(true);
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.alpha = 0f;
            SimpleTween.SimpleTweener.AddTween(() => group.alpha, x => group.alpha = x, 1f, fadeTime);
        }
    }

    public virtual void Hide(float fadeTime = 0.3f, TransitionDirection direction = TransitionDirection.Back)
    {
        gameObject.SetActive(false);
    }
}
