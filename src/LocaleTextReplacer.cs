/*
 * Replaces a UI Text's content once, at Start, with the literal LocaleManager.getLiteral returns
 * for the current text, key and value. It wraps the result in prefix and sufix and applies the
 * chosen case format. Without a Text component on the same GameObject, nothing changes.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LocaleTextReplacer : MonoBehaviour 
{
	public enum TextFormat {
		Normal,
		UpperCase,
		LowerCase,
		Capitalize,
		UpperCaseFirst
	}

	/// <summary>
	/// Keeps a repeated Start call from passing already replaced text to getLiteral again.
	/// </summary>
	private bool parsed = false;
	public TextFormat format = TextFormat.Normal;
	public string prefix;
	public string sufix;
	public string key;
	public string value;

	void Start ()
	{
		if (parsed) {
			return;
		}
		parsed = true;
		Text text_bar = this.gameObject.GetComponent<Text>();
		if(text_bar!=null)
		{			
			// Null key or value become empty strings before the lookup.
			if(key==null)
				key = string.Empty;
			if(value==null)
				value = string.Empty;
			
			// Prefix and sufix are added before formatting, so the case format applies to them
			// too.
			text_bar.text = prefix + LocaleManager.getLiteral(text_bar.text, key, value) + sufix;
			switch (format) {
			case TextFormat.UpperCase:
				text_bar.text = text_bar.text.ToUpperInvariant();
				break;
			case TextFormat.LowerCase:
				text_bar.text = text_bar.text.ToLowerInvariant();
				break;
			// Lowering first lets ToTitleCase change all-caps words, which it otherwise leaves as
			// they are, e.g. "HELLO WORLD" becomes "Hello World".
			case TextFormat.Capitalize:
				text_bar.text = text_bar.text.ToLowerInvariant();
				text_bar.text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text_bar.text);
				break;
			case TextFormat.UpperCaseFirst:
				// The length check keeps Substring(0,1) from failing on empty text. For example,
				// "hELLO there" becomes "Hello there".
				if (text_bar.text.Length > 0) {
					text_bar.text = text_bar.text.ToLowerInvariant();
					string firstLetter = text_bar.text.Substring(0,1).ToUpperInvariant();
					text_bar.text = firstLetter + text_bar.text.Substring(1);
				}
				break;
			default:
				break;
			}
		}
	}
}
