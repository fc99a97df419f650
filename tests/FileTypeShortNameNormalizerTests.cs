/*
 * Pins down how file-type filter strings are cleaned: one case-insensitive prefix is stripped, a
 * shape check accepts MIME types and short extensions, and the format token is taken after a
 * slash.
 */
using Sailor.AI.Shared.FileTypes;

namespace Sailor.AI.Shared.Tests;

public class FileTypeShortNameNormalizerTests
{
    [Fact]
    public void StripDriftPrefix_removes_one_prefix_in_any_case()
    {
        Assert.Equal("wav", FileTypeShortNameNormalizer.StripDriftPrefix("filetype_wav"));
        // Only the first prefix goes; the rest is left as it is.
        Assert.Equal("FileType_wav", FileTypeShortNameNormalizer.StripDriftPrefix("FileType_FileType_wav"));
        Assert.Equal("wav", FileTypeShortNameNormalizer.StripDriftPrefix("wav"));
    }

    [Theory]
    [InlineData("audio/wav", true)]
    [InlineData("mpeg4", true)]
    [InlineData("flac2x", false)]
    [InlineData("x-wav", false)]
    [InlineData("", false)]
    public void LooksLikeMimeOrExtension_accepts_mime_and_short_tokens(string value, bool expected)
    {
        Assert.Equal(expected, FileTypeShortNameNormalizer.LooksLikeMimeOrExtension(value));
    }

    [Fact]
    public void ExtractFormatToken_takes_what_follows_the_first_slash()
    {
        Assert.Equal("x-wav", FileTypeShortNameNormalizer.ExtractFormatToken("audio/x-wav"));
        // Splitting stops at the first slash, so later slashes stay in the token.
        Assert.Equal("b/c", FileTypeShortNameNormalizer.ExtractFormatToken("a/b/c"));
        Assert.Equal("wav", FileTypeShortNameNormalizer.ExtractFormatToken("wav"));
    }
}
