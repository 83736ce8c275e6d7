/*
 * After one second, enables the image and raises its alpha by 2 per second, a half-second fade
 * from transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndSceneBasic : MonoBehaviour {

    public Image bd;
    bool active = false;
    public float startTime = 0f;
    public float waitInSeconds = 1.0f;

	// Use this for initialization
	void Start () {
        bd.enabled = false;
        active = false;
        startTime = Time.time;

    }
	
	// Update is called once per frame
	void Update () {

        if(!active && Time.time > startTime + waitInSeconds)
        {
            active = true;
            bd.enabled = true;
        }

        // Keeps running after the image is fully shown but stops adding once alpha reaches 1.
        if (active)
        {
            if (bd.color.a < 1)
            {
                bd.color += new Color(0, 0, 0, Time.deltaTime * 2.0f);
            }
        }
    }
}
