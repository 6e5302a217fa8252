/*
 * Makes a camera follow a player object and turn with it each frame. Awake records the camera's
 * offset from the player, its starting rotation and its field of view, and Reset puts position and
 * rotation back from those values. UpdateCamera does the per-frame work. It runs from
 * NormalFunction when UseFixedUpdate is false, which needs another component to call it, and from
 * LateUpdate when UseFixedUpdate is true. It reads touch sensitivity, pressure and horizontal
 * velocity from PlayerControl to roll and yaw the camera, and it widens the view as boosterEffect
 * rises.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{        
    public GameObject player;           //Public reference to the player hero           
    public float speedLerp;
    public float maxHorizontalAngle;
    public float tiltSpeed;
    public float YRotationSpeed;
    public bool UseFixedUpdate;
    public float zDistance;

    float horizontalTilt;
    Vector3 offset;                     
    Vector3 startRot;
    PlayerControl playerControl;
    float multiplier;

    public float xRotSpeed = 1f;

    public float boosterEffect;

    float normalCameraFOV;
    float boostCameraFOV;

    void Awake()
    {
        multiplier = 0f;
        // The offset is taken only once, from where the camera and player stand in the scene at
        // start. Reset and UpdateCamera both aim for player position plus this offset.
        offset = transform.position - player.transform.position;
        playerControl = player.GetComponent<PlayerControl>();
        startRot = transform.rotation.eulerAngles;
        normalCameraFOV = GetComponent<Camera>().fieldOfView;
        // The boost view is 1.5 times the starting one, so 60 becomes 90, and UpdateCamera reaches
        // it when boosterEffect is 1.
        boostCameraFOV = GetComponent<Camera>().fieldOfView * 1.5f;
    }

    public void Reset()
    {
        transform.position = player.transform.position + offset;
        transform.rotation = Quaternion.Euler(startRot);
    }

    public void UpdateCamera()
    {
        Vector3 newCameraPos =
            Vector3.Lerp(transform.position, player.transform.position + offset, speedLerp * Time.deltaTime);
        // Height is fixed at 6 above the offset's y instead of following the player. Then z is set
        // to zDistance behind the player, so only x keeps the smoothed value.
        newCameraPos = new Vector3(newCameraPos.x, 6 + offset.y, newCameraPos.z);
        newCameraPos.z = player.transform.position.z - zDistance;
        transform.position = newCameraPos;

        float touchSenstivity = playerControl.GetTouchSenstivity();

        horizontalTilt = Mathf.Lerp(horizontalTilt, touchSenstivity * maxHorizontalAngle, tiltSpeed * Time.deltaTime);

        Vector3 cameraRotation = transform.eulerAngles;

        // Roll stays zero until SetMaxRotationMultiplier gives a non-zero multiplier, because
        // multiplier starts at 0 in Awake.
        cameraRotation.z = horizontalTilt * multiplier;

        PlayerInput.Touch3D touch3DInfo = playerControl.GetTouch3DInfo();
        // The look target is shifted against the player's x velocity. Full pressure lowers the
        // factor from 1.8 to 1.8 minus xRotSpeed, which is 0.8 with the default xRotSpeed of 1.
        float xRot = playerControl.GetVelocityX() *
                     (1.8f - xRotSpeed * Mathf.InverseLerp(0, touch3DInfo.maxPressure, touch3DInfo.pressure));

        if (!touch3DInfo.isPressureSupported)
        {
            xRot = playerControl.GetVelocityX() * 1.8f;
        }

        Vector3 targetRelativePos = player.transform.position - xRot * Vector3.right - transform.position;
        // Clearing y keeps LookRotation to yaw only, and only the y angle of the blended result is
        // used below.
        targetRelativePos.y = 0;
        Quaternion cameraLookRotation = Quaternion.LookRotation(targetRelativePos);
        Quaternion localRotation = transform.localRotation;
        cameraLookRotation = Quaternion.Lerp(
            localRotation, cameraLookRotation, YRotationSpeed * Time.deltaTime
        );

        cameraRotation.y = cameraLookRotation.eulerAngles.y;
        transform.eulerAngles = cameraRotation;

        GetComponent<Camera>().fieldOfView = Mathf.Lerp(normalCameraFOV, boostCameraFOV, boosterEffect);
    }

    public void NormalFunction()
    {
        if (!UseFixedUpdate)
        {
            UpdateCamera();
        }
    }

    void LateUpdate()
    {              
        if (UseFixedUpdate)
        {
            UpdateCamera();
        }
    }

    public void SetMaxRotationMultiplier(float value)
    {
        multiplier = value;
    }
}
