/*
* 
* 스칼렛 인벤 상단 컨트롤 버튼. 모든 상위버튼은 이 클래스를 통해 동작
* 
*/
using UnityEngine;

/// <summary>
/// Header tab button for the inventory. A click switches the shared controller to this button's
/// tab, and this button's active and inactive sprites show which tab is selected.
/// </summary>
public class RevolutioHeaderButton : MonoBehaviour
{

    public RevolutionInventoryController.HeaderButtonType buttonType;

    public UI2DSprite active;
    public UI2DSprite inActive;


    public void OnClick()
    {
        // The click is dropped whenever IsValidTutorialState() returns true, so header tabs cannot
        // be switched during that tutorial state.
        if (!Main.TutorialManager.IsValidTutorialState())
        {
            Clicked();
        }
    }

    public void Clicked()
    {
        RevolutionInventoryController instan = MonoInstance<RevolutionInventoryController>.Instance;

        // Clicking the tab that is already current does nothing, so its panel is not reloaded.
        if (instan.currentHeaderType == buttonType)
            return;

        instan.DisableAllTab();
        ActiveStance();

        // currentHeaderType still holds the tab being left, because it only changes at the end of
        // SetDestination. When leaving Equipment, APISumit(false, …) runs first and the switch
        // happens in its callback.
        if (instan.currentHeaderType == RevolutionInventoryController.HeaderButtonType.Equipment)
        {
            instan.APISumit(false, delegate
                {
                    SetDestination(instan);
                } );
        }
        else
            SetDestination(instan);
    }

    public void SetDestination(RevolutionInventoryController instan)
    {
        // Header types other than Equipment, Fusion and Sell select no tab but are still recorded
        // below.
        switch (buttonType)
        {
            case RevolutionInventoryController.HeaderButtonType.Equipment:
                instan.SelectedEquimentTab();
                break;

            case RevolutionInventoryController.HeaderButtonType.Fusion:
                instan.SelectedFusionTab();
                break;

            case RevolutionInventoryController.HeaderButtonType.Sell:
                instan.SelectedSellTab();
                break;
            default:
                break;
        }

        // This is set after the Selected…Tab call, so those methods run while currentHeaderType
        // still names the previous tab.
        instan.currentHeaderType = buttonType;

    }

    public void DisableStance()
    {
        // The collider is turned back on so a deselected tab can be clicked again; ActiveStance
        // turns it off for the selected tab.
        GetComponent<BoxCollider>().enabled = true;
        inActive.gameObject.SetActive(true);
        active.gameObject.SetActive(false);
    }

    public void ActiveStance()
    {
        GetComponent<BoxCollider>().enabled = false;
        active.gameObject.SetActive(true);
        inActive.gameObject.SetActive(false);
    }

}
