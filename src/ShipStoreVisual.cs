/*
 * One ship's card in the store. Refresh reads the bought flag from GameManager and affordability
 * from ShipStoreManager. It then updates the animation factors, the buy button, the lock objects
 * and each registered UpgradeStoreVisual. The scroll drives SetAnimationFactor, and a bought ship
 * pins its price and buy animations at 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipStoreVisual : MonoBehaviour
{
    [Header("References")]
    public RectTransform upgradeHolder;

    public Image iconIamge;
    public Text nameText;
    public Text priceText;

    public ShipStoreAnimation upgradeAnimation;
    public ShipStoreAnimation nameAnimation;
    public ShipStoreAnimation priceAnimation;
    public ShipStoreAnimation buyAnimation;
    public GameObject buyButtonImage;
    public Button butButton;
    public Sprite buyNormalSprite;
    public Sprite buyGraySprite;
    public GameObject lockNotAffordable;
    public GameObject lockAffordable;

    private List<UpgradeStoreVisual> upgradeStoreVisualList;
    private ShipStoreManager shipStoreManager;
    [HideInInspector]
    public ShipEnum shipEnum;
    private float animationFactor;
    private bool isBought;
    private bool isAffordable;

    private void Awake()
    {
        // Takes the first ShipStoreManager found in the scene.
        shipStoreManager = FindObjectOfType<ShipStoreManager>();
        // Upgrades may have been added before this object woke.
        if (upgradeStoreVisualList == null)
            upgradeStoreVisualList = new List<UpgradeStoreVisual>();
    }

    public void Refresh()
    {
        // Must run first, because the animation and button updates read the flags it sets.
        SetVariables();
        RefreshAllAnimationFactor();
        RefreshButtons();
        foreach (UpgradeStoreVisual upgradeStoreVisual in upgradeStoreVisualList)
        {
            upgradeStoreVisual.Refresh();
        }
    }

    private void SetVariables()
    {
        isBought = GameManager.ShipsInfo.GetShipItemInfo(shipEnum).isBought;
        isAffordable = shipStoreManager.IsShipAffordable(shipEnum);
    }

    private void RefreshButtons()
    {
        // With a pad count above zero, the buy button works only when the ship is affordable and
        // shows the gray sprite otherwise. With no pads it is always enabled with the normal
        // sprite.
        if (GameManager.PadC.PadCount() > 0)
        {
            butButton.GetComponent<Button>().enabled = isAffordable;
            buyButtonImage.GetComponent<Image>().sprite = isAffordable ? buyNormalSprite : buyGraySprite;
        }
        else
        {
            butButton.GetComponent<Button>().enabled = true;
            buyButtonImage.GetComponent<Image>().sprite = buyNormalSprite;
        }

        // An unbought ship shows exactly one of the two locks, and a bought ship shows neither.
        lockAffordable.SetActive(!isBought && isAffordable);
        lockNotAffordable.SetActive(!isBought && !isAffordable);
    }

    /// <summary>  animationFactor Parameter  </summary>
    /// 0 Centered item&gt;&gt;--&gt;&gt; | 1 Outside item
    public void SetAnimationFactor(float newAnimationFactor)
    {
        animationFactor = newAnimationFactor;
        RefreshAllAnimationFactor();
    }

    private void RefreshAllAnimationFactor()
    {
        upgradeAnimation.animationFactor = animationFactor;
        nameAnimation.animationFactor = animationFactor;
        // A bought ship keeps its price and buy animations in the centered state wherever it
        // scrolls.
        priceAnimation.animationFactor = isBought ? 0 : animationFactor;
        buyAnimation.animationFactor = isBought ? 0 : animationFactor;
    }

    public void StickToAnimationFactor()
    {
        upgradeAnimation.StickToAnimationFactor();
        nameAnimation.StickToAnimationFactor();
        priceAnimation.StickToAnimationFactor();
        buyAnimation.StickToAnimationFactor();
    }

    public void AddToUpgradeStoreVisualList(UpgradeStoreVisual upgradeStoreVisual)
    {
        // Creating the list only when it is null keeps entries added before Awake.
        if (upgradeStoreVisualList == null)
        {
            upgradeStoreVisualList = new List<UpgradeStoreVisual>();
        }
        upgradeStoreVisualList.Add(upgradeStoreVisual);
    }

    public ShipStoreManager GetShipStoreManager()
    {
        return shipStoreManager;
    }

    /// <summary>
    /// Returns the flag cached by the last Refresh, not live saved data.
    /// </summary>
    public bool GetIsBought()
    {
        return isBought;
    }
}
