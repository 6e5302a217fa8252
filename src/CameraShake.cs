/*
 * Shakes the object it sits on by adding a random offset to its position and rotation each frame
 * while the game is in the Playing state and time is running. The shake size is the sum of two
 * radii. radius is set by StartShake and decays each frame unless continuous shaking is on.
 * radius2 follows touch pressure from PlayerInput, and PressureShake recomputes it at the start of
 * every Update. StartShakeContinuous holds radius steady until StopShake lets it decay again.
 */
using UnityEngine;
using System.Collections; //for Coroutines

public class CameraShake : Singleton<CameraShake>
{
    [SerializeField] bool changePosition = true;
    //When this setting field is false only position has been changed.
    [SerializeField] bool changeRotation = true;

    [SerializeField] PlayerInput playerInput;

    void Start()
    {
        
    }
    
    void Update()
    {
        PressureShake();
        
        if (working == true)
        {
            // working stays true once set, so this 0.01 threshold on both radii is what stops the
            // motion.
            if (radius > 0.01f || radius2 > 0.01f)
            {
                if (Time.timeScale > 0 && GameManager.CurrentState == GameManager.GameState.Playing)
                {
                    //random vector in sphere size "radius" + "radius2" (Pressure)
                    Vector3 randomVector = Random.insideUnitSphere;
                    randomVector *= radius + radius2;
                
                    if (changePosition == true)
                    {
                        Vector3 randomPosVector = randomVector;
                        // The same random vector drives both changes: x is doubled for position
                        // and halved for rotation.
                        randomPosVector.x *= 2;
                        
                        transform.position = transform.position + randomPosVector;
                    }

                    if (changeRotation == true)
                    {
                        Vector3 randomRotVector = randomVector;
                        randomRotVector.x *= 0.5f;
                        
                        transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + randomRotVector);
                    }

                    if (continuousShake == false)
                    {
                        // Lerping toward 0 by Time.deltaTime*5 keeps 95% per frame at 0.01 s per
                        // frame, so the shake fades within about a second.
                        radius = Mathf.Lerp(radius, 0, Time.deltaTime * 5);
                    }

                    radius2 = Mathf.Lerp(radius2, 0, Time.deltaTime * 5);
                }
            }
        }
    }

    private void PressureShake()
    {
        if (playerInput.gameObject.activeInHierarchy)
        {
            var touch3D = playerInput.Get3DTouch();
            if (touch3D.isPressureSupported)
            {
                // pressureLerper eases toward the pressure as a fraction of its maximum, and
                // radius2 maps that fraction to 0..0.05. Full pressure therefore adds at most 0.05
                // to the shake size.
                float pressure = touch3D.pressure / touch3D.maxPressure;
                pressureLerper = Mathf.Lerp(pressureLerper, pressure, Time.deltaTime * 2);
                radius2 = Mathf.Lerp(0f, 0.05f, pressureLerper);
            }
            else
            {
                radius2 = 0;
            }
        }
        else
        {
            radius2 = 0;
        }
    }

    //***functions to call***
    public void StartShake(float shakeRadius)
    {
        // The caller's radius is scaled by 0.1. A weaker request is ignored while a stronger shake
        // runs, so StartShake(2) right after StartShake(5) keeps radius at 0.5.
        shakeRadius *= 0.1f;
        if (working == true && shakeRadius < radius)
        {
            return;
        }
        
        working = true;
        radius = shakeRadius;
    }

    public void StartShakeContinuous(float shakeRadius)
    {
        continuousShake = true;
        
        StartShake(shakeRadius);
    }

    public void StopShake()
    {
        continuousShake = false;
    }
    
    
    bool working;

    float radius;
    bool continuousShake;

    float radius2;
    float pressureLerper;
    
    Quaternion startLocalRotation;
}
