/*
 * Sets this RectTransform's anchored position to the serialized value when CommonMethods.IsiPhoneX
 * returns true. It does this in Awake, or in Start when inAwake is cleared, so that other Awake
 * code runs first.
 */
using UnityEngine;

public class iPhoneXPosition : MonoBehaviour
{
    [SerializeField]
    private Vector2 position;
    [SerializeField]
    private bool inAwake = true;

    void Awake()
    {
        if (inAwake)
            AdjustPosition();
    }

    void Start()
    {
        if (!inAwake)
            AdjustPosition();
    }

    private void AdjustPosition()
    {
        if (CommonMethods.IsiPhoneX())
            GetComponent<RectTransform>().anchoredPosition = position;
    }
}
