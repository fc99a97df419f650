namespace Sailor.AI.Shared;

/// <summary>
/// Marks an enum member with a human-readable condition text. Consumed by
/// <see cref="EnumHelper.GetActionRequiredConditionToRunDescription"/>.
/// <see cref="EnumHelper.GetDescription(System.Enum)"/> ignores this attribute.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class ActionRequiredConditionToRunAttribute : Attribute
{
    public string ConditionDescription { get; }

    /// <summary>
    /// The text is stored as given. A null here makes GetActionRequiredConditionToRunDescription
    /// fall back to the member name.
    /// </summary>
    public ActionRequiredConditionToRunAttribute(string conditionDescription)
    {
        ConditionDescription = conditionDescription;
    }
}
