/*
* 
* 스칼렛 인벤 서브 컨트롤 버튼. 모든 하위버튼은 이 클래스를 통해 동작
* 
*/
using UnityEngine;

/// <summary>
/// Footer (sub-category) button for the inventory. A click records its type on the shared
/// controller and then refreshes whichever header tab is current.
/// </summary>
public class RevolutionFooterButton : MonoBehaviour
{
    public RevolutionInventoryController.FooterButtonType buttonType;

    public UI2DSprite active;
    public UI2DSprite inactive;

    public void OnClick()
    {
        // As with the header buttons, clicks are ignored while IsValidTutorialState() returns
        // true.
        if (!Main.TutorialManager.IsValidTutorialState())
        {
            Clicked();
        }
    }

    public void Clicked()
    {
        RevolutionInventoryController instance = MonoInstance<RevolutionInventoryController>.Instance;

        if (instance.currentFooterType == buttonType)
        {
            return;
        }

        instance.DisableAllFooter();
        ActiveStance();
        // The new footer type is stored before any tab is refreshed. For example, the fusion tab's
        // Load reads currentFooterType to decide whether equipment thumbs are listed.
        instance.currentFooterType = buttonType;


        // On the Equipment header, Materials opens the material view and every other footer opens
        // the equipment footer tab. Both paths clear all panels first.
        if (instance.currentHeaderType == RevolutionInventoryController.HeaderButtonType.Equipment &&
            buttonType != RevolutionInventoryController.FooterButtonType.Materials)
        {
            instance.DisableAllPanel();
            instance.ChangeToEquipmentFooterTab();
        }
        else if (instance.currentHeaderType == RevolutionInventoryController.HeaderButtonType.Equipment &&
            buttonType == RevolutionInventoryController.FooterButtonType.Materials)
        {
            instance.DisableAllPanel();
            instance.ChangeToMaterialFooter();
        }
        else if (instance.currentHeaderType == RevolutionInventoryController.HeaderButtonType.Sell)
        {
            // On the Sell header, a sale in progress gets StartSell(null) instead of the sell view
            // being reinitialised.
            if (instance.sellController.isSelling)
            {
                instance.sellController.StartSell(null);
            }
            else
            {
                instance.sellController.Init();
            }
        }
        else if (instance.currentHeaderType == RevolutionInventoryController.HeaderButtonType.Fusion)
        {
            // On the Fusion header, any load still running is stopped and its grid children
            // destroyed before Init starts a fresh load. Other header types only update the footer
            // state.
            instance.fusionTabController.InstantStopLoad();
            instance.fusionTabController.Init();
        }

    }

    public void DisableStance()
    {
        GetComponent<BoxCollider>().enabled = true;
        inactive.gameObject.SetActive(true);
        active.gameObject.SetActive(false);
    }

    public void ActiveStance()
    {
        // The selected footer's collider is disabled, so clicking it again sends no OnClick until
        // DisableStance turns it back on.
        GetComponent<BoxCollider>().enabled = false;
        active.gameObject.SetActive(true);
        inactive.gameObject.SetActive(false);
    }
}
