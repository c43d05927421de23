/*
 * Persists a set of enum members in PlayerPrefs, using one of two layouts chosen at construction.
 * An unordered list stores one flag key per member, named by the list key followed by the member
 * name. An ordered list keeps a single string under "order" plus the list key, holding the
 * members' integer values joined by colons, so insertion order survives. Elements loads lazily on
 * first access. Add, Remove and RemoveAll change the cached list and PlayerPrefs together, and do
 * nothing while Preferences.IsReadOnly is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.PreferencesUtil
{
    public class PreferencesListEnum<T>
    {
        private readonly string _keyName;
        private readonly bool _addDefault;
        private readonly bool _ordered;
        private const string OrderKey = "order";
        private const string OrderSeparator = ":";
        private List<T> _elements;

        public PreferencesListEnum(string keyName, bool addDefault = false, bool ordered = false)
        {
            _addDefault = addDefault;
            _keyName = keyName;
            _ordered = ordered;
        }

        public List<T> Elements
        {
            get
            {
                if (_elements == null)
                {
                    Load();
                }
                return _elements;
            }
        }

        public void Add(T element)
        {
            if (Preferences.IsReadOnly)
            {
                return;
            }

            // Duplicates are ignored. Reading Elements here also makes sure the list is loaded
            // before _elements is used below.
            if (Elements.Contains(element))
            {
                return;
            }

            _elements.Add(element);

            if (!_ordered)
            {
                if (PlayerPrefs.HasKey(string.Format("{0}{1}", _keyName, element)))
                {
                    return;
                }

                PlayerPrefs.SetInt(string.Format("{0}{1}", _keyName, element), 1);
            }
            else
            {
                // The whole ordered string is rewritten, so it also captures a default member that
                // Load added in memory. For example, members with values 3 then 1 are stored as
                // "3:1".
                PlayerPrefs.SetString(string.Format("{0}{1}", OrderKey, _keyName), String.Join(OrderSeparator, _elements.Select(s => Convert.ToInt32(s).ToString()).ToArray()));
            }
        }

        public void Load()
        {
            _elements = new List<T>();

            if (!_ordered)
            {
                // Unordered loading scans every enum member and keeps those that have a flag key.
                // The result therefore follows the enum's value order, not the order in which
                // members were added.
                var values=Enum.GetValues(typeof(T)).Cast<T>().ToList();

                foreach (var value in values)
                {
                    if (PlayerPrefs.HasKey(string.Format("{0}{1}", _keyName, value)))
                    {
                        _elements.Add(value);
                    }
                }
            }
            else
            {
                var keys = PlayerPrefs.GetString(string.Format("{0}{1}", OrderKey, _keyName));

                foreach (string key in Regex.Split(keys, OrderSeparator))
                {
                    // An empty stored string splits into one empty piece, which is skipped here,
                    // so an empty ordered list loads as empty.
                    if (string.IsNullOrEmpty(key))
                    {
                        continue;
                    }
                    var value = (T) Enum.Parse(typeof (T), key, true);
                    _elements.Add(value);
                }
            }


            if (_addDefault)
            {
                // With addDefault set, the member whose value is 0 is added in memory if missing.
                // It is not written to PlayerPrefs here.
                var element = (T)Enum.Parse(typeof(T), 0.ToString(), true);
                if (!_elements.Contains(element))
                {
                    _elements.Add(element);
                }
            }
        }

        public void Remove(T element)
        {
            if (Preferences.IsReadOnly)
            {
                return;
            }

            Elements.Remove(element);

            if (!_ordered)
            {
                if (PlayerPrefs.HasKey(string.Format("{0}{1}", _keyName, element)))
                {
                    PlayerPrefs.DeleteKey(string.Format("{0}{1}", _keyName, element));
                }
            }
            else if (_elements.Any())
            {
                PlayerPrefs.SetString(string.Format("{0}{1}", OrderKey, _keyName), String.Join(OrderSeparator, (_elements.Select(s => Convert.ToInt32(s).ToString())).ToArray()));
            }
            else
            {
                // An emptied ordered list is stored as an empty string rather than deleted, and
                // Load reads that back as no members.
                PlayerPrefs.SetString(string.Format("{0}{1}", OrderKey, _keyName), string.Empty);
            }
        }

        public void RemoveAll()
        {
            if (Preferences.IsReadOnly)
            {
                return;
            }

            // The cache is replaced by an empty list instead of being reloaded, so the addDefault
            // member does not return until Load is called again.
            _elements = new List<T>();

            if (!_ordered)
            {
                var values = Enum.GetValues(typeof(T)).Cast<T>().ToList();

                foreach (var value in values)
                {
                    if (PlayerPrefs.HasKey(string.Format("{0}{1}", _keyName, value)))
                    {
                        PlayerPrefs.DeleteKey(string.Format("{0}{1}", _keyName, value));
                    }
                }
            }
            else
            {
                PlayerPrefs.SetString(string.Format("{0}{1}", OrderKey, _keyName), string.Empty);
            }
        }
    }
}
