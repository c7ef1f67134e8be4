/*
 * Switches a camera between three visual modes chosen from a menu. Each Cam method first calls
 * Restart, which shows the menu, turns off all four effects, clears the fisheye animation flag and
 * stops coroutines. Cam1 then runs the Colorblind effect, Cam2 the animated Fisheye, and Cam3 glow
 * with lens aberrations. Enabling the object shows the menu, and disabling it stops coroutines and
 * hides the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.ImageEffects;


public class RollerCoasterGlasses : MonoBehaviour
{
    bool animateFisheye = false;
    Fisheye fisheye;

    public GameObject menu;
    void Start()
    {

        fisheye = GetComponent<Fisheye>();



    }

    // Update is called once per frame
    void Update()
    {
        if (animateFisheye)
        {
            // The time is divided by 3 and by 5, so X and Y drift out of step. At 4.5 s, X is at
            // its 1.5 peak while Y is at 0.9.
            fisheye.strengthX = Mathf.PingPong(Time.time / 3, 1.5f);
            fisheye.strengthY = Mathf.PingPong(Time.time / 5, 1.5f);
        }



    }
    void OnEnable()
    {
        ShowMenu(true);
    }

    void Restart()
    {

        menu.SetActive(true);
        GetComponent<Colorblind>().enabled = false;
        GetComponent<Fisheye>().enabled = false;
        animateFisheye = false;
        GetComponent<GlowEffect>().enabled = false;
        GetComponent<LensAberrations>().enabled = false;
        StopCoroutine(ColorBlindEnumerator());
        // Ends the self-restarting colorblind loop before another mode is applied.
        StopAllCoroutines();
    }

    void ShowMenu(bool show)
    {
        menu.SetActive(show);
    }

    void OnDisable()
    {
        StopAllCoroutines();
        ShowMenu(false);

    }
    public void Cam1()
    {
        Restart();
        GetComponent<Colorblind>().enabled = true;
        StartCoroutine(ColorBlindEnumerator());


        animateFisheye = false;
    }

    public void Cam2()
    {
        Restart();
        GetComponent<Fisheye>().enabled = true;

        animateFisheye = true;
    }

    public void Cam3()
    {
        Restart();
        GetComponent<GlowEffect>().enabled = true;
        GetComponent<LensAberrations>().enabled = true;
        
    }



    /// <summary>
    /// Waits 0.2 s, sets the Colorblind type to 0, then starts a fresh copy of itself. The loop
    /// repeats until Restart or OnDisable stops all coroutines.
    /// </summary>
    System.Collections.IEnumerator ColorBlindEnumerator()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponent<Colorblind>().Type = 0;
        StartCoroutine(ColorBlindEnumerator());
    }

}
