/*
 * Lets the player pick a house lock by holding Interact inside the trigger. He is then hidden
 * inside for a second, gold is paid out and the house is marked robbed. Progress resets whenever
 * Interact is released, and GManager.isLockPicking stays raised while picking. After looting, the
 * door skips every later update.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider2D))]

public class Door : MonoBehaviour {

    bool m_canPick = false;
    bool m_hasBeenPicked = false;
    float m_isInDoor = 0f;
    public float m_doorTime = 2.0f;
    float m_currentProgression = 0f;

    public int m_gold = 100;

    public Animator interactionAnimator;
    public SpriteRenderer interactionRenderer;
    public Sprite robbedIcon;
    Animator doorAnimator;


    public AudioClip unlockingClip;
    public AudioClip unlockedClip;
    public AudioClip goldClip;
    public AudioSource soundSource;

    /// <summary>
    /// Pick time is level seconds and base loot is level times 100. Doors alternate through the
    /// shared lastGoldDelta: one gets a random offset and the next gets its negative. At level 2
    /// with an offset of 17, that gives 217 and then 183.
    /// </summary>
    public void SetLevel(int level)
    {
        m_doorTime = level;
        m_gold = level * 100;

        if(lastGoldDelta != 0)
        {
            m_gold += lastGoldDelta;
            lastGoldDelta = 0;
        }
        else
        {
            // The cast truncates toward zero, so the offset lies in -29..29. An offset of 0 leaves
            // the next door to draw afresh.
            int gold = (int)Random.Range(-30.0f, 30.0f);

            m_gold += gold;
            lastGoldDelta = -1 * gold;

        }
        

    }

    static public int lastGoldDelta = 0;

	// Use this for initialization
    void Start () {
        GetComponent<BoxCollider2D>().isTrigger = true;

        doorAnimator = GetComponent<Animator>();
        
	}

    void Update()
    {
        if (m_hasBeenPicked)
        {
            return;
        }

        // One-second stay inside. When it ends, CanISpawnAVillager is called with the spot one
        // unit below the door, the hero is unhidden and the loot is paid.
        if (m_isInDoor > 0f)
        {
            m_isInDoor -= Time.deltaTime;

            if (m_isInDoor <= 0f)
            {
                GManager.instance.CanISpawnAVillager((Vector2)transform.position + Vector2.down);
                GManager.instance.hero.GetComponent<CharController>().isHidden = false;
                GManager.instance.hero.GetComponent<CharController>().forceHidden = false;

                doorAnimator.SetBool("open", false);

                GetLoot();

                //SET SPRITE TO ROBBED
                interactionRenderer.sprite = robbedIcon;
            }


            return;
        }
        
        if (m_canPick && Input.GetButton("Interact"))
        {

            // The unlocking clip starts only on the first held frame.
            if(m_currentProgression == 0)
            {
                playUnlockingSound();
            }

            interactionAnimator.SetBool("show", false);

            GManager.instance.isLockPicking = true;
            m_currentProgression += Time.deltaTime;

            // The ring fill is progress over pick time; 1 second held on a 2-second lock shows
            // half.
            UIManager.instance.FillCircle(m_currentProgression/ m_doorTime, new Vector2(transform.position.x + 0.25f, transform.position.y + 0.25f));
            
        }
        else if(m_currentProgression > 0f)
        {
            if (m_canPick)
            {
                interactionAnimator.SetBool("show", true);
            }
            GManager.instance.isLockPicking = false;

            m_currentProgression = 0.0f;
            UIManager.instance.FillCircle(m_currentProgression, Vector3.zero);
        }

        // On completion the hero is hidden with forceHidden set, so moving cannot unhide him
        // before the one-second stay ends.
        if(m_currentProgression >= m_doorTime)
        {

            GManager.instance.isLockPicking = false;

            UIManager.instance.FillCircle(0, Vector3.zero);
            GManager.instance.hero.GetComponent<CharController>().isHidden = true;
            GManager.instance.hero.GetComponent<CharController>().forceHidden = true;

            doorAnimator.SetBool("open", true);

            m_isInDoor = 1.0f;
            playUnlockedSound();


        }
	}

    void GetLoot()
    {
        playGoldSound();

        GManager.instance.gold += m_gold;
        GManager.instance.houseTheft += 1;

        UIManager.instance.ShowNotification(new Vector2(transform.position.x + 0.25f, transform.position.y + 0.25f), "+ " + m_gold + " Gold!");

        m_hasBeenPicked = true;

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<CharController>() && !m_canPick)
        {
            m_canPick = true;
            interactionAnimator.SetBool("show", true);

            

        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<CharController>())
        {
            // Leaving stops any door sound, including an unlocking clip that is still playing.
            if (soundSource.isPlaying)
            {
                soundSource.Stop();
            }

            if (m_canPick)
            {
                m_canPick = false;
                interactionAnimator.SetBool("show", false);
            }
        }
    }


    void playGoldSound()
    {
        soundSource.Stop();
        soundSource.clip = goldClip;
        soundSource.loop = false;
        soundSource.Play();

    }
    void playUnlockedSound()
    {
        soundSource.Stop();
        soundSource.clip = unlockedClip;
        soundSource.loop = false;
        soundSource.Play();

    }
    void playUnlockingSound()
    {

        soundSource.clip = unlockingClip;
        soundSource.Play();

    }
}
