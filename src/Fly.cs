/*
 * Lifts the player while the up flag is set, turning gravity off and counting down a flight timer
 * shown on screen. While the down flag is set it restores gravity, the grounded animation and a
 * full timer. Up and Down only store the flags, and Update acts on them every frame. When the
 * timer reaches zero a panel appears and time is frozen until StopFlight resumes time, grounds the
 * player and starts the flight handler's timer. Start removes this object when no hero entry is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Fly : MonoBehaviour
{
    public bool up;
    public bool down;

    public GameObject player;
    public GameObject downButton;

    public GameObject[] hero;

    private bool anyHeroActive;
    private bool midAir;

    private float timer = 20f;
    private float maxTime = 20f;

    public Text timerText;
    public GameObject timerTextHolder;
    public FlightHandler flightHandler;
    public GameObject flyButton;
    public GameObject flyPanel;

    void Start()
    {
        for (int i = 0; i < hero.Length; i++)
        {
            if (hero[i].active == true)
            {
                anyHeroActive = true;
            }
        }
        if (anyHeroActive == false)
        {
            Destroy(this.gameObject);
        }
    }


    void Update()
    {

        // This branch runs before the up branch, so if both flags are set in one frame the timer
        // is reset but gravity still ends up off and the player rises.
        if (down == true)
        {
            player.GetComponent<Rigidbody>().useGravity = true;
            timer = maxTime;
            player.GetComponent<Animator>().Play("Grounded");
            midAir = false;
        }

        if (up == true)
        {
            player.GetComponent<Rigidbody>().useGravity = false;
            midAir = true;
            timerTextHolder.SetActive(true);
            player.transform.position += transform.up * Time.deltaTime * 3f;

        }
        if (midAir == true)
        {

            timer -= Time.deltaTime;

            // The cast truncates toward zero, so a timer of 19.7 seconds reads as 19.
            timerText.text = "Flight time :" + (int)timer;
        }

        if (timer <= 0)
        {
            flyPanel.SetActive(true);
            Time.timeScale = 0f;
        }

    }

    public void Down(bool active)
    {
        down = active;
    }
    public void Up(bool active)
    {
        up = active;
    }

    public void Grounded()
    {
        player.GetComponent<Rigidbody>().isKinematic = false;
        midAir = false;
    }

    public void StartFlying()
    {
        if (midAir==false)
        {
            player.GetComponent<Animator>().Play("Into_Flying");
        }
    }

    public void SetTimer(float flightTime)
    {
        maxTime = flightTime;
        timer = maxTime;
    }

    public void StopFlight()
    {
        Time.timeScale = 1f;
        down = true;
        up = false;

        downButton.SetActive(false);
        midAir = false;
        timerTextHolder.SetActive(false);

        flightHandler.StartTimer();
        flyButton.SetActive(false);
        player.GetComponent<Rigidbody>().useGravity = true;
        player.GetComponent<Animator>().Play("Grounded");
    }
}
