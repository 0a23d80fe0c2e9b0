/*
 * Makes a skill ball follow the pointer each frame. When the left button is released while the
 * ball touches an object named SkillContent, it selects the ball's skill for the player and opens
 * the skill desk. The ball destroys itself on any release.
 */
using UnityEngine;

public class SkillBallCtrl : MonoBehaviour
{
    private bool isOn;
    private Vector3 mouseposition;
    public SkillButton skill;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        mouseposition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
        gameObject.transform.position = mouseposition;

        if (Input.GetMouseButtonUp(0))
        {
            // isOn is set by the collision enter and exit handlers. skill must already have been
            // set through SetSkillBall.
            if (isOn)
            {
                Main.GameManager.player.playerSkillModel.SetPlayerSelectedSkillByRefID( skill.selfSkill.skillID );
                MonoInstance<SkillSceneController>.Instance.SetSkillDesk(true);
            }
            Destroy(this.gameObject, 0.0f);
        }


    }


    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == ("SkillContent"))
        {
            isOn = true;
        }
    }

    public void OnCollisionExit(Collision other)
    {
        if (other.gameObject.name == ("SkillContent"))
        {
            isOn = false;
        }
    }

    public void SetSkillBall(SkillButton skill)
    {
        this.skill = skill;
    }



}
