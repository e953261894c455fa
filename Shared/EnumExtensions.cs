using System;
using System.ComponentModel;
using System.Reflection;

namespace Shared
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The [Description] text of the value, or its name where it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();

            return attribute?.Description ?? value.ToString();
        }
    }
}
