/*
 * Raises the credit multiplier, shows the info text, returns the parent pickup object to the bank
 * and vibrates.
 */
using UnityEngine;

public class DoubleCredits : Powerup
{
	public override void ApplyPowerup()
	{
        infoText = "硬币倍增";
		PowerupManager.SetCreditMultiplier();
        GameManager.ShowInfo(infoText, 2f, 0.3f);
		LevelManager.powerUpsBank.ReturnPowerUp(transform.parent.gameObject);
        VibrationManager.PlayCoinMultiplier();
	}

	public override void Cancel()
	{

	}
}
