/*
 * Drives a chasing character, held as a SingleMono instance, that trails Persion2 along x and
 * leaps toward target points. FixedUpdate keeps it no more than 30 units behind and sets the walk
 * and idle animator flags. OnWillStop and OnOutScreen choose a jump offset and height for
 * WalkAndJump, which stops the following and plays a built legacy clip for the rise. JumpToGround
 * then plays the fall. OnAnimEnd triggers game over and stops time.
 */
using UnityEngine;
using System.Collections;
using Common;

public class badman : SingleMono<badman> {
	private Animator animator;
	private float fTimer;
	private GameObject _Ball;
	/// <summary>
	/// Half of this length is used for each of the rise and the fall.
	/// </summary>
	private static float Jump_Anim_Length = 0.68325f;
	public Transform _Head;
	private bool _bMoving;
	private Vector3 _JumpPos;
	private float _fHeight;
	private float _Speed = 10f;
	/// <summary>
	/// Only WalkAndJump clears this and nothing here sets it back, so following ends with the first
	/// jump.
	/// </summary>
	private bool _bMove = true;
	// Use this for initialization
	void Start () {
		SetInstance (this);
		_Ball = GameObject.Find ("CurBall");
		animator = GetComponentInChildren<Animator> ();
		animator.speed = 1;
	}
	void FixedUpdate(){
		if (_bMove) {
			// Example: with Persion2 at x=100 and this at 60 the gap is 40, so it is moved to 70.
			if (Persion2.GetInstance ().transform.position.x - transform.position.x > 30) {
				transform.position = new Vector3 (Persion2.GetInstance ().transform.position.x - 30, transform.position.y, transform.position.z);
				_bMoving = true;
				// Restarting the timer moves the stop to one second after the latest drag, so
				// walking lasts while catch-up repeats.
				StopCoroutine ("DelayStopMove");
				StartCoroutine ("DelayStopMove");
			}
		}
		if (_bMove && _bMoving) {
			// Flags change only when the current state disagrees with the wanted one.
			if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("walk")) {
				animator.SetBool ("Walk", true);
				animator.SetBool ("Idel", false);
			}
		}
		if (_bMove && !_bMoving) {
			if (animator.GetCurrentAnimatorStateInfo (0).IsName ("walk")) {
				animator.SetBool ("Walk", false);
				animator.SetBool ("Idel", true);
			}
		}
	}
	private IEnumerator DelayStopMove(){
		yield return new WaitForSeconds (1f);
		_bMoving = false;
	}
	private IEnumerator OnTimer(){
		// Idle is set 0.1 s before Walk's clip ends.
		yield return new WaitForSeconds (fTimer-0.1f);
		animator.SetBool ("Idel", true);
	}
	private void OnAnimEnd(){
		StartCoroutine ("DelayStopTimer");
		UIRoot.GetRoot ().OnGameOver ();
	}
	IEnumerator DelayStopTimer(){
		yield return new WaitForSeconds (1.1f);
		Time.timeScale = 0f;
		animator.SetBool ("Idel", true);
	}
	/// <summary>
	/// 落点在屏幕算内
	/// </summary>
	/// <param name="pos">Position.</param>
	void OnWillStop(Vector3 pos){
		if(isInScreenScape()){
			// The rise and the fall each add the offset, so halving it makes the full move reach
			// pos. Height is half the halved length, capped at 10: 40 units away gives 20 and a
			// height of 10, and 60 away is also capped to 10.
			Vector3 offset= pos-transform.position;
			offset/=2;
			// It turns to 270 only when the target lies to the left, and otherwise keeps its
			// facing.
			if(transform.position.x>pos.x){
				transform.rotation=Quaternion.Euler(0,270,0);
			}
			float fHeight=offset.magnitude/2;
			if(fHeight>10)
				fHeight=10;
			WalkAndJump (offset,fHeight);
		}else{
			transform.rotation=Quaternion.Euler(0,0,0);
			// Off screen it is placed 20 units back in -z at y=1, and two forward halves of 10
			// land it on pos.z.
			transform.position=new Vector3(pos.x,1,pos.z)-Vector3.forward*20;
			WalkAndJump (Vector3.forward*10,5);
		}
	}
	//出屏幕(自动点击到达的位置)
	//1.在屏幕外 直接剧中出现
	//2.在屏幕内 就在当前位置
	void OnOutScreen(Vector3 target){
		Vector3 pos=Vector3.zero;
		//如果在屏幕内 保持当前位置
		if(isInScreenScape()){
			pos=transform.position;
			if(transform.position.x>target.x){
				transform.rotation=Quaternion.Euler(0,270,0);
			}
		}else{
			//在小婴儿的左边
			if(Camera.main.transform.position.x<target.x){
				// The ball is held at the head, at a local offset that depends on which way it
				// faces.
				_Ball.transform.parent=_Head;
				_Ball.transform.localPosition=new Vector3(1.17f,1.19f,1.19f);
				transform.rotation=Quaternion.Euler(0,270,0);
				pos=target+Vector3.right*10;
			}else{
				_Ball.transform.parent=_Head;
				_Ball.transform.localPosition=new Vector3(2.6f,0.3f,-0.5f);
				transform.rotation=Quaternion.Euler(0,90,0);
				pos=target-Vector3.right*10;
			}
			transform.position=pos;
		}
		// The offset is not halved here, so the full move is twice target-pos; off screen y starts
		// at target.y, so only the height comes from target.y.
		WalkAndJump (target-pos,target.y);
	}
	private void OnWalk(){
		animator.SetBool("Walk",false);
	}
	private void OnRun(){
		animator.SetBool("Run",false);
	}
	private void OnGameOver(){
		animator.SetBool("GameOver",false);
	}
	private void OnJump(){
		animator.SetBool("Jump",false);
	}
	bool isInScreenScape(){
		return Camera.main.GetComponent<SmoothFollowCShap>().isInScreenScape(transform.position);
	}
	void WalkAndJump(Vector3 pos,float fHeight){
		_bMove=false;
		_bMoving=false;
		StopCoroutine ("DelayStopMove");
		_JumpPos = pos;
		_fHeight = fHeight;
		animator.SetBool("Jump",true);
		animator.SetBool ("Idel",false);
		fTimer = Jump_Anim_Length/2;
		_Speed = Vector3.Distance(pos,Vector3.zero)/fTimer;
		AnimationClip clip=new AnimationClip();
		// The x and z curves run from the current local position to position plus offset over
		// fTimer, and y eases up by fHeight.
		AnimationCurve curvex=AnimationCurve.Linear(0,transform.localPosition.x,fTimer,transform.localPosition.x+pos.x);
		AnimationCurve curvey=AnimationCurve.EaseInOut(0,transform.localPosition.y,fTimer,transform.localPosition.y+fHeight);
		AnimationCurve curvez=AnimationCurve.Linear(0,transform.localPosition.z,fTimer,transform.localPosition.z+pos.z);
		
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",curvex);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",curvey);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",curvez);
		// There is a single clip called "test", which is removed before AddClip so the new curves
		// take its place.
		if(animation.GetClip("test")){
			animation.RemoveClip("test");
		}
		animation.AddClip(clip,"test");	
		animation.Play("test");
		StartCoroutine ("JumpToGround");
	}
	IEnumerator JumpToGround(){
		yield return new WaitForSeconds(fTimer);
		AnimationClip clip=new AnimationClip();
		// The fall starts from where the rise ended and goes on by the same x and z offset while y
		// eases back down by _fHeight.
		AnimationCurve curvex=AnimationCurve.Linear(0,transform.localPosition.x,fTimer,transform.localPosition.x+_JumpPos.x);
		AnimationCurve curvey=AnimationCurve.EaseInOut(0,transform.localPosition.y,fTimer,transform.localPosition.y-_fHeight);
		AnimationCurve curvez=AnimationCurve.Linear(0,transform.localPosition.z,fTimer,transform.localPosition.z+_JumpPos.z);
		
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",curvex);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",curvey);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",curvez);
		if(animation.GetClip("test")){
			animation.RemoveClip("test");
		}
		animation.AddClip(clip,"test");	
		animation.Play("test");
	}
	void Walk(Vector3 pos){
		_Speed = 30f;
		animator.SetBool ("Idel",false);
		animator.SetBool("GameOver",true);
		// At the fixed speed of 30, a 60-unit walk takes 2 seconds.
		fTimer = Vector3.Distance(pos,Vector3.zero)/_Speed;
		AnimationClip clip=new AnimationClip();
		AnimationCurve curvex=AnimationCurve.Linear(0,transform.localPosition.x,fTimer,transform.localPosition.x+pos.x);
		AnimationCurve curvey=AnimationCurve.Linear(0,transform.localPosition.y,fTimer,transform.localPosition.y+pos.y);
		AnimationCurve curvez=AnimationCurve.Linear(0,transform.localPosition.z,fTimer,transform.localPosition.z+pos.z);
		
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.x",curvex);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.y",curvey);
		clip.SetCurve(string.Empty,typeof(Transform),"localPosition.z",curvez);
		animation.RemoveClip("test");
		animation.AddClip(clip,"test");	
		animation.Play("test");
		Debug.Log("Walk distance timer is " + fTimer);
		StartCoroutine ("OnTimer");
	}
}
