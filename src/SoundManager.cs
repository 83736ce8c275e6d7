/*
 * Plays scene music from one AudioSource, switching between a stealth clip and an action clip
 * based on GManager's follower count and gameOver flag. Start stores the source's volume as the
 * level that later fades climb back to. A duplicate found in Awake destroys its own GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	public AudioClip stealthTheme;
	public AudioClip actionTheme;

	private float actionStartTime;
	private float baseVolume;
	private AudioSource m_audioSrc;

	public bool stopTheMusic = false;

	public static SoundManager instance = null;
	void Awake () {

		if (instance == null) //Check if instance already exists
            instance = this;
       
        else if (instance != this) //Destroy if instance already exists
            Destroy(this.gameObject);
		
	}

	// Use this for initialization
	void Start () {
		m_audioSrc = GetComponent<AudioSource> ();
		baseVolume = m_audioSrc.volume;
		m_audioSrc.clip = stealthTheme;
	}

	// Update is called once per frame
	void Update () {

		if (GManager.instance.gameOver && m_audioSrc.isPlaying) {
			m_audioSrc.volume -= Time.deltaTime;

			if (m_audioSrc.volume <= .0f)
				m_audioSrc.Stop ();

			return;
		}

		if (stopTheMusic) {
			m_audioSrc.volume -= Time.deltaTime;
			return;
		}
		
		if (GManager.instance.follower > 0 && m_audioSrc.clip != actionTheme) {
			GManager.instance.GetComponent<AudioSource> ().Play ();
			m_audioSrc.clip = actionTheme;
			m_audioSrc.Play ();
			actionStartTime = Time.timeSinceLevelLoad;
		}


		// The action clip plays for at least 29 seconds after it starts. After that, with no
		// followers, it fades out at one volume unit per second, and then the stealth clip
		// restarts.
		if (GManager.instance.follower <= 0 && m_audioSrc.clip == actionTheme && (Time.timeSinceLevelLoad - actionStartTime> 29)) {
			m_audioSrc.volume -= Time.deltaTime;
			if (m_audioSrc.volume <= .0f) {
				m_audioSrc.clip = stealthTheme;
				m_audioSrc.Play ();
			}
		}
		else if(m_audioSrc.volume < baseVolume){
			m_audioSrc.volume += Time.deltaTime;
			if (m_audioSrc.volume >= baseVolume) {
				m_audioSrc.volume = baseVolume;
			}
		}
	}
}
