/*
 * Switches obstacles back on gradually after enabling, ObstaclesPerFixedUpdate per physics step.
 * OnEnable restarts the count, and FixedUpdate activates either the direct children or the
 * descendants tagged Obstacle that were gathered in Start. DisableAllObstacle hides the hierarchy
 * and stops staging, unless ActiveAllObstacles turned hiding off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleActivator : MonoBehaviour {
 
    [SerializeField]
    private bool useObstacleTag = false;

    public int ObstaclesPerFixedUpdate = 1;

    private bool disActiv = true;
    private int counter = 0;
    private int childCount = 0;
    private int lastEnd = 0;
    private bool enable = false;
    List<Transform> obstacles;

    private void Start() {
        childCount = this.transform.childCount;
        if (useObstacleTag) {
            obstacles = new List<Transform>(GetComponentsInChildren<Transform>());
            for (int i = 0; i < obstacles.Count; i++) {
                // The list includes this object's own transform, which the filter drops with any
                // other untagged entry; i-- keeps the shifted element from being skipped.
                if (obstacles[i].tag.ToString() != "Obstacle") {
                    obstacles.RemoveAt(i);
                    i--;
                }
            }
        }
    }




    private void FixedUpdate() {
        if (enable) {
            if (!useObstacleTag)
                activateNextObstacle();
            else
                activateNextObstacleWithTag();
        }
    }



    private void activateNextObstacleWithTag() {
        if (counter < obstacles.Count) {
            var upper = (float)ObstaclesPerFixedUpdate;
            // Clamps the last batch: with 5 obstacles, 2 per step and counter 4, upper becomes 1.
            if (counter + upper >= obstacles.Count) {
                upper = (float)obstacles.Count - counter;
            }

            for (int i = 0; i < upper; i++) {
                obstacles[counter].gameObject.SetActiveRecursively(true);
                counter++;
            }
        }
    }


    private void activateNextObstacle() {
        if (counter < childCount) {
            var upper = (float)ObstaclesPerFixedUpdate;
            if (counter + upper >= childCount) {
                upper = (float)childCount - counter;
            }

            for (int i = 0; i < upper; i++) {
                this.transform.GetChild(counter).gameObject.SetActiveRecursively(true);
                counter++;
            }
        }
    }


    /// <summary>
    /// If the object is active in the hierarchy, SetActive(true) fires OnEnable, which sets enable,
    /// so the later enable = false leaves staging stopped.
    /// </summary>
    public void DisableAllObstacle() {
        if (disActiv) {
            this.gameObject.SetActiveRecursively(false);
            this.gameObject.SetActive(true); //nessesery to reposition scorezone and others :<
        }

        enable = false;
    }

    private void OnEnable() {
        counter = 0;
        enable = true;
    }


    public void ActiveAllObstacles(bool dontDisActiv = true) {
        this.gameObject.SetActiveRecursively(true);

        disActiv = !dontDisActiv;
    }
}
