/*
 * Builds the HUD under the camera. Start places gold coin, score and force bar prefabs in world
 * space at _fDistToScreen in front, and keeps the references that other scripts reach through
 * GetRoot, GetCoin and GetScore. It also draws an IMGUI pause button, stacks added items in a
 * column under the coin, and on game over keeps the best score in PlayerPrefs. It shows the force
 * bar for two seconds at a time.
 */
using UnityEngine;
using System.Collections;

public class UIRoot : MonoBehaviour {
	public GameObject _GoldCoin;
	public GameObject _GoldScore;
	public GameObject _ForceBar;
	private UICoin _GoldCoinObj;
	private Score _Score;
	private forcebar _ForceBarObj;
	public GUISkin _CustomSkin;
	public GameObject _OverWndTemplete;
	
	public float _fDistToScreen=5;
	public float _fToLeft=2;
	public float _fToTop=2;
	public GameObject _HigherScoreWndTemplete;
	public GameObject _PauseWndTemplete;
	public Texture _PauseTex;
	// Use this for initialization
	void Start () {
		//获取最适宜的屏幕的宽/高
	        
		float fFov=30f/180f*Mathf.PI;
		// The view height at distance d is 2*tan(30°)*d: for d=5 this is about 5.77 units.
		float fEdgeSize=Mathf.Tan(fFov)*_fDistToScreen*2;
		float fScale=(float)Screen.height/Screen.width;
		// Width is height divided by the height/width ratio: on 1920x1080, 5.77/0.5625 is about
		// 10.26.
		float fEdgeWidth=fEdgeSize/fScale;
		Vector3 topLeft=transform.position+transform.forward*_fDistToScreen;
		// The point is moved left by half the width less _fToLeft and up by half the height less
		// _fToTop, which insets it from the top-left corner.
		topLeft+=-camera.transform.right*(fEdgeWidth/2-_fToLeft);
		topLeft+=transform.up*(fEdgeSize/2-_fToTop);
		GameObject obj=(GameObject)(Instantiate(_GoldCoin,topLeft,transform.rotation));
		obj.transform.parent=transform;
		
		_GoldCoinObj=obj.GetComponent<UICoin>();
		// The score sits 0.45 units to the right of the coin.
		topLeft+=camera.transform.right*0.45f;
		GameObject obj1=(GameObject)(Instantiate(_GoldScore,topLeft,transform.rotation));
		_Score=obj1.GetComponent<Score>();
		obj1.transform.parent=transform;
		Vector3 vForceBar=transform.position+transform.forward*_fDistToScreen;
		// The force bar goes near the right edge and is raised by _fToLeft, not _fToTop.
		vForceBar=vForceBar+camera.transform.right*(fEdgeWidth/2-_fToLeft)+camera.transform.up*_fToLeft;
		GameObject obj2=(GameObject)(Instantiate(_ForceBar,vForceBar,transform.rotation));
		_ForceBarObj=obj2.GetComponentInChildren<forcebar>();
		obj2.transform.parent=transform;
	}
	public UICoin GetCoin(){
		return _GoldCoinObj;
	}
	public Score GetScore(){
		return _Score;
	}
	public static UIRoot GetRoot(){
		return Camera.main.GetComponentInChildren<UIRoot>();
	}
	public static int GetButtonWidth(){
		return Screen.height/6;
	}
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame the key goes down, so holding it pauses once.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Pause();
		}
	}
	
	void OnGUI() {
		GUI.skin=_CustomSkin;
		// The button is drawn only while timeScale is exactly 1, so it disappears once time stops.
		if(Time.timeScale==1){
			
			if(GUI.Button (new Rect(Screen.width-GetButtonWidth()-10,10,GetButtonWidth(),GetButtonWidth()),"")){
				Pause();
			}
			// The blank button takes the clicks and the pause texture is drawn over the same rect.
			GUI.DrawTexture(new Rect(Screen.width-GetButtonWidth()-10,10,GetButtonWidth(),GetButtonWidth()),_PauseTex);
		}
	}
	void Pause(){
		// The window appears at once, and time stops 1.1 seconds later.
		StartCoroutine ("DelayStopTimer");
		Instantiate(_PauseWndTemplete,Vector3.zero,transform.rotation);
	}
	IEnumerator DelayStopTimer(){
		yield return new WaitForSeconds(1.1f);
		Time.timeScale = 0f;
	}
	//添加一个食物
	public void AddFood(GameObject obj){
		Vector3 pos;
		//如果有已经在队列中的 先删除他
		Transform oldFood=transform.FindChild(obj.name);
		if(oldFood!=null){
			pos=oldFood.position;
			Destroy(oldFood.gameObject);
		}else{
			int iEnd=0;
			// A new slot index is the count of BufferObj children plus one, spaced 0.59 units down
			// from the coin: with two present, the third sits 1.77 units below.
			BufferObj[] aobj=GetComponentsInChildren<BufferObj>();
			if(aobj!=null){
				iEnd=aobj.Length;
			}
			iEnd++;
			pos=_GoldCoinObj.transform.position;
			//偏移位置
			pos-=camera.transform.up*0.59f*iEnd;
		}
		
		obj.transform.position=pos;

		
		obj.transform.rotation=camera.transform.rotation;
		//放置到电视机上
		obj.transform.parent=transform;
	}
	//结束游戏
	public void OnGameOver(){
		int iThis=_Score.GetGrossScore();
		// GetInt gives 0 when no score is stored; only a strictly higher score counts as a record.
		int iMax=PlayerPrefs.GetInt("score");
		if(iThis>iMax){
			PlayerPrefs.SetInt("score",iThis);
			Instantiate(_HigherScoreWndTemplete,Vector3.zero,transform.rotation);
			//保存数据到云端服务器
			//传递到Bmob
			BmobCloud.SaveScore(iThis);
		}else{
			Instantiate(_OverWndTemplete,Vector3.zero,transform.rotation);
		}
	}
	public static void SetCustomSkin(){
		GUI.skin=GetRoot()._CustomSkin;
	}
	public void ShowForceBar(float fForce){
		_ForceBarObj.Show(true);
		_ForceBarObj.SetData(fForce);
		// Each call starts its own hide timer, and earlier timers keep running.
		StartCoroutine("AutoHideForcebar");
	}
	IEnumerator AutoHideForcebar(){
		yield return new WaitForSeconds(2);
		_ForceBarObj.Show(false);
	}
}
