/*
 * Shapes a boost particle effect by 3D-touch pressure. Each time the object is enabled, a
 * coroutine waits two frames. If the device supports pressure it then loops every 0.1 seconds,
 * otherwise it ends and changes nothing. Each tick it eases a pressure ratio and uses it to
 * rebuild the size-over-lifetime curve and to set the emission rate between 50 and 100.
 */
using System.Collections;
using UnityEngine;

public class ParticleBoost : MonoBehaviour
{

    private ParticleSystem particleSystem;
    private PlayerInput playerInput;

    void Awake()
    {
        particleSystem = GetComponent<ParticleSystem>();
        playerInput = FindObjectOfType<PlayerInput>();
    }

    void OnEnable()
    {
        StartCoroutine(UpdateParticleSpeed());
    }


    IEnumerator UpdateParticleSpeed()
    {
        yield return 0;
        yield return 0;
		// x, y and z give the curve's values at lifetime 0, 0.25 and 1 (not spatial axes); the
		// eased ratio blends between these two shapes.
		Vector3 minSize = new Vector3(0.3f, 1.0f, 0.0f );
		Vector3 maxSize = new Vector3(1.5f, 4.5f, 1.2f );
        float powerCurve = 0.0f;
        if (Input.touchPressureSupported)
        {
            while (true)
            {
                PlayerInput.Touch3D touch = playerInput.Get3DTouch();
                if (touch.isPressureSupported)
                {
					float targetCurve = Mathf.InverseLerp( 0, touch.maxPressure, touch.pressure );
					// Moves 30% of the way toward the target on each 0.1-second tick. For example,
					// from 0 toward 0.5 it reaches 0.15, giving a start size of 0.3 + 1.2 × 0.15 =
					// 0.48.
					powerCurve = Mathf.Lerp( powerCurve, targetCurve, 0.3f );
					Vector3 curSize = Vector3.Lerp( minSize, maxSize, powerCurve );

					AnimationCurve curve = new AnimationCurve();
					curve.AddKey( 0.0f, curSize.x );
					curve.AddKey( 0.25f, curSize.y );
					curve.AddKey( 1.0f, curSize.z );
					
					ParticleSystem.SizeOverLifetimeModule sizeOverLifeTime = particleSystem.sizeOverLifetime;
					sizeOverLifeTime.size = new ParticleSystem.MinMaxCurve( 1.0f, curve );

					ParticleSystem.EmissionModule emission = particleSystem.emission;
					// Emission rises linearly with pressure: 50 at rest, 75 at half pressure, 100
					// at full.
					emission.rate = new ParticleSystem.MinMaxCurve( Mathf.Lerp( 50, 100, powerCurve ) );
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
