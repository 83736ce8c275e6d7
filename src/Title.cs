/*
 * Runs a three-entry title menu on one Image whose sprite shows the highlighted entry. Start
 * fetches text from the web and puts it in the Score panel. Update moves the cursor with the
 * Vertical axis and plays a bip. On Submit it plays a select sound and acts on the chosen entry.
 * Choosing new game fades out the music and fades in a transition image before loading the Game
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Title : MonoBehaviour
{
    public Sprite newgame;
    public Sprite scores;
    public Sprite quit;
    public Scrollbar scroll;
    public Image transition;
    public GameObject Score;
    private int cursorPosition;
    private float waitTime;
    private bool newGame = false;

    public AudioClip bipClip;
    public AudioClip selecClip;
    public AudioSource bipSource;
    public AudioSource music;
	IEnumerator Start ()
    {
        PlayerPrefs.DeleteKey("tutoriel");
        WWW www = new WWW("http://scores.example/ld40/honeymoney.php");
        // Waits for the download to finish, then writes its text into the first Text under Score.
        yield return www;
        Score.GetComponentInChildren<Text>().text = www.text;
    }

    void Update ()
    {
        if (newGame)
        {
            music.volume -= Time.deltaTime;
            // Alpha rises by one per second, so an image starting transparent reaches 1 and loads
            // the scene in about one second.
            transition.color += Color.black * Time.deltaTime;
            if (transition.color.a >= 1)
                SceneManager.LoadScene("Game");

            return; 
        }

        // Each move sets a 0.2 second wait, so holding the axis steps the cursor about five times
        // a second.
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }
        else
        {
            // Navigation is frozen while the Score panel is shown.
            if (!Score.activeInHierarchy)
            {
                if (Input.GetAxis("Vertical") < 0)
                {
                    waitTime = 0.2f;
                    if (cursorPosition < 2)
                    {
                        cursorPosition++;
                        playBip();
                        switchImage();
                    }
                }
                else if (Input.GetAxis("Vertical") > 0)
                {
                    waitTime = 0.2f;
                    if (cursorPosition > 0)
                    {
                        cursorPosition--;
                        playBip();
                        switchImage();
                    }
                }
            }
        }
        if (Input.GetButtonDown("Submit"))
        {
            playSelec();
            activate();
        }
    }

    private void switchImage()
    {
        if (cursorPosition == 0)
        {
            GetComponent<Image>().sprite = newgame;
        }
        else if (cursorPosition == 1)
        {
            GetComponent<Image>().sprite = scores;
        }
        else if (cursorPosition == 2)
        {
            GetComponent<Image>().sprite = quit;
        }
    }

    private void activate()
    {
        // While the panel is open, Submit only closes it, whatever the cursor position.
        if (Score.activeSelf)
        {
            Score.SetActive(false);
            return;
        }
        if (cursorPosition == 0)
        {
            newGame = true;
        }
        else if (cursorPosition == 1)
        {
            Score.SetActive(!Score.activeSelf);
            scroll.Select();
        }
        else if (cursorPosition == 2)
        {
            Application.Quit();
        }
    }

    private void playSelec()
    {
        bipSource.clip = selecClip;
        bipSource.Play();
    }

    private void playBip()
    {
        bipSource.clip = bipClip;
        bipSource.Play();
    }
}
