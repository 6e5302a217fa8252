/*
 * Shop item for a ship skin. It marks default-owned, non-consumable skins as owned, activates a
 * default-active skin shortly after Awake when IsAnyActivSkin is true, and shows the active marker
 * for the current skin.
 */
using UnityEngine;

public class ShipSkinMenuItem : ShopMenuItem
{
	protected override void Awake()
	{
		base.Awake();
		this.skin = (this.item as ShipSkin);
		if (this.item.ownByDefault && !this.item.isConsumable && this.skin)
		{
			this.item.Count = 1;
		}
		if (this.item.activeByDeafult && this.skin.IsAnyActivSkin())
		{
			// Invoke with a 0.01 delay makes ActivateItem run after Awake rather than during it.
			base.Invoke("ActivateItem", 0.01f);
		}
	}

	private void ActivateItem()
	{
		this.skin.OnActivated();
	}

	public override void UpdateStatus()
	{
		base.UpdateStatus();
		if (this.skin && this.skin.IsActiveSkin())
		{
			this.isActive.gameObject.SetActive(true);
		}
	}

	private ShipSkin skin;
}
