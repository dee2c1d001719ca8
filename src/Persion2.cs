using UnityEngine;
using Common;

/// <summary>
/// The baby. Start registers it as the SingleMono instance; its body jumps.
/// </summary>
public class Persion2 : SingleMono<Persion2> {
	// Use this for initialization
	void Start () {
		SetInstance (this);
	}
	public void Jump(float fHeight){
		GetComponentInChildren<boybody>().Jump(fHeight);
	}
}
