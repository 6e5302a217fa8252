/*
 * Same staged activation as ObstacleActivator, but the list is built in Awake from direct children
 * or tagged descendants. With tags, untagged direct children are kept as containers and switched
 * back on after hiding, so their tagged children can appear later. LevelManager calls
 * DisableAllObstacle when it pools a block, and reactivating the block restarts staging.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour {

    [SerializeField]
    private bool useObstacleTag = false; //od obstacle activator

    public int ObstaclesPerFixedUpdate = 1; //od obstacle activator

    private bool disActiv = true; //od obstacle activator
    private int counter = 0;//od obstacle activator
    private int childCount = 0;//od obstacle activator
    private int lastEnd = 0;//od obstacle activator
    private bool enable = false;//od obstacle activator
    List<Transform> obstacles;
    List<Transform> containers;

    private void Awake() {
        obstacles = new List<Transform>();
        if (!useObstacleTag) {
            childCount = this.transform.childCount;
            for (int i = 0; i < childCount; i++) {
                obstacles.Add(this.transform.GetChild(i));
            }
        } else {
            getObstaclesAndContainers();
            childCount = obstacles.Count;
        }

        // Hidden from the start, so obstacles appear only through staging.
        DisableAllObstacle();
    }

    private void getObstaclesAndContainers() {
        obstacles = new List<Transform>(GetComponentsInChildren<Transform>());
        containers = new List<Transform>();
        for (int i = 0; i < obstacles.Count; i++) {
            if (obstacles[i].tag.ToString() != "Obstacle") {
                // Untagged direct children become containers; deeper untagged objects are dropped.
                if (obstacles[i].parent == gameObject.transform) {
                    containers.Add(obstacles[i]);
                }

                obstacles.RemoveAt(i);
                i--;
            }
        }
    }



    void Start() {
    }




    private void FixedUpdate() {
        if (enable) {
            activateNextObstacle();
        }
    }

    private void activateNextObstacle() {
        if (counter < childCount) {
            var upper = (float)ObstaclesPerFixedUpdate;
            // With 3 obstacles and 5 per step, the first step activates all 3.
            if (counter + upper >= childCount) {
                upper = (float)childCount - counter;
            }

            for (int i = 0; i < upper; i++) {
                obstacles[counter].gameObject.SetActiveRecursively(true);
                counter++;
            }
        }
    }

    private void OnDisable() {
    }

    public void DisableAllObstacle() {
        if (disActiv) {
            this.gameObject.SetActiveRecursively(false);
            this.gameObject.SetActive(true); //nessesery to reposition scorezone and others :<
            if (useObstacleTag) {
                foreach (Transform container in containers) {
                    container.gameObject.SetActive(true);
                }
            }
        }

        enable = false;
    }

    /// <summary>
    /// Runs whenever a pooled block is reactivated, so staging restarts from the first obstacle.
    /// </summary>
    private void OnEnable() {
        counter = 0;
        enable = true;
    }

    /// <summary>
    /// By default disActiv becomes false, and DisableAllObstacle then only stops staging without
    /// hiding; passing false allows hiding again.
    /// </summary>
    public void ActiveAllObstacles(bool dontDisActiv = true) {
        this.gameObject.SetActiveRecursively(true);

        disActiv = !dontDisActiv;
    }
}
