using UnityEngine;

/// <summary>
/// A track block prefab: its id in the level's block pool and its size on the ground.
/// </summary>
public class BlockDetails : MonoBehaviour
{
    public int id;
    public float width = 40f;
    public float length = 40f;

    public float GetLength()
    {
        return length;
    }

    public float GetWidth()
    {
        return width;
    }
}
