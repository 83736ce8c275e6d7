/*
 * Ends the run when the player holds Interact for m_interactTime inside this trigger. The hero is
 * hidden, the victory clip plays and a five-second countdown fades the UI transition to black.
 * Once the countdown is over and the clip has finished, the run's gold, houses and whole seconds
 * go into GManager's static results and the end scene loads. The sprite fades in while the hidden
 * hero is inside and fades out once he is visible.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]

public class Escape : MonoBehaviour {

    bool m_canHide = false;

    public float m_interactTime = 0.5f;
    float m_currentProgression = 0f;
    float m_timerEndGame = 0.0f;

    SpriteRenderer m_spriteRenderer;

    public AudioClip victoryClip;
    public AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // Replaces any AudioSource set in the inspector with the one on this object.
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = victoryClip;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_timerEndGame > 0.0f)
        {
            SoundManager.instance.stopTheMusic = true;
            UIManager.instance.transition.color  += Color.black * Time.deltaTime;
            m_timerEndGame -= Time.deltaTime;
            if (m_timerEndGame <= 0.0f && !(audioSource.isPlaying))
            {
                
                goToEndGame();
            }
            else if(m_timerEndGame <= 0.0f && audioSource.isPlaying)
            {
                // Keeps the timer just above zero so the next frame checks the clip again; the
                // scene waits as long as the clip runs.
                m_timerEndGame = Time.deltaTime;
            }
            return;
        }

        // While the hero is hidden here, nothing below runs, so the interaction cannot repeat.
        if (GManager.instance.hero.GetComponent<CharController>().isHidden && m_canHide)
        {
            if(m_spriteRenderer.color.a < 1.0f)
            {
                m_spriteRenderer.color = new Color(1, 1, 1, Mathf.Clamp(m_spriteRenderer.color.a + Time.deltaTime * 2.0f, 0, 1));
            }

            return;
        }
        else if(!GManager.instance.hero.GetComponent<CharController>().isHidden)
        {
            if(m_spriteRenderer.color.a > 0)
            {
                m_spriteRenderer.color = new Color(1, 1, 1, Mathf.Clamp(m_spriteRenderer.color.a - Time.deltaTime * 2.0f, 0, 1));
            }
        }

        if (m_canHide && Input.GetButton("Interact"))
        {
            GetComponentInChildren<Animator>().SetBool("show", false);
            m_currentProgression += Time.deltaTime;
            UIManager.instance.FillCircle(m_currentProgression / m_interactTime, new Vector2(transform.position.x + 0.25f, transform.position.y + 0.25f));

        }
        else if (m_currentProgression > 0f)
        {
            if (m_canHide)
            {
                GetComponentInChildren<Animator>().SetBool("show", true);
            }

            m_currentProgression = 0.0f;
            UIManager.instance.FillCircle(m_currentProgression, Vector3.zero);
        }

        if (m_currentProgression >= m_interactTime)
        {

            GManager.instance.hero.GetComponent<CharController>().isHidden = true;
            // needToStopMoving makes CharController wait for input to be released, so a held
            // direction does not unhide the hero at once.
            GManager.instance.hero.GetComponent<CharController>().needToStopMoving = true;
            UIManager.instance.FillCircle(0, Vector3.zero);
            m_currentProgression = 0.0f;

                audioSource.Play();
            m_timerEndGame = 5.0f;

            //End Game

        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Entry and exit are ignored while the hero is hidden, so m_canHide stays set once he
        // hides inside.
        if (other.gameObject.GetComponent<CharController>() && !m_canHide &&
            !GManager.instance.hero.GetComponent<CharController>().isHidden)
        {
            m_canHide = true;
            GetComponentInChildren<Animator>().SetBool("show", true);



        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<CharController>() && m_canHide 
            && !GManager.instance.hero.GetComponent<CharController>().isHidden)
        {
            m_canHide = false;
            GetComponentInChildren<Animator>().SetBool("show", false);
        }
    }

    void goToEndGame()
    {
        GManager.finalGold = GManager.instance.gold;
        GManager.finalHouse = GManager.instance.houseTheft;
        // 83.7 seconds played is stored as 83.
        GManager.finalTime = Mathf.FloorToInt(GManager.instance.timePlayed);
        SceneManager.LoadScene("Endgame");
    }
}
