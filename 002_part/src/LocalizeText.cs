/*
 * In Awake, sets the text from Language.Get(StringID). For a non-English language it multiplies
 * the object's x scale by that language's factor, then blanks the text for the Finnish, Swedish,
 * Denmark and Norwegian codes, or whenever EN_Only is set.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizeText : MonoBehaviour
{
	public SpriteText TextObject;
    public string StringID;
    public float DE;
	public float ES;
	public float FR;
	public float IT;
	public float PT;
	public bool EN_Only;
	/// <summary>
	/// Stays 1, so it leaves width unchanged, for non-English languages that have no factor field.
	/// </summary>
	private float Scale;

	public LocalizeText ()
	{
        DE = 1.0f;
        ES = 1.0f;
        FR = 1.0f;
        IT = 1.0f;
        PT = 1.0f;
        Scale = 1.0f;
    }

	public virtual void Awake ()
	{
		TextObject.Text = Language.Get (StringID);
	
		if (Language.useLang != LanguageCode.English) 
		{
			// assigns the appropiate ratio to each language
			if (Language.useLang == LanguageCode.Germany)
				Scale = DE;

			if (Language.useLang == LanguageCode.Spain)
				Scale = ES;

			if (Language.useLang == LanguageCode.France)
				Scale = FR;

			if (Language.useLang == LanguageCode.Italy)
				Scale = IT;

			if (Language.useLang == LanguageCode.Brazil)
				Scale = PT;
			
			
			// Only x is scaled: for example, DE 0.8 on an x scale of 2 gives 1.6.
			transform.localScale = new Vector3 ((transform.localScale.x) * Scale, transform.localScale.y, transform.localScale.z);

			if (Language.useLang == LanguageCode.Finnish)
				TextObject.Text = string.Empty;

			if (Language.useLang == LanguageCode.Swedish)
				TextObject.Text = string.Empty;

			if (Language.useLang == LanguageCode.Denmark)
				TextObject.Text = string.Empty;

			if (Language.useLang == LanguageCode.Norwegian)
				TextObject.Text = string.Empty;

			// This sits inside the non-English branch, so English text is always kept.
			if (EN_Only == true)
				TextObject.Text = string.Empty;
		}
    }

    public virtual void Main ()
    {
		
    }
}
