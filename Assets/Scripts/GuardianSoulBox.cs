/*
 * Shows a guardian's soul progress as a slider with a "value/max" label, and its star rank by
 * enabling children of a star grid. Init must run before Progress, which uses the slider and label
 * that Init finds.
 */
using System;
using UnityEngine;

public class GuardianSoulBox : MonoBehaviour {

	#region Private Attribute
	UISlider 	_progress;
	UILabel 	_progressValue;
	UIGrid		_starGrid;
	GameObject 	_starPrefab;
	
	#endregion
	
	#region MonoBehaviour
	#endregion
	
	#region PublicAPI
	public void Init () {

		_progress = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "SoulProgress").GetComponent<UISlider>();
		_progressValue = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "SoulProgressValue").GetComponent<UILabel>();

		_starGrid 	= MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "StarGrid").GetComponent<UIGrid>();
	}

	/// <summary>
	/// Example: 3 and 10 set the slider to 0.3 and the label to "3/10". A maxValue of 0 gives a
	/// non-finite float.
	/// </summary>
	public void Progress (int value, int maxValue) {
		float realValue = 	(float)value / (float)maxValue;

		_progress.value = realValue;
		_progressValue.text = value + "/" + maxValue;
	}

	/// <summary>
	/// Finds the grid again, hides every star, then enables the first starCount.
	/// </summary>
	public void Star (int starCount) {
		_starGrid 	= MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "StarGrid").GetComponent<UIGrid>();

		for (int i = 0; i < (_starGrid.GetChildList()).Count; i++) {
			_starGrid.GetChild(i).transform.gameObject.SetActive(false);
		}

		for (int i = 0; i < starCount; i++) {
			_starGrid.GetChild(i).transform.gameObject.SetActive(true);
		}
	}
	#endregion
	
	#region Private
	#endregion
}
