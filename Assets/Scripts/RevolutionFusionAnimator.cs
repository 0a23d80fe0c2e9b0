/*
 * Plays the fusion result. After an effect and a 2.5 second wait it shows the piece with its exp
 * before fusion and plays the tween. When the tween ends, FusionAnimate fills the bar once for
 * each level gained, then up to the new exp share, and shows a level-up dialog or calls the given
 * action. The action is passed on to the dialog on a level-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RevolutionFusionAnimator : MonoBehaviour
{
    public EffectGet efx;
    public LwfEffect fusionEffect;
    public UITweener tween;
    public UI2DSprite mainSprite;
    public UISlider expSlider;
    public UILabel toLevel;
    public GameObject container;
    /// <summary>
    /// Set once the level loop has run for a frame; it decides between the dialog and calling the
    /// action.
    /// </summary>
    bool isLevelup;

    public void Init(EquipmentInventory tempEquipment, EquipmentInventory newEquipment, System.Action action)
    {
        container.SetActive(false);
        fusionEffect.SetGetEffect();
        GenerateParticle(()=>
        {
            container.SetActive(true);
            expSlider.value = (float)tempEquipment.exp/(float)tempEquipment.equipedLevel.maxExp ;
            mainSprite.sprite2D = tempEquipment.GetSprite();
            tween.PlayForward();
            EventDelegate eventDel = new EventDelegate(() => {
                StartCoroutine(FusionAnimate(tempEquipment, newEquipment, action));
            });
            // oneShot removes the delegate after its first call, so a later finish of the same
            // tween does not start the animation again.
            eventDel.oneShot = true;
            tween.AddOnFinished(eventDel);
        });
    }

    void GenerateParticle(System.Action action)
    {
        StartCoroutine(AnimateParticle(action));
    }

    IEnumerator AnimateParticle(System.Action action)
    {
        yield return new WaitForSeconds(2.5f);
        action.Invoke();
    }

    IEnumerator FusionAnimate(EquipmentInventory tempEquipment, EquipmentInventory newEquipment, System.Action action)
    {

        var maxExp = tempEquipment.equipedLevel.maxExp;
        // Starting share of the bar, e.g. exp 30 of maxExp 120 gives 0.25.
        float deltaTimeValue = (float)tempEquipment.exp / maxExp;
        // Levels gained, e.g. from 3 to 5 gives two rounds.
        int round =newEquipment.level - tempEquipment.level;
        var level = tempEquipment.level;
        toLevel.text = "LV." + level;
        
        while (round > 0)
        {
            // The bar grows three units a second, about a third of a second per full bar. Reaching
            // 1 plays the effect, empties the bar and raises the shown level.
            deltaTimeValue += Time.deltaTime*3;
            expSlider.value = deltaTimeValue;

            if (deltaTimeValue >= 1)
            {
                efx.SetGetEffect();
                deltaTimeValue = 0;
                level++;
                toLevel.text = "LV." + level;
                round--;
            }
            isLevelup = true;
            yield return null;
        }
        deltaTimeValue = 0;
        expSlider.value = deltaTimeValue;

        // Below the top level the bar fills to the new exp share at one unit a second, e.g. a
        // share of 0.4 takes about 0.4 seconds. At the top it stays full and reads MAX.
        if (level < tempEquipment.equipListLevel.Count)
        {
            while (deltaTimeValue <=  ((float)newEquipment.exp / (float)newEquipment.equipedLevel.maxExp))
            {
                deltaTimeValue += Time.deltaTime ;
                expSlider.value = deltaTimeValue;
                yield return null;
            }
            tween.ResetToBeginning();
        }
        else
        {
            expSlider.value = 1;
            toLevel.text = "MAX";
        }
       
        yield return new WaitForSeconds(1.5f);


        // On a level-up the dialog gets the old and new levels and the action; otherwise the
        // action runs here.
        if (isLevelup)
        {
            var lvUpDialog = new EquipmentLevelUpDialog();
            lvUpDialog.CreaterDialog(newEquipment, tempEquipment.level, newEquipment.level, action);
        }
        else
        {
            action.Invoke();
        }

    }
}
