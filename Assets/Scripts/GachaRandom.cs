/*
 * Unity component declaring three private item lists and no methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaRandom : MonoBehaviour
{
    List<ItemInventory> magicGachas;
    List<ItemInventory> goldGachas;
    List<ItemInventory> guardianGachas;
}
