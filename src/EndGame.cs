/*
 * Shows the final score screen. It fills in totals from the static GManager results, picks music
 * by gold and fades in. After a delay it blurs the camera and opens a three-entry menu. Retry and
 * quit fade to black and load a scene, while sending the score opens a panel whose buttons call
 * SendScore or CancelScore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
public class EndGame : MonoBehaviour {


    public Image img;
    public Sprite tryagain;
    public Sprite quit;
    public Sprite sendScore;
    public AudioClip bipClip;
    public AudioClip selecClip;
    public AudioSource bipSource;

    public AudioSource musicSource;
    public AudioClip badMusic;
    public AudioClip goodMusic;



    public Text goldText;
    public Text houseText;
    public Text totalText;
    public Text timeText;

    public GameObject panelSendScore;
    public Text stateScore;
    public InputField nameField;
    public GameObject buttonSubmit;
    public GameObject buttonCancel;


    int cursorPosition = 0;
    /// <summary>
    /// Frames left before the vertical axis can move the cursor again.
    /// </summary>
    int waitTime = 0;

    bool active = false;
    public float startTime = 0f;
    public float waitInSeconds = 1.0f;

    bool scoreSend = false;
    string playerName = "AAA";
    public Image transition;
    bool showTransition = true;
    /// <summary>
    /// Empty means stay on this screen; any name starts the fade-out and loads that scene once the
    /// fade is opaque.
    /// </summary>
    string sceneToLoad = "";

    // Use this for initialization
    void Start () {
        img.enabled = false;
        active = false;
        startTime = Time.time;

        bipSource.clip = bipClip;

        goldText.text =  ""+GManager.finalGold;
        houseText.text = "" + GManager.finalHouse + " X 100";
        timeText.text = "" + GManager.finalTime + " sec";

        // Houses are worth 100 each, so 1250 gold and 5 houses shows 1750.
        totalText.text = "" + (GManager.finalGold + GManager.finalHouse * 100);


        // Between 1 and 1599 gold plays the bad music; zero, or 1600 and up, plays the good one.
        if(GManager.finalGold < 1600 && GManager.finalGold > 0)
        {
            musicSource.clip = badMusic;
        }
        else
        {
            musicSource.clip = goodMusic;
        }
        musicSource.Play();
    }
	
	// Update is called once per frame
	void Update () {

        // Once a scene is chosen, alpha rises by one per second and input is ignored until the
        // load.
        if (sceneToLoad.Length > 0)
        {
            transition.enabled = true;
            transition.color += Color.black * Time.deltaTime;
            if(transition.color.a >= 1)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
            return;
        }

        if (showTransition)
        {


            if (transition.color.a > 0)
            {
                transition.color -= new Color(0, 0, 0, Time.deltaTime);

                if(transition.color.a <= 0)
                {
                    transition.color = new Color(0, 0, 0, 0);
                    showTransition = false;
                    transition.enabled = false;
                }
            }

        }


        if (!active && Time.time > startTime + waitInSeconds)
        {
            active = true;
            Camera.main.GetComponent<BlurOptimized>().enabled = true;
            img.enabled = true;
        }
        else if(active)
        {
            if(waitTime > 0)
            {
                waitTime -= 1;
            }
            else if(!panelSendScore.activeInHierarchy)
            {

                // A negative vertical axis moves the cursor down the list: 0 retry, 1 send score,
                // 2 quit. Steps are spaced 10 frames apart, and navigation stops while the panel
                // is open.
                if (Input.GetAxis("Vertical") < 0)
                {
                    waitTime = 10;
                    if (cursorPosition < 2)
                    {
                        cursorPosition += 1;
                        playBip();
                        switchImage();
                    }

                }
                else if (Input.GetAxis("Vertical") > 0)
                {
                    waitTime = 10;
                    if (cursorPosition > 0)
                    {
                        cursorPosition -= 1;
                        playBip();
                        switchImage();
                    }

                }
            }

            // Submit is read on every active frame, even during the navigation wait.
            if(Input.GetButtonDown("Submit"))
            {
                playSelec();
                activate();
            }

        }
		
	}


    void switchImage()
    {
        if(cursorPosition == 0)
        {
            GetComponent<Image>().sprite = tryagain;
        }
        else if(cursorPosition == 1)
        {
            GetComponent<Image>().sprite = sendScore;
        }
        else if(cursorPosition == 2)
        {
            GetComponent<Image>().sprite = quit;
        }
    }

    public void CancelScore()
    {
        Unshowpanel();
    }

    public void SendScore()
    {
        playerName = nameField.text;
        // Names of zero or one character are replaced by the default.
        if(playerName.Length <= 1)
        {
            playerName = "AAA";
        }
        nameField.gameObject.SetActive(false);
        buttonSubmit.gameObject.SetActive(false);
        buttonCancel.gameObject.SetActive(true);

        stateScore.text = "Submitting...";
        StartCoroutine(NetSend());
    }

    IEnumerator NetSend()
    {

        // The score sent matches the total shown on screen, and the name is escaped for the query.
        string url = "http://scores.example/ld40/honeymoney.php?name=" + WWW.EscapeURL(playerName) + "&score=" + (GManager.finalGold + (GManager.finalHouse * 100)) + "&time="+GManager.finalTime;
        Debug.Log(url);
        WWW www = new WWW(url);

        // Wait for download to complete
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            stateScore.text = "Score submitted !";
        }
        else
        {
            stateScore.text = "Score not submitted : " + www.error;
        }

        StopAllCoroutines();

        // The panel closes half a second after the result text appears.
        Invoke("Unshowpanel", 0.5f);
    }

    void Unshowpanel()
    {
        panelSendScore.SetActive(false);
        buttonCancel.gameObject.SetActive(false);
        // Cancelling also sets this, so the send entry no longer opens the panel afterwards.
        scoreSend = true;
    }

    /// <summary>
    /// Entry 1 only opens the panel; the other two set the scene to load.
    /// </summary>
    void activate()
    {
        if (cursorPosition == 0)
        {

            sceneToLoad = "Game"; 

        }
        else if (cursorPosition == 1)
        {
            if (!scoreSend)
            {

                panelSendScore.SetActive(true);

            }
        }
        else if (cursorPosition == 2)
        {
            sceneToLoad = "Title";


        }
    }


    void playSelec()
    {
        bipSource.clip = selecClip;
        bipSource.Play();
    }

    void playBip()
    {
        bipSource.clip = bipClip;
        bipSource.Play();
    }
}
