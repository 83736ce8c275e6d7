using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's state for one run: the hero, the map size, the loot, the felony, the chasers and the
/// capture. The end screen's results go to statics, which outlive the scene.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GManager : MonoBehaviour {

    public static GManager instance = null;

    public GameObject hero;
    public GameObject villager;
    // Chance that a villager comes out of a robbed house.
    public float villagerChance = 0.3f;

    public int mapWidth, mapHeight;
    public int gold = 0;
    public int houseTheft = 0;
    public bool isLockPicking = false;
    public int felony = 0;
    public int follower = 0;
    public int touchingGuard = 0;
    public bool gameOver = false;
    public float timePlayed = 0f;

    // Seconds of touching that make a capture.
    public float captureTime = 1.0f;
    float m_captureProgression = 0f;

    public static int finalGold, finalHouse, finalTime;

    void Awake () {

        if (instance == null) //Check if instance already exists
            instance = this;

        else if (instance != this) //Destroy if instance already exists
            Destroy(this.gameObject);

    }

    void Update () {

        // Once caught, the screen fades to black and the level starts again.
        if (gameOver)
        {
            UIManager.instance.transition.color += Color.black * Time.deltaTime;
            if (UIManager.instance.transition.color.a >= 1)
            {
                SceneManager.LoadScene("Game");
            }
            return;
        }

        // Play time counts once the intro has set its key, as the characters' moves do.
        if (PlayerPrefs.HasKey("tutoriel"))
        {
            timePlayed += Time.deltaTime;
        }

        // A guard or dog touching the thief during a felony fills the bad circle; full is a capture.
        if (touchingGuard > 0)
        {
            m_captureProgression += Time.deltaTime;
            UIManager.instance.FillCircleBad(m_captureProgression / captureTime, new Vector2(hero.transform.position.x + 0.25f, hero.transform.position.y + 0.25f));

            if (m_captureProgression >= captureTime)
            {
                gameOver = true;
                UIManager.instance.FillCircleBad(0, Vector3.zero);
            }
        }
        else if (m_captureProgression > 0f)
        {
            m_captureProgression = 0f;
            UIManager.instance.FillCircleBad(m_captureProgression, Vector3.zero);
        }
    }

    /// <summary>
    /// Called when the thief comes out of a robbed house: by chance, a villager comes out there too.
    /// </summary>
    public void CanISpawnAVillager(Vector2 position)
    {
        if (Random.Range(0f, 1f) < villagerChance)
        {
            GameObject go = Instantiate(villager, position, Quaternion.identity);
            go.GetComponent<GuardController>().SetLevel(1);
        }
    }
}
