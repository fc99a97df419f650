namespace Sailor.AI.Shared.FileTypes;

/// <summary>
/// Helpers for normalising incoming file-type filter values.
/// </summary>
public static class FileTypeShortNameNormalizer
{
    /// <summary>
    /// Prefix that may precede a file-type value and is stripped by
    /// <see cref="StripDriftPrefix"/>.
    /// </summary>
    public const string DriftPrefix = "FileType_";

    /// <summary>
    /// Strips <see cref="DriftPrefix"/> from a trimmed token. Returns <paramref name="trimmed"/> unchanged if empty or prefix absent.
    /// </summary>
    public static string StripDriftPrefix(string trimmed)
    {
        if (string.IsNullOrEmpty(trimmed))
        {
            return trimmed;
        }

        // The match ignores case, so "filetype_wav" gives "wav". Only one prefix is removed.
        if (!trimmed.StartsWith(DriftPrefix, StringComparison.OrdinalIgnoreCase))
        {
            return trimmed;
        }

        return trimmed[DriftPrefix.Length..];
    }

    /// <summary>
    /// True for a MIME-looking token or a bare alphanumeric token of at most 5 chars.
    /// </summary>
    public static bool LooksLikeMimeOrExtension(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return false;
        }

        if (s.Contains('/'))
        {
            return true; // e.g. audio/wav, video/mp4
        }

        // char.IsLetterOrDigit accepts any Unicode letter or digit. "mpeg4" passes; "flac2x" at 6
        // chars does not.
        return s.Length <= 5 && s.All(char.IsLetterOrDigit); // e.g. wav
    }

    /// <summary>
    /// Extracts the format token from a MIME <c>A/B</c> filter segment. Returns the input unchanged if it has no slash.
    /// </summary>
    public static string ExtractFormatToken(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }

        var slash = s.IndexOf('/');
        // Splits at the first slash: "audio/x-wav" gives "x-wav", "a/b/c" gives "b/c", and a
        // trailing slash gives "".
        return slash < 0 ? s : s[(slash + 1)..];
    }
}
