/*
 * Turns an object step by step while it is within Zoffset units ahead of the player along Z. Each
 * physics step adds a rotation read from the curve, so turns build up over the steps spent in
 * range. The start pose is recorded on every enable and restored on disable.
 */
using UnityEngine;

public class RotationDistanceBased2 : MonoBehaviour
{
    public AnimationCurve motionCurve;
    public Vector3 rotationSpeedScaler;
    public float Zoffset;
    public bool usePlayerDummy;
    [SerializeField]
    private GameObject player;
    public bool useObjPivot = true;

    Vector3 startRotation;
    Vector3 startLocalPosition;
    private Transform rotationPoint;

    void Awake()
    {
        // Rotation is kept as Euler angles and restored through Quaternion.Euler.
        startRotation = transform.rotation.eulerAngles;
        startLocalPosition = transform.localPosition;

        Vector3 center;
        if (useObjPivot)
        {
            center = transform.position;
        }
        else
        {
            center = GetComponent<MeshRenderer>().bounds.center;
        }
        GameObject rotationObject = new GameObject();
        rotationObject.transform.position = center;
        rotationObject.transform.SetParent(transform);

        rotationPoint = rotationObject.transform;

        // Without an assigned player, the component falls back to following GameManager.Player.
        if (player == null)
        {
            usePlayerDummy = false;
        }
    }


    void FixedUpdate()
    {
        if (usePlayerDummy)
        {
            Anim();
        }

        else
        {
            if (GameManager.Player != null)
            {
                player = GameManager.Player.gameObject;
            }

            if (player != null)
            {
                if (GameManager.CurrentState == GameManager.GameState.Playing)
                {
                    Anim();
                }
            }
        }
    }

    void Anim()
    {
        float distanceFromPlayer;


        distanceFromPlayer = transform.position.z - player.transform.position.z;




        if (distanceFromPlayer < 0 || distanceFromPlayer > Zoffset)
            return;
        else
        {
            // t goes from 0 at Zoffset ahead to 1 at the player, and Repeat maps exactly 1 back to
            // 0; e.g. Zoffset 50 and distance 10 give 0.8.
            var t = (Zoffset - distanceFromPlayer) / Zoffset;

            t = Mathf.Repeat(t, 1f);

            float rotScaler = motionCurve.Evaluate(t);

            Vector3 rotation = rotScaler * rotationSpeedScaler;

            // With the object pivot, only the local position is reset and Rotate adds this step's
            // angles to the current rotation. Otherwise RotateAround turns about the bounds-centre
            // child and moves the object, with nothing reset.
            if (useObjPivot)
            {
                transform.localPosition = startLocalPosition;

                transform.Rotate(rotation);
            }
            else
            {
                transform.RotateAround(rotationPoint.position, rotation.normalized, rotation.magnitude);
            }

        }
    }

    /// <summary>
    /// Recording here means each enable starts from the pose the object has at that moment,
    /// overriding the values taken in Awake.
    /// </summary>
    void OnEnable()
    {
        startRotation = transform.rotation.eulerAngles;
        startLocalPosition = transform.localPosition;
    }

    void OnDisable()
    {
        transform.rotation = Quaternion.Euler(startRotation);
        transform.localPosition = startLocalPosition;
    }
}
