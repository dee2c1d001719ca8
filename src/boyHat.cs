using UnityEngine;

public class boyHat : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Passes hat collisions up to the parent so its handlers see them as its own.
	/// DontRequireReceiver keeps this quiet when nothing listens.
	/// </summary>
	void OnCollisionEnter(Collision collision){ 
	 	transform.parent.gameObject.SendMessage("OnCollisionEnter",collision,SendMessageOptions.DontRequireReceiver); 
	}
	void OnCollisionExit(Collision collisionInfo){
		transform.parent.gameObject.SendMessage("OnCollisionExit",collisionInfo,SendMessageOptions.DontRequireReceiver); 
	}
}
