using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BRASATEC.Data
{
    /// <summary>
    /// Helpers for enumerations.
    /// </summary>
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Lists every value of an enumeration.
        /// </summary>
        /// <typeparam name="T">The enumeration</typeparam>
        /// <returns>The values in declaration order</returns>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// Gets the text of a value's <see cref="DescriptionAttribute"/>, or its name where it has none.
        /// </summary>
        /// <param name="value">The enumeration value</param>
        /// <returns>The text to show for the value</returns>
        public static string ToDescription(this Enum value)
        {
            string strName = value.ToString();
            System.Reflection.FieldInfo field = value.GetType().GetField(strName);
            DescriptionAttribute desc = (field == null) ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return (desc != null) ? desc.Description : strName;
        }
    }
}
