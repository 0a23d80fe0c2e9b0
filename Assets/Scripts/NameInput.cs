/*
 * A name field that rejects punctuation and whitespace as they are typed and submits through
 * CreaterCtrl.AcceptCustomize.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class NameInput : MonoBehaviour {
    public UIInput input;
    public UILabel hintLabel;

    void Start()
    {
        input.onValidate += OnValidation;
    }

    public char OnValidation(string text, int charIndex, char addedChar)
    {
        Regex regex = new Regex(@"[!'#$%&()*+,./:;<=>?@''^`{|}~\[\]-]");
        Regex regexSpace = new Regex(@"\s");

        if (regex.IsMatch(char.ToString(addedChar)) || regexSpace.IsMatch(char.ToString(addedChar)))
        {
            // Returning (char)0 drops the typed character: 'a' is kept, while '#' or a space is
            // dropped.
            return (char)0;
        }
        return addedChar;
    }

    public void OnSubmit()
    {
        MonoInstance<CreaterCtrl>.Instance.AcceptCustomize();
    }

    public string GetString()
    {
        return NGUIText.StripSymbols(input.value);
    }

}
