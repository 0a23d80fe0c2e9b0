using UnityEngine;
using LWF;

/// <summary>
/// Empty Start and Update. The component holds no state or behavior.
/// </summary>
public class TestPetCtrl : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
