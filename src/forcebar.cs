using UnityEngine;

public class forcebar : MonoBehaviour {
	// A full bar, the same as boyhead's MAX_ADDFORCE.
	public float _fMaxForce=50f;
	public void Show(bool bShow){
		renderer.enabled=bShow;
	}
	// The bar's length is its x scale.
	public void SetData(float fForce){
		transform.localScale=new Vector3(fForce/_fMaxForce,transform.localScale.y,transform.localScale.z);
	}
}
