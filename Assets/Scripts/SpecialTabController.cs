/*
 * Shows or hides the special-stage tab panel and the stage scroll view independently, as
 * SpecialStageTap requires.
 */
using UnityEngine;

public class SpecialTabController : MonoBehaviour {
	public GameObject tabPanel ;
	public GameObject scollViewPanel ;
	public void SetShowTab(bool isShow){
		tabPanel.SetActive(isShow);
	}
	public void SetShowScrollView(bool isShow){
		scollViewPanel.SetActive(isShow);
	}
}
