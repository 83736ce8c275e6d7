/*
 * After 5 seconds, picks one of four ring images by final gold and fades it in at 2 alpha per
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndSceneRing : MonoBehaviour {

    public Image bd2;

    public Sprite ringA;
    public Sprite ringB;
    public Sprite ringC;
    public Sprite ringD;

    bool active = false;
    public float startTime = 0f;
    public float waitInSeconds = 5.0f;

	// Use this for initialization
	void Start () {
        bd2.enabled = false;
        active = false;
        startTime = Time.time;

    }
	
	// Update is called once per frame
	void Update () {

        if (!active && Time.time > startTime + waitInSeconds)
        {
            active = true;

            // Bands: under 100 gets ringD, 100 to 1099 ringA, 1100 to 2999 ringB, and 3000 and up
            // ringC. For example, 1500 gold shows ringB.
            if(GManager.finalGold < 100)
            {
                bd2.sprite = ringD;
            }
            else if(GManager.finalGold < 1100)
            {
                bd2.sprite = ringA;
            }
            else if (GManager.finalGold < 3000)
            {
                bd2.sprite = ringB;
            }
            else
            {
                bd2.sprite = ringC;
            }
            bd2.enabled = true;
        }

        if (active)
        {
            if (bd2.color.a < 1)
            {
                bd2.color += new Color(0, 0, 0, Time.deltaTime * 2.0f);
            }
        }
    }
}
