/*
 * Checks culture-based string choice and the empty-string fallback helper.
 */
using System.Globalization;

namespace Sailor.AI.Shared.Tests;

public class StringHelperTests
{
    [Theory]
    [InlineData("ar-SA", "arabic")]
    [InlineData("en-US", "english")]
    public void GetStringBasedOnCulture_picks_arabic_only_under_arabic(string culture, string expected)
    {
        // The current culture is saved and restored so the change cannot leak into other tests on
        // this thread.
        var before = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            Assert.Equal(expected, StringHelper.GetStringBasedOnCulture("arabic", "english"));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void Or_replaces_only_an_empty_value()
    {
        Assert.Equal("default", "".Or("default"));
        // A single space is not empty, so it is kept.
        Assert.Equal(" ", " ".Or("default"));
        Assert.Equal("value", "value".Or("default"));
    }
}
