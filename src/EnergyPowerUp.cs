/*
 * Refills the player's energy, shows the info text, returns the parent pickup object to the bank
 * and vibrates.
 */
using UnityEngine;

public class EnergyPowerUp : Powerup
{
	public override void ApplyPowerup()
	{
		infoText = "能量恢复!";

		GameManager.Player.RestoreEnergy();
        GameManager.ShowInfo(infoText, 2f, 0.3f);
		LevelManager.powerUpsBank.ReturnPowerUp(transform.parent.gameObject);

        VibrationManager.PlayCollectingEnergy();
	}

	public override void Cancel()
	{

	}
}
