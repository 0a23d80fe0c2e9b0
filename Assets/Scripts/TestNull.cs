/*
 * Logs how Extensions.IsNotNull and IsNull judge different references: new plain objects,
 * instantiated prefabs, a Find hit and a Find miss, a destroyed object, a cleared reference and a
 * null. Each label is logged before its check.
 */
using UnityEngine;

public class TestNull : MonoBehaviour {

	public GameObject prefabTest;
	// Use this for initialization

	void Start () {
		ItemInventory itemInventory = new ItemInventory();

		Debug.Log("var ItemInventory != null");
		CheckNull(itemInventory);

		ItemInventory itemInventory2 = new ItemInventory();

		Debug.Log("ItemInventory != null");
		CheckNull(itemInventory2);

		GameObject gameObject =  Instantiate(prefabTest) as GameObject;

		Debug.Log("var gameObject != null");
		CheckNull(gameObject);

		GameObject gameObject1 =  Instantiate(prefabTest) as GameObject;

		Debug.Log("GameObject != null");
		CheckNull(gameObject1);

		// Both clones carry the same name, so Find may return either one.
		GameObject gameObject2 =  GameObject.Find(gameObject1.name);

		print("GameObjectFind != null");
		CheckNull(gameObject2);

		GameObject gameObject3 =  GameObject.Find(string.Empty);

		print("GameObjectNotFind != null");
		CheckNull(gameObject3);

		// Destroy takes effect at the end of the frame, so the check right after it still sees the
		// object.
		Destroy(gameObject1);
		CheckNull(gameObject1);

		gameObject1 = null;
		CheckNull(gameObject1);

		GameObject gameObject4 = null;
		Debug.Log("GameObject == null");
		CheckNull(gameObject4);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void CheckNull(object obj)
	{
		
			if (Extensions.IsNotNull(obj))
			{
				print(" Is Not Null");
			}

			if (Extensions.IsNull(obj))
			{
				print("  Null");
			}
		
	}
}
