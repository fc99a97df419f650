using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;


namespace Sailor.AI.Shared
{
    public static class EnumHelper
    {
        /// <summary>
        /// Retrieve a list of tuples of each enum constant of an enum and the its corresponding Display name or name 
        /// </summary>
        /// <typeparam name="T">Enum Type</typeparam>
        /// <returns>Returns a list of tuples</returns>
        public static List<(T, string)> GetEnumList<T>() where T : struct, Enum
            => Enum.GetValues<T>()
                .Select(x => (x, GetEnumName(x))).ToList();

        public static bool IsNumberValidEnumValue<T>(int Number) where T : struct, Enum
        {
            // Cast<int> unboxes each value as int, so an enum whose underlying type is not int
            // throws InvalidCastException.
            return Enum.GetValues<T>().Cast<int>().Contains(Number);
        }
        public static bool IsNumberValidEnumValue<T>(object EnumValue) where T : struct, Enum
        {
            if (EnumValue == null)
            {
                return false;
            }
            // The cast unboxes, so the argument must be a boxed int or an int-backed enum. A long
            // or a string throws rather than returning false.
            return Enum.GetValues<T>().Cast<int>().Contains((int)EnumValue);
        }

        public static string GetEnumName(Enum enumValue)
        {
            var display = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault()?.GetCustomAttribute<DisplayAttribute>();
            if (display == null)
            {
                // Without [Display], this puts a space before every uppercase letter:
                // "ActionRequired" gives "Action Required" and "PDFFile" gives "P D F File".
                return string.Concat(enumValue.ToString().Select(y => char.IsUpper(y) ? $" {y}" : $"{y}")).TrimStart(' ');
            }
            return display.GetName();
        }

        /// <summary>
        /// Returns the [Description("...")] text for an enum value, falling back
        /// to the value name when no attribute is present.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // A value with no named member, such as an undefined number or combined flags ("A,
            // B"), finds no member and returns the raw ToString().
            var members = value.GetType().GetMember(value.ToString());
            if (members.Length == 0)
                return value.ToString();

            var attribute = (DescriptionAttribute?)members[0].GetCustomAttribute(typeof(DescriptionAttribute));
            return attribute?.Description ?? value.ToString();
        }

        /// <summary>
        /// Returns the condition description declared with
        /// <see cref="ActionRequiredConditionToRunAttribute"/>, falling back to
        /// the value name when no attribute is present.
        /// </summary>
        public static string GetActionRequiredConditionToRunDescription(this Enum enumValue)
        {
            var member = enumValue.GetType().GetMember(enumValue.ToString()).FirstOrDefault();
            return member?.GetCustomAttribute<ActionRequiredConditionToRunAttribute>()?.ConditionDescription
                ?? enumValue.ToString();
        }

    }
}
