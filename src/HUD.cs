using UnityEngine;

/// <summary>
/// The in-race screen. It is not one of the menu system's screens: showing it closes them, and
/// the pause menu then opens over it.
/// </summary>
public class HUD : MenuScreen
{
    [Tooltip("Shown for a while when the world's record is beaten")]
    public GameObject newRecordBadge;
    public float newRecordShowTime = 3f;

    public void OnNewRecord()
    {
        if (newRecordBadge == null)
            return;
        newRecordBadge.SetActive(true);
        CancelInvoke("HideNewRecord");
        Invoke("HideNewRecord", newRecordShowTime);
    }

    private void HideNewRecord()
    {
        newRecordBadge.SetActive(false);
    }

    public override void Show(float fadeTime = 0.3f, TransitionDirection direction = TransitionDirection.Forward)
    {
        GetComponentInParent<MenuSystem>().ExitAll(fadeTime);
        base.Show(fadeTime, direction);
    }

    public override void Hide(float fadeTime = 0.3f, TransitionDirection direction = TransitionDirection.Back)
    {
        if (newRecordBadge != null)
            newRecordBadge.SetActive(false);
        base.Hide(fadeTime, direction);
    }
}
