using UnityEngine;

/// <summary>
/// The reward message of the special offers; FreeGiftButton and FacebookButton look it up.
/// </summary>
public class RewardInfo : MonoBehaviour
{
}
