/*
 * Reads the DescriptionAttribute text of an enum member by reflection, and returns null when the
 * value has no named member or the member has no such attribute.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace EllaNix
{
    public static class ExtensionMethods
    {
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // Enum.GetName gives null for a value that matches no declared member, such as
            // (Language)5.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }
    }
}
