using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimationController : MonoBehaviour {

	public string resourceToLoad;
	private SpriteRenderer m_srenderer;
	public Object[] spriteList;

	private Sprite m_currentSprite;

	void Start () {
		spriteList = Resources.LoadAll (resourceToLoad);
		m_srenderer = GetComponent<SpriteRenderer> ();
	}

	public void ChangeSprite(int value) {
		// Fewer than 11 loaded assets leaves the current sprite unchanged.
		if (spriteList.Length < 11) {
			return;
		}
		if (value > 11){
			value = 11;
		}
		// A sheet of 11 or 12 assets holds fewer frames: its last one is read.
		if (value + 1 >= spriteList.Length){
			value = spriteList.Length - 2;
		}

		if (value < 0){
			value = 0;
		}

		// The value is clamped to 0..11, and to the sheet's last frame, and offset by one, so index 1
		// through 12 is read; the first loaded asset is never used.
		m_currentSprite =  (Sprite) spriteList[value+1];
	}

	void Update () {
		if (m_currentSprite != null) {
			m_srenderer.sprite = m_currentSprite;
		}
	}

}
