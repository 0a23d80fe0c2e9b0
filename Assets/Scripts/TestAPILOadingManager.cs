/*
 * Keeps one APILoadingDialog: A starts its loading display and Space stops it, and Space wins if
 * both keys go down in the same frame.
 */
using UnityEngine;

public class TestAPILOadingManager : MonoBehaviour
{

	private APILoadingDialog loading;
	// Use this for initialization
	void Start()
	{
		loading = new APILoadingDialog();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			loading.StopAPILoading ();
		}else if (Input.GetKeyDown(KeyCode.A)){
			loading.StartAPILoading ();
		}
	}
}
