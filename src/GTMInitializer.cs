/*
 * On Awake, instantiates the tag manager prefab only when no plugin singleton exists yet, so
 * repeated scene loads create no duplicates.
 */
using UnityEngine;

public class GTMInitializer : MonoBehaviour
{
    public GameObject GTMPrefab;

    void Awake()
    {
        if (Singleton<GoogleTagManagerPlugin>.Instance == null)
        {
            Debug.Log("UNITYXXX GTMInitializer");
            Instantiate(GTMPrefab);
        }
    }
}
