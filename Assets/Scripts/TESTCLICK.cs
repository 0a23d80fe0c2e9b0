/*
 * On each left-click, casts a ray from the UI camera through the cursor and logs the name of the
 * collider it hits.
 */
using UnityEngine;

public class TESTCLICK : MonoBehaviour {


	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) { 
			RaycastHit hit = new RaycastHit();

			Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);


			if (Physics.Raycast(ray, out hit))
			{
				Debug.Log(hit.collider.name);
			}
		}
	}
}
