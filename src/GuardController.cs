using UnityEngine;

/// <summary>
/// Guard: wanders, looks, starts the felony on a lockpick and chases as a dog does, but talks instead
/// of barking.
/// </summary>
public class GuardController : DogController {

    void Awake()
    {
        alertText = "Thief !";
        chaseText = "Stop him !";
        seeText = "Hmm... ";
        lostText = "Where did he go ?";
    }
}
