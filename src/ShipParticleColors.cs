using UnityEngine;

/// <summary>
/// The colours of a ship model's explosion particles.
/// </summary>
public class ShipParticleColors : MonoBehaviour
{
    public Color[] particleColors;
}
