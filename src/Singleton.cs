using UnityEngine;

/// <summary>
/// A MonoBehaviour reachable through the static Instance once it has woken. Subclasses with an
/// Awake of their own call base.Awake().
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
        Awakened();
    }

    protected virtual void Awakened()
    {
    }
}
