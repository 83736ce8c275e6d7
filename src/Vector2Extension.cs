using UnityEngine;

public static class Vector2Extension{
	//On rotate le vecteur de degree degres
	public static Vector2 Rotate(this Vector2 v, float degrees){
		float x = Mathf.Sin(degrees * Mathf.Deg2Rad);
		float y = Mathf.Cos(degrees *Mathf.Deg2Rad);

		float tx = v.x;
		float ty = v.y;

		v.x = (y * tx) - (x * ty);
		v.y = (x * tx) + (y * ty);

		return v;
	}
}
