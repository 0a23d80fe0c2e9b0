/*
 * Switches a button between an active look and an inactive look, turning its BoxCollider off or on
 * along with it. The button starts in the inactive look with the collider on.
 */
using UnityEngine;

public class StanceButton : MonoBehaviour
{
    public GameObject active;
    public GameObject inActive;
    public bool stance;

    void Awake()
    {
        Stance(false);
    }

    /// <summary>
    /// Changes only the active look and the stance flag; Stance and ReverseStance leave the flag as
    /// it is.
    /// </summary>
    public void StanceOnly(bool isActive)
    {
        this.active.SetActive(isActive);
        this.stance = isActive;
    }

    public void ColliderStance( bool isAcitve )
    {
        BoxCollider box = this.GetComponent<BoxCollider>();
        if ( box.IsNotNull()  )
        {
            box.enabled  = isAcitve;
        }
    }

    /// <summary>
    /// Active hides the inactive look and disables clicks; inactive does the reverse. ReverseStance
    /// pairs each look with the opposite collider state.
    /// </summary>
    public void Stance( bool isAcitve)
    {
        if (isAcitve)
        {
            this.active.SetActive( true);
            this.inActive.SetActive(false);
            ColliderStance(false);

        }
        else
        {
            this.active.SetActive(false);
            this.inActive.SetActive(true);
            ColliderStance(true);
        }
    }

    public void ReverseStance(bool isActive)
    {
        if (isActive)
        {
            this.active.SetActive(true);
            this.inActive.SetActive(false);
            ColliderStance(true);
        }
        else
        {
            this.active.SetActive(false);
            this.inActive.SetActive(true);
            ColliderStance(false);
        }
    }
}
