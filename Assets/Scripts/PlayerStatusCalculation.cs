/// <summary>
/// Sums the player's stats from the base level, four equipment slots, training and the selected
/// guardian deck. Each public Get stores the given player, or the GameManager player when none is
/// given, in the shared field and then reads the matching private property. That field keeps the
/// last player asked about, and the properties depend on a Get having set it. Every property adds
/// the same seven kinds of source for its stat. GetAttackParallaxPercent stands apart and returns a
/// damage-spread fraction by attack size.
/// </summary>
public class PlayerStatusCalculation
{

    #region setter/getter
    /// <summary>
    /// The properties read this shared target. Each Get call overwrites it, and it is not reset
    /// afterwards.
    /// </summary>
    private Player player;
    #endregion

    #region calculation's player.
    /// <summary>
    /// Passing null and passing nothing both select Main.GameManager.player; the other Get methods
    /// follow the same rule for their stats.
    /// </summary>
    public int GetAttack(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }
         
        return Attack;
    }

    public int GetCritical(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }

        return Critical;
    }

    public int GetCoinRate(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }

        return CoinRate;
    }

    public int GetMgRate(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }


        return MgRate;
    }

    public int GetMaxHP(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }


        return MaxHP;
    }

    public int GetHpRate(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }


        return HpRate;
    }

    public int GetGuardianRate(Player player = null)
    {
        this.player = player;

        if (player == null)
        {
            this.player = Main.GameManager.player;
        }

        return GuardianRate;
    }

    #endregion

    /// <summary>
    /// Bands: 1 to 26 gives 0.172, 27 to 51 gives 0.097, 52 to 1001 gives 0.072, 1002 to 10001
    /// gives 0.029, and above 10001 gives 0.018. PlayerSkill.Attack uses it as the fraction below
    /// the rolled damage, e.g. 1000 gives a spread of 72.
    /// </summary>
    public float GetAttackParallaxPercent(int attack)
    {
        if (attack > 0 && attack <= 26) return 0.172f;
        else if (attack > 26 && attack <= 51) return 0.097f;
        else if (attack > 51 && attack <= 1001) return 0.072f;
        else if (attack > 1001 && attack <= 10001) return 0.029f;
        else if (attack > 10001) return 0.018f;

        // Reached only when attack is zero or negative.
        return 0;
    }

    #region  calculation string.

    #region Attack
    int Attack
    {
        get { 
            
            int attack = 0;
             
            // Attack adds the base atk for the player's level, the equipped-level atk of weapon,
            // suite, shield and helm, and the Attack training value truncated to int. E.g. 50 + 20
            // + 0 + 0 + 0 + 10, plus guardians worth 30 and 15, gives 125.
            attack += player.baseLevelStatus.atk;

            attack += player.weapon.equipedLevel.atk;
            attack += player.suite.equipedLevel.atk;
            attack += player.shield.equipedLevel.atk;
            attack += player.helm.equipedLevel.atk; 
            attack += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.Attack).value);

            int guardianAttack = 0;
            // The guardian loop is skipped when the deck list is null or empty. Inside it, the
            // first null slot ends the loop, so guardians after a gap are not counted.
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        // A guardian at level 0 adds its next level's atk, from
                        // GetNextGuardianLevel, instead of its current level's.
                        if (deck.level > 0)
                        {
                            guardianAttack += (int)deck.guardianLevel.atk;
                        }
                        else
                        {
                            guardianAttack += (int)deck.GetNextGuardianLevel().atk;
                        }

                    }
                    else
                    {
                        break;
                    }
                }
            }

            attack += guardianAttack;

            return attack;
        }
    }
    #endregion

    #region Critical
    int Critical
    {
        get {

            int critical = 0;
             
            // Critical follows the same pattern with criRate, each slot's cri, the CriticalRate
            // training value and each guardian's cri.
            critical += player.baseLevelStatus.criRate;

            critical += player.weapon.equipedLevel.cri;
            critical += player.suite.equipedLevel.cri;
            critical += player.shield.equipedLevel.cri;
            critical += player.helm.equipedLevel.cri; 
            critical += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.CriticalRate).value);

            int guardianCritical = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianCritical += deck.guardianLevel.cri;
                        }
                        else
                        {
                            guardianCritical += deck.GetNextGuardianLevel().cri;
                        }

                    }
                    else
                    {
                        // A null deck slot stops the loop here as well, keeping critical
                        // consistent with the other stats.
                        break;
                    }
                }
            }
            critical += guardianCritical;
            return critical;
        }
    }
    #endregion

    #region CoinRate
    int CoinRate
    {
        get {

            int coinRate = 0;
             
            // CoinRate sums the base coinRate, each slot's coinRate, the CoinRate training value
            // and each guardian's coin value.
            coinRate += player.baseLevelStatus.coinRate;

            coinRate += player.weapon.equipedLevel.coinRate;
            coinRate += player.suite.equipedLevel.coinRate;
            coinRate += player.shield.equipedLevel.coinRate;
            coinRate += player.helm.equipedLevel.coinRate; 
            coinRate += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.CoinRate).value);

            int guardianCoinRate = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianCoinRate += deck.guardianLevel.coin;
                        }
                        else
                        {
                            guardianCoinRate += deck.GetNextGuardianLevel().coin;
                        }

                    }
                    else
                    {
                        break;
                    }
                }
            }

            coinRate += guardianCoinRate;
            return coinRate;
        }
    }
    #endregion

    #region MgRate
    int MgRate
    {
        get {

            int mgRate = 0;
             
            // MgRate sums the base mgRate, each slot's mg, the MgRate training value and each
            // guardian's mg value.
            mgRate += player.baseLevelStatus.mgRate;

            mgRate += player.weapon.equipedLevel.mg;
            mgRate += player.suite.equipedLevel.mg;
            mgRate += player.shield.equipedLevel.mg;
            mgRate += player.helm.equipedLevel.mg; 
            mgRate += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.MgRate).value);

            int guardianMgRate = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianMgRate += deck.guardianLevel.mg;
                        }
                        else
                        {
                            guardianMgRate += deck.GetNextGuardianLevel().mg;
                        }

                    }
                    else
                    {
                        break;
                    }
                }
            }

            mgRate += guardianMgRate;

            return mgRate;
        }
    }
    #endregion

    #region MaxHP
    int MaxHP
    {
        get {

            int hitPoint = 0;
             
            // MaxHP sums the base hp, each slot's hp, the LifeUp training value and each
            // guardian's hp, counting a level-0 guardian at its next level.
            hitPoint += player.baseLevelStatus.hp;

            hitPoint += player.weapon.equipedLevel.hp;
            hitPoint += player.suite.equipedLevel.hp;
            hitPoint += player.shield.equipedLevel.hp;
            hitPoint += player.helm.equipedLevel.hp;
             

            hitPoint += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.LifeUp).value);
            int guardianHp = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianHp += deck.guardianLevel.hp;
                        }
                        else
                        {
                            guardianHp += deck.GetNextGuardianLevel().hp;
                        }

                    }
                    else
                    {
                        break;
                    }
                }
            }
            hitPoint += guardianHp;

            return hitPoint;
        }
    }
    #endregion

    #region HpRate
    int HpRate
    {
        get {

            int hitPointRate = 0;
             
            // HpRate sums the base hpRate, each slot's hpRate, the HealRate training value and
            // each guardian's healRate.
            hitPointRate += player.baseLevelStatus.hpRate;

            hitPointRate += player.weapon.equipedLevel.hpRate;
            hitPointRate += player.suite.equipedLevel.hpRate;
            hitPointRate += player.shield.equipedLevel.hpRate;
            hitPointRate += player.helm.equipedLevel.hpRate;
             

            hitPointRate += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.HealRate).value);
            int guardianHpRate = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianHpRate += deck.guardianLevel.healRate;
                        }
                        else
                        {
                            guardianHpRate += deck.GetNextGuardianLevel().healRate;
                        }

                    }
                    else
                    {
                        break;
                    }
                }
            }

            hitPointRate += guardianHpRate;

            return hitPointRate;
        }
    }
    #endregion

    #region GuardianRate
    int GuardianRate
    {
        get {

            int cuarRate = 0;
             
            // GuardianRate sums the base guardianRate, each slot's guardianRate, the GuardianRate
            // training value and each guardian's guardianRate.
            cuarRate += player.baseLevelStatus.guardianRate;

            cuarRate += player.weapon.equipedLevel.guardianRate;
            cuarRate += player.suite.equipedLevel.guardianRate;
            cuarRate += player.shield.equipedLevel.guardianRate;
            cuarRate += player.helm.equipedLevel.guardianRate;
             

            cuarRate += (int)(player.trainings.GetPlayerTrainingLevelByType(TrainingType.GuardianRate).value);
            int guardianbonus = 0;
            if (player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && player.guardians.selectedGuardianDeck.guardiansList.Count > 0)
            {
                foreach (Guardians deck in player.guardians.selectedGuardianDeck.guardiansList)
                {
                    if (deck.IsNotNull())
                    {
                        if (deck.level > 0)
                        {
                            guardianbonus += deck.guardianLevel.guardianRate;
                        }
                        else
                        {
                            guardianbonus += deck.GetNextGuardianLevel().guardianRate;
                        }

                    }
                    else
                    {
                        // As in every property here, the first null guardian slot ends the sum.
                        break;
                    }
                }
            }
            cuarRate += guardianbonus;

            return cuarRate;
        }
    }
    #endregion

    #endregion



}
