/*
 * Animates one floating damage number of up to five digits. Start nudges it sideways at random and
 * uses the parent's child count to pick whether it drifts left or right. SetDamageNumeric splits
 * the value into per-digit counts and loads sprites; SetCritical reads those counts, so it must
 * come after, and restyles the digits. Update moves the number diagonally upward while shrinking
 * it, and destroys it once it passes Y_LIMIT or its scale reaches zero.
 */
using UnityEngine;

public class DamageActionScript : MonoBehaviour {

	const float SPEED = .9f;
    const float SCALE_1000_UP = 1.4f;
    const float  SCALE_10000_UP = 1.55f;

	public SpriteRenderer number10000;
    public SpriteRenderer number1000;
    public SpriteRenderer number100;
    public SpriteRenderer number10;
	public SpriteRenderer number1;
	
	public GameObject criticalBallObj;

	const float Y_LIMIT = 7f;

    int num10000count = 0;
    int num1000count = 0;
    int num100count = 0;
    int num10count = 0;
	int num1count = 0;
    /// <summary>
    /// Start sets this when the parent has an even number of children, so popups added one after
    /// another under the same parent alternate direction.
    /// </summary>
    public bool isLeft = false;

	void Start () {

		// A random horizontal offset between -0.4 and 0.4 units keeps overlapping popups apart.
		float ran = Random.Range(-.4f ,.4f);
        int a = this.gameObject.transform.parent.childCount;
        if (a % 2 == 0)
        {
            this.isLeft = true;
        }
		this.gameObject.transform.position += new Vector3(ran,0,0);

	}
	
	/// <summary>
	/// The prefix picks the sprite set per gem type: AttackGem and DiamondGem share NorDamage_, and
	/// CoinGem uses the critical set.
	/// </summary>
	public void SetDamageNumeric(int damage, GemType type){
        string prefix = "NorDamage_";

        switch (type)
        {
            case GemType.AttackGem:
                prefix = "NorDamage_";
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


		// Clamping caps the display at 99999 and turns negative input into 0, which leaves every
		// count at zero and shows a lone 0.
		damage = Mathf.Clamp(damage,0,99999);

		criticalBallObj.SetActive(false);

		// Repeated subtraction fills one count per place value; for 12045 the counts become 1, 2,
		// 0, 4 and 5, each at most 9.
		while(damage > 0){
            if (damage >= 10000)
            {
                num10000count++;
                damage -= 10000;
            }
            else if(damage >= 1000)
            {
                num1000count++;
                damage-=1000;
            }
            else if (damage >= 100)
            {
                num100count++;
                damage -= 100;
            }
            else if (damage >= 10)
			{
				num10count++;
				damage -= 10;
			}
			else if(damage >= 1)
			{
				num1count++;
				damage -= 1;
			}
		}

        number10000.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num10000count.ToString());
        number1000.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num1000count.ToString());
        number100.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num100count.ToString());
        number10.sprite =  MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num10count.ToString());
        number1.sprite =  MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(prefix + num1count.ToString());

        // Only leading zeros are hidden: for 45 the three upper renderers are disabled, while the
        // 0 in 12045 stays visible because a higher place is non-zero. The units digit is always
        // shown.
        if (num10000count == 0)
        {
            number10000.GetComponent<Renderer>().enabled = false;
        }
        if (num1000count == 0 && num10000count == 0)
        {
            number1000.GetComponent<Renderer>().enabled = false;
        }
        if(num100count == 0 && num1000count == 0 && num10000count == 0 )
        {
            number100.GetComponent<Renderer>().enabled = false;
        }
        if (num10count == 0 && num100count == 0 && num1000count == 0 && num10000count == 0)
        {
            number10.GetComponent<Renderer>().enabled = false;
        }

	}

	/// <summary>
	/// Relies on the counts from SetDamageNumeric. The ball moves further left the more digits are
	/// shown, from 0 for one digit to -0.55 for five; then every digit switches to CriDamage_
	/// sprites and grows by 0.05 on each axis.
	/// </summary>
	public void SetCritical(){
		
		if(num10000count > 0)
		{		
			criticalBallObj.transform.localPosition = new Vector3(-0.55f, 0, 0);
		}
		else if(num1000count > 0)
		{
			criticalBallObj.transform.localPosition = new Vector3(-0.4f, 0, 0);
		}
		else if(num100count > 0)
		{		
			criticalBallObj.transform.localPosition = new Vector3(-0.25f, 0, 0);
		}
		else if(num10count > 0)
		{
			criticalBallObj.transform.localPosition = new Vector3(-0.15f, 0, 0);
		}
		else if(num1count > 0)
		{
			criticalBallObj.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		criticalBallObj.SetActive(true);

        number10000.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("CriDamage_" + num10000count.ToString());
        number1000.sprite  = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("CriDamage_" + num1000count.ToString());
        number100.sprite   = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("CriDamage_" + num100count.ToString());
        number10.sprite    = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("CriDamage_" + num10count.ToString());
        number1.sprite     = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("CriDamage_" + num1count.ToString());

        number10000.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
        number1000.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
        number100.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
        number10.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
       number1.transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);

    }

	// Update is called once per frame
	void Update () {
        // Drift is SPEED, 0.9 units per second, on both axes, heading left or right according to
        // isLeft.
        if (this.isLeft)
        {
            this.gameObject.transform.position += new Vector3(-Time.deltaTime * SPEED, Time.deltaTime * SPEED, 0);
        }
        else
        {
            this.gameObject.transform.position += new Vector3(Time.deltaTime * SPEED, Time.deltaTime * SPEED, 0);
            
        }
        // Shrinking at the same rate means a scale of 1 reaches 0 after about 1.1 seconds, ending
        // the popup unless it first rises past Y_LIMIT.
        this.gameObject.transform.localScale -=new Vector3(Time.deltaTime * SPEED,Time.deltaTime * SPEED,0);
		if ( ( this.gameObject.transform.position.y > Y_LIMIT ) || (this.gameObject.transform.localScale.x <= 0) ) {
			Destroy(gameObject);
		}
	}
}
