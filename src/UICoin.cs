using UnityEngine;

/// <summary>
/// UIRoot reads this component from the coin instance and uses its position as the anchor for the
/// food column.
/// </summary>
public class UICoin : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
