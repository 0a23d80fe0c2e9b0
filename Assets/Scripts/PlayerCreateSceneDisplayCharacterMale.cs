/*
 * Male creation-scene character whose Init only sets the gender; all loading and customizing is
 * inherited.
 */
using UnityEngine;

public class PlayerCreateSceneDisplayCharacterMale : PlayerCreateSceneDisplayCharacter
{
    public override void Init ()
    {
        gender = Gender.Male;
    }
}
