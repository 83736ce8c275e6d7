/*
 * Runs a dog that wanders in straight lines, sweeps raycasts for the player, shows bark
 * notifications and chases once felony is above zero. It can stay hidden and idle until GManager
 * gold passes a per-level threshold. Each active frame runs vision, cone rotation, movement and
 * reaction in that order, so movement and speech use this frame's sighting.
 */
using UnityEngine;

public class DogController : IMovable {

    enum ETextType
    {
        NONE,
        SIMPLE,
        ALERT,
        HIDE
    };
    /// <summary>
    /// The kind of notification last shown; a new one appears only when the kind changes.
    /// </summary>
    ETextType txtType;

    public bool seePlayer = false;
    public Transform vision;
    public float visionAngle = 45.0f;
    public float rangeDetection = 10.0f;
    /// <summary>
    /// Heading in degrees applied to Vector2.down, also used as the vision object's z rotation.
    /// </summary>
    public float m_direction = 90;
    public float m_timeToChange = 2f;
    public bool isPausing = false;

    public bool isFollowingPlayer = false;

    public GameObject alertSign;

    // What it says on a lockpick, in a chase, on seeing the thief, and on losing him.
    public string alertText = "WOUF !", chaseText = "WAF !", seeText = "Grrr.... ", lostText = "Wouf wouf";

   
    public bool m_active;

    public int m_goldTrigger;
    // Use this for initialization
    void Start()
    {
        base.Start();

    }

    // Update is called once per frame
    void Update()
    {

        if (m_active)
        {


            base.Update();

            UpdateVision();
            UpdateVisionAngle();
            UpdateMovement();
            UpdateReaction();

            if(seePlayer && GManager.instance.felony > 0)
            {
                alertSign.SetActive(true);
            }
            else
            {
                alertSign.SetActive(false);
            }
        }
        else
        {
            // While inactive nothing else runs; once gold exceeds m_goldTrigger the dog is shown
            // and its collider is enabled.
            if (GManager.instance.gold > m_goldTrigger)
            {
                m_active = true;
                GetComponent<SpriteRenderer>().enabled = true;
                GetComponent<CircleCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Level 1 is active from the start; level 2 wakes above 620 gold and level 3 above 1100. Any
    /// other level keeps the current trigger.
    /// </summary>
    public void SetLevel(int level)
    {
        if(level == 1)
        {
            m_goldTrigger = -1;
            m_active = true;
        }
        else if(level == 2)
        {
            m_goldTrigger = 620;
        }
        else if (level == 3)
        {
            m_goldTrigger = 1100;
        }

        if(!m_active)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    void UpdateReaction()
    {
        if (seePlayer)
        {

            if (GManager.instance.isLockPicking)
            {
                ShowReaction(alertText, ETextType.ALERT);

                // Being seen lockpicking sets felony to 1 if none was recorded yet.
                if(GManager.instance.felony <= 0)
                {
                    GManager.instance.felony = 1;
                }
                
            }
            else if(GManager.instance.felony > 0)
            {
                ShowReaction(chaseText, ETextType.ALERT);
            }
            else 
            {
                ShowReaction(seeText, ETextType.SIMPLE);
            }


        }
        else
        {
            // The lost line is shown only after an alert, never after a plain growl.
            if (txtType == ETextType.ALERT)
            {
                ShowReaction(lostText, ETextType.HIDE);
            }
        }

    }
    

    void ShowReaction(string text, ETextType type)
    {
        if (type != txtType)
        {
            UIManager.instance.ShowNotification(transform.position + (Vector3)Vector2.up, text);
            txtType = type;
        }
    }

    void UpdateVision()
    {
        seePlayer = false;

        // Casts a ray every 5 degrees from visionAngle down to just above -visionAngle. With 45
        // that is 18 rays, from 45 to -40. Decor is in the mask, so walls block sight.
        for (float angle = visionAngle; angle  > -visionAngle; angle -= 5.0f)
        {


            Vector2 direction = Vector2.down;
            direction = Vector2Extension.Rotate(direction, m_direction);
            direction = Vector2Extension.Rotate(direction, angle);

            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, rangeDetection, LayerMask.GetMask("decor", "hero"));
      
            if (hit.transform && hit.transform.GetComponent<CharController>())
            {
                seePlayer = true;
                return;
            }
        }
        
    }

    void OnDrawGizmos()
    {
    }

    void UpdateMovement()
    {
        if (seePlayer && GManager.instance.felony > 0)
        {
            // Counts this dog in GManager.follower once per chase and removes it when the chase
            // ends.
            if(!isFollowingPlayer)
            {
                GManager.instance.follower++;
                isFollowingPlayer = true;
            }

            // Uses the same signed angle from Vector2.down as the wander headings.
            m_direction = Vector2.SignedAngle(Vector2.down, GManager.instance.hero.transform.position - transform.position);
            isPausing = false;
            m_speed = 3.5f;
        }
        else
        {
            if (isFollowingPlayer)
            {
                GManager.instance.follower--;
                isFollowingPlayer = false;
            }

            m_speed = 2.0f;

            m_timeToChange -= Time.deltaTime;

            //random direction
            if (m_timeToChange <= 0)
            {
                // Wander cycle: walk for 2 seconds, pause for 1, then take a new heading of 0, 90,
                // 180 or 270.
                m_timeToChange = 2;
                //just walked 
                if (isPausing)
                {
                    float lastDirection = m_direction;

                    // Redraws until the heading changes; after a chase the old heading is seldom a
                    // multiple of 90, so the first draw usually stands.
                    while(m_direction == lastDirection)
                    {
                        m_direction = UnityEngine.Random.Range(0, 4) * 90;
                    }

                    isPausing = false;
                }
                else
                {
                    m_timeToChange = 1.0f;
                    isPausing = true;
                }

            }

        }

        if(!isPausing)
        {
            Move(Vector2Extension.Rotate(Vector2.down, m_direction));
        }

    }
    void UpdateVisionAngle()
    {
        vision.transform.rotation = Quaternion.Euler(0.0f, 0.0f, m_direction);
    }
}
