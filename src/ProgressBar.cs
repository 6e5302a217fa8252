/*
 * Builds a row of slices in Awake and colours them in three ranges: bought, available and locked.
 * SetMinMax sets the range and resets the bought count to its minimum. SetBought moves the bought
 * count within that range and recolours. Slice numbers are 1-based, while sliceList is 0-based.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Color boughtColor;
    public Color availableColor;
    public Color lockedColor;
    public int maxSliceQuantity;
    public float spacing;
    public GameObject slicePrefab;

    private List<Image> sliceList;
    private int minSlice;
    private int maxSlice;
    private int boughtSlice;

    void Awake()
    {
        sliceList = new List<Image>();

        // Slices start at the left edge of this rect and step right by spacing. Each slice gets a
        // larger shadow in the locked colour, spawned first so it draws behind the slice, offset 2
        // left and 2 up.
        float startPosOffsetX = -GetComponent<RectTransform>().sizeDelta.x / 2f;
        for (int i = 0; i < maxSliceQuantity; i++)
        {
            GameObject shadow = SpawnSlice(startPosOffsetX - 2, 2);
            shadow.GetComponent<Image>().color = lockedColor;
            float scale = 1.1f;
            shadow.transform.localScale = new Vector3(scale, scale, scale);
            GameObject slice = SpawnSlice(startPosOffsetX, 0);
            sliceList.Add(slice.GetComponent<Image>());
            startPosOffsetX += spacing;
        }

        SetBought(5);
    }

    void Start()
    {
        Refresh();
    }

    private GameObject SpawnSlice(float posOffsetX, float posOffsetY)
    {
        GameObject slice = Instantiate(slicePrefab);
        slice.transform.SetParent(transform);
        slice.transform.localScale = new Vector3(1, 1, 1);
        slice.transform.localPosition = Vector3.zero;

        Vector3 newPos = slice.transform.localPosition;
        newPos.x += posOffsetX;
        newPos.y += posOffsetY;
        slice.transform.localPosition = newPos;

        return slice;
    }

    /// <summary>
    /// Locked covers maxSlice+1 to the total, bought covers minSlice to boughtSlice, and available
    /// covers boughtSlice+1 to maxSlice. For example, with min 1, max 6, bought 3 and 8 slices,
    /// slices 7–8 are locked, 1–3 bought and 4–6 available.
    /// </summary>
    private void Refresh()
    {
        SetColorToItems(lockedColor, maxSlice + 1, maxSliceQuantity);
        SetColorToItems(boughtColor, minSlice, boughtSlice);
        SetColorToItems(availableColor, boughtSlice + 1, maxSlice);
    }

    /// <summary>
    /// from and to are 1-based and inclusive. Index -1 arises when from is 0 and is skipped.
    /// </summary>
    private void SetColorToItems(Color color, int from, int to)
    {
        for (int i = from - 1; i < to; i++)
        {
            if (i == -1)
                continue;

            sliceList[i].color = color;
        }
    }

    public void SetMinMax(int min, int max)
    {
        minSlice = min;
        maxSlice = max;
        //setting bought slice in case out of bounds given bought slice
        boughtSlice = min;
    }

    /// <summary>
    /// Values outside min..max are ignored and nothing is recoloured.
    /// </summary>
    public void SetBought(int bought)
    {
        if (bought > maxSlice || bought < minSlice)
            return;
        boughtSlice = bought;
        Refresh();
    }
}
