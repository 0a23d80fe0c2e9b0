/*
 * Calls UseFriend on click only when ReadyToFriend returns true.
 */
using UnityEngine;

public class FriendButton : MonoBehaviour
{

    void OnClick()
    {
        if(MonoInstance<GamePlayController>.Instance.ReadyToFriend())
            MonoInstance<GamePlayController>.Instance.UseFriend();
    }
}
