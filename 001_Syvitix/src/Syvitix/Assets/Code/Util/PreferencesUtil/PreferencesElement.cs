/*
 * Wraps one value stored in Unity PlayerPrefs under a fixed key. The value is read lazily on first
 * access and written back on every set. Only int, string, float, enum and DateTime values are
 * persisted. The branch is chosen from the runtime type of the value currently held, which starts
 * as the default passed to the constructor. Writes are dropped while Preferences.IsReadOnly is
 * set.
 */
using System;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.PreferencesUtil
{
    
    public class PreferencesElement<T>
    {
        private bool _isLoaded;
        private T _value;
        private readonly string _keyName;

        public PreferencesElement(string keyName, T defaultValue = default(T))
        {
            _keyName = keyName;
            _value = defaultValue;
        }

        public T Value
        {
            get
            {
                // The first read calls Load once. After that the cached value is returned, even if
                // PlayerPrefs changes elsewhere, until Load is called again.
                if (!_isLoaded)
                {
                    Load();
                }
                return _value;
            }

            set
            {
                // In read-only mode the assignment is ignored entirely, so neither the cached
                // value nor PlayerPrefs changes.
                if (Preferences.IsReadOnly)
                {
                    return;
                }
                _value = value;
                SaveValue();
            }
        }

        public void Load()
        {
            // If the key is missing, the current value, usually the constructor default, stays in
            // place.
            if (_value is int && PlayerPrefs.HasKey(_keyName))
            {
                _value = (T) Convert.ChangeType(PlayerPrefs.GetInt(_keyName), _value.GetType());
            }
            if (_value is string && PlayerPrefs.HasKey(_keyName))
            {
                _value = (T)Convert.ChangeType(PlayerPrefs.GetString(_keyName), _value.GetType());
            }
            if (_value is float && PlayerPrefs.HasKey(_keyName))
            {
                _value = (T)Convert.ChangeType(PlayerPrefs.GetFloat(_keyName), _value.GetType());
            }
            if (_value is Enum && PlayerPrefs.HasKey(_keyName))
            {
                // Enums are stored as their integer value and parsed back from its text. For
                // example, a stored 2 becomes the member whose value is 2.
                var enumValue = PlayerPrefs.GetInt(_keyName);
                _value = (T) Enum.Parse(typeof(T), enumValue.ToString(), true);
            }
            if (_value is DateTime && PlayerPrefs.HasKey(_keyName))
            {
                var timeValue = PlayerPrefs.GetString(_keyName);
                // A DateTime is stored as its tick count inside a string, because PlayerPrefs only
                // holds int, float and string values.
                var ticks = long.Parse(timeValue);
                _value = (T) Convert.ChangeType(new DateTime(ticks), TypeCode.DateTime);
            }
            _isLoaded = true;
        }

        private void SaveValue()
        {
            if (_value is int)
            {
                PlayerPrefs.SetInt(_keyName, (int) Convert.ChangeType(_value, TypeCode.Int32));
            }

            if (_value is string)
            {
                PlayerPrefs.SetString(_keyName, (string)Convert.ChangeType(_value, TypeCode.String));
            }

            if (_value is float)
            {
                PlayerPrefs.SetFloat(_keyName, (float)Convert.ChangeType(_value, _value.GetType()));
            }

            if (_value is Enum)
            {
                PlayerPrefs.SetInt(_keyName, (int) Convert.ChangeType(_value, TypeCode.Int32));
            }

            if (_value is DateTime)
            {
                PlayerPrefs.SetString(_keyName, ((DateTime) Convert.ChangeType(_value, TypeCode.DateTime)).Ticks.ToString());
            }
        }
    }
}
