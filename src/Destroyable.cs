using UnityEngine;

/// <summary>
/// Lets animation events or UI call destruction of this object.
/// </summary>
public class Destroyable : MonoBehaviour {

	// Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
    void Update () {
        
	}

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }
}
