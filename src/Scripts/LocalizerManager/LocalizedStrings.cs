/*
 * Holds one shared table of localized strings loaded from XML, keyed by string key and then by
 * locale. InitFromXML builds LocalizedString entries, marks the table initialized and raises
 * OnLocaleChanged. Setting CurrentLocale raises the event again only when the value really
 * changes. GetString resolves a key against the current locale unless a locale is passed, logging
 * and returning an empty string when the key or the locale entry is missing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;
using UnityEngine;

namespace MelroLor
{
    public class LocalizedStrings
    {

        public enum ELocale
        {
           EN,
           RU,
           FR,
           IT,
           DE,
           ES,
           ZH,
           JA,
           KO,
           None
        }

        public event Action OnLocaleChanged;

        /// <summary>
        /// Starts as EN, the first enum member, so setting EN before any other locale raises no
        /// event.
        /// </summary>
        private ELocale currentLocale;

        public Dictionary<string,LocalizedString> Strings;

        private static LocalizedStrings instance = null;
        /// <summary>
        /// Created on first access, so every caller shares one table and one event.
        /// </summary>
        public static LocalizedStrings Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new LocalizedStrings();
                }
                return instance; 
            }
        }

        /// <summary>
        /// Casting the index works because the enum values follow declaration order. The input must
        /// already be lowercase: "ru" gives RU, but "RU" or "ru-RU" gives None.
        /// </summary>
        public static ELocale LocaleFromString(string locale)
        {
            var names = Enum.GetNames(typeof(ELocale));
            for (int i=0; i<names.Length;i++ )
            {
                if (names[i].ToLower().Equals(locale))
                    return (ELocale)i;
            }

            return ELocale.None;
        }

        public ELocale CurrentLocale
        {
            get { return currentLocale; }
            set
            {
                // None is never stored as current because GetString treats None as "use the
                // current locale".
                if (value == ELocale.None)
                    value = ELocale.EN;
                if (value != currentLocale)
                {
                    currentLocale = value;
                    if (OnLocaleChanged != null)
                        OnLocaleChanged();
                }
                    
            }
        }

        public string GetString(string key, ELocale locale = ELocale.None)
        {
            if (string.IsNullOrEmpty(key))
            {
                Debug.LogError("Key is null or empty");
                return string.Empty;
            }

            if (Strings == null || !Strings.ContainsKey(key))
            {
                Debug.LogError(string.Format("String with key {0} does not exist or LocalizedStrings wasn't intialized", key));
                return string.Empty;
            }

            if (locale == ELocale.None)
                locale = currentLocale;
            return Strings[key].GetString(locale);
        }

        public string GetFormatString(string key, ELocale locale, params object[] args)
        {			
            // A missing key yields an empty format string, so the result is empty and args are
            // ignored.
            return String.Format (GetString(key, locale), args);
        }

		public string GetFormatString(string key, params object[] args)
		{
			return String.Format (
				GetString(key, ELocale.None), 
				args);
		}

        public bool Initialized { get { return initialized; } }
        private bool initialized;

        public readonly string XML_ROOT_NODE = "string";
        public readonly string XML_ENTRY_NODE = "entry";
        public readonly string XML_KEY_ATTR = "key";
        public readonly string XML_LOCALE_ATTR = "locale";
        public readonly string XML_CHARS_ATTR = "chars";

        /// <summary>
        /// Expects child string elements with a key attribute, each holding entry elements with
        /// locale and chars attributes. A missing attribute throws on Value. Add throws on a
        /// duplicate key, or on two entries mapping to one locale, including two unknown ones that
        /// both become None.
        /// </summary>
        public void InitFromXML(TextReader reader)
        {
            var root = XElement.Load(reader);
            Strings = new Dictionary<string, LocalizedString>();
            foreach (var s in root.Elements(XML_ROOT_NODE))
            {
                var entries = new Dictionary<ELocale, string>();
                foreach (var e in s.Elements(XML_ENTRY_NODE))
                {
                    entries.Add(LocaleFromString(e.Attribute(XML_LOCALE_ATTR).Value), e.Attribute(XML_CHARS_ATTR).Value);
                }

                var ls = new LocalizedString(s.Attribute(XML_KEY_ATTR).Value, entries);
                Strings.Add(s.Attribute(XML_KEY_ATTR).Value, ls);
            }
            // Set only after parsing succeeds, so a first load that throws leaves Initialized
            // false.
            initialized = true;

            // Raised even when the locale is unchanged, so listeners that waited for loading can
            // apply their text.
            if (OnLocaleChanged != null)
                OnLocaleChanged();
        }

        public class LocalizedString
        {
            public string Key;
            public Dictionary<ELocale, string> Entries;

            public LocalizedString(string key, Dictionary<ELocale, string> entries)
            {
                Key = key;
                Entries = entries;
            }

            /// <summary>
            /// There is no fallback to another locale, so a missing translation shows as an empty
            /// string.
            /// </summary>
            public string GetString(ELocale locale)
            {
                if (!Entries.ContainsKey(locale))
                {
                    Debug.LogError(string.Format("String with key {0} does not exist for locale {1}", Key, locale));
                    return string.Empty;
                }
                return Entries[locale];
            }
        }
    }
}
