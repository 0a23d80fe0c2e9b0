/*
 * Checks the input field's text against restricted words read from a JSON resource; Validate
 * rejects input that contains any listed word.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class ResearchTest : MonoBehaviour {


	public UIInput inputText;
	public UILabel result;
	// Use this for initialization

	List<string> Parser(JSONObject json)
	{
		var listWord = json["Word"].GetJsonObjectList().Select(x => x.GetString()).ToList();
		return listWord;
	}

	bool Validate(string input)
	{
		var file = Resources.Load<TextAsset>("Data/UserAppearance/Restrict");
		var jsonString = new JSONObject(file.text, -2, false, false);

		var listWord = Parser(jsonString);

		foreach (var restrictWord in listWord)
		{
			// This is a substring match: a listed "ab" also rejects "cabin", and an empty entry
			// matches every input.
			if (input.IndexOf(restrictWord) != -1)
			{
				return false;
			}
		}

		return true;
	}

	void OnClick()
	{
		string input = inputText.value;

		Validate(input);
	}

}
