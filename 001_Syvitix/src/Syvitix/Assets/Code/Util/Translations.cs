/*
 * Serves localized strings by key from an XML text resource chosen by the system language. The
 * first GetTranslations call runs Load, which parses the file through StringNodes and fills the
 * key dictionary. Both results stay cached in static fields for the life of the process, so the
 * language is fixed at first use.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Syvitix.Assets.Code.Util
{
    public static class Translations
    {
        private static bool _isLoaded;
        
        private static XmlNodeList _stringNodes;
        private static XmlNodeList StringNodes
        {
            get
            {
                if (_stringNodes != null)
                    return _stringNodes;
                
                LoadStringNodes();
                
                return StringNodes;
            }
            set
            {
                _stringNodes = value;
            }
        }
        
        private static void LoadStringNodes()
        {
            var path = "Text/enEN";
            var systemLanguage = Application.systemLanguage;
            // Russian selects ruRU, and every other system language falls back to enEN.
            switch (systemLanguage)
            {
                case SystemLanguage.Russian:
                    path = "Text/ruRU";
                    break;
                
                default:
                    path = "Text/enEN";
                    break;
                
            }

            var document = (TextAsset) Resources.Load(path, typeof(TextAsset));
            var xml = document.text;
            var doc = new XmlDocument();
            // A null resolver keeps the parser from fetching external DTDs or entities named in
            // the file.
            doc.XmlResolver = null;
            doc.LoadXml(xml); 
            // Only string elements directly under a texts root become entries.
            StringNodes = doc.DocumentElement.SelectNodes("/texts/string");
        }
        
        private static Dictionary<string, string> _translationByKey;
        private static Dictionary<string, string> TranslationByKey
        {
            get
            {
                if (_translationByKey != null)
                    return _translationByKey;
                
                LoadTranslationByKey();
                
                return TranslationByKey;
            }
            set
            {
                _translationByKey = value;
            }
        }

        private static void LoadTranslationByKey()
        {
            var dict = new Dictionary<string, string>();
            
            foreach (XmlNode node in StringNodes)
            {   
                string name = node.Attributes["name"].Value;
                string value = node.InnerText;
                // Add throws on a repeated name, so each key must appear once in the file; a
                // string element without a name attribute also throws.
                dict.Add(name,value);
            }

            _translationByKey = dict;
        }

        public static string GetTranslations(string key)
        {
            if (_isLoaded == false)
            {
                Load();
            }
            
            string text = string.Empty; 
            // TryGetValue sets text to null for an unknown key, so callers get null rather than
            // the empty string.
            TranslationByKey.TryGetValue(key, out text);
            
            return text;
        }

        public static void Load()
        {
            if (_isLoaded)
                return;
            
            LoadTranslationByKey();

            _isLoaded = true;
        }
    }
}
