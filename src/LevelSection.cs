using UnityEngine;

/// <summary>
/// A stretch of a level: a number of rows of three blocks, each row built from one of the
/// section's block prefabs. It sends "OnSectionStarted" to its own components when its first row
/// starts.
/// </summary>
public class LevelSection : MonoBehaviour
{
    [Tooltip("Rows of blocks in this section")]
    public int Length = 4;
    [Tooltip("The block prefabs a row of this section is made of")]
    public GameObject[] blockPrefabs;

    private int rowsStarted;
    private BlockDetails rowBlock;
    private float xOffset;

    public PowerupSpawner PowerUpSpawner
    {
        get { return GetComponent<PowerupSpawner>(); }
    }

    public void Reset()
    {
        rowsStarted = 0;
    }

    /// <summary>
    /// Starts the next row: with the given chance (0 to 1) it takes a new block from the
    /// section's prefabs, otherwise it repeats the last one.
    /// </summary>
    public void StartNewBlockRow(float blockChangeChance)
    {
        if (rowsStarted == 0)
            SendMessage("OnSectionStarted", SendMessageOptions.DontRequireReceiver);
        rowsStarted++;
        if (rowsStarted == 1 || Random.value < blockChangeChance)
            rowBlock = blockPrefabs[Random.Range(0, blockPrefabs.Length)].GetComponent<BlockDetails>();
    }

    /// <summary>
    /// Lines the new row up with the previous one: the row around the player is moved to the
    /// grid of the previous row's middle block, in steps of a block width divided by tiling.
    /// </summary>
    public void SetTiling(int tiling, float lastPos, float playerPos)
    {
        float step = GetBlockWidth() / Mathf.Max(1, tiling);
        float aligned = lastPos + Mathf.Round((playerPos - lastPos) / step) * step;
        xOffset = aligned - playerPos;
    }

    public int GetBlockID()
    {
        return rowBlock.id;
    }

    public float GetBlockWidth()
    {
        return rowBlock.GetWidth();
    }

    public float GetBlockLength()
    {
        return rowBlock.GetLength();
    }

    public Vector3 GetNextBlockPosition(float x, float z)
    {
        return new Vector3(x + xOffset, 0f, z);
    }

    public bool IsCompleted()
    {
        return rowsStarted >= Length;
    }
}
