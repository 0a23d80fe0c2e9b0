/*
 * Shows a rising damage or mana number. SetPointNumeric splits the value into hundreds, tens and
 * ones, picks a digit sprite for each, and colours them. Start nudges the spawn x, and Update
 * drifts the object up until it is destroyed.
 */
using UnityEngine;

public class UpPointScript : MonoBehaviour
{
	private const float SPEED = 0.5f;

	public SpriteRenderer number100;
	public SpriteRenderer number10;
	public SpriteRenderer number1;

	/// <summary>
	/// These counts are never reset, so a second SetPointNumeric call adds to the first.
	/// </summary>
	int num100count = 0;
	int num10count = 0;
	int num1count = 0;

	// Use this for initialization
	void Start ()
	{
		// Shifts the spawn x by up to half a unit either way.
		float value = Random.Range(-0.5f, 0.5f);
		gameObject.transform.position += new Vector3(value, 0, 0);    
	}

	public void SetPointNumeric(int damage, bool isMana)
	{
		// Example: 347 gives counts of 3, 4 and 7. Counts are not capped, so 1250 gives a hundreds
		// count of 12. Zero or a negative value skips the loop, leaving all three counts at 0.
		while(damage > 0)
		{
			if(damage >= 100)
			{
				num100count ++;
				damage -= 100;
			}
			else if(damage >= 10)
			{
				num10count ++;
				damage -= 10;
			}
			else if(damage >= 1)
			{
				num1count ++;
				damage -= 1;
			}
		}

		number100.sprite = SpriteSheetUtil.Instance.GetSpriteByName("UpPointNum_" + num100count.ToString());
		number10.sprite = SpriteSheetUtil.Instance.GetSpriteByName("UpPointNum_" + num10count.ToString());
		number1.sprite = SpriteSheetUtil.Instance.GetSpriteByName("UpPointNum_" + num1count.ToString());

		// Mana values are blue; all others are red.
		if(isMana)
		{
			number100.color = Color.blue;
			number10.color = Color.blue;
			number1.color = Color.blue;
		}
		else
		{
			number100.color = Color.red;
			number10.color = Color.red;
			number1.color = Color.red;
		}

		// Only the hundreds digit is hidden when it is zero; a value of 5 still shows its tens
		// digit as 0.
		if(num100count == 0)
		{
			number100.GetComponent<Renderer>().enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Rises at 0.5 units per second; spawned at y 0, it reaches y 4 and is destroyed after
		// about 8 seconds.
		gameObject.transform.position += new Vector3(0, Time.deltaTime * SPEED, 0);

		if(gameObject.transform.position.y > 4)
		{
			Destroy(gameObject);
		}
	}
}
