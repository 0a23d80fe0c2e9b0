/*
 * Exposes setters that let loading code drive an asset-bundle screen. They cover a progress
 * slider, the bundle count and pagination labels, the name and status labels, and whether the
 * start button and bundle container are shown. Each setter writes straight to its
 * inspector-assigned field, so a call fails if that field was left unassigned.
 */
using UnityEngine;

public class AssetBundleManageUI : MonoBehaviour {

    /////////////////////////////////////gameobject////////////////////////////////////////

    public UISlider loadProgess;
    public UILabel bundleLabel;
    public UILabel bundleNameLabel;
    public UILabel bundleStatusLabel;
    public UILabel infoPagination;
    public GameObject startBtn;
    public GameObject bundleContainer;

    /////////////////////////////////////define////////////////////////////////////////////

    /////////////////////////////////////coroutine/////////////////////////////////////////

    /////////////////////////////////////methods///////////////////////////////////////////

    public void SetProgessBar(float value) {
        loadProgess.value = value;
    }

    public void SetBundleLabel(int max, int current) {
        // Shows current/max, for example 3/10. When max is zero or negative, the text is
        // overwritten with a single space so the label looks blank.
        bundleLabel.text = current + "/" + max;
        if (max <= 0) {
            bundleLabel.text = " ";
        }
    }

    public void SetInfoPaginationLabel(int max, int current) {
        // Follows the same rule as SetBundleLabel: with max 5 and current 2 it shows 2/5, and with
        // max 0 it shows a single space.
        infoPagination.text = current + "/" + max;
        if (max <= 0) {
            infoPagination.text = " ";
        }
    }

    public void SetBundleNameLabel(string name) {
        bundleNameLabel.text = name;
    }

    public void SetBundleStatusLabel(string status) {
        bundleStatusLabel.text = status;
    }

    public void SetActiveStartBtn(bool isActive) {
        startBtn.SetActive(isActive);
    }

    public void SetActiveBundleContainer(bool isActive) {
        bundleContainer.SetActive(isActive);
    }
}
