using System;
using System.ComponentModel;
using System.Reflection;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Turns values into the text the lists show.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// A duration as hours, minutes and seconds, e.g. 00:02:05.
        /// </summary>
        public static string formatDuration(TimeSpan duration)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
        }

        /// <summary>
        /// The Description attribute of an enum value, or its name where it has none.
        /// </summary>
        public static string getDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute description = (field == null) ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return (description == null) ? value.ToString() : description.Description;
        }
    }

    /// <summary>
    /// The range of dates the server's store can hold.
    /// </summary>
    public static class Constants
    {
        public static readonly DateTime SqlMinimumDateTime = new DateTime(1753, 1, 1);
        public static readonly DateTime SqlMaximumDateTime = new DateTime(9999, 12, 31, 23, 59, 59, 997);
    }
}
