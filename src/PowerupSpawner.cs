/*
 * Places pooled powerups on a level section's spawn points, using PowerupManager's pickup list.
 * Each point tries the pickups in order: energy points only with Battery, other points only with
 * the rest. The first pickup that wins its roll claims the point. Reset returns every collectable
 * under a block to the bank.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupSpawner : MonoBehaviour
{
    int coinCounter = 0;
    int maxCoinCounter = 4;
    bool selected = false;
    bool spawned;
    float chancesForDoublePickUp = 0.1f;
    float chancesForCredit1 = 0.75f;
    float chancesForEnergy = 0.8f;
    List<Pickup> pickups;
    int spawnPointsNumber;
    int energySpawnPointsNumber;

    void Start()
    {
        pickups = PowerupManager.GetPickUpList();
    }

    public void SpawnPowerUp(GameObject levelSection, PowerUpsBank powerUpBank)
    {
        var spawnPoints = levelSection.GetComponentsInChildren<PowerupSpawnPoint>();

        if (spawnPoints.Length == 0)
        {
            Debug.LogWarning("Attempting to spawn powerup, but no spawn points found in block " + levelSection.name);
            return;
        }
        // Points are counted per kind, so each pickup's per-section amount is spread over the
        // points it can use.
        CountPickUpsNumber(spawnPoints);
        foreach (var spawnPoint in spawnPoints)
        {
            GameObject tempObject = null;
            spawned = false;
            // If the bank returns null, as for Magnet, the loop moves on to the next pickup.
            foreach (var pickup in pickups)
            {
                if (spawnPoint.spawnEnergy && pickup.Type == UpgradeEnum.Battery)
                {
                    tempObject = spawn(pickup, powerUpBank, energySpawnPointsNumber);
                } else
                    if (!spawnPoint.spawnEnergy && pickup.Type != UpgradeEnum.Battery)
                {
                    tempObject = spawn(pickup, powerUpBank, spawnPointsNumber);
                }
                if (tempObject != null)
                {
                    // Parenting under the spawn point is what lets Reset find the object under its
                    // block.
                    tempObject.transform.parent = spawnPoint.transform;
                    tempObject.transform.position = spawnPoint.transform.position;
                    break;
                }
            }
        }
    }

    GameObject spawn(Pickup pickup, PowerUpsBank powerUpBank, int pointsNumber)
    {
        GameObject tempObject = null;
        // Chance per point is the amount over the number of matching points. For example, 2 over 8
        // points gives 0.25, and an amount at or above the count always spawns.
        var probability = pickup.AmountPerSection / pointsNumber;
        var rand = Random.Range(0f, 1f);
        if (rand < probability)
        {
            tempObject = powerUpBank.GetPowerUp(pickup.Type);
            spawned = true;

        }
        return tempObject;
    }

    void CountPickUpsNumber(PowerupSpawnPoint[] spawnPoints)
    {
        spawnPointsNumber = 0;
        energySpawnPointsNumber = 0;
        foreach (var spawnPoint in spawnPoints)
        {
            if (spawnPoint.spawnEnergy)
            {
                energySpawnPointsNumber++;
            }
            else
            {
                spawnPointsNumber++;
            }
        }
    }

    public static void Reset(GameObject block, PowerUpsBank powerUpBank)
    {
        // Only active collectables are found, because GetComponentsInChildren skips inactive ones
        // by default.
        var powerUps = block.GetComponentsInChildren<PowerupCollectable>();
        if (powerUps.Length == 0)
        {
            return;
        }

        foreach (var powerup in powerUps)
        {
            powerUpBank.ReturnPowerUp(powerup.gameObject);
        }
    }
}
