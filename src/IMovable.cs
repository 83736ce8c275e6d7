/*
 * Moves a Rigidbody2D from per-frame direction requests. Callers invoke Move each frame, and
 * Update turns the stored direction into a velocity and then clears it. Update also passes the
 * direction signs and the relative speed to an optional Animator.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class IMovable : MonoBehaviour
{
    public float m_speed = 1;
    protected bool m_hasMoved;
    protected float m_baseSpeed;

    Vector3 lastPos;
    Vector2 m_velocity;
    Rigidbody2D m_rigidbody2D;
    Animator m_animator;

    // Start is called before the first frame update
    protected void Start()
    {
        m_velocity = Vector2.zero;
        m_rigidbody2D = GetComponent<Rigidbody2D>();
        lastPos = transform.position;
        m_animator = GetComponent<Animator>();

        m_baseSpeed = m_speed;
    }

    protected void Update()
    {
        // Nothing moves or animates until the "tutoriel" key exists in PlayerPrefs.
        if (!PlayerPrefs.HasKey("tutoriel")) return;

        if (m_animator)
        {
            m_animator.SetInteger("velocityX", m_velocity.x > 0.1f ? 1 : (m_velocity.x < -0.1f ? -1 : 0));
            m_animator.SetInteger("velocityY", m_velocity.y > 0.1f ? 1 : (m_velocity.y < -0.1f ? -1 : 0));
            m_animator.speed = m_speed / m_baseSpeed;
        }
        // The position from the previous Update is compared before lastPos is refreshed, so a step
        // under 0.01 units counts as standing still.
        if ((lastPos - transform.position).magnitude < 0.01f) m_hasMoved = false;
        else m_hasMoved = true;

        // Normalizing keeps diagonal speed equal to straight speed: (1, 1) becomes about (0.707,
        // 0.707) before scaling. Clearing afterwards means the body stops unless Move is called
        // again before the next Update.
        m_rigidbody2D.velocity = m_velocity.normalized * m_speed;
        m_velocity = Vector2.zero;
        lastPos = transform.position;
    }

    public void Move(Vector2 direction)
    {
        m_velocity.x = direction.x > 0.1f ? 1 : (direction.x < -0.1f ? -1 : 0);
        m_velocity.y = direction.y > 0.1f ? 1 : (direction.y < -0.1f ? -1 : 0);

        // A downward request while below y = 1 is turned into an upward one.
        if (m_velocity.y < 0)
        {
            if (transform.position.y < 1)
            {
                m_velocity.y = 1;
            }
        }

    }
}
