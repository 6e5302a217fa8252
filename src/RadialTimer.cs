/*
 * Drives a radial fill showing how much of the multiplier powerup remains. While the powerup runs,
 * it slides this object towards an offset; when the powerup ends, it slides the object back to its
 * rest position. Each frame it reads the timers from PowerupManager and shows the icon for the
 * current credit multiplier. On a crash or pause it zeroes the powerup's timers itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialTimer : MonoBehaviour
{
    public GameObject timer;
    public Vector3 offset;
    private PowerupManager pm;
    private float fill;
    private static float maxTimer;
    private Vector3 positionActual;
    private float fraction;
    private PlayerCrash pc;

    public float speed;

    public GameObject[] multiplierIcon;
    private GameObject activeNow;

    private bool visible = true;

    private bool disablePlz = false;

    private bool resetFraction = true;


    void Start()
    {
        fill = timer.GetComponent<Image>().fillAmount;
        pm = FindObjectOfType<PowerupManager>();
        // The rest position is taken once at Start, and the active offset is added to it.
        positionActual = transform.position;

        if (fraction < 0)
            fraction = 0;
    }



    void OnEnable()
    {
        
        pc = FindObjectOfType<PlayerCrash>();
        
        if (fraction < 0)

            fraction = 0;
    }


    void Update()
    {
        if (pm.actualTimerMultiplier > 0 && !pc.isCrashed)
        {
            if (PowerupManager.GetCreditMultiplier() > 1)
            {
                // Icons are indexed from multiplier 2. A multiplier of 3 shows icon 1 and hides
                // icon 0, the icon of the previous level.
                multiplierIcon[(int)PowerupManager.GetCreditMultiplier() - 2].SetActive(true);
                activeNow = multiplierIcon[(int)PowerupManager.GetCreditMultiplier() - 2];

                if (PowerupManager.GetCreditMultiplier() > 2)
                {
                    multiplierIcon[(int)PowerupManager.GetCreditMultiplier() - 3].SetActive(false);
                }
            }   


            fraction = 0;
            // The offset is scaled by screen height over the reference height, so it keeps the
            // same proportion at any resolution.
            Vector3 off = positionActual + offset * (Screen.height/ GameManager.ReferenceResoultion.y);

            transform.position = Vector3.Lerp(transform.position, off, fraction += Time.deltaTime * speed);
            // Marks that an icon was shown, so the idle branch hides it once.
            disablePlz = true;
        }

        else
        {
           

            maxTimer = 0;
            fill = 0;
            fraction = 0;

            transform.position = Vector3.Lerp(transform.position, positionActual, fraction += Time.deltaTime * speed);
             if (PowerupManager.GetCreditMultiplier() > 0 && activeNow != null && disablePlz == true)
                {
                    activeNow.SetActive(false);
                    disablePlz = false;
                }
        }



        

        fill = pm.actualTimerMultiplier;
        maxTimer = pm.maxTimerMultiplier;

        // Writes back into PowerupManager, so a crash or pause ends the powerup for everything
        // that reads those timers.
        if (pc.isCrashed || GameManager.CurrentState == GameManager.GameState.Paused)
        {
            pm.actualTimerMultiplier = 0;
            pm.maxTimerMultiplier = 0;
            maxTimer = 0;
            fill = 0;



            if (fraction < 0)
                fraction = 0;
        }



        // Fill is remaining time over maximum time, or 0 when there is no maximum; e.g. 3 of 10
        // seconds gives 0.3.
        timer.GetComponent<Image>().fillAmount = maxTimer > 0 ? fill / maxTimer : 0;

    }

}
