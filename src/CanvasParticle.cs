/*
 * Moves a UI particle in a random upward direction until its lifetime runs out, then deactivates
 * it. Each enable picks a new direction. Each disable moves the object back to the position given
 * through SetStartPosition and clears phase, so the same object can be enabled again and again.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CanvasParticle : MonoBehaviour
{
    private Vector3 downForce = new Vector3(0f, -1f, 0f);
    [SerializeField] Vector2 direction;

    public float duration;

    public float speedMultiplier;
    public float downForceMultiplier;
    public AnimationCurve horizontalSpeedOverlifeTime;
    public AnimationCurve verticalSpeedOverlifeTime;

    Vector3 startPos;

    void OnDisable()
    {
        transform.position = startPos;
        phase = 0;
    }

    void OnEnable()
    {
        CalcNew();
    }

    public void SetStartPosition(Vector3 startPosition)
    {
        startPos = startPosition;
    }

    public void CalcNew()
    {
        // x ends in -0.8..0.8 and y in 1..1.5, so every particle heads upward with a random
        // sideways lean.
        direction = new Vector2(0, 1);

        float angle = Random.Range(-0.8f, 0.8f);
        float randomUp = Random.Range(0f, 0.5f);

        //set random angle
        direction.x += angle;

        //any chance up
        direction.y += randomUp;
    }

    float phase;

    void Update()
    {
        // phase runs speedMultiplier times faster than real time. With duration 2 and
        // speedMultiplier 1, the particle lives about 2 seconds.
        phase += Time.deltaTime * speedMultiplier;
        // The step that crosses the duration ends the particle where OnDisable put it.
        if (phase > duration)
        {
            gameObject.SetActive(false);
            return;
        }

        // phaseNorm runs from 0 to 1 over the lifetime and samples both speed curves at the same
        // point.
        float phaseNorm = phase / duration;

        float horizontalIntensity = horizontalSpeedOverlifeTime.Evaluate(phaseNorm);
        float verticalIntensity = verticalSpeedOverlifeTime.Evaluate(phaseNorm);

        float horizontalSpeed = horizontalIntensity * 4;
        float verticalSpeed = verticalIntensity * 4;

        Vector3 delta =
            new Vector3(horizontalSpeed * direction.x, verticalSpeed * direction.y, 0);

        transform.position += delta + downForce * downForceMultiplier;
    }
}
