/*
 * Moves the player from the input axes on top of IMovable and keeps a stamina pool for running.
 * While hidden it fades the sprite out and disables the collider. Door and Escape set isHidden,
 * forceHidden and needToStopMoving from outside. Each frame Update reads input first, then settles
 * stamina and speed.
 */
using UnityEngine;

public class CharController : IMovable {

    float stamina;
    public float maxStamina = 2.0f;
    bool isRunning = false;
    public bool isExhausted = false;
    public bool isHidden = false;
    public bool forceHidden = false;
    public bool needToStopMoving = false;

    public float Stamina
    {
        get
        {
            return stamina;
        }

        // Clamps into 0..maxStamina; with the default 2, setting 2.5 stores 2 and setting -0.1
        // stores 0.
        set
        {
            if(value > maxStamina)
            {
                stamina = maxStamina;
            }
            else if(value <= 0)
            {
                stamina = 0f;
            }
            else
            {
                stamina = value;
            }
        }

    }

	// Use this for initialization
    void Start () {
        base.Start();
        stamina = maxStamina;

    }
	
	// Update is called once per frame
    void Update () {

        base.Update();


        if (isHidden)
        {
            GetComponent<CircleCollider2D>().enabled = false;

            if (GetComponent<SpriteRenderer>().color.a > 0)
            {
                // Alpha drops by 2 per second, so a full fade takes half a second; the collider is
                // already off during the fade.
                GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.Clamp(GetComponent<SpriteRenderer>().color.a - Time.deltaTime * 2.0f, 0, 1));
            }
        }
        else
        {
            GetComponent<CircleCollider2D>().enabled = true;

            if (GetComponent<SpriteRenderer>().color.a < 1.0f)
            {
                GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.Clamp(GetComponent<SpriteRenderer>().color.a + Time.deltaTime * 2.0f, 0, 1));
            }
        }



        UpdateInput();
        UpdateStaminaRun();

    }

    /// <summary>
    /// Stamina regains a quarter unit per second at rest and loses one per second while running.
    /// The default 2 gives about 2 seconds of running and refills from empty in 8. Hitting 0 leaves
    /// the player exhausted until the pool is full again.
    /// </summary>
    void UpdateStaminaRun()
    {
        if (stamina < maxStamina && !isRunning)
        {
            stamina += Time.deltaTime / 4.0f;
            m_speed = m_baseSpeed;
        }
        else if (isRunning)
        {
            stamina -= Time.deltaTime;
            m_speed = m_baseSpeed * 1.5f;
        }

        if (stamina <= 0)
        {
            isExhausted = true;
            m_speed = m_baseSpeed;
            isRunning = false;
            stamina = 0.0f;
        }

        if (isExhausted && stamina >= maxStamina)
        {
            isExhausted = false;
        }

        if(stamina > maxStamina)
        {
            stamina = maxStamina;
        }
    }

    void UpdateInput()
    {

        bool isInputPressed = (Mathf.Abs(Input.GetAxis("Horizontal")) + Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f);
        // Once set, movement stays blocked until all input has been released.
        if(needToStopMoving)
        {
            if (isInputPressed)
            {
                return;
            }
            else
            {
                needToStopMoving = false;
            }
        }

        if(!isHidden)
        {
            Move(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")));
        }


        // Pressing a direction unhides the player unless forceHidden is set.
        if (isInputPressed && isHidden && !forceHidden)
        {
            isHidden = false;
        }


        if (Input.GetButton("Run") && !isExhausted 
           && isInputPressed && !isHidden)
        {
            if(!isRunning)
            {
                // Starting a run costs an extra five frames' worth of stamina at once.
                Stamina -= Time.deltaTime * 5.0f;
            }

            isRunning = true;
        }
        else
        {
            isRunning = false;
        }






    }


}
