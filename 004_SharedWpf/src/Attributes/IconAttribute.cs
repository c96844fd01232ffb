/*
 * Attaches a glyph string to enum fields and reads it back by reflection, by looking up the field
 * whose name matches the icon value's text.
 */
using Shared.Wpf.Enums;

namespace Shared.Wpf.Attributes;

[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
public sealed class IconAttribute : Attribute
{
    public string Unicode { get; }

    public IconAttribute(string unicode)
    {
        Unicode = unicode;
    }

    /// <summary>
    /// Returns an empty string when the value has no matching field, as with an undefined numeric
    /// value, or when that field carries no IconAttribute.
    /// </summary>
    public static string GetIconUnicode(FontAwesomeIcon icon)
    {
        var memberInfo = icon.GetType().GetMember(icon.ToString());
        if (memberInfo is not null && memberInfo.Length > 0)
        {
            var attrs = memberInfo[0].GetCustomAttributes(typeof(IconAttribute), false);
            if (attrs.Length > 0)
            {
                return ((IconAttribute)attrs[0]).Unicode;
            }
        }

        return string.Empty;
    }
}
