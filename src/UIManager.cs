/*
 * Holds one scene-wide UI instance that spawns notification texts and drives two radial fill
 * indicators, a normal one and a bad one. Each indicator's Image has a parent Image that acts as a
 * backing. Start empties both, and FillACircle moves the parent to the given position before
 * setting the fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager instance = null;

	public GameObject fillingCircle;
	public GameObject fillingCircleBad;
	public GameObject NotifText;
	public Image transition;

	
	void Awake () {

		if (instance == null) //Check if instance already exists
            instance = this;
       
        else if (instance != this) //Destroy if instance already exists
            Destroy(this.gameObject);
		
	}

	void Start(){
		fillingCircle.GetComponent<Image> ().fillAmount = 0;
		fillingCircle.transform.parent.GetComponent<Image> ().fillAmount = 0;
		fillingCircleBad.GetComponent<Image> ().fillAmount = 0;
		fillingCircleBad.transform.parent.GetComponent<Image> ().fillAmount = 0;
	}

	void Update () {
		
	}


	public void ShowNotification(Vector3 pos, string message){
		GameObject notif = Instantiate (NotifText, pos, Quaternion.identity);
		notif.transform.SetParent (this.transform);
		notif.GetComponent<Text> ().text = message;
	}

	public void FillCircle(float amount, Vector2 pos){
		FillACircle (fillingCircle, amount, pos);
	}

	public void FillCircleBad(float amount, Vector2 pos){
		FillACircle (fillingCircleBad, amount, pos);
	}

	public void FillACircle(GameObject circleToFill, float amount, Vector2 pos){
		circleToFill.transform.parent.position = pos;
		if (amount > 1)
			amount = 1;

		// The backing shows in full whenever amount is positive. Amount is capped at 1 above, so
		// 1.5 fills as 1, and zero or less leaves the backing empty.
		circleToFill.transform.parent.GetComponent<Image> ().fillAmount = amount > .0f ? 1 : 0;
		circleToFill.GetComponent<Image> ().fillAmount = amount;
	}
}
