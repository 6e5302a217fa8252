/*
 * Each physics step drains energy at goDown per second, divided by the Battery upgrade multiplier,
 * and each time the component is enabled the drain pauses for safeTime seconds. When energy goes
 * below zero the ship crashes without an explosion, once until Reset. Reset either sets
 * startEnergy or refills to MAX_ENERGY, depending on GameManager.TotalSessionTimes.
 */
using UnityEngine;

public class PlayerEnergy : MonoBehaviour
{
    public float startEnergy = 1f;

    private const float MAX_ENERGY = 1f;
    private const int TUTORIAL_GAMES_AMOUNT = 0;

    private float energy;
    public float goDown;

    private float savedGoDown;

    public float safeTime = 6;
    private bool isEnergyEmpty;

    public PlayerCrash playerCrash;
    public CameraMover cameraMover;

    void Awake()
    {
           // Keeps the inspector drain rate, because OnEnable zeroes goDown.
           savedGoDown = goDown;
    }

    void OnEnable()
    {
        goDown = 0;
        Invoke("EnableGoDown", safeTime);
    }

    void EnableGoDown()
    {
        goDown = savedGoDown;
    }

    void FixedUpdate()
    {
        EnergyDown();
        EnergyIsEnpty();
    }

    private void EnergyDown()
    {
        if (!GameManager.DEBUG_MODE)
        {
            // Example: a Battery multiplier of 2 halves the drain.
            var multiplier = 1f / PowerupManager.GetMultiplier(UpgradeEnum.Battery);
            energy -= goDown * Time.deltaTime * multiplier;
        }
        else
            debugMode();
    }
    private void debugMode()
    {
        if (!MyDebug.GodMode)
            energy -= goDown * Time.deltaTime;

    }



    public void ResetEnergy()
    {
        energy = startEnergy;
    }

    public void RestoreEnergy(bool  inGame)
    {
        // Refilling in game from 0.05 or less unlocks the empty-tank achievement.
        if (energy <= 0.05f)
        {
            if (inGame)
                Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock(RCAchievement.achievement_empty_tank);

        }
        energy =  MAX_ENERGY;
    }

    public void Reset(bool inGame = false)
        {
             isEnergyEmpty = false;
        if (GameManager.TotalSessionTimes < 0)
            {
                ResetEnergy();
            }
            else
            {
                RestoreEnergy(inGame);
            }
        }


    private void EnergyIsEnpty()
    {

        if (energy < 0)
        {
            if (!isEnergyEmpty)//переменная  входа в метод
            {
                playerCrash.Crash(cameraMover.transform.position, false);
                // Cleared only in Reset, so a tank that stays negative crashes just once.
                isEnergyEmpty = true;
            }
        }
    }

    public float GetEnergyAmount()
    {
        return energy;
    }
}
