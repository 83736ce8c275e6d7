using UnityEngine;

/// <summary>
/// Hidden and open (renderer and collider off) until gold exceeds its trigger, then it stands. The
/// level sets the trigger as a dog's does, so level 1 stands from the start.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Fence : MonoBehaviour {

    public int m_goldTrigger;
    public bool m_active;

    public void SetLevel(int level)
    {
        if (level == 1)
        {
            m_goldTrigger = -1;
        }
        else if (level == 2)
        {
            m_goldTrigger = 620;
        }
        else if (level == 3)
        {
            m_goldTrigger = 1100;
        }
        Stand(GManager.instance.gold > m_goldTrigger);
    }

    void Update()
    {
        if (!m_active && GManager.instance.gold > m_goldTrigger)
        {
            Stand(true);
        }
    }

    void Stand(bool standing)
    {
        m_active = standing;
        GetComponent<SpriteRenderer>().enabled = standing;
        GetComponent<BoxCollider2D>().enabled = standing;
    }
}
