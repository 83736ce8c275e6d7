/*
 * After 7 seconds, shows one of two answer images chosen by final gold and fades it in at one
 * alpha unit per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndSceneAnswer : MonoBehaviour {

    public Image bd;
    public Sprite answerA;
    public Sprite answerB;
    bool active = false;
    public float startTime = 0f;
    public float waitInSeconds = 7.0f;

	// Use this for initialization
	void Start () {
        bd.enabled = false;
        active = false;
        startTime = Time.time;

    }
	
	// Update is called once per frame
	void Update () {

        if (!active && Time.time > startTime + waitInSeconds)
        {
            active = true;
            // The same 1..1599 gold band that picks the bad music on the score screen gets
            // answerB.
            if (GManager.finalGold < 1600 && GManager.finalGold > 0)
            {
                bd.sprite = answerB;
            }
            else
            {
                bd.sprite = answerA;
            }
            bd.enabled = true;
        }

        if (active)
        {
            if (bd.color.a < 1)
            {
                bd.color += new Color(0, 0, 0, Time.deltaTime);
            }
        }
    }
}
