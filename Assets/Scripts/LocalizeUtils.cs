using UnityEngine;

public static class LocalizeUtils
{
	// Named as Localization.language names them.
	public enum Language
	{
		Thai,
		English,
		Japanese,
		Korean,
		Vietnamese,
		Indonesian,
		Chinese
	}

	public static Object font { get; private set; }

	// Loads the font of the current language (Resources/Fonts/<language>).
	public static void LoadFont()
	{
		// Resources.Load returns null when no asset under Fonts matches the language name.
		font = Resources.Load("Fonts/" + Localization.language);
	}
}
