using UnityEngine;

/// <summary>
/// A pad-navigable button with its four neighbours: up, right, down, left.
/// </summary>
[System.Serializable]
public class PadButtonArray
{
    public PadButton[] PBArray = new PadButton[4];
}
