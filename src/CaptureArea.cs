/*
 * Adds the player to the shared GManager.touchingGuard tally when he enters this trigger while the
 * parent guard sees him and felony is above zero. It removes him from the tally when he leaves.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CaptureArea : MonoBehaviour {

    GuardController controller;
    /// <summary>
    /// Set only when this area has added to the tally, so each area adds at most one and removes
    /// only what it added.
    /// </summary>
    bool isCapturing = false;

	// Use this for initialization
    void Start()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
        controller = transform.parent.GetComponent<GuardController>();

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
