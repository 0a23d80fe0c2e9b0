/*
 * Runs a 36-slice prize wheel. Init turns the bonus list's chances into slices, shows up to four
 * bonus thumbnails and rewinds the pin's three rotation tweens. StartSpin plays the first tween
 * and chains into the looping second one. Once pickedBonus is set, FinalSpin runs the third tween
 * to an angle inside one of that bonus's slices. When the pin stops, the treasure animation shows
 * the prize sprite and name. CallSendBackMethod then crosses out the thumbnail, shrinks and
 * destroys the sprite, and hands control back to the manager to finish or play another round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GambleDisplay : MonoBehaviour
{
    public GameObject wheelPanel;
    public GameObject basePanel;
    public GameObject boostBtn;
    public GameObject pieObj;
    public GameObject pieContainer;
    public GameObject pin;
    public GambleParticle gambleParticle;
    public GameObject itemMesh;
    public GameObject rewardBord;
    public GameObject titleBord;
    public GameObject pinTrail;
    /// <summary>
    /// Must be set before FinalSpin; while it is null, FinalSpin plays no third tween.
    /// </summary>
    public Bonus pickedBonus = null;
    public UILabel nameLabel;

    /// <summary>
    /// Taken from the pin by component order in Init: first the wind-up, second the looping spin,
    /// third the stop that lands on the picked slice.
    /// </summary>
    public TweenRotation firstPhase;
    public TweenRotation secondPhase;
    public TweenRotation thirdPhase;

    /// <summary>
    /// SetUpHeadPanel fills at most the first four entries.
    /// </summary>
    public List<GambleThumb> headPanel;
    /// <summary>
    /// Wheel layout after shuffling, with each group's slice angles; CalculateWherPinStop looks the
    /// picked bonus up here.
    /// </summary>
    public List<PieGroup> sortPieList;
    public TreasureLWFManager tresureContainer;
    public GambleManager manager;
    /// <summary>
    /// Created in SetChildToLWF and destroyed in DestroyMainSprite, so the item-show event has to
    /// fire before the animation-complete event.
    /// </summary>
    private SpriteRenderer lwfSprite;
    /// <summary>
    /// True from StartSpin until the third tween finishes; decides whether resuming the app
    /// restarts the spin.
    /// </summary>
    bool isStartSPin;
    bool isFinalRound;
    public AnimationCurve animationcurve;

    /// <summary>
    /// Rarity colors returned by GetPieColor for indices 0 to 3.
    /// </summary>
    Color32 color_common = new Color32(130, 130, 120, 255);
    Color32 color_rare = new Color32(35, 255, 120, 255);
    Color32 color_very_rare = new Color32(250, 40, 40, 255);
    Color32 color_ultra_rare = new Color32(115, 0, 255, 255);

    public void Init(List<Bonus> initedList, bool bypassHeader = false)
    {
        initedList.ForEach(x =>
        {
            Debug.Log(" BONUS " + x.name + "   CHANCE" + x.chance + "  type  " + x.type);
        });
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy4);
        this.Inited(initedList,bypassHeader);
        // Components are picked by position, so the pin needs at least three TweenRotation
        // components, in wind-up, loop, stop order.
        firstPhase = pin.GetComponents<TweenRotation>()[0];
        secondPhase = pin.GetComponents<TweenRotation>()[1];
        thirdPhase = pin.GetComponents<TweenRotation>()[2];
        firstPhase.ResetToBeginning();
        secondPhase.ResetToBeginning();
        // Looping keeps the pin turning until FinalSpin starts the third phase.
        secondPhase.style = TweenRotation.Style.Loop;
        thirdPhase.ResetToBeginning();
        // Cancels any pending resume restart or sprite-destroy delay started on this component in
        // an earlier round.
        StopAllCoroutines();
    }

    public void Inited(List<Bonus> initedList,bool byPassHeader)
    {
        List<Bonus> tempList = new List<Bonus>(initedList);
        var pieList = CreatePieList(tempList);

        isFinalRound = false;
        pinTrail.SetActive(false);
        // A single remaining bonus makes this spin the last one, so CallSendBackMethod calls
        // SendBack instead of RetryOrContinue.
        if (initedList.Count == 1)
        {
            isFinalRound = true;
        }
        if(byPassHeader == false)
        {
            SetUpHeadPanel(tempList);
        }
        SetUpWheel(pieList);

    }


    private void SetUpWheel(List<PieGroup> pieList)
    {
        int allIndex = 0;
        var newPieListWithShuffle = new List<PieGroup>(pieList);
        // Shuffling moves each bonus's run of slices to a random place on the wheel, while the
        // slices within one group stay next to each other.
        newPieListWithShuffle = new CollectionUtil<PieGroup>().Shuffle(newPieListWithShuffle);
        newPieListWithShuffle = new CollectionUtil<PieGroup>().Shuffle(newPieListWithShuffle);

        // Random.Range with ints excludes the upper bound, so the start step is 1 to 35. Each step
        // is 10 degrees, so 36 slices fill exactly one turn.
        var romduDegree = 1 * UnityEngine.Random.Range(1, 36);
        int index = 1;
        newPieListWithShuffle.ForEach(bonus =>
        {
            var pileTempt = new List<Pie>();
            for (var i = 0; i < bonus.numPie; i++)
            {
                var pile = MonoSingleton<GameObjectUtil>.Instance.AddChild(pieContainer, pieObj);
                var sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(pile, "pie").GetComponent<UI2DSprite>();
                // Angles keep growing past a full turn instead of wrapping: with a start of 30,
                // the last slice sits at step 65, which is -650 degrees and looks the same as
                // -290.
                pile.transform.rotation = Quaternion.Euler(0, 0, romduDegree * -10);
                pile.name = index.ToString();
                // The stored angle is the unwrapped value, which CalculateWherPinStop negates into
                // the third tween's target.
                var pie = new Pie(romduDegree * -10);
                sprite.color = bonus.color;
                if (bonus.bonus.isRariest == true)
                {
                    TweenPieColor(sprite.gameObject, bonus.color);
                }
                pileTempt.Add(pie);
                romduDegree += 1;
                
                index++;

            }
            allIndex += bonus.numPie;
            bonus.pies = pileTempt;
        });
        Debug.Log("ALL INDEX " + index);
        sortPieList = new List<PieGroup>(newPieListWithShuffle);
    }

    private void SetUpHeadPanel(List<Bonus> bonusList)
    {
        var headPileCount = 0;
        // Hides every thumb first so thumbs from a previous round with more bonuses don't stay
        // visible.
        headPanel.ForEach(x => x.gameObject.SetActive(false));
        foreach (var bonus in bonusList)
        {
            var head = headPanel[headPileCount];
            head.gameObject.SetActive(true);
            head.Init(bonus);

            if (bonus.isRariest == true)
            {
                TweenPieColor(head.border.gameObject, bonus.color);
            }
            headPileCount++;

            // Stops after four bonuses, so a fifth bonus or later gets no thumbnail.
            if (headPileCount >= 4)
            {return;}
        }
    }
    public void StartSpin()
    {
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_charge1);
        isStartSPin = true;
        
        gambleParticle.Reset();
        pinTrail.SetActive(true);
        CalcuclatePinTarget();
    }
    public void CalcuclatePinTarget()
    {
        firstPhase.PlayForward();
        // oneShot removes the handler after it fires, so repeated calls after resets don't stack
        // extra starts of the second phase.
        EventDelegate ev = new EventDelegate(() =>
        {
            secondPhase.enabled = true;
            secondPhase.PlayForward();
        });
        ev.oneShot = true;
        firstPhase.AddOnFinished(ev);
    }
    public void ClearSpirte()
    {
        headPanel.ForEach(x =>
        {
            x.Clear();
        });
    }
    public void FinalSpin()
    {
        float endRotation = 0;
        EventDelegate ev2 = new EventDelegate(() =>
        {
            isStartSPin = false;

            pinTrail.SetActive(false);
            // The treasure reveal starts only after the pin has come to rest.
            CallTresure();
        });
        ev2.oneShot = true;
        thirdPhase.AddOnFinished(ev2);
        if (pickedBonus.IsNotNull())
        {
            endRotation = CalculateWherPinStop(pickedBonus);
            thirdPhase.enabled = true;
            thirdPhase.to = new Vector3(0, 0, endRotation);
            // 0.008333334 is 1/120, so the stop turns at 120 degrees per second. A target of 240
            // takes 2 seconds; targets range from 10 to 700 degrees, so about 0.08 to 5.8 seconds.
            // The particles fade over the same time.
            float duration = (0.008333334f * endRotation );
            gambleParticle.ReduceEmittion(duration);
            thirdPhase.duration = duration;
            thirdPhase.PlayForward();
        }
    }
    void OnApplicationPause(bool status)
    {
        // Reacts only on resume (status false), and only while a spin is in progress.
        if (status == false)
        {

            if (isStartSPin)
            {
                StartCoroutine(OnResumeTween());
            }
        }

    }

    IEnumerator OnResumeTween()
    {
        // After 0.1 seconds, all three phases are disabled and rewound and the spin restarts from
        // the wind-up, whichever phase it was in when paused.
        yield return new WaitForSeconds(0.1f);
        firstPhase.enabled = false;
        secondPhase.enabled = false;
        thirdPhase.enabled = false;
        firstPhase.ResetToBeginning();
        secondPhase.ResetToBeginning();
        secondPhase.style = TweenRotation.Style.Loop;
        thirdPhase.ResetToBeginning();
        CalcuclatePinTarget();
    }

    /// <summary>
    /// Builds the reward label from the referenced model's name or from the bonus value; a type
    /// without a case keeps bonus.name.
    /// </summary>
    public string GetBonusName(Bonus bonus)
    {
        string reString = bonus.name;
        switch (bonus.type)
        {
            case BonusTreasureType.Equipment:
                var equip = (BonusEquipment)bonus;
                reString = Main.InventoryManager.modelContainer.GetEquipmentByRefID(equip.refID).name;
                break;
            case BonusTreasureType.Garbage:
                var garbage = (BonusGarbage)bonus;
                reString = Main.InventoryManager.modelContainer.GetGarbageByRefID(garbage.refID).name;
                break;
            case BonusTreasureType.SoulStone:
                var souls = (BonusSoulStone)bonus;
                reString = Main.GuardianManager.modelContainer.GetGuardianByRefID(souls.refID).name + " Soul Stone x" + souls.soulStone;
                break;
            case BonusTreasureType.Coin:
                var coin = (BonusCoin)bonus;
                reString = coin.value.ToCurrency() + " " + Localization.Get("system_currency_coin");
                break;
            case BonusTreasureType.Diamond:
                var diamond = (BonusDiamond)bonus;
                reString = diamond.value.ToCurrency() + " " + Localization.Get("system_currency_diamond");
                break;
            case BonusTreasureType.Buff:
                var buff = (BonusBuff)bonus;
                // Percentage buffs get a "%" suffix, OverDrive gets " Sec", and other buffs the
                // bare value; for example, MagicUp with value 20 gives "MagicUp 20%".
                if(buff.buffType == BuffType.MagicUp 
                || buff.buffType == BuffType.CriticalBuff 
                || buff.buffType == BuffType.Heal
                || buff.buffType == BuffType.ShieldOfAgis 
                || buff.buffType == BuffType.CharmGuardian
                || buff.buffType == BuffType.POWBuff ){
                    reString = buff.buffType + " " + buff.value.ToString() + "%";
                }else if(buff.buffType == BuffType.OverDrive){
                    reString = buff.buffType + " " + buff.value.ToString() + " Sec";
                }else{
                reString = buff.buffType + " " + buff.value.ToString();
                }
                break;
            case BonusTreasureType.Energy:
                var energy = (BonusEnergy)bonus;
                reString = energy.value + " Energy";
                break;
            default:
                Debug.Log("No case matched");
                break;
        }
        return reString;
    }

    /// <summary>
    /// Runs as the treasure container's OnAnimComplete handler.
    /// </summary>
    private void CallSendBackMethod()
    {
        Debug.Log("PICKED BONUS " + pickedBonus.name);
        // Crosses out the thumbnail whose bonus id matches the picked bonus.
        headPanel.Find(x =>
        {
            return x.bonus.id == pickedBonus.id;
        }).SetXMark();
        rewardBord.SetActive(false);

        // While the tutorial state is valid, the round ends here even when several bonuses are
        // left.
        if (Main.TutorialManager.IsValidTutorialState() )
        {
            isFinalRound = true;
        }

        // The handoff is a 0.5 s wait, then a 0.1 s shrink, then the destroy, then the manager
        // call.
        StartCoroutine(YieldForDestroySprite(() =>
        {
            if(isFinalRound)
            {
                SendBack();
            }
            else
            {
                manager.RetryOrContinue();
            }
        }));
    }
    
    private void SendBack()
    {
        manager.SendBack();
    }

    IEnumerator YieldForDestroySprite(Action afterTween)
    {
        yield return new WaitForSeconds(0.5f);
        DestroyMainSprite(afterTween);
    }
    private void DestroyMainSprite(Action afterTween)
    {
        // Shrinks the sprite to zero over 0.1 seconds; the one-shot handler destroys it only after
        // the tween ends, then runs the callback.
        var scale = TweenScale.Begin(lwfSprite.gameObject, 0.1f, Vector3.zero);
        EventDelegate ev = new EventDelegate(() => 
        {
            Destroy(lwfSprite.gameObject);
            afterTween();
        });
        ev.oneShot = true;
        scale.AddOnFinished(ev);
    }
    
    /// <summary>
    /// Guards the one-time Init and event subscriptions; subscribing on every call would run
    /// SetChildToLWF and CallSendBackMethod once per subscription in each animation.
    /// </summary>
    bool callFirstTime = true;
    private void CallTresure()
    {
        if (callFirstTime)
        {
            Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy4);
            tresureContainer.Init();
            tresureContainer.OnShowItem += SetChildToLWF;
            callFirstTime = false;
            tresureContainer.OnAnimComplete += CallSendBackMethod;
        }
        tresureContainer.playAnim();
    }

    /// <summary>
    /// Lowers the rolling sound's pitch from 2 by the frame time on each pass until it drops below
    /// 0.5, about 1.5 seconds of frame time in total, then stops the sound.
    /// </summary>
    IEnumerator ReducePitch()
    {
        float pitch = 2;
        bool isCondition = true;
        while (isCondition)
        {
            if(pitch >= 0.5f)
            {
                pitch -= Time.deltaTime;
                Main.SoundManager.SetEfxPitch(SoundManager.SfxName.RollingGamble, pitch);
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                isCondition = false;
            }            
        }
        Main.SoundManager.StopEfxSound(SoundManager.SfxName.RollingGamble);
    }
    private void SetChildToLWF()
    {
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.LevelupSound);
        // Spawned under the treasure container so it appears inside that animation; lwfSprite
        // keeps it for DestroyMainSprite.
        lwfSprite = MonoSingleton<GameObjectUtil>.Instance.AddChild(tresureContainer.gameObject, itemMesh).GetComponent<SpriteRenderer>();
        // Scale follows the sprite's pixel size: a 64 by 48 sprite grows to 96 by 72 over 0.4
        // seconds. Buff icons skip this and keep the prefab scale.
        var dynamicScale = new Vector3(SetSprite(pickedBonus).rect.width, SetSprite(pickedBonus).rect.height, 1);
        lwfSprite.sprite = SetSprite(pickedBonus);

        float time = 0.4f;
        rewardBord.SetActive(true);
        nameLabel.text = GetBonusName(pickedBonus);
        if (pickedBonus.type != BonusTreasureType.Buff)
        {
            TweenScale.Begin(lwfSprite.gameObject, time, dynamicScale * 1.5f);
        }
    }
    private Sprite SetSprite(Bonus item)
    {

        // Types without a case, such as Energy, return this empty sprite.
        Sprite sprite = new Sprite();
        switch (item.type)
        {
            case BonusTreasureType.Equipment:
                var equip = (BonusEquipment)item;
                var equipData = Main.InventoryManager.modelContainer.GetEquipmentByRefID(equip.refID);
                sprite = equipData.GetSprite();
                break;
            case BonusTreasureType.SoulStone:
                var soul = (BonusSoulStone)item;
                var soulData = Main.GuardianManager.modelContainer.GetGuardianByRefID(soul.refID);
                // Soul stone icons are named from the guardian's path in lower case.
                sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + soulData.path.ToLower());
                break;
            case BonusTreasureType.Garbage:
                var gar = (BonusGarbage)item;
                // The sprite is taken from a clone of the garbage model rather than from the
                // stored one.
                var garData = (GarbageInventory)Main.InventoryManager.modelContainer.GetGarbageByRefID(gar.refID).Clone();
                sprite = garData.GetSprite();
                break;
            case BonusTreasureType.Coin:
                sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("gold_reward");
                break;
            case BonusTreasureType.Buff:
                var buff = (BonusBuff)item;
                // Buff icons are named by the enum text followed by "_Gamble".
                string _buff = buff.buffType.ToString() + "_Gamble";
                sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(_buff);

                break;
            case BonusTreasureType.Diamond:
                sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("diamon_reward");
                break;
        }

        return sprite;
    }
    /// <summary>
    /// Picks the first, last or middle slice of the bonus's group with equal odds and returns its
    /// negated angle. Slice angles are stored negative, so the result is positive.
    /// </summary>
    private float CalculateWherPinStop(Bonus bonusType)
    {
        float chooseEndEuler = 0;
        var filterType = sortPieList.FindAll(pie =>
        {
            return pie.bonus.id == bonusType.id;
        });
        // The int overload excludes 3, so this gives 0, 1 or 2.
        int whichPie = UnityEngine.Random.Range(0, 3);
        // Only the first group with a matching id is used.
        var pieList = filterType[0].pies;
        switch(whichPie)
        {
            case 0:
                chooseEndEuler = pieList[0].angle;
                break;
            case 1:
                chooseEndEuler = pieList[pieList.Count - 1].angle;
                break;
            default:
                // The middle index rounds count/2 with Unity's round-half-to-even: 4 slices give
                // 2, 5 give 2 (2.5 rounds to 2), 3 give 2 and 1 gives 0.
                chooseEndEuler = pieList[Mathf.RoundToInt(pieList.Count / 2.0f)].angle;
                break;
        }

        return -chooseEndEuler;
    }
    
    /// <summary>
    /// Splits 36 slices among the bonuses in proportion to each one's chance out of 100, giving
    /// every bonus at least one slice.
    /// </summary>
    private List<PieGroup> CreatePieList(List<Bonus> bonusList)
    {
        var pieList = new List<PieGroup>();

        var totalPie = 36;
        var totalRequestPie = 0;
        var limitAmount = 0;
        bonusList.ForEach(bonus =>
        {
            // A chance of 30 gives floor(10.8) = 10 slices; the rounding and Min that follow leave
            // an integer unchanged.
            var defaultPie = Mathf.Max(1, Mathf.FloorToInt(bonus.chance * 0.36f));
            var roundPie = Mathf.RoundToInt(defaultPie);
            var lastPie = Mathf.Min(defaultPie, roundPie);
            pieList.Add(new PieGroup(bonus, lastPie, bonus.color));
            totalRequestPie += lastPie;
            limitAmount++;
        });
        // Any shortfall or excess from flooring goes to the bonus with the highest chance, and
        // ties go to the earlier one. For example, chances 50, 30 and 20 give 18, 10 and 7, which
        // is 35, so the 50 group gets 19.
        if (totalRequestPie != totalPie)
        {
            PieGroup biggestPieGroup = null;
            var biggestPie = 0;
            pieList.ForEach(pie =>
            {
                if(pie.bonus.chance > biggestPie)
                {
                    biggestPie = pie.bonus.chance;
                    biggestPieGroup = pie;
                }
            });
            // The adjustment is negative when the one-slice minimums push the total past 36.
            biggestPieGroup.numPie += totalPie - totalRequestPie;
            
        }
        return pieList;
    }
    /// <summary>
    /// Any index outside 0 to 3 returns gray.
    /// </summary>
    public Color32 GetPieColor(int index)
    {
        switch (index)
        {
            case 0:
                return color_common;
            case 1:
                return color_rare;
            case 2:
                return color_very_rare;
            case 3:
                return color_ultra_rare;
            default:
                return Color.gray;
        }
    }
    public void TweenPieColor(GameObject obj, Color color)
    {
        // Begin starts the tween, and the fields set below replace its target and duration. The
        // result is a looping 1.5 s fade from the rarity color to white, shaped by animationcurve.
        TweenColor c = TweenColor.Begin(obj, 2.5f, Color.white);
        c.from = color;
        c.to = Color.white;
        c.duration = 1.5f;
        c.animationCurve = animationcurve;
        c.style = TweenColor.Style.Loop;
    }


}
