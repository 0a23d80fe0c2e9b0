/*
 * Adds star copies under this object and enables its UIGrid to lay them out. Earlier stars are
 * kept, so repeated calls add up.
 */
using UnityEngine;

public class StarGridReuseable : MonoBehaviour
{
    public GameObject starObj;

    public void GenerateStar( int star)
    {

        for (int i = 0; i < star; ++i)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(this.gameObject, this.starObj);
        }
        this.GetComponent<UIGrid>().enabled = true;
    }
}
