using UnityEngine;

/// <summary>
/// The ball, CurBall. Once bFreezeZ is set it keeps to the z=0 plane.
/// </summary>
public class Ball : MonoBehaviour {
	public bool bFreezeZ;
	void FixedUpdate () {
		if(bFreezeZ){
			Vector3 velocity=rigidbody.velocity;
			velocity.z=0;
			rigidbody.velocity=velocity;
			transform.position=new Vector3(transform.position.x,transform.position.y,0);
		}
	}
}
