using UnityEngine;

/// <summary>
/// Flick control on the main camera: a press sends OnFligStart to _Event and a release OnFligEnd.
/// </summary>
public class FligCtrl : MonoBehaviour {
	public GameObject _Event;
	private Vector3 _StartPos;
	public static FligCtrl GetFligCtrl(){
		return Camera.main.GetComponent<FligCtrl>();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			_StartPos=Input.mousePosition;
			_Event.SendMessage("OnFligStart");
		}
		if(Input.GetMouseButtonUp(0)){
			_Event.SendMessage("OnFligEnd");
		}
	}
	//按下后向上拖动的像素
	public float GetOffset(){
		return Input.mousePosition.y-_StartPos.y;
	}
}
