/*
 * Runs the same tally as the guard capture area but reads seePlayer from a parent DogController.
 * Entering while seen with felony above zero raises GManager.touchingGuard, and leaving lowers it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]

public class DogCaptureArea : MonoBehaviour {

    DogController controller;
    /// <summary>
    /// Keeps one area from adding twice or from subtracting what it never added.
    /// </summary>
    bool isCapturing = false;

    // Use this for initialization
    void Start()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
        controller = transform.parent.GetComponent<DogController>();

    }

	// Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<CharController>() && !isCapturing)
        {
            if (controller.seePlayer && GManager.instance.felony > 0)
            {
                GManager.instance.touchingGuard++;
                isCapturing = true;
            }
        }

 
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<CharController>() && isCapturing)
        {
            GManager.instance.touchingGuard--;
            isCapturing = false;
        }
    }
}
