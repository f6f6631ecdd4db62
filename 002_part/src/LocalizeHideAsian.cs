/*
 * In Awake, deactivates its game object when the current language is Finnish, Swedish, Norwegian
 * or Denmark.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizeHideAsian : MonoBehaviour
{

    public virtual void Awake ()
	{
		if ((Language.useLang == LanguageCode.Finnish) || (Language.useLang == LanguageCode.Swedish) || (Language.useLang == LanguageCode.Norwegian) || (Language.useLang == LanguageCode.Denmark))
			gameObject.active = false;
	}

    public virtual void Main ()
    {
		
    }
}
