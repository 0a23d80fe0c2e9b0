/*
 * Computes element values and element damage modifiers for the player's four equipment slots,
 * guardians and enemies. The value methods just add levels: an equipment piece counts its level
 * when its element matches the target, and a guardian counts its level. The damage methods build a
 * key from source and target element and level, look up an ElementProperty in elementsData and use
 * its damagePercent. elementsData is null until SetElementData or Clear runs, and a key absent
 * from it throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementModelContainer : Singleton<ElementModelContainer> {

    /// <summary>
    /// Keyed by the string that ElementProperty.GetKey builds from source element, target element
    /// and both levels.
    /// </summary>
    public Dictionary<string, ElementProperty> elementsData { get; private set; }

    /////////////////////////////////////define////////////////////////////////////////////

    public ElementModelContainer() { }

    /////////////////////////////////////methods///////////////////////////////////////////

    /// <summary>玩家+裝備的屬性值</summary>
    public int GetPlayerWithPetElementValue(Player player, Guardians pet) {
        // Only equipment matching the pet's element counts. For example, a level 3 weapon and a
        // level 2 helm of that element plus a level 4 pet give 3 + 2 + 4 = 9.
        if (player.IsNull() || pet.IsNull()) { return 0; }
        int playerElementValue = GetPlayerElementValue(player, pet.element);
        int petElementValue = GetPetElementValue(pet);
        int result = playerElementValue + petElementValue;

        return result;
    }

    /// <summary>
    /// Sums the levels of the matching weapon, helm, shield and suite. Unlike
    /// GetPlayerElementValue, this does not skip ElementType.None, so asking for None counts the
    /// pieces that have no element.
    /// </summary>
    public int GetPlayerElementLevel(Player player, ElementType targetElement) {
        if (player.IsNull()) { return 0; }

        int result = 0;
        if (player.weapon.IsNotNull() && player.weapon.elementType == targetElement) {
            result += player.weapon.level;
        }
        if (player.helm.IsNotNull() && player.helm.elementType == targetElement) {
            result += player.helm.level;
        }
        if (player.shield.IsNotNull() && player.shield.elementType == targetElement) {
            result += player.shield.level;
        }
        if (player.suite.IsNotNull() && player.suite.elementType == targetElement) {
            result += player.suite.level;
        }

        return result;
    }

    /// <summary>玩家 + 裝備 + 出戰神獸 目標屬性加總</summary>
    public int GetPlayerWithPetDeckElementValue(Player player, List<Guardians> guardianList, ElementType element) {
        if (player.IsNull() || guardianList.IsNull()) { return 0; }

        int playerElementValue = GetPlayerElementValue(player, element);

        int petsSummaryValue = 0;
        // Only non-null guardians of the requested element add their level. For example, guardians
        // of levels 5 and 3 plus a matching level 2 helm give 10.
        foreach(Guardians pet in guardianList) {
            if (pet.IsNotNull() && pet.element == element) {
                petsSummaryValue += GetPetElementValue(pet);
            }
        }

        int result = playerElementValue + petsSummaryValue;

        return result;
    }

    public int GetPlayerElementValue(Player player, ElementType targetElement) {
        if (player.IsNull()) { return 0; }

        int result = 0;
        if (player.weapon.IsNotNull() && player.weapon.elementType == targetElement) {
            result += GetEquipmentElementValue(player.weapon);
        }
        if (player.helm.IsNotNull() && player.helm.elementType == targetElement) {
            result += GetEquipmentElementValue(player.helm);
        }
        if (player.shield.IsNotNull() && player.shield.elementType == targetElement) {
            result += GetEquipmentElementValue(player.shield);
        }
        if (player.suite.IsNotNull() && player.suite.elementType == targetElement) {
            result += GetEquipmentElementValue(player.suite);
        }

        return result;
    }

    public int GetEquipmentElementValue(EquipmentInventory equipment) {
        // Returns 0 for null or element-less equipment and otherwise the level, so element value
        // grows one to one with level.
        if (equipment.IsNull() || equipment.elementType == ElementType.None) { return 0; }

        int result = equipment.level;

        return result;
    }

    public int GetPetElementValue(Guardians pet) {
        if (pet.IsNull()) { return 0; }
        return GetPetElementValue(pet.level);
    }

    public int GetPetElementValue(int level) {
        // A guardian's element value is simply its level.
        int result = level;

        return result;
    }

    /// <summary>神獸對敵方屬性傷害加成百分比+倍率</summary>
    public float GetGuardianAttackDamagePercent(Guardians guardian, Enemy enemy, int elementMultiplier = 100) {
        if (guardian.IsNull() || enemy.IsNull()) {
            return 0;
        }
        float result = 0f;

        ElementProperty elementProperty = GetElementProperty(guardian.element, enemy.element, guardian.level, (int)enemy.level);
        if (elementProperty.IsNotNull()) {
            // Adds the table's damagePercent to the multiplier's excess over 100. For example,
            // damagePercent 20 with elementMultiplier 150 gives 70, while the default of 100 adds
            // nothing.
            result += elementProperty.damagePercent+(elementMultiplier - 100);
        }

        return result;
    }

    /// <summary>玩家防具對敵方屬性傷害加成百分比</summary>
    public float GetPlayerAttackDamagePercent(Player player, Enemy enemy, Guardians guardian = null, int elementMultiplier = 100) {
        if (player.IsNull() || enemy.IsNull()) {
            return 0f;
        }

        // 武器
        ElementProperty weaponElementProperty = GetElementProperty(player.weapon.elementType, enemy.element, player.weapon.level, (int)enemy.level);
        // 頭盔
        ElementProperty helmetElementProperty = GetElementProperty(player.helm.elementType, enemy.element, player.helm.level, (int)enemy.level);
        // 手套
        ElementProperty shelfElementProperty = GetElementProperty(player.shield.elementType, enemy.element, player.shield.level, (int)enemy.level);
        // 盔甲
        ElementProperty suiteElementProperty = GetElementProperty(player.suite.elementType, enemy.element, player.suite.level, (int)enemy.level);

        // Each slot is looked up with the equipment as source and the enemy as target. The four
        // slots are read without null checks, so all must be present, and any combination missing
        // from the table throws.
        int numEquipment = 0;
        float summaryDamage = 0;

        if (weaponElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += weaponElementProperty.damagePercent;
        }

        if (helmetElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += helmetElementProperty.damagePercent;
        }

        if (shelfElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += shelfElementProperty.damagePercent;
        }

        if (suiteElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += suiteElementProperty.damagePercent;
        }

        // Averages over the slots whose property was found. For example, 20, 10, 0 and 30 give 60
        // / 4 = 15.
        float damagePercent = summaryDamage / numEquipment; // 裝備的平均加成

        return damagePercent;
    }

    /// <summary>敵方對玩家屬性傷害加成百分比</summary>
    public float GetEnemyAttackDamagePercent(Player player, Enemy enemy) {
        if (player.IsNull() || enemy.IsNull()) {
            return 0;
        }

        // 武器
        ElementProperty weaponElementProperty = GetElementProperty(enemy.element, player.weapon.elementType, (int)enemy.level, player.weapon.level);
        // 頭盔
        ElementProperty helmetElementProperty = GetElementProperty(enemy.element, player.helm.elementType, (int)enemy.level, player.helm.level);
        // 手套
        ElementProperty shelfElementProperty = GetElementProperty(enemy.element, player.shield.elementType, (int)enemy.level, player.shield.level);
        // 盔甲
        ElementProperty suiteElementProperty = GetElementProperty(enemy.element, player.suite.elementType, (int)enemy.level, player.suite.level);

        // Averages the same way as GetPlayerAttackDamagePercent but with the roles swapped: the
        // enemy's element and level come first as source, and each equipment piece is the target.
        int numEquipment = 0;
        float summaryDamage = 0;

        if (weaponElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += weaponElementProperty.damagePercent;
        }

        if (helmetElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += helmetElementProperty.damagePercent;
        }

        if (shelfElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += shelfElementProperty.damagePercent;
        }

        if (suiteElementProperty.IsNotNull()) {
            numEquipment++;
            summaryDamage += suiteElementProperty.damagePercent;
        }
        Debug.Log("GetEnemyAttackDamagePercent summaryDamage :: " + summaryDamage);
        Debug.Log("GetEnemyAttackDamagePercent numEquipment :: " + numEquipment);

        float damagePercent = summaryDamage / numEquipment;
        Debug.Log("GetEnemyAttackDamagePercent damagePercent :: " + damagePercent);
        return damagePercent;
    }

    public ElementProperty GetElementProperty(ElementType souceType, ElementType targetType, int sourceLevel, int targetLevel) {
        // Delegates to the key overload, so a missing element and level combination throws rather
        // than returning null.
        string key = ElementProperty.GetKey(souceType, targetType, sourceLevel, targetLevel);
        ElementProperty elementProperty = GetElementProperty(key);

        return elementProperty;
    }

    public ElementProperty GetElementProperty(string key) {
        if (elementsData.ContainsKey(key)) {
            return elementsData[key];
        }

        throw new KeyNotFoundException("ElementModelContainer.GetElementProperty not found " + key + " key in elementDataDict");
    }

    public void Clear() {
        // Installs an empty dictionary rather than null, so later lookups throw
        // KeyNotFoundException.
        SetElementData(new Dictionary<string, ElementProperty>());
    }

    public void SetElementData(Dictionary<string, ElementProperty> elementsData) {
        // Keeps the caller's dictionary by reference, so later changes to it are seen here.
        this.elementsData = elementsData;
    }
}
