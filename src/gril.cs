/*
 * Walks right by fSpeed each frame until x passes _Stop, then turns around, sets iStep to 1 and
 * starts the throw animation. OnThrow releases the ball with gravity and an upward push and shows
 * a message texture for five seconds. OnThrowEnd pins the ball to z=0.
 */
using UnityEngine;
using System.Collections;
public class gril : MonoBehaviour {
	public GameObject _Ball;
	public float _Stop=-120;
	public int iStep;
	public float fSpeed=0.1f;
	public Texture[] _Messages;
	private bool _bShowMessage;
	private int _iCurMessage;
	// Use this for initialization
	void Start () {
		// The message is picked once, so every throw shows the same texture.
		_iCurMessage=Random.Range(0,_Messages.Length);
	}
	void OnGUI(){
		if(_bShowMessage){
			// The texture is drawn at the top of the screen, a quarter of the screen wide, and
			// ends 20 px left of the character's screen x.
			GUI.DrawTexture(new Rect(Camera.main.WorldToScreenPoint(transform.position).x-Screen.width/4-20,0,Screen.width/4,Screen.width/8),_Messages[_iCurMessage]);
		}
	}
	// Update is called once per frame
	void Update () {
		if(iStep==0){
			// The move is per frame, not scaled by deltaTime: at 60 fps, 0.1 gives 6 units a
			// second.
			transform.position=transform.position+Vector3.right*fSpeed;
		}
		if(transform.position.x>_Stop && iStep==0){
			transform.rotation=Quaternion.Euler(0,180,0);
			// Setting iStep to 1 stops both the walking and this check, so the throw starts only
			// once.
			iStep=1;
			GetComponentInChildren<Animator>().SetBool("bThrow",true);
		}
	}
	void OnThrow(){
		_bShowMessage=true;
		_Ball.transform.parent=null;
		_Ball.rigidbody.useGravity=true;
		_Ball.rigidbody.AddForce(Vector3.up*55);
		StartCoroutine("OnShowMessageEnd");
	}
	void OnThrowEnd(){
		_Ball.GetComponent<Ball>().bFreezeZ=true;
		_Ball.transform.position=new Vector3(_Ball.transform.position.x,_Ball.transform.position.y,0);
	}
	IEnumerator OnShowMessageEnd(){
		yield return new WaitForSeconds(5);
		_bShowMessage=false;
	}
}
