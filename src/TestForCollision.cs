/*
 * Pushes the player sideways while this object's trigger overlaps an obstacle. OnTriggerEnter
 * picks a side from pushRight and arms avoiding or shielding. OnTriggerStay applies the push on
 * every step the overlap lasts, and OnTriggerExit disarms both. Move and Rotate turn direction
 * into a smoothed sideways drift and tilt, scaled by PowerupManager's sharp-turn multiplier.
 */
using UnityEngine;

public class TestForCollision : MonoBehaviour
{
    public GameObject player;
    public string collisionText;
    public float powerOfPush;
    public bool shielding;
    public bool autoAvoid;
    public bool pushRight;
    bool startAvoid;
    bool startShielding;
    float horizontalMovingRatio;
    float horizontalTilt;
    float collisionCounter;
    float direction;

    void Move()
    {
        // A direction of 1 gives a target of -12.25, and -1 gives 12.25. With direction 0, the
        // ratio eases back to zero at the faster rate of 4.
        float targetHorizontalRatio = direction * -0.35f * 35;

        if (targetHorizontalRatio == 0)
        {
            horizontalMovingRatio =
            Mathf.Lerp(horizontalMovingRatio, targetHorizontalRatio, 4 * Time.deltaTime);
        }
        else
        {
            horizontalMovingRatio =
            Mathf.Lerp(horizontalMovingRatio, targetHorizontalRatio, 2 * Time.deltaTime *
            PowerupManager.GetSharpTurnMultiplier());
        }
        float horizontalRatio = -horizontalMovingRatio;
        // The sign is flipped back, so direction 1 drifts toward +x: at a ratio of -12.25 that is
        // about 429 units per second. z always advances 300 per second.
        float horizontalMovement = horizontalRatio * 35 * Time.deltaTime;

        transform.position = new Vector3(
            transform.position.x + horizontalMovement,
            transform.position.y,
            transform.position.z + 300 * Time.deltaTime
        );
    }

    void Rotate()
    {
        // The tilt target is ±17.5 degrees. Yaw is a fifth of the tilt with the opposite sign, and
        // pitch is 9% of its size, so a tilt of 17.5 gives yaw -3.5 and pitch about 1.6.
        float targetHorizontalTilt = direction * -0.5f * 35;
        float horizontalTiltLerpSpeed = 24;

        horizontalTilt =
        Mathf.Lerp(horizontalTilt, targetHorizontalTilt, horizontalTiltLerpSpeed *
            Time.deltaTime * PowerupManager.GetSharpTurnMultiplier());

        Vector3 nextFrameRotation = transform.eulerAngles;
        nextFrameRotation.z = horizontalTilt;
        nextFrameRotation.y = -horizontalTilt * 0.2f;
        nextFrameRotation.x = Mathf.Abs(horizontalTilt) * 0.09f;
        transform.eulerAngles = nextFrameRotation;
    }

    void OnTriggerEnter(Collider other)
    {
        bool rightPush = true;
        if (other.GetComponent<Collider>().tag == "Obstackle" || other.GetComponent<Collider>().tag == "ObstacleCollider")
        {
            collisionCounter++;
            // rightPush is always true, so pushRight alone picks the side: true gives direction 1
            // and false gives -1.
            if (pushRight == rightPush)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }

            // Shielding needs this object to have a parent and the player's press time to exceed
            // 0.35 in either sign.
            if (shielding && transform.parent != null && Mathf.Abs(player.GetComponent<PlayerControl>().GetPressTime()) > 0.35f)
            {
                startShielding = true;
            }
            if (autoAvoid && transform.parent != null)
            {
                startAvoid = true;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Both flags can be set at once, and then the player is moved twice per step.
        if (startAvoid)
        {
            player.transform.position = new Vector3(player.transform.position.x + powerOfPush * direction,
                player.transform.position.y, player.transform.position.z);

        }
        if (startShielding)
        {
            player.transform.position = new Vector3(player.transform.position.x + powerOfPush * direction,
                player.transform.position.y, player.transform.position.z);
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        // Any exit clears both flags, even while another obstacle still overlaps.
        startAvoid = false;
        startShielding = false;
    }
}
