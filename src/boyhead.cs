/*
 * Bounces the ball off the head. On each collision exit it pushes the leaving body up with a force
 * built from _JumpForce and the body's vertical speed. Start makes this object FligCtrl's _Event
 * target. While a flick is held, OnFligStart and FixedUpdate keep _AddForce, and a nonzero value
 * adds a boost at the next bounce. ClearAddForce resets it.
 */
using UnityEngine;

public class boyhead : MonoBehaviour {
	public float _JumpForce=5;
	//弹力系数
	public float _ForceFactor=0.2f;
	public float _AddFaceRange=4f;
	private bool _bAddForce;
	private float _fLastForce;
	private float _AddForce=0;
	private static float MAX_ADDFORCE=50f;
	private GameObject _Ball;
	private FligCtrl _Flig;
	// Use this for initialization
	void Start () {
		_Ball=GameObject.Find("CurBall");
		_Flig=FligCtrl.GetFligCtrl();
		_Flig._Event=gameObject;
	}
	
	/// <summary>
	/// While a flick is held, the extra force follows FligCtrl's offset times _ForceFactor on every
	/// physics step.
	/// </summary>
	void FixedUpdate () {
		if(_bAddForce){
			float fOffset=FligCtrl.GetFligCtrl().GetOffset();
			fOffset*=_ForceFactor;
			_AddForce=fOffset;
		}
	}
	void OnFligStart(){
		_bAddForce=true;
		Persion2.GetInstance().Jump(5);
		float fOffset=FligCtrl.GetFligCtrl().GetOffset();
		fOffset*=_ForceFactor;
		_AddForce=fOffset;
	}
	public void OnFligEnd(){
		_bAddForce=false;
	}
	public void ClearAddForce(){
		_bAddForce=false;
		_AddForce=0;
	}
	void OnCollisionExit(Collision collisionInfo) {
		float fSpeed=collisionInfo.collider.rigidbody.velocity.y;
		float fForce=_JumpForce;
		// Example: at speed 4 with _AddForce set, 8/0.22 (about 36.4) is added, then 2/0.22 (about
		// 9.1) from the slow band, so the total with 5 is about 50.5.
		if(_AddForce!=0){
			float fTemp=12-fSpeed;
			fForce+=fTemp/0.22f;
			_AddForce=0;
		}
		_bAddForce=false;
		// Above 12 the push is zero whatever boost was added.
		if(fSpeed>12){
			fForce=0;
		}else if (fSpeed>=0 &&fSpeed<6){
			float fTemp=6-fSpeed;
			fForce+=fTemp/0.22f;
		}
		_fLastForce=fForce;
		collisionInfo.collider.rigidbody.AddForce(Vector3.up*fForce);
	}
	void OnGUI(){
	}	
	public bool isSaveForce(){
		return _bAddForce;
	}
}
