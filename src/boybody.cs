using UnityEngine;

public class boybody : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Jump(float fHeight){
		GetComponent<Animator>().SetBool("Jump",true);
	}
	/// <summary>
	/// Clearing Jump once the jump starts keeps the animator from replaying it.
	/// </summary>
	void OnStartJump(){
		GetComponent<Animator>().SetBool("Jump",false);
	}
	void OnEndJump(){
		GetComponentInChildren<boyhead>().ClearAddForce();
	}
}
