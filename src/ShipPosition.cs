/*
 * Keeps a detached shadow object under the ship and sinks the ship as energy runs low. Start finds
 * the object named ShadowShip, detaches it, lays it flat and places it. Each FixedUpdate then
 * moves it to the ship's x and z plus an offset, widens it with the roll, and stops or plays the
 * exhaust particles according to PlayerControl.energyFactor. Below the slider's empty level the
 * ship eases down toward y 5 and the shadow offset slides toward OffsetTo, and above it the ship
 * eases back toward y 6. PlayerCrash hides the shadow through DestroyShadow and PlayerControl
 * brings it back with ActivateShadow.
 */
using System.Linq;


using UnityEngine;

public class ShipPosition : MonoBehaviour
{

    private PlayerEnergy playerEnergy;
    private EnergySlider energySlider;
    private GameObject shadowShip;
    private ParticleSystem[] particles;
    private PlayerControl playerControler;

    public Vector3 OffsetFrom; //Offset near startDistance 
    public Vector3 OffsetTo; //Offset near endDistance


    private void Start()
    {
        // FindObjectsOfType returns only active objects, so the shadow must be active at Start.
        shadowShip = FindObjectsOfType<GameObject>().FirstOrDefault(t => t.name == "ShadowShip");

        particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        // Detached so it no longer follows the ship's rotation and height; its position is set by
        // hand each step.
        shadowShip.transform.SetParent(null);

        ShadowPosition();

        SetRotation();
    }

    private void Awake()
    {
        playerEnergy = FindObjectOfType<PlayerEnergy>();
        energySlider = FindObjectOfType<EnergySlider>();
        playerControler = FindObjectOfType<PlayerControl>();
    }

    private void Update()
    {
    }

    void FixedUpdate()
    {
        ShadowPosition();
        ShadowScale();
        OffParticles();
    }

    private void OffParticles()
    {

        // Any energyFactor below 1 means energy is in the low band, so every child particle system
        // stops.
        if (playerControler.energyFactor < 1f)
        {
            foreach (ParticleSystem v in particles)
            {
                v.Stop();
            }
        }
        else
        {
            foreach (ParticleSystem v in particles)
            {
                v.Play();
            }
        }
    }
    void ShadowPosition()
    {
        if (shadowShip != null)
        {
            // Only x and z follow the ship; the shadow keeps its own y.
            shadowShip.transform.position = new Vector3(gameObject.transform.position.x + OffsetFrom.x, shadowShip.transform.position.y, gameObject.transform.position.z + OffsetFrom.z);
            ShipGoDowm();
        }

    }

    void ShadowScale()
    {

        // rotation.z is a quaternion component, not an angle: 0.2 gives a width of 35 + 0.2 * 25 =
        // 40.
        var rotZ = gameObject.transform.rotation;


        if (rotZ.z > 0)
        {
            shadowShip.transform.localScale = new Vector3(35 + gameObject.transform.rotation.z * 25, shadowShip.transform.localScale.y, shadowShip.transform.localScale.z);
        }
        else
        {
            shadowShip.transform.localScale = new Vector3(35 + gameObject.transform.rotation.z *25, shadowShip.transform.localScale.y, shadowShip.transform.localScale.z);
        }


        

    }

    void SetRotation()
    {
        var rotation = shadowShip.transform.eulerAngles;
        rotation.x = 90;
        rotation.y = 0;
        rotation.z =  0;
        shadowShip.transform.eulerAngles =rotation;
    }

    public void DestroyShadow()
    {
        // Parented back to the ship so it is disabled and moved along with it.
        shadowShip.transform.SetParent(gameObject.transform);
        shadowShip.SetActive(false);

    }
    void ShipGoDowm()
    {
        var energyAmount = playerEnergy.GetEnergyAmount();

        // Example: energy at half the empty level puts the shadow offset midway between OffsetTo
        // and OffsetFrom and passes 0.5 to the pitch effect. At exactly the empty level neither
        // branch runs.
        if (energyAmount < energySlider.empty)
        {
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(gameObject.transform.position.x, 5, gameObject.transform.position.z), 0.25f * Time.deltaTime);
            SoundManager.LowerPitchOnFalling(energyAmount / energySlider.empty);
            shadowShip.transform.position = new Vector3(gameObject.transform.position.x
                + Mathf.Lerp(OffsetTo.x, OffsetFrom.x, energyAmount / energySlider.empty),
                shadowShip.transform.position.y,
                gameObject.transform.position.z
                + Mathf.Lerp(OffsetTo.z, OffsetFrom.z, energyAmount / energySlider.empty));
        }
        else if (energyAmount > energySlider.empty)
        {
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(gameObject.transform.position.x, 6, gameObject.transform.position.z), 0.6f * Time.deltaTime);
            SoundManager.loweringPitchOn = false;
        }
    }

    /// <summary>
    /// As a root object the shadow would outlive the ship, so it is destroyed here.
    /// </summary>
    void OnDestroy()
    {
        if(shadowShip != null)
            Destroy(shadowShip);
    }

    void OnDisable()
    {
        if(shadowShip != null)
            shadowShip.SetActive(false);
    }

    public void ActivateShadow()
    {
        // Undoes DestroyShadow: the shadow is shown again and detached back to the scene root.
        shadowShip.gameObject.SetActive(true);
        shadowShip.transform.SetParent(null);
    }
}
