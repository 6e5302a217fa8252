/*
 * Applies collected powerups and holds the credit multiplier and pickup settings. All static
 * methods go through the instance set in Awake, and GetMultiplier also needs SetAdapter first.
 * Each pickup extends a streak that a coroutine clears after two idle seconds. Credit powerups
 * raise the multiplier up to 6 and restart a countdown that returns it to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerupManager : MonoBehaviour
{

    [SerializeField]
    List<PowerUpMultiplierDefinition> powerupDefinitionList;

    List<Pickup> pickUpList;

    UpgradeToMultiplierAdapter upgradeToMultiplierAdapter;
    
    static PowerupManager instance;
    
    PlanePulseOnPickup planePulseOnPickup;
    
    const float POWER_UP_TIMER = 5f;

    public float actualTimerMultiplier = 0;
    float doubleCreditBoostTimer;
    bool doubleCreditTimerStarted = false;
    float creditMultiplier = 1f;
    float sharpTurnMultiplier = 1f;
    float upgradedDoubleCreditTime = 1f;
    public float maxTimerMultiplier = 0.1f;
    
    public static int collectedBonusesInRow = 0;
    
    private float collectingTimer = 0f;

    void Awake()
    {
        instance = this;
        planePulseOnPickup = GameObject.FindObjectOfType<PlanePulseOnPickup>();
        createPickupList();
        
        // Overwrites the Coins base amount from Parameters. pickUpList holds the same object, so
        // the spawner sees this value.
        PowerUpMultiplierDefinition creditPowerUpDefinition = powerupDefinitionList.Find(x => x.Type == UpgradeEnum.Coins);
        if (creditPowerUpDefinition != null)
        {
            creditPowerUpDefinition.AmountPerSection = Parameters.coinAmmountPerSection;
        }
    }

    void createPickupList()
    {
        pickUpList = new List<Pickup>();
        foreach (PowerUpMultiplierDefinition pickup in powerupDefinitionList)
        {
            if (pickup.IsPickup)
            {
                pickUpList.Add(pickup);
            }
        }
    }

    public static void SetAdapter(UpgradeToMultiplierAdapter adapter)
    {
        instance.upgradeToMultiplierAdapter = adapter;
    }

    public static void OnPowerupCollected(Powerup powerup)
    {
        instance.ApplyPowerup(powerup);
    }

    void ApplyPowerup(Powerup powerup)
    {
        SoundManager.PlayPickupSfx(0);
        collectedBonusesInRow++;
        collectingTimer = 0f;
        // Restarting by name keeps a single streak coroutine running.
        StopCoroutine("changePitch");
        StartCoroutine("changePitch");
        powerup.ApplyPowerup();
        planePulseOnPickup.PulseToColor(powerup.planePulseColor);
    }

    public static void ResetAll()
    {
        // Stops no coroutine, but with doubleCreditTimerStarted false the countdown loop exits at
        // its next check.
        instance.creditMultiplier = 1f;
        instance.doubleCreditBoostTimer = 0f;
        instance.doubleCreditTimerStarted = false;
        instance.actualTimerMultiplier = 0f;
    }

    public static void SetCreditMultiplier()
    {

        // Capped at 6. Going from 5 to 6 unlocks the achievement, and at 6 only the timer
        // restarts.
        if (instance.creditMultiplier < 6f)
        {
            instance.creditMultiplier++;
            if (instance.creditMultiplier == 6f)
            {
                MultiplierAchievement();
            }
        }
        // Duration is 5 seconds times the Multiplier upgrade value, so 1.5 gives 7.5 seconds.
        // maxTimerMultiplier keeps the full length while actualTimerMultiplier counts down.
        instance.doubleCreditBoostTimer = POWER_UP_TIMER * GetMultiplier(UpgradeEnum.Multiplier);
        instance.actualTimerMultiplier = instance.doubleCreditBoostTimer;
        instance.maxTimerMultiplier = instance.doubleCreditBoostTimer;
        instance.doubleCreditTimerStarted = true;
        instance.StopCoroutine("startCountingDownCreditMultiplier");
        instance.StartCoroutine("startCountingDownCreditMultiplier");
    }

    static void MultiplierAchievement()
    {
        Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_booster_frenzy);
    }

    public static float GetCreditMultiplier()
    {
        return instance.creditMultiplier;
    }

    public static float GetMultiplier(UpgradeEnum type)
    {
        // Needs a definition for the type. Returns minValue plus upgrade progress times the range.
        PowerUpMultiplierDefinition definition = instance.powerupDefinitionList.Find(x => x.Type == type);
        float minValue = definition.MinValue;
        float maxValue = definition.MaxValue;
        return instance.upgradeToMultiplierAdapter.GetValue(type, minValue, maxValue);
    }

    public static float GetSharpTurnMultiplier()
    {
        return instance.sharpTurnMultiplier;
    }

    public static List<Pickup> GetPickUpList()
    {
        return instance.pickUpList;
    }

    IEnumerator changePitch()
    {
        while (collectedBonusesInRow > 0)
        {
            // Counts time since the last pickup. After more than 2 seconds it ends the streak and
            // resets the pitch, and the loop exits.
            collectingTimer += Time.deltaTime;
            if (collectingTimer > 2f)
            {
                collectingTimer = 0f;
                collectedBonusesInRow = 0;
                SoundManager.ResetPickupAudioPitch();
            }
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator startCountingDownCreditMultiplier()
    {
        while (instance.doubleCreditTimerStarted)
        {
            // Once the timer falls below zero, the multiplier returns to 1 and the loop stops.
            instance.actualTimerMultiplier -= Time.deltaTime;
            if (instance.actualTimerMultiplier < 0f)
            {
                instance.creditMultiplier = 1f;
                instance.doubleCreditTimerStarted = false;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
