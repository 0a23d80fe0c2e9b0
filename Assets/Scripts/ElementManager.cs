/*
 * Loads the element damage table from Resources when the component starts. Each row is stored
 * under ElementProperty.GetKey in the shared ElementModelContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementManager : MonoBehaviour
{
	public const string ELEMENT_DATA_PATH = "Data/Element";

	public ElementModelContainer modelContainer = Singleton<ElementModelContainer>.Instance;

	// The elements' damage table, Resources/Data/Element: [{"sourceType", "targetType", "sourceLevel", "targetLevel", "damagePercent"}, ...].
	private void Start()
	{
		Dictionary<string, ElementProperty> elements = new Dictionary<string, ElementProperty>();
		TextAsset data = Resources.Load<TextAsset>(ELEMENT_DATA_PATH);
		// If the asset is missing, the container is still given a dictionary, only an empty one.
		if (data != null)
		{
			new JSONObject(data.text).GetJsonObjectList().ForEach(element =>
			{
				// The source and target types are converted from integers with no check that they
				// name an ElementType member.
				ElementProperty property = new ElementProperty(
					EnumUtil.ConvertToEnum<ElementType>(element["sourceType"].GetAsInteger()), EnumUtil.ConvertToEnum<ElementType>(element["targetType"].GetAsInteger()),
					element["sourceLevel"].GetAsInteger(), element["targetLevel"].GetAsInteger(), element["damagePercent"].GetAsInteger());
				// Rows with the same key overwrite each other, and the last one wins.
				elements[ElementProperty.GetKey(property)] = property;
			});
		}
		modelContainer.SetElementData(elements);
	}
}
