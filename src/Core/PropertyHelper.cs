namespace ZalmeNia.Core
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Reads and writes a named public property by reflection, for the data model (QuickFinder,
    /// XMLSerializer). It loads no WPF type, so it also runs where only WindowsBase is present.
    /// </summary>
    internal static class PropertyHelper
    {
        /// <summary>
        /// Returns null when the target or the name is null, or when no readable property of that
        /// name exists. A write-only property is looked for again on the base type.
        /// </summary>
        internal static object GetPropertyValue(object target, string propertyName)
        {
            if (target == null || propertyName == null)
            {
                return null;
            }
            for (Type type = target.GetType(); type != null; )
            {
                PropertyInfo pi = type.GetProperty(propertyName);
                if (pi == null)
                {
                    return null;
                }
                if (pi.CanRead)
                {
                    return pi.GetValue(target, null);
                }
                type = pi.DeclaringType.BaseType;
            }
            return null;
        }

        /// <summary>
        /// Sets the property; a read-only property is looked for again on the base type, and when
        /// no writable one is found nothing happens.
        /// </summary>
        internal static void SetPropertyValue(object target, string propertyName, object value)
        {
            if (target == null || propertyName == null)
            {
                return;
            }
            for (Type type = target.GetType(); type != null; )
            {
                PropertyInfo pi = type.GetProperty(propertyName);
                if (pi == null)
                {
                    return;
                }
                if (pi.CanWrite)
                {
                    pi.SetValue(target, value, null);
                    return;
                }
                type = pi.DeclaringType.BaseType;
            }
        }

        /// <summary>The declared type of the property, or null when there is none.</summary>
        internal static Type GetPropertyType(object target, string propertyName)
        {
            PropertyInfo pi = target == null ? null : target.GetType().GetProperty(propertyName);
            return pi == null ? null : pi.PropertyType;
        }
    }
}
