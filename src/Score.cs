/*
 * Draws a score as a row of number objects cloned from NumberTemplete and parented under this
 * transform, and keeps a running total. AddScore adds to the total, destroys the current children
 * and calls ShowScore to redraw. ShowScore places a sign character and then one object per decimal
 * digit, each stepped fWidth to the side. Start shows "+0" in yellow.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	// Use this for initialization
	public GameObject NumberTemplete;
	public float fWidth=0.4f;
	public float fSize=0.5f;
	private int _iGrossScore; 
	void Start () {
		ShowScore('+',0,Color.yellow);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public int GetGrossScore(){
		return _iGrossScore;
	}
	public void CreateDataControl(int iData,Color color){
		Vector3 pos=transform.position;
		foreach (char c in iData.ToString()){
			
			GameObject obj=(GameObject)(Instantiate(NumberTemplete,pos,transform.rotation));
			obj.transform.localScale=new Vector3(fSize,fSize,fSize);
			obj.transform.parent=transform;
			obj.renderer.material.color=color;
			pos+=transform.right*fWidth;
			
			// Subtracting 48, the code of '0', turns a digit character into its value: '7' (55)
			// gives 7.
			obj.GetComponent<ZFUINumber>().SetNumber(c-48);
		}
	}
	public void AddScore(int iScore){
		_iGrossScore+=iScore;
		for(int i=0;i<transform.childCount;i++)
			Destroy(transform.GetChild(i).gameObject);
		// The old digits are destroyed first so that the redrawn total does not overlap the
		// previous one.
		ShowScore('+',_iGrossScore,Color.yellow);
	}
	//显示一个整型数字
	public void ShowScore(char cType,int iScore,Color color){
		Vector3 pos=transform.position;
		// Each object faces back along the main camera's view with the camera's up, so the row
		// reads from the screen; the step axis is also the camera's right.
		Quaternion rotate=Quaternion.LookRotation(
			-Camera.main.transform.forward,
			Camera.main.transform.up);
		GameObject obj=(GameObject)(Instantiate(NumberTemplete,pos,rotate));
		obj.transform.localScale=new Vector3(fSize,fSize,fSize);
		obj.renderer.material.color=color;
		obj.transform.parent=transform;
		obj.GetComponent<ZFUINumber>().ShowChar(cType);
		pos+=Camera.main.transform.right*(fWidth);
		foreach (char c in iScore.ToString()){
			GameObject obj1=(GameObject)(Instantiate(NumberTemplete,pos,rotate));
			// Digits are drawn 1.2 times taller than the sign character.
			obj1.transform.localScale=new Vector3(fSize,fSize*1.2f,fSize);
			obj1.transform.parent=transform;
			obj1.renderer.material.color=color;
			pos+=Camera.main.transform.right*(fWidth);
			obj1.GetComponent<ZFUINumber>().ShowScore(c-48);
		}
	}
	
}
