/*
 * Drives one enemy in battle. Init stores the Enemy data and starts loading its LWF animation from
 * an asset bundle; load_callback attaches the movie, maps its named animation events to handlers
 * here and registers the monster with GamePlayController. Each action jumps the movie to a label,
 * and its events call back: hit_monster computes damage for the player, on_hurt applies pending
 * damage, and end_* events restore idle state and advance GamePlayController's sequence queue.
 * Debuffs run one per hurt animation, chained through DebuffPushPop and EndHurtCallBack, and
 * playerAtk carries damage from SetHurtDamage to Hurt.
 */
using LWF;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MonsterCharacter : Character {
    /// <summary>
    /// Order the monster returns to after attacking, and the player's order while the monster
    /// charges; 100 puts the acting monster in front.
    /// </summary>
    public const int IDLE_SORT_LAYER = 12;
    /// <summary>
    /// parent is the transform parent taken in LoadResource; Death destroys it, removing the
    /// monster together with its container.
    /// </summary>
    public GameObject damageNode, effectNode, parent;    
    [HideInInspector] public GameObject damagePrefab;
    [HideInInspector] public MonsterEffect effect;
    public MonsterSkill mosterSkill;
    public Enemy enemyObj;
    /// <summary>
    /// Set by CheckDeath; once true, turn attacks, turn countdowns and the end-of-hurt step are
    /// skipped.
    /// </summary>
    public bool isDeath = false;
    /// <summary>
    /// Set by MonsterSkill.Poison so that EndHurtCallBack continues the debuff chain after the
    /// damage animation.
    /// </summary>
    public bool isDebuffHurt = false;
    /// <summary>
    /// deBuffList holds active debuffs; tmpDeBuffList is a per-phase copy consumed from the front,
    /// so removing finished skills from deBuffList does not disturb the pass.
    /// </summary>
    public List<Skill> deBuffList = new List<Skill>();
    public List<Skill> tmpDeBuffList = new List<Skill>();
    /// <summary>
    /// Damage waiting to be applied: stored by SetHurtDamage, then used and reset by Hurt.
    /// </summary>
    public int playerAtk = 0;
    private bool playerAtkCritical;

    public void Init(Enemy enemy)
    {
        enemyObj = enemy;
        linkage_name = enemyObj.linkageName;
        monster_name = enemyObj.name;
        // Resets the flag that CheckDeathWithOutFlow sets when a monster dies.
        GamePlayController.Instance.isMonsterDeath = false;

        StartCoroutine (LoadResource());
    }
    private System.Collections.IEnumerator LoadResource()
    {
        yield return null;

        Debug.Log("enemyObj.assetBundlePathID :: " + enemyObj.assetBundlePathID);

        AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(enemyObj.assetBundlePathID).www.assetBundle;
        damagePrefab = Resources.Load("Prefabs/Damage") as GameObject;
        effect = effectNode.GetComponent<MonsterEffect>();

        // Both loaders must point at this bundle before Load runs; a name resolves to an asset
        // under the bundle's assetdata folder with a .bytes or .png suffix.
        LWFObject.SetLoader((name) => {
            Debug.Log("LoadResource :: " + "assets/assetbundles/assetdata/" + name + ".bytes");
            return bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
        }, (name) => {
            Debug.Log("LoadResource :: " + "assets/assetbundles/assetdata/" + name + ".png");
            return bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
        }, null);

        parent = base.gameObject.transform.parent.gameObject;
        Load(enemyObj.PATH_BYTE, enemyObj.PATH_TEXTURE, string.Empty, 0, 1, 0, null, null, true, false, null, load_callback);
    }
    public void BuffOnBiginPhase()
    {
    }
    public void DeBuffOnBiginPhase()
    {
        // ToList makes a separate list, so DebuffPushPop can remove from it without changing
        // deBuffList.
        tmpDeBuffList = deBuffList.ToList();
        DebuffPushPop();
    }
    /// <summary>
    /// Takes the first pending debuff and hands a Debuff-type skill to MonsterSkill, whose effect
    /// can start a hurt that returns here through EndHurtCallBack. With nothing left, the turn
    /// sequence advances.
    /// </summary>
    public void DebuffPushPop()
    {
        Debug.Log("Enemy DebuffPushPop tmpDeBuffList.Count :: " + tmpDeBuffList.Count);  
        if(tmpDeBuffList.Count > 0)
        {                                 
            Skill i = tmpDeBuffList[0];
            tmpDeBuffList.RemoveAt(0);
            if(i.type == SkillType.Debuff)
            {
                mosterSkill.EnemyGenerateSkill(i);
            }
        }else {
            GamePlayController.Instance.GamePlayGenerateSequenceQueue();
        }
    }
    /// <summary>
    /// CheckTurn's result decides in DoAttackPlayer whether the monster attacks now or the sequence
    /// just moves on.
    /// </summary>
    public void CheckTurnAttack()
    {
        if(!isDeath)
        {
            StartCoroutine (DoAttackPlayer(enemyObj.CheckTurn()));
        }
    }
    /// <summary>
    /// Counts the turn timer down, refreshes the turn display, advances the sequence and applies
    /// the enemy's end-of-turn buffs; a dead monster skips all of it.
    /// </summary>
    public void DecressTurn()
    {
        if(!isDeath)
        {
            enemyObj.DecreaseTurn();
            GamePlayController.Instance.manageUI.SetEnemyTurn (enemyObj.GetTurn (), enemyObj.beforeSkillTurn);           
            GamePlayController.Instance.GamePlayGenerateSequenceQueue();
            GamePlayController.Instance.manageEnemy.BuffEnemyAtEndTurn();
        }       
    }
    private System.Collections.IEnumerator DoAttackPlayer (bool isAtk) {
        yield return null;
        if (isAtk) {
            yield return new WaitForSeconds (0.5f);
            GamePlayController.Instance.manageEnemy.isFirstAttacked = true;
            // On the beforeSkillTurn turn, bosses, mini bosses and NormalWithSkill enemies play
            // the charge animation leading into their skill; other types make a normal attack.
            if (enemyObj.beforeSkillTurn) {
                if(enemyObj.type == EnemyType.Boss || enemyObj.type == EnemyType.MiniBoss || enemyObj.type == EnemyType.NormalWithSkill)
                {
                    MonsterChargeAnimation();
                }else{
                    AttackAnimation();
                }
            } else {
                AttackAnimation();
            }
        } else {
            GamePlayController.Instance.GamePlayGenerateSequenceQueue ();
        }
    }
    public void IncressTurn(int turn)
    {
        enemyObj.IncressTurn(turn);            
        GamePlayController.Instance.manageUI.SetEnemyTurn (enemyObj.GetTurn (), enemyObj.beforeSkillTurn);
    }   
    /// <summary>
    /// Only stores the damage and starts the hurt animation; HP changes later in Hurt.
    /// </summary>
    public void SetHurtDamage(int atkPoint, bool critical)
    {
        playerAtk = atkPoint;
        playerAtkCritical = critical;
        HurtAnimation ();
    }
    /// <summary>
    /// A dead monster does not advance the sequence here; the flow is left to EndDeathCallBack,
    /// which calls Death.
    /// </summary>
    public void CheckDeath()
    {
        isDeath = CheckDeathWithOutFlow();
        if (!isDeath)
        {
            GamePlayController.Instance.GamePlayGenerateSequenceQueue();
        }
    }
    /// <summary>
    /// Plays the death animation and flags the controller when HP is zero or below, and never
    /// advances the sequence itself.
    /// </summary>
    public bool CheckDeathWithOutFlow()
    {
        if (enemyObj.GetHp () <= 0)
        {
            GamePlayController.Instance.isMonsterDeath = true;
            DeathAnimation ();
            return true;
        }
        return false;
    }

    public void SetMoveIn()
    {
        foreach (Movie movie in attached_movies) {
            movie.GotoLabel ("Move_dash");
            movie.Play ();
        }
    }

    /// <summary>
    /// The player goes to IDLE_SORT_LAYER and the monster to 100 so the monster draws in front;
    /// end_of_first_skill then starts Skill1, and EndAttackCallback or RunAway restore the orders.
    /// </summary>
    public void MonsterChargeAnimation()
    {
        GamePlayController.Instance.manageUI.SetSkillPanel(true); 
        GamePlayController.Instance.playerCharacterObj.sortingOrder = IDLE_SORT_LAYER;
        sortingOrder = 100;       
        foreach (Movie movie in attached_movies) {
            movie.GotoLabel ("First_skill");
            movie.Play ();
        }
    }
    public void MonsterSkillAnimation()
    {      
        foreach (Movie movie in attached_movies) {
            movie.GotoLabel ("Skill1");
            movie.Play ();
        }
    }
    /// <summary>
    /// The number argument is not used; each attached movie plays Attack1, whose hit_monster event
    /// calls Attack.
    /// </summary>
    public override void AttackAnimation(int number = 0)
    {        
        sortingOrder = 100;
        foreach (Movie movie in attached_movies) {
            movie.GotoLabel ("Attack1");
            movie.Play ();
        }
    }
    /// <summary>
    /// Damage is scaled step by step, and each int cast truncates. Example: GetAtkPoint 200 and
    /// element percent 150 give 300; an AttackByPercent skill of 120 on the skill turn gives 360; a
    /// critical with criticalAtk 150 gives 540; a ShieldOfAgis value of 50 gives 270.
    /// </summary>
    public override void Attack ()
    {
        // The roll is 0 to 99, so criticalRate acts as a percentage: a rate of 10 makes rolls 0 to
        // 9 critical.
        int chanceCritical = UnityEngine.Random.Range(0, 100);
        bool critical = false;

         int power = GamePlayController.Instance.enemyCharacterObj.enemyObj.GetAtkPoint();
        float damagePercent = Main.ElementManager.modelContainer.GetEnemyAttackDamagePercent(GamePlayController.Instance.playerAttribute.player,enemyObj);
        power = (int)(power * (damagePercent / 100));
        Debug.Log("Monster Attack :: " + power);

        if(enemyObj.beforeSkillTurn && GamePlayController.Instance.enemyCharacterObj.enemyObj.enemyLevel.enemySkill.type == EnemySkillType.AttackByPercent)
        {
            float tmpPower = power;
            tmpPower = tmpPower * (GamePlayController.Instance.enemyCharacterObj.enemyObj.enemyLevel.enemySkill.value / 100.0f);
            power = Mathf.RoundToInt(tmpPower);
        }

        if (chanceCritical < GamePlayController.Instance.enemyCharacterObj.enemyObj.enemyLevel.criticalRate)
        {
            Debug.Log("Monster Attack Critical");
            power = (int)(power * ((int)GamePlayController.Instance.enemyCharacterObj.enemyObj.enemyLevel.criticalAtk / 100.0f));
            critical = true;
        }
        if(GamePlayController.Instance.playerCharacterObj.onShield)
        {
            Skill skill = GamePlayController.Instance.playerAttribute.GetSpacialBuff("ShieldOfAgis");
            power = (int)(power * (skill.sl.value / 100.0f));
        }

        Debug.Log("Monster Attack Before Parallax :: " + power);

        // The integer Random.Range excludes its upper bound, so the result runs from power minus
        // parallaxAmount to power minus one; an amount of 0 keeps power. Example: power 300 and a
        // percent of 0.1 give 30, and a value from 270 to 299.
        int parallaxAmount = Mathf.RoundToInt(power * Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent(power));
        power = UnityEngine.Random.Range(power - parallaxAmount, power);

        Debug.Log("Monster Attack After Parallax :: " + power);

        // enemyTurnBuff is a percentage: 100 leaves the damage as it is, and 150 turns 280 into
        // 420.
        power = (int)(power * (GamePlayController.Instance.manageEnemy.enemyTurnBuff / 100.0f));

        GamePlayController.Instance.playerCharacterObj.SetHurtDamage(power, critical);
    }
    /// <summary>
    /// Runs on the on_hurt event. It takes the stored damage off HP, spawns a damage number under
    /// damageNode, passes the critical flag to the camera wiggle and refreshes the enemy HP bar.
    /// </summary>
    public override void Hurt()
    {
        enemyObj.DecreaseHp (playerAtk);        
        GameObject obj = MonoSingleton<GameObjectUtil>.Instance.AddChild (damageNode, damagePrefab);
        DamageActionScript damageActionScript = obj.GetComponent<DamageActionScript>();
        damageActionScript.SetDamageNumeric (playerAtk, GemType.None);
        if (playerAtkCritical) {
            damageActionScript.SetCritical();
        }
        CameraUtil.Instance.WiggleCamera(playerAtkCritical);          
        GamePlayController.Instance.manageUI.SetEnemyBar (enemyObj.GetHp (), enemyObj.GetMaxHp ());
        // Clearing these keeps a later hurt event from applying the same damage again.
        playerAtk = 0;
        playerAtkCritical = false;
    }
    public override void Death()
    {
        Destroy(parent);
        GamePlayController.Instance.MonsterDeath();
    }
    /// <summary>
    /// Attaches a movie for linkage_name, named with the current count (linkage_name plus 0 for the
    /// first), and maps each animation event to a handler. The entrance dash and the delayed
    /// registration start even if lwf is null.
    /// </summary>
    public override void load_callback(LWFObject lwfobject)
    {
        if(lwf.IsNotNull()){
            var movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
            
            if(movie.IsNotNull())
            {
                attached_movies.Add(movie);               

                lwf.AddEventHandler("hit_monster", HitMonsterCallBack);

                lwf.AddEventHandler("steal_pattern", StealPlayerPattern);
                lwf.AddEventHandler("buff_character_heal", BuffPlayerHeal);
                lwf.AddEventHandler("buff_character_recoverGem", BuffPlayerRecoverGem);
                lwf.AddEventHandler("buff_character_recoverPlayer", BuffPlayerRecoverPlayer);
                lwf.AddEventHandler("buff_character_atkUp", BuffPlayerAtkUp);
                lwf.AddEventHandler("buff_character_shield", BuffPlayerShield);
                lwf.AddEventHandler("buff_character_overdrive", BuffPlayerOverDrive);

                // These skill events build a Skill from the enemy level's skill settings and pass
                // it to MonsterSkill to run.
                lwf.AddEventHandler("debuff_enemy_slow", DeBuffEnemySlow);
                lwf.AddEventHandler("debuff_enemy_poison", DeBuffEnemyPoison);
                lwf.AddEventHandler("debuff_enemy_decrease_mg_guardian", DeBuffEnemyDecreaseMgGuardian);
                lwf.AddEventHandler("debuff_enemy_decrease_mg_hero", DeBuffEnemyDecreaseMgHero);
                lwf.AddEventHandler("debuff_enemy_decrease_atk_hero", DeBuffEnemyDecreaseAtkHero);
                lwf.AddEventHandler("steal_coin", StealCoinPlayer);
                lwf.AddEventHandler("runaway", RunAway);

                lwf.AddEventHandler("stone_gem_type", StoneGemByType);
                lwf.AddEventHandler("stone_gem_random", StoneGemRandom);

                // The end_* events close each animation and hand control back to the sequence
                // flow.
                lwf.AddEventHandler("end_of_atk", EndAttackCallback);   
                lwf.AddEventHandler("on_hurt", OnHurtCallBack);            
                lwf.AddEventHandler("end_of_hurt", EndHurtCallBack);                         
                lwf.AddEventHandler("end_of_death", EndDeathCallBack);
                lwf.AddEventHandler("end_of_dash", EndDashCallBack);
                lwf.AddEventHandler("end_of_first_skill", EndChageSkillCallBack);

                lwf.AddEventHandler("sound_Btn1", SoundBtn1CallBack);
                lwf.AddEventHandler("sound_EFS_slash3", SoundEfsSlash3CallBack);
                lwf.AddEventHandler("sound_EFS_explosion1", SoundEfsExplosion1CallBack);
                lwf.AddEventHandler("sound_EFS_explosion2", SoundEfsExplosion2CallBack);
                lwf.AddEventHandler("sound_EFS_explosion3", SoundEfsExplosion3CallBack);
                lwf.AddEventHandler("sound_EFS_charge1", SoundEfsCharge1CallBack);
                lwf.AddEventHandler("sound_EFS_charge3", SoundEfsCharge1CallBack);
                lwf.AddEventHandler("sound_EFS_speed", SoundEfsSpeedCallBack);
                lwf.AddEventHandler("sound_EFS_boom1", SoundEfsBoom1CallBack);
                lwf.AddEventHandler("sound_EFS_boom2", SoundEfsBoom2CallBack);
                lwf.AddEventHandler("sound_EFS_light_shot", SoundEfsLightShotCallBack);
                lwf.AddEventHandler("sound_EFS8x3", SoundEfs8x3CallBack);
                lwf.AddEventHandler("sound_EFS5x4", SoundEfs5x4CallBack);
                lwf.AddEventHandler("sound_EFS_spark1", SoundEfsSpark1CallBack);
                lwf.AddEventHandler("sound_EFS_dash1", SoundEfsDash1CallBack);
                lwf.AddEventHandler("sound_EFS_fire1", SoundEfsFire1CallBack);
                lwf.AddEventHandler("sound_EFS_fire2", SoundEfsFire2CallBack);
                lwf.AddEventHandler("sound_EFS_impact2", SoundEfsImpact2CallBack);
                lwf.AddEventHandler("sound_EFS_thunder2", SoundEfsThunder2CallBack);

            }
        }
        SetMoveIn ();
        StartCoroutine (DosetMonster ());
    }
    /// <summary>
    /// The steal_pattern event removes the player's pattern only during bonus play.
    /// </summary>
    public void StealPlayerPattern(Movie movie, Button button)
    {
        if(GamePlayController.Instance.isBonus)
        {
            GamePlayController.Instance.DestroyPattern();
        }
    }
    public void BuffPlayerHeal(Movie movie, Button button){}
    public void BuffPlayerRecoverGem(Movie movie, Button button){}
    public void BuffPlayerRecoverPlayer(Movie movie, Button button){}    
    public void BuffPlayerAtkUp(Movie movie, Button button){}
    public void BuffPlayerShield(Movie movie, Button button){}
    public void BuffPlayerOverDrive(Movie movie, Button button){}
    public void DeBuffEnemySlow(Movie movie, Button button)
    {           
        
    }
    public void DeBuffEnemyDecreaseMgGuardian(Movie movie, Button button)
    {        
        
    }
    public void DeBuffEnemyDecreaseMgHero(Movie movie, Button button)
    {
        
    }
    public void DeBuffEnemyDecreaseAtkHero(Movie movie, Button button){}
    public void DeBuffEnemyPoison(Movie movie, Button button){            
        // A new Skill is built on each event, so each activation has its own object and turn
        // count.
        Skill debuffSkill = new Skill("PoisonAttack", "PoisonAttack", (int)enemyObj.enemyLevel.enemySkill.type, 0, enemyObj.enemyLevel.enemySkill.value, enemyObj.enemyLevel.enemySkill.turn, enemyObj.enemyLevel.enemySkill.frequency);
        mosterSkill.EnemyGenerateSkill(debuffSkill);
    }
    public void StealCoinPlayer(Movie movie, Button button)
    {
        Skill debuffSkill = new Skill("StealCoin", "StealCoin", (int)enemyObj.enemyLevel.enemySkill.type, 0, enemyObj.enemyLevel.enemySkill.value, enemyObj.enemyLevel.enemySkill.turn, enemyObj.enemyLevel.enemySkill.frequency);
        Debug.Log("StealCoinPlayer :: " + debuffSkill.name);        
        mosterSkill.EnemyGenerateSkill(debuffSkill);
    }
    public void StoneGemByType(Movie movie, Button button)
    {
        Skill debuffSkill = new Skill("StoneGemByType", "StoneGemByType", (int)enemyObj.enemyLevel.enemySkill.type, 0, enemyObj.enemyLevel.enemySkill.value, enemyObj.enemyLevel.enemySkill.turn, enemyObj.enemyLevel.enemySkill.frequency);
        mosterSkill.EnemyGenerateSkill(debuffSkill);
    }
    public void StoneGemRandom(Movie movie, Button button)
    {
        Skill debuffSkill = new Skill("StoneGemRandom", "StoneGemRandom", (int)enemyObj.enemyLevel.enemySkill.type, 0, enemyObj.enemyLevel.enemySkill.value, enemyObj.enemyLevel.enemySkill.turn, enemyObj.enemyLevel.enemySkill.frequency);
        mosterSkill.EnemyGenerateSkill(debuffSkill);
    }
    /// <summary>
    /// Undoes the panel and player order set by the charge animation, then removes the monster
    /// through Death with no death animation or HP check.
    /// </summary>
    public void RunAway(Movie movie, Button button)
    {
        GamePlayController.Instance.manageUI.SetSkillPanel(false);
        GamePlayController.Instance.playerCharacterObj.sortingOrder = 3;
        Death ();    
    }
    public void EndChageSkillCallBack(Movie movie, Button button)
    {
        MonsterSkillAnimation();
    }
    public void EndDashCallBack(Movie movie, Button button)
    {
        SetIdle();
    }
    /// <summary>
    /// Fired by the attack animation at impact: computes and sends damage, then plays the attack
    /// sound.
    /// </summary>
    public override void HitMonsterCallBack(Movie movie, Button button)
    {
        Attack ();
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1, false);
    }        
    public override void OnHurtCallBack(Movie movie, Button button)
    {
        Hurt ();
    }
    /// <summary>
    /// After a debuff hurt, clears the flag and moves on to the next queued debuff; a dead monster
    /// skips this and leaves the flow to the death animation.
    /// </summary>
    public override void EndHurtCallBack(Movie movie, Button button)
    {
        if(!isDeath)
        {
            SetIdle ();
            if(isDebuffHurt)
            {
                isDebuffHurt = false;
                DebuffPushPop();
            }
        }
    }
    public override void EndDeathCallBack(Movie movie, Button button)
    {
        Death();
    }    
    /// <summary>
    /// Ends a monster attack or skill. It hides the skill panel, restores the player's order, uses
    /// up a ShieldOfAgis that Attack applied to this hit, and advances the sequence only if the
    /// player survived.
    /// </summary>
    public override void EndAttackCallback(Movie movie, Button button){
        GamePlayController.Instance.manageUI.SetSkillPanel(false);
        GamePlayController.Instance.playerCharacterObj.sortingOrder = 3;
        if (GamePlayController.Instance.playerCharacterObj.onShield)
        {
            GamePlayController.Instance.playerCharacterObj.onShield = false;
            Skill skill = GamePlayController.Instance.playerAttribute.GetSpacialBuff("ShieldOfAgis");
            GamePlayController.Instance.playerAttribute.RemoveBuffList(skill);
        }
        if(!GamePlayController.Instance.isPlayerDeath)
        {
            GamePlayController.Instance.GamePlayGenerateSequenceQueue();
        }                 
        sortingOrder = IDLE_SORT_LAYER;        
		SetIdle ();
	}
    public System.Collections.IEnumerator DosetMonster()
    {
        yield return new WaitForSeconds(0.2f);

        MonsterCharacter monster = base.gameObject.GetComponent<MonsterCharacter>();
        GamePlayController.Instance.RegisterEnemie(monster);    
    }
}
