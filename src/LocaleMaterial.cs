/*
 * Picks a language-specific texture for this object's material from textures assigned on the
 * component. Awake fills LanguageMap before Start reads the saved language; an unknown language or
 * unassigned texture falls back to English, so "Danish" with DanishTexture unset shows
 * EnglishTexture.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocaleMaterial : MonoBehaviour
{
	public Texture2D EnglishTexture;
    public Texture2D FrenchTexture;
    public Texture2D ItalianTexture;
    public Texture2D GermanTexture;
    public Texture2D SpanishTexture;
    public Texture2D DutchTexture;
    public Texture2D SwedishTexture;
    public Texture2D DanishTexture;
    public Texture2D PortugueseTexture;

    private Dictionary<string, Texture2D> LanguageMap = new Dictionary<string, Texture2D>();

    void Awake()
	{
        LanguageMap["English"] = EnglishTexture;
        LanguageMap["French"] = FrenchTexture;
        LanguageMap["Italian"] = ItalianTexture;
        LanguageMap["German"] = GermanTexture;
        LanguageMap["Spanish"] = SpanishTexture;
        LanguageMap["Dutch"] = DutchTexture;
        LanguageMap["Swedish"] = SwedishTexture;
        LanguageMap["Danish"] = DanishTexture;
        LanguageMap["Portuguese"] = PortugueseTexture;
    }
    
    void Start()
	{
        string language = SaveGameGlobals.Instance.Language;
        
        if(!LanguageMap.ContainsKey(language) || LanguageMap[language] == null)
        {
            language = "English";
        }

        // If EnglishTexture is unset too, mainTexture becomes null.
        gameObject.GetComponent<MeshRenderer>().material.mainTexture = LanguageMap[language];
    }

}
