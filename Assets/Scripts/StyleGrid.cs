/*
 * Component tagged with a customize type, with a CheckSelf method whose body is empty.
 */
using UnityEngine;

public class StyleGrid : MonoBehaviour
{

	public CreaterCtrl.CustomizeType type;

	public void CheckSelf (string name)
	{
	}



}
