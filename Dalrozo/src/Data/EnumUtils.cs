namespace Dalrozo.Data
{
    using System;

    /// <summary>
    /// The enumerator extensions class. This class has several manipulation methods to acess enum attributes.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Get the label for this enumeration related to the given suffix
        /// </summary>
        /// <param name="enumeration">The enum that need the label.</param>
        /// <param name="suffix">The suffix which will put after the enum name (and an underscore between).</param>
        /// <returns>
        /// The string with the label.
        /// </returns>
        public static string ToLabel(this Enum enumeration, string suffix = null)
        {
            // Key is type name, underscore, value name; Color.Red with suffix "Short" gives
            // "Color_Red_Short".
            string resourceKey = string.Format("{0}_{1}", enumeration.GetType().Name, enumeration);
            if (!string.IsNullOrEmpty(suffix))
            {
                resourceKey = string.Format("{0}_{1}", resourceKey, suffix);
            }

            // Uses the current UI culture, and returns null when no resource has that key.
            return Strings.ResourceManager.GetString(resourceKey);
        }
    }
}
