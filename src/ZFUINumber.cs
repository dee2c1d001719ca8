using UnityEngine;

/// <summary>
/// One glyph of a number, shown through its TextMesh.
/// </summary>
public class ZFUINumber : MonoBehaviour {
	public void SetNumber(int iNumber){
		GetComponent<TextMesh>().text=iNumber.ToString();
	}
	public void ShowScore(int iNumber){
		SetNumber(iNumber);
	}
	public void ShowChar(char c){
		GetComponent<TextMesh>().text=c.ToString();
	}
}
