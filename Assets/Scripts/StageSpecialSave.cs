/*
 * Declares StageSpecialSave, a class with no members.
 */
using UnityEngine;

public class StageSpecialSave
{
}
