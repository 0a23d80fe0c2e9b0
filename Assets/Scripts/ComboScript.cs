/*
 * Shows a two-digit combo counter that grows each frame and removes itself shortly after.
 * SetDamageNumeric picks a sprite prefix from the gem type, splits the combo into tens and units
 * by repeated subtraction, and loads the matching sprites from SpriteSheetUtil. Update then scales
 * the object up until the delayed Destroy fires.
 */
using UnityEngine;

public class ComboScript : MonoBehaviour {

	const float SPEED = 5;

	public SpriteRenderer number10;
	public SpriteRenderer number1;

	int num10count = 0;
	int num1count = 0;
    
    public void SetDamageNumeric(int combo, GemType type)
    {
        if (combo <= 1)
        {
            // ไม่แสดงหมายเลขถ้าคอมโบน้อยกว่า 2
            Destroy(this.gameObject);
            return;
        }

        // This is scheduled before any sprite work, so the counter lasts 0.15 seconds; at SPEED 5
        // its scale grows by about 0.75 in that time.
        Destroy(this.gameObject, 0.15f);

        string prefix = "NorDamage_";

        switch(type)
        {
            case GemType.AttackGem:
                prefix = "AtkValue_";
                break;
            case GemType.CoinGem:
                prefix = "CriDamage_";
                break;
            case GemType.DiamondGem:
                prefix = "NorDamage_";
                break;
            case GemType.PetGem:
                prefix = "PetValue_";
                break;
            case GemType.PotionGem:
                prefix = "HealValue_";
                break;
            case GemType.SkillGem:
                prefix = "ManaValue_";
                break;
            default:
                prefix = "NorDamage_";
                break;
        }
        
        // Clamping keeps the tens digit at most 9; for example, combo 23 on an AttackGem gives
        // num10count 2 and num1count 3, loading AtkValue_2 and AtkValue_3.
        combo = Mathf.Clamp(combo, 0, 99);

        // ตรวจสอบคอมโบที่ได้
        while (combo > 0)
        {
            if (combo >= 10)
            {
                num10count++;
                combo -= 10;
            }
            else if (combo >= 1)
            {
                num1count++;
                combo--;
            }
        }
        
        number10.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num10count.ToString());
        number1.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num1count.ToString());

        // แสดงหมายเลข
        if (num10count == 0)
        {
            //ถ้าคอมโบน้อยกว่า10
            number10.GetComponent<Renderer>().enabled = false;
            number1.gameObject.transform.localPosition  = new Vector3(0, 0, 0);
        }

    }

	// Update is called once per frame
	void Update () {
		this.gameObject.transform.localScale +=new Vector3(Time.deltaTime * SPEED,Time.deltaTime * SPEED,0);
	}
}
