using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// AllowMultiple is false, so a field carries at most one EnumAttr. That is why GetAttr reads only
/// the first entry.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumAttr : Attribute
{
    public EnumAttr()
    {
    }
}

public static class EnumExtension
{
    /// <summary>
    /// Extender method which returns the attribute associated with
    /// an enumerated value.
    /// </summary>
    /// <param name="value">The value this method extends.</param>
    /// <returns>The EnumAttr associated with the value.</returns>
    public static EnumAttr GetAttr(this Enum value)
    {
        // value must be one named member. A combined or undefined value has no matching field, and
        // the following lines then fail.
        Type type = value.GetType();
        FieldInfo fieldInfo = type.GetField(value.ToString());
        EnumAttr[] attribs = fieldInfo.GetCustomAttributes(
            typeof(EnumAttr), false) as EnumAttr[];
        // Returns null when the member has no EnumAttr.
        return attribs.Length > 0 ? attribs[0] : null;
    }
}
