/*
 * Rocks an object each physics step using rotation values read from up to three animation curves,
 * one per axis, scaled by RotationScaler. Time accumulates from enable and wraps separately per
 * axis. Each step's curve value is applied as an extra rotation on top of the current one, so the
 * curves act as angular speeds. The object animates only while the game is playing and, with
 * useOptimalization, only near the camera mover.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public bool useOptimalization;
    public AnimationCurve XrotationCurve;
    public AnimationCurve YrotationCurve;
    public AnimationCurve ZrotationCurve;
    public Vector3 RotationScaler;
    public bool centerPivot;

    private Transform rotationPoint;
    private Transform playerPosition;
    private Vector3 startRotation;
    private Vector3 phases;
    private Vector3 lastKeyTime;
    private float phase;
    private bool xRotation;
    private bool yRotation;
    private bool zRotation;
    private float maxAngleFromPlayer;
    private float horizontDistance;
    public float angle;

    void Start()
    {
        playerPosition = GameManager.CameraMover.transform;
        maxAngleFromPlayer = 35f;
        horizontDistance = 1000f;

        startRotation = transform.rotation.eulerAngles;

        if (XrotationCurve.length > 0)
        {
            // An axis animates only if its curve has keys and its scaler is non-zero.
            xRotation = RotationScaler.x != 0;
            // The wrap period is twice the last key's time. For example, a curve ending at 1 s
            // repeats every 2 s, and between 1 s and 2 s Evaluate follows the curve's post-wrap
            // mode.
            lastKeyTime.x = XrotationCurve.keys[XrotationCurve.length - 1].time * 2;
        }

        if (YrotationCurve.length > 0)
        {
            yRotation = RotationScaler.y != 0;
            lastKeyTime.y = YrotationCurve.keys[YrotationCurve.length - 1].time * 2;
        }

        if (ZrotationCurve.length > 0)
        {
            zRotation = RotationScaler.z != 0;
            lastKeyTime.z = ZrotationCurve.keys[ZrotationCurve.length - 1].time * 2;
        }

        // An empty child placed at the mesh bounds centre becomes the pivot for RotateAround;
        // without one, the object turns about its own pivot.
        if (centerPivot)
        {
            Vector3 center = GetComponent<MeshRenderer>().bounds.center;
            GameObject rotationObject = new GameObject();
            rotationObject.transform.position = center;
            rotationObject.transform.SetParent(transform);

            rotationPoint = rotationObject.transform;
        }
    }

    void FixedUpdate()
    {
        if (useOptimalization)
        {
            // Animates only within 200 units sideways of the camera mover and less than
            // horizontDistance ahead; objects behind it always pass the second test.
            if (Mathf.Abs(transform.position.x - playerPosition.position.x) < 200)
            {
                if (transform.position.z - playerPosition.position.z < horizontDistance)
                {
                    if (GameManager.CurrentState == GameManager.GameState.Playing)
                    {
                        Anim();
                    }
                }
            }
        }
        else
        {
            if (GameManager.CurrentState == GameManager.GameState.Playing)
            {
                Anim();
            }
        }
    }

    private void Anim()
    {
        phase += Time.deltaTime;

        float xRot = 0;
        float yRot = 0;
        float zRot = 0;
        if (xRotation)
        {
            phases.x = Mathf.Repeat(phase, lastKeyTime.x);
            xRot = XrotationCurve.Evaluate(phases.x);
            xRot *= RotationScaler.x;

        }
        if (yRotation)
        {
            phases.y = Mathf.Repeat(phase, lastKeyTime.y);
            yRot = YrotationCurve.Evaluate(phases.y);
            yRot *= RotationScaler.y;

        }
        if (zRotation)
        {
            phases.z = Mathf.Repeat(phase, lastKeyTime.z);
            zRot = ZrotationCurve.Evaluate(phases.z);
            zRot *= RotationScaler.z;

        }

        Vector3 rotation = new Vector3(xRot, yRot, zRot);

        if (rotationPoint == null)
        {
            transform.Rotate(rotation);
        }
        else
        {
            // Around the pivot the three angles become one turn about their combined axis, by the
            // vector's length; e.g. (3, 0, 4) turns 5 degrees about (0.6, 0, 0.8).
            transform.RotateAround(rotationPoint.position, rotation.normalized, rotation.magnitude);
        }
    }

    void OnEnable()
    {
        // Re-enabling restarts all curves from their beginning.
        phase = 0;
    }

}
