public static class LocaleManager
{
	/// <summary>
	/// Replaces every occurrence of key in text by value. An empty key, as LocaleTextReplacer
	/// passes when none is set, leaves the text as it is.
	/// </summary>
	public static string getLiteral(string text, string key, string value)
	{
		if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key))
			return text;
		return text.Replace(key, value);
	}
}
