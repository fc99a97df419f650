/*
 * Exercises the enum helpers on a small enum where one member carries display, description and
 * condition attributes and the other carries none, so both the attribute path and the name
 * fallback are hit.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Sailor.AI.Shared.Tests;

public class EnumHelperTests
{
    public enum Step
    {
        /// <summary>
        /// Starting at 1 leaves 0 undefined, which the boxed-zero check relies on.
        /// </summary>
        [Display(Name = "First step")]
        [Description("Runs first")]
        [ActionRequiredConditionToRun("When nothing ran")]
        First = 1,
        ActionRequired = 2,
    }

    [Fact]
    public void GetEnumList_gives_the_display_name_else_spaces_before_capitals()
    {
        // ActionRequired has no Display attribute, so its name is split before each capital.
        Assert.Equal(new List<(Step, string)> { (Step.First, "First step"), (Step.ActionRequired, "Action Required") }, EnumHelper.GetEnumList<Step>());
    }

    [Fact]
    public void IsNumberValidEnumValue_checks_ints_and_boxed_values()
    {
        Assert.True(EnumHelper.IsNumberValidEnumValue<Step>(2));
        Assert.False(EnumHelper.IsNumberValidEnumValue<Step>(3));
        Assert.True(EnumHelper.IsNumberValidEnumValue<Step>((object)Step.First));
        Assert.False(EnumHelper.IsNumberValidEnumValue<Step>((object)0));
        // A null box is rejected rather than thrown on.
        Assert.False(EnumHelper.IsNumberValidEnumValue<Step>((object)null));
    }

    [Fact]
    public void Attribute_texts_fall_back_to_the_name()
    {
        Assert.Equal("Runs first", Step.First.GetDescription());
        Assert.Equal("ActionRequired", Step.ActionRequired.GetDescription());
        // An undefined value such as 7 falls back to its number as text.
        Assert.Equal("7", ((Step)7).GetDescription());
        Assert.Equal("When nothing ran", Step.First.GetActionRequiredConditionToRunDescription());
        Assert.Equal("ActionRequired", Step.ActionRequired.GetActionRequiredConditionToRunDescription());
    }
}
