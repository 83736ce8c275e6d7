using UnityEngine;

/// <summary>
/// Keeps the camera centred on the follower, then clamps it so the view never shows past the map
/// edges.
/// </summary>
public class CameraFollow : MonoBehaviour {
    public GameObject follower;
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    Camera m_camera;

    /// <summary>
    /// Single live instance; a second copy destroys its own GameObject in Awake.
    /// </summary>
    public static CameraFollow instance = null;

    void Awake()
    {
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }


	// Use this for initialization
    void Start() {
        m_camera = this.GetComponent<Camera>();
    }

    /// <summary>
    /// Turns map-edge bounds into camera-centre bounds. With orthographicSize 5.625 on a 16:9
    /// screen, horzExtent is 10, so minX becomes 10 and maxX drops by 10.
    /// </summary>
    public void CalcBounds()
    {
        var vertExtent = m_camera.orthographicSize;
        var horzExtent = vertExtent * Screen.width / Screen.height;

        minX = horzExtent;
        maxX -= horzExtent;

        minY = vertExtent;
        maxY -= vertExtent;
    }

    /// <summary>
    /// Runs after Update has snapped to the follower, so the clamp always wins over the raw follow
    /// position.
    /// </summary>
    void LateUpdate()
    {
        Vector3 pos = this.transform.position;
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.y = Mathf.Clamp(pos.y, minY, maxY);
        this.transform.position = pos;
    }
	// Update is called once per frame
    void Update () {


        // Recomputed every frame from the map size less the view's half-extents, as CalcBounds takes
        // them: 10 and 5.625 on a 16:9 view with orthographicSize 5.625.
        maxX = GManager.instance.mapWidth - m_camera.orthographicSize * Screen.width / Screen.height;
        maxY = GManager.instance.mapHeight - m_camera.orthographicSize;

        Vector3 pos = follower.transform.position;
        // A 2D camera must sit behind the sprites on z to render them.
        pos.z = -10;
        this.transform.position = pos;
	}
}
