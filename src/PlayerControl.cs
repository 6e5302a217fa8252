/*
 * Drives the player ship. FixedUpdate reads steering from PlayerInput and eases it into pressTime
 * and visualPressTime, then Rotate tilts the ship and Move shifts it sideways and forward.
 * PlayerEnergy's level becomes energyFactor, which scales forward speed, steering and tilt, so a
 * draining tank slows and stiffens the ship. For 2.5 seconds after Reset a coroutine ramps
 * inputMultiplier along startMultiplierCurve, damping steering while a run starts. Obstacle
 * contacts go to PlayerCrash and powerup contacts call OnCollected, and Reset and
 * PrepareToContinue restore a starting state for a new run or a continue.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

public class PlayerControl : MonoBehaviour
{
    [Header("Mobile Options")]
    [Range(1, 10)]
    public float accelerometerSensitivity = 4;

    /// <summary>
    /// Sampled over normalised time 0 to 1 by InputMultiplier to fade steering in after Reset.
    /// </summary>
    public AnimationCurve startMultiplierCurve;


    // -------------

    // The starting speed of the vehicle - in m/s
    [Tooltip("The starting speed of the vehicle - in m/s")]
    public float speed = 2;

    // The steering speed of the vehicle
    [Tooltip("The steering speed of the vehicle")]
    public float steerSpeed = 8;

    // The amount the vehicle tilts when turning - in degrees
    [Tooltip("The amount the vehicle tilts when turning - in degrees")]
    public float tiltAngle = 30;

    // The speed at which the vehicle turns
    [Tooltip("The speed at which the vehicle turns")]
    public float tiltSpeed = 10;


    // The amount the vehicle tilts when breaking - in degrees
    [Tooltip("The amount the vehicle tilts when breaking - in degrees")]
    public float verticalTiltAngle = 20;

    // The speed at which the vehicle turns vertical
    [Tooltip("The speed at which the vehicle turns vertical")]
    public float verticalTiltSpeed = 20;

    public CameraMover cameraMover;
    public PlayerCrash playerCrash;

    [NonSerialized]
    public PadController padC; //pad  Controllers

    //---------------------

    private float startingSpeed = 0.5f;

    public float SpeedMultiplier = 1;
    /// <summary>
    /// Extra tilt added at full 3D-touch pressure on top of the base 35 in Move.
    /// </summary>
    public float pressureBoost = 15;
    /// <summary>
    /// Recomputed every FixedUpdate from energy and held in 0 to 1 by Mathf.Lerp; it multiplies
    /// forward speed, the steering target and the visual tilt.
    /// </summary>
    public float energyFactor = 1;
    /// <summary>
    /// Ramp from the start coroutine, ending at 1; scales sideways motion and visual tilt.
    /// </summary>
    private float inputMultiplier;

    // The amount the vehicle has moved sidewards
    private float horizontalMovingRatio;
    private float horizontalTilt;


    //---------------------

    [Tooltip("The default prefab to use for the vehicle model")]
    public GameObject defaultShipPrefab;
    public float yaw;
    public float pitch;
    /// <summary>
    /// Percentage of the slider's empty level below which energyFactor starts falling from 1.
    /// </summary>
    public float lowEnergyPercentage;

    private GameObject shipModel;
    private PlayerInput playerInput;
    private PlayerEnergy playerEnergy;
    private EnergySlider energySlider;

    /// <summary>
    /// Rate at which pressTime and visualPressTime chase the raw steer input.
    /// </summary>
    public float timeRisesMultiplier;

    // Current presstime and final calculated
    private float pressTime;
    /// <summary>
    /// Feeds only the visual tilt; unlike pressTime it is never snapped to zero or set straight
    /// from accelerometer input.
    /// </summary>
    private float visualPressTime;

    private float BOOSTERS_DELAY = 1f;
    /// <summary>
    /// Move compares the absolute tilt with this; at full energy and no pressure the tilt tops out
    /// at 35, so only near-full steering passes 34.
    /// </summary>
    private float BOOSTER_TILT_THRESHOLD = 34;


    private float touch;
    private int powerupLayer;

    //for reset
    private Vector3 startPos;

    private float colliderWidth;
    private const float modelScale = 0.02f;

    private float colliderLength;
    private const float rayYPos = 3.5f;

    private float velocityX;

    private float time = 0;

    private bool boostersOn;
    private float boostersClock;
    public float boostersDebug;

    private bool boostOn;

    public bool isInvincible;

    public float Debug_pith = 0.7f;

    /// <summary>
    /// The spawn position and inspector speed are captured before Reset runs, because Reset
    /// restores both.
    /// </summary>
    void Awake()
    {
        padC = FindObjectOfType<PadController>();
        powerupLayer = LayerMask.NameToLayer("PowerUp");
        startPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        startingSpeed = speed;
        SetShipModel(defaultShipPrefab);

        pressTime = 0f;

        playerCrash =  GetComponent<PlayerCrash>();
        colliderWidth = GetComponent<Collider>().bounds.size.x / modelScale;
        colliderLength = GetComponent<Collider>().bounds.size.z / modelScale;

        playerInput = GetComponent<PlayerInput>();
        energySlider = FindObjectOfType<EnergySlider>();
        playerEnergy = GetComponent<PlayerEnergy>();

        Reset();
    }


    /// <summary>
    /// Any existing model is destroyed and replaced by a new instance parented to this ship, then
    /// PlayerCrash is pointed at the new model's particle colors and ShipPosition.
    /// </summary>
    public void SetShipModel(GameObject shipPrefab)
    {
        if (shipModel != null)
        {
            Destroy(shipModel);
        }

        shipModel = Instantiate(shipPrefab, transform.position, transform.rotation) as GameObject;
        shipModel.transform.parent = transform;

        playerCrash.SetShipParticlesColor(shipModel);
        playerCrash.ConnectShipPosition(shipModel);

    }

    public void Reset()
    {
        pressTime = 0f;
        transform.position = startPos;
        cameraMover.Reset();
        horizontalMovingRatio = 0;
        speed = startingSpeed;

        playerEnergy.Reset();

        playerCrash.Resurrect();

        inputMultiplier = 0;
        time = 0;
        // Stopping by name before restarting keeps only one ramp running when Reset comes
        // mid-ramp; time was zeroed above, so the curve starts from its beginning.
        StopCoroutine("InputMultiplier");
        StartCoroutine("InputMultiplier");
    }


    private void Update() {
        // The int cast binds to z before the division, so this is integer division: z of 127.9
        // gives 127 / 10 = 12.
        GameManager.LevelManager.TotalDistance = (int)transform.position.z/10;
    }

    private void Move()
    {
        var touchPoint = playerInput.Get3DTouch();
        // Pressure fraction from 0 to 1; devices without pressure give 0, so only the base 35
        // applies.
        float touchRatio = touchPoint.isPressureSupported ? Mathf.InverseLerp(0, touchPoint.maxPressure, touchPoint.pressure) : 0;
        // Example at full energy: pressTime of -1 with no pressure gives tilt 35; with full
        // pressure and pressureBoost 15 it gives 50.
        var tilt = -pressTime * (35 + pressureBoost * touchRatio) * energyFactor;
        boostersDebug = tilt;

        // FixedUpdate snaps pressTime to exactly 0, so releasing steering reaches this faster
        // fixed-rate recentring branch.
        if (tilt==0)
        {
            horizontalMovingRatio = Mathf.Lerp(horizontalMovingRatio, tilt, 4 * Time.deltaTime);
        }
        else
        {
            horizontalMovingRatio = Mathf.Lerp(horizontalMovingRatio, tilt, 2 * Time.deltaTime * PowerupManager.GetSharpTurnMultiplier());
        }

        // Only changes of this flag start or stop vibration and camera shake.
        bool applyBooster = Mathf.Abs(tilt) > BOOSTER_TILT_THRESHOLD;
        ApplyBoosters(applyBooster);

        // Negated again, so a positive pressTime ends as positive x motion: tilt has the opposite
        // sign and horizontalMovingRatio follows tilt.
        float tiltInDirection =  -horizontalMovingRatio * energyFactor * inputMultiplier;

        velocityX = tiltInDirection * steerSpeed * Time.deltaTime;

        Vector3 v;

        var pos = transform.position;
        // Forward motion also scales with energyFactor, so at zero energy the ship stops
        // advancing.
        v = new Vector3(pos.x + velocityX, transform.position.y,transform.position.z + energyFactor*speed * Time.deltaTime);
        transform.position = v;
        cameraMover.NormalFunction();

    }



    public PlayerInput.Touch3D GetTouch3DInfo()
    {
        return playerInput.Get3DTouch();
    }

    public float GetVelocityX()
    {
        return velocityX;
    }

    public float GetPressTime()
    {
        return pressTime;
    }

    private void Rotate()
    {
        // This is exactly the same as the movement, except we're directly asigning a rotation instead of creating a force.
        float angle = -visualPressTime * tiltAngle * energyFactor;

        horizontalTilt = Mathf.Lerp(horizontalTilt, angle, tiltSpeed * Time.deltaTime * PowerupManager.GetSharpTurnMultiplier());
        // Applied after the lerp on every step, so during the start ramp the stored tilt is pulled
        // back toward zero each frame.
        horizontalTilt *= inputMultiplier;
        Vector3 rot = transform.eulerAngles;

        // Roll is the tilt itself; yaw and pitch derive from it, pitch from the absolute value so
        // the nose moves the same way in both turn directions.
        rot.z = horizontalTilt;
        rot.y = -horizontalTilt * yaw;
        rot.x = Mathf.Abs(horizontalTilt) * pitch;
        transform.eulerAngles = rot;

    }

    private void FixedUpdate()
    {
        var PadCount = padC.PadCount(); //pad count

        // Example: with an empty level of 0.2 and lowEnergyPercentage 50 the fade starts at energy
        // 0.1, and energy 0.05 gives a factor of 0.5.
        energyFactor = Mathf.Lerp(0f, 1f, (playerEnergy.GetEnergyAmount()) / (energySlider.empty * lowEnergyPercentage / 100));
        touch = playerInput.GetSteerInput();


        // The Steering preference is stored as a float; accelerometer mode takes the raw input
        // directly, while touch mode eases toward it.
        if ((int)PlayerPrefs.GetFloat("Steering", PlayerInput.TOUCH_INPUT) == PlayerInput.ACCELEROMATR_INPUT)
            pressTime = touch;
        else
        {
           
            pressTime = Mathf.Lerp(pressTime, touch, timeRisesMultiplier * Time.deltaTime);
            // Tiny residues are snapped to 0 so Move's zero-tilt branch can fire.
            pressTime = !Mathf.Approximately(pressTime, 0f) ? pressTime : 0;
        }

        visualPressTime = Mathf.Lerp(visualPressTime, touch, timeRisesMultiplier * Time.deltaTime);


        //pad Controller
        if (PadCount > 0 && padC.wasPadControllerLast == true)
        {
            // When a pad was used last, a second, faster ease at rate 15 runs on top of the first
            // one.
            pressTime = Mathf.Lerp(pressTime, touch, 15 * Time.deltaTime);
            pressTime = !Mathf.Approximately(pressTime, 0f) ? pressTime : 0;

            visualPressTime = Mathf.Lerp(visualPressTime, touch, 15 * Time.deltaTime);
        }

        // Rotate runs before Move in the same step.
        Rotate();
        Move();
    }




    private void OnCollision(RaycastHit hit)
    {

    }

    public float GetHorizontalTilt()
    {
        return horizontalTilt;
    }

    public int GetTouchSign()
    {
        // Gives -1, 0 or 1 from the last steer input.
        return touch != 0f ? (int)Mathf.Sign(touch) : 0;
    }

    public float GetTouchSenstivity()
    {
        return touch;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Obstackle" || other.GetComponent<Collider>().tag == "ObstacleCollider")
        {
            // An invincible ship or debug mode hands the choice to debugMode, where only
            // MyDebug.GodMode prevents the crash.
            if (!GameManager.DEBUG_MODE && !isInvincible)
                PlayerCrash();
            else
                debugMode();
        }

        if (other.GetComponent<Collider>().gameObject.layer == powerupLayer)
        {
            PowerupCollectable powerupCollectable = other.GetComponent<Collider>().gameObject.GetComponent<PowerupCollectable>();
            if (powerupCollectable != null)
                powerupCollectable.OnCollected();
        }
    }

    private void debugMode()
    {
        if (!MyDebug.GodMode)
            PlayerCrash();

        GameManager.ShowInfo("坠毁", 1, 0.2f);
    }

    public void PlayerCrash()
    {
        playerCrash.Crash(cameraMover.transform.position, true);
    }

    /// <summary>
    /// Moves the ship back by the given offset, clears steering and speed, refills energy, then
    /// re-enables the shadow and the object before clearing the crashed flag. Unlike Reset it
    /// leaves the camera and the start ramp alone.
    /// </summary>
    public void PrepareToContinue(Vector3 distanceToMove)
    {
        transform.position -= distanceToMove;
        pressTime = 0f;
        horizontalMovingRatio = 0;
        speed = startingSpeed;

        playerEnergy.Reset();
        playerCrash.ActivateShadow();
        gameObject.SetActive(true);

        playerCrash.Resurrect();
    }

    public bool IfIsCrashed()
    {
        return playerCrash.isCrashed;
    }

    public void RestoreEnergy()
    {
        // Passes inGame as true, so a nearly empty tank can unlock the empty-tank achievement.
        playerEnergy.Reset(true);
    }


    /// <summary>
    /// Example: at 1.25 s the curve is sampled at 0.5; after 2.5 s the multiplier is pinned to 1.
    /// The camera's maximum rotation follows the same value.
    /// </summary>
    private IEnumerator InputMultiplier()
    {
        while (time < 2.5f)
        {
            float t = time / 2.5f;
            inputMultiplier = startMultiplierCurve.Evaluate(t);

            time += Time.deltaTime;
            cameraMover.SetMaxRotationMultiplier(inputMultiplier);
            yield return null;
        }
        inputMultiplier = 1;
        cameraMover.SetMaxRotationMultiplier(inputMultiplier);
    }


    void UpdateBoosters(bool applyBooster)
    {
        if (applyBooster && boostersClock == 0)
        {
            boostersClock = Time.time;
        }
        else if(!boostersOn && applyBooster && Time.time > (boostersClock + BOOSTERS_DELAY))
        {
            boostersOn = true;
            VibrationManager.PlayBoosters();
            SoundManager.PlaySfx(SoundManager.SoundEffects.BOOSTERS_ON);
        }
        else if(!applyBooster && boostersOn)
        {
            boostersClock = 0;
            boostersOn = false;
        }

        cameraMover.boosterEffect = Mathf.Lerp(cameraMover.boosterEffect, boostersOn ? 1f : 0f, Time.deltaTime);
    }

    /// <summary>
    /// Acts only on a change of state: turning on starts vibration and continuous shake, and
    /// turning off stops them.
    /// </summary>
    void ApplyBoosters(bool boost)
    {
        if(boostOn && !boost)
        {
            VibrationManager.StopBoosters();
            CameraShake.Instance.StopShake();
        }
        else if(!boostOn && boost)
        {
            VibrationManager.PlayBoosters();
            CameraShake.Instance.StartShakeContinuous(1f);

        }
        boostOn = boost;
    }
}
