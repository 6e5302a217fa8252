using UnityEngine;

/// <summary>
/// Developer switches set on the scene's debug object.
/// </summary>
public class DebugMode : MonoBehaviour
{
    [Tooltip("Sets the credits to 100000 at start")]
    public bool IWantToBeRich;
}
