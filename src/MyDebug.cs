/*
 * Holds debug settings on a static instance that Awake sets, with the last MyDebug to wake
 * replacing earlier ones; GodMode reads false while no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug helpers used while GameManager's debug mode is on.
/// </summary>
public class MyDebug : MonoBehaviour
{
    [Tooltip("In debug mode, crashes and an empty tank do not end the race")]
    public bool godMode;
    [Tooltip("Lists the names of the track's active blocks")]
    public Text levelSectionNames;

    private static MyDebug instance;

    public static bool GodMode
    {
        get { return instance != null && instance.godMode; }
    }

    void Awake()
    {
        instance = this;
    }

    public static Text GetLevelSectionNamesHandler()
    {
        // Throws a NullReferenceException if no MyDebug has woken yet, because instance is still
        // null.
        return instance.levelSectionNames;
    }
}
