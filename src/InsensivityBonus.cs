/*
 * Applying the powerup makes the player invincible for insensivityTime seconds, shows a countdown
 * and awards creditBonus credits. A delayed PowerUpEnd call clears the flag and shows a message,
 * and Cancel clears it early.
 */
using UnityEngine;


public class InsensivityBonus : Powerup
{
    public float insensivityTime;
    public float fadeInTime;
    public int creditBonus;

    public override void ApplyPowerup()
    {
        string infoText = base.infoText + " +" + creditBonus;
        GameManager.ShowCountdown(infoText, insensivityTime, fadeInTime);
        GameManager.AwardCredits(creditBonus);

        PlayerControl player = GameManager.Player;
        player.isInvincible = true;
        // Cancelling any pending end first means a second pickup restarts the full timer instead
        // of the earlier one ending invincibility sooner.
        CancelInvoke("PowerUpEnd");
        Invoke("PowerUpEnd", insensivityTime);
        LevelManager.powerUpsBank.ReturnPowerUp(transform.parent.gameObject);
    }

    public override void Cancel()
    {
        CancelInvoke("PowerUpEnd");
        PlayerControl player = GameManager.Player;
        player.isInvincible = false;
    }

    private void PowerUpEnd()
    {
        var player = GameManager.Player;
        player.isInvincible = false;

        GameManager.ShowInfo("你是正常的!!", 2, 0.3f);
    }

   
}
