using UnityEngine;

public class SmoothFollowCShap : MonoBehaviour {
	/// <summary>
	/// True when the point falls on the screen in front of this camera.
	/// </summary>
	public bool isInScreenScape(Vector3 pos){
		Vector3 screenPos=camera.WorldToScreenPoint(pos);
		return screenPos.z>0 && screenPos.x>=0 && screenPos.x<=Screen.width && screenPos.y>=0 && screenPos.y<=Screen.height;
	}
}
