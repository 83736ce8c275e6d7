/*
 * Runs the opening sequence as a state machine in Update. A black overlay fades out; on a first
 * run, a cutscene then scrolls the camera down through story lines, and a blurred tutorial image
 * waits for the Interact button. After that, music, HUD, normal time and hero control return. The
 * PlayerPrefs key "tutoriel" marks the sequence as done; once it exists only the last branch runs,
 * keeping the music playing and ticking the hero's Animator by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class IntroTutoriel : MonoBehaviour
{
    public BlurOptimized blurCmp;
    public Image imageTuto;
    public AudioSource musicSource;
    public GameObject spaceText;
    public GameObject hud;
    public Image transition;

    public Light areaLight;
    public GameObject cutsceneImage;
    public GameObject cutsceneTop;
    public float timeSkip = 2;
    public float localTScale = 10;
    public float timeBetweenText = 1;

    public Text storyText;
    public string[] story;
    float timeToNextText;
    int indexInStory = 0;
    Color baseLightColor;

    bool toAlphaOne = true;
    bool tutoOk, transitioning, isTutorial, cameraOk, transitionOk;

    // Start is called before the first frame update
    void Start()
    {
        musicSource.Stop();
        // If the key is already set, all PlayerPrefs are wiped and transitioning is raised. The
        // overlay fade then sets the key again when it ends, so the cutscene and tutorial are
        // skipped.
        if (PlayerPrefs.HasKey("tutoriel"))
        {
            PlayerPrefs.DeleteAll();
            transitioning = true;
        }
        Application.targetFrameRate = 60;
    }

    private void Update()
    {

        if (transition.color.a > 0f && !transitionOk)
        {
            // Cutscene setup runs once during the fade, and only on a run that is not skipping.
            // The camera is parked 5.625 units below the map's top, and its follow script is
            // switched off so the cutscene can move it.
            if (!PlayerPrefs.HasKey("tutoriel") && !cameraOk && !transitioning)
            {
                hud.SetActive(false);
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, GManager.instance.mapHeight - 5.625f, -10);
                Camera.main.GetComponent<CameraFollow>().enabled = false;
                // The light's own color is saved so the cutscene can fade back to it from white.
                baseLightColor = areaLight.color;
                areaLight.color = Color.white;

                cutsceneImage.SetActive(true);
                cutsceneTop.SetActive(true);
                cameraOk = true;
            }
            // Color.black has only alpha set, so each frame lowers alpha by deltaTime; from 1 the
            // overlay is gone after about one second.
            transition.color -= Color.black * Time.deltaTime;
            if (transition.color.a <= 0f)
            {
                transition.color = new Color(0f, 0f, 0f, 0f);
                if (transitioning)
                {
                    PlayerPrefs.SetInt("tutoriel", 1);
                    transitioning = false;
                }
                transitionOk = true;
            }
        }
        else if (!PlayerPrefs.HasKey("tutoriel") && !tutoOk)
        {
            // Hero control stays off for the whole cutscene and tutorial.
            GManager.instance.hero.GetComponent<CharController>().enabled = false;
            if (isTutorial)
            {
                UpdateTuto();
            }
            else
            {
                UpdateCutscene();
            }
        }
        else if (tutoOk == true)
        {
            spaceText.SetActive(false);
            // Unscaled time keeps this fade running whatever Time.timeScale is.
            float tScale = Time.unscaledDeltaTime;

            if (imageTuto.color.a > 0f)
            {
                imageTuto.color -= Color.black * tScale;
            }

            if (imageTuto.color.a <= 0f)
            {
                musicSource.Play();
                blurCmp.enabled = false;
                Time.timeScale = 1;
                PlayerPrefs.SetInt("tutoriel", 1);
                hud.SetActive(true);
                // Clearing tutoOk together with setting the key sends every later Update to the
                // last branch.
                tutoOk = false;
                GManager.instance.hero.GetComponent<CharController>().enabled = true;
            }
        }
        else
        {
            if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
            GManager.instance.hero.GetComponent<Animator>().Update(Time.deltaTime);
        }

    }

    void UpdateCutscene()
    {
        // Clamping the step to 0.1 s keeps a long frame from jumping the camera more than 0.2
        // units.
        float sT = Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.1f);
        timeToNextText -= sT;
        // timeToNextText starts at 0, so the first line shows on the first frame. The index keeps
        // growing past the array end, which leaves the last line on screen.
        if (timeToNextText <= 0f)
        {
            if (indexInStory < story.Length)
            {
                storyText.text = story[indexInStory];
            }
            indexInStory++;
            timeToNextText = timeBetweenText;
        }

        // The camera moves at 2 units per second. A map 40 high starts the camera at 34.375, and
        // it reaches y = 11 after about 11.7 seconds, when the follow script takes over and the
        // tutorial phase begins.
        Camera.main.transform.position += Vector3.down * sT * 2;
        areaLight.color = Color.Lerp(areaLight.color, baseLightColor, sT / 3);
        if (Camera.main.transform.position.y <= 11)
        {
            Camera.main.GetComponent<CameraFollow>().enabled = true;
            areaLight.color = baseLightColor;
            cutsceneImage.SetActive(false);
            cutsceneTop.SetActive(false);
            isTutorial = true;
        }
    }

    void UpdateTuto()
    {
        float scale = Time.unscaledDeltaTime;

        // Once timeSkip runs out it stays at or below zero, which also unlocks the Interact check
        // at the end.
        if (timeSkip > 0f) timeSkip -= scale;
        else
        {
            // The prompt text blinks by moving its alpha between 0 and 1 at one unit per second,
            // and its Shadow effects follow the same ramp.
            if (toAlphaOne)
            {
                spaceText.GetComponent<Text>().color += Color.black * scale;

                if (spaceText.GetComponent<Text>().color.a >= 1f)
                {
                    spaceText.GetComponent<Text>().color = Color.black;
                    toAlphaOne = false;
                }
                foreach (Shadow sh in spaceText.GetComponents<Shadow>())
                {
                    sh.effectColor += Color.black * scale;

                    if (sh.effectColor.a >= 1)
                    {
                        sh.effectColor = Color.white;
                    }
                }
            }
            else
            {
                spaceText.GetComponent<Text>().color -= Color.black * scale;
                if (spaceText.GetComponent<Text>().color.a <= 0f)
                {
                    spaceText.GetComponent<Text>().color = new Color(0f, 0f, 0f, 0f);
                    toAlphaOne = true;
                }
                foreach (Shadow sh in spaceText.GetComponents<Shadow>())
                {
                    sh.effectColor -= Color.black * scale;

                    if (sh.effectColor.a <= 0)
                    {
                        sh.effectColor = new Color(sh.effectColor.r, sh.effectColor.g, sh.effectColor.b, 0);
                    }
                }
            }
        }
        blurCmp.enabled = true;
        areaLight.color = baseLightColor;
        // The tutorial image fades in at one unit of alpha per second and is snapped to opaque
        // white when it overshoots.
        if (imageTuto.color.a < 1f)
        {
            imageTuto.color += Color.black * scale;
            if (imageTuto.color.a > 1f) imageTuto.color = Color.white;
        }

        if (Input.GetButton("Interact") && timeSkip <= 0f)
        {
            tutoOk = true;
        }
    }
}
