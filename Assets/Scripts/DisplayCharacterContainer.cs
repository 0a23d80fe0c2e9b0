/*
 * Shows the player's display character behind a mini loading indicator. Init starts the indicator,
 * then a coroutine initializes the character from the player's linkage name, byte path and texture
 * path. After 0.3 seconds it stops the indicator and runs the optional callback.
 * HideCharacterToLoad instead sets the character's sortingOrder to -1, runs the callback after the
 * same wait, and restores order 2 after a further delay.
 */
using System.Collections;
using UnityEngine;

public class DisplayCharacterContainer : MonoBehaviour
{
    private const float CHARACTER_LOADING_TIME = 0.3f;
    private const float CHARACTER_HIDE_LOAD = 0.3f;
    public DisplayCharacter character;
    public MiniLoading miniLoad;

    public void Init(System.Action action = null)
    {
        miniLoad.StartLoad();
        this.Loading(action);
    }
    private void Loading(System.Action action = null)
    {
        StartCoroutine(LoadCharacter(action));
    }

    private IEnumerator LoadCharacter(System.Action action = null)
    {
        character.Init(Main.GameManager.player.playerLinkageName, Main.GameManager.player.playerPathByte, Main.GameManager.player.playerPathTexture);
       
        yield return new WaitForSeconds(CHARACTER_LOADING_TIME);
        miniLoad.StopLoad();
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// The time parameter only sets the second wait; the first is always CHARACTER_LOADING_TIME, so
    /// with defaults the swap takes about 0.6 seconds and action must not be null.
    /// </summary>
    public void HideCharacterToLoad(System.Action action, float time = CHARACTER_HIDE_LOAD)
    {
        miniLoad.StartLoad();
        StepBack();
        StartCoroutine(StartHideLoad(action, time));
    }

    private IEnumerator StartHideLoad(System.Action action, float time)
    {
        yield return new WaitForSeconds(CHARACTER_LOADING_TIME);
        action();
        yield return new WaitForSeconds(time);
        StepFront();
        miniLoad.StopLoad();
    }

    public void StepBack()
    {
        character.sortingOrder = -1;
    }

    public void StepFront()
    {
        character.sortingOrder = 2;
    }

    /// <summary>
    /// Both equipment setters need character to be a PlayerInfomationDisplayCharacter, since the
    /// as-cast yields null otherwise.
    /// </summary>
    public void SetCharacterEquipmentSet()
    {
        PlayerInfomationDisplayCharacter pi = character as PlayerInfomationDisplayCharacter;
        pi.SetPlayerEquiped();
    }

    public void SetCharacterEquipmentPiece(EquipmentInventory eq)
    {
        PlayerInfomationDisplayCharacter pi = character as PlayerInfomationDisplayCharacter;
        pi.SetCharacterSet(eq);
    }
}
