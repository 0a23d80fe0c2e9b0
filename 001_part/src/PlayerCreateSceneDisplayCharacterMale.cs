using UnityEngine;
using UI;

public class PlayerCreateSceneDisplayCharacterMale : PlayerCreateSceneDisplayCharacter
{
    public override void Init ()
    {
        gender = Gender.Male;
    }
}
