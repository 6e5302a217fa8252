using UnityEngine;

/// <summary>
/// The reward particles of the special offers; FreeGiftButton and FacebookButton look them up.
/// </summary>
public class MyParticles : MonoBehaviour
{
}
