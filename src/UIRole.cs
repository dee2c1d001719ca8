/*
 * Slides a square texture, Screen.height*_fSize on a side, from _StartPos to _TargetPos, both
 * given as fractions of the screen and centred on those points. Start turns both into GUI pixel
 * corners and builds a distance curve, and OnGUI reads that curve each frame to draw along the
 * unit direction.
 */
using UnityEngine;

public class UIRole : MonoBehaviour {
	public Vector2 _StartPos;
	public Vector2 _TargetPos;
	private int iStartY;
	private int iStartX;
	public Texture _BackgroundTex;
	public float _fSize=1;
	private Vector2 _WindowSize;
	public float _fSpeed1=1;
	private Vector2 _CurPos;
	private Vector2 _TargetPosScreen;
	AnimationCurve _DistCurve;
	private Vector2 _Dir;
	// Use this for initialization
	void Start () {
		_WindowSize.x=Screen.height*_fSize;
		_WindowSize.y=Screen.height*_fSize;
		// Example: on a 1920x1080 screen with _fSize 0.5 the window is 540 px, so a target of
		// (0.5,0.5) gives the corner (690,270).
		_TargetPosScreen =new Vector2(Screen.width*_TargetPos.x-_WindowSize.x/2,
		                              Screen.height*_TargetPos.y-_WindowSize.y/2);
		_CurPos=new Vector2(Screen.width*_StartPos.x-_WindowSize.x/2,Screen.height*_StartPos.y-_WindowSize.y/2);
		float fDist=Vector2.Distance(_CurPos,_TargetPosScreen);
		_Dir =_TargetPosScreen-_CurPos;
		_Dir=_Dir.normalized;
		// Curve keys are absolute times, so the slide eases from 0 to fDist over _fSpeed1 seconds
		// after Start.
		_DistCurve=AnimationCurve.EaseInOut (Time.time,0,Time.time+_fSpeed1,fDist);
		
	}
	
	void OnGUI() {
		UIRoot.SetCustomSkin();
		float fDist=_DistCurve.Evaluate(Time.time);
		Vector2 pos=fDist*_Dir+_CurPos;
		GUI.DrawTexture (new Rect(pos.x,pos.y,_WindowSize.x,_WindowSize.y),_BackgroundTex);

	}
}
