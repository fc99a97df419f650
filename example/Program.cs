using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Text;
using Sailor.AI.Shared;
using Sailor.AI.Shared.FileTypes;
using Sailor.AI.Shared.Security;

// A secret kept encrypted at rest and given back in plaintext.
var protector = new SecretProtector("an example passphrase");
var protectedSecret = protector.Protect("my api key");
Console.WriteLine($"Protected:   {protectedSecret}");
Console.WriteLine($"Unprotected: {protector.Unprotect(protectedSecret)}");

// A claim read from a token's payload.
var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("""{"sub":"user-42","role":"admin"}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_');
var user = new ClaimsIdentity(AuthHelper.ParseClaimsFromJwt($"header.{payload}.signature"));
Console.WriteLine($"Role claim:  {user.GetClaim("role")}");

// An enum's display names.
foreach (var (value, name) in EnumHelper.GetEnumList<Priority>())
    Console.WriteLine($"{(int)value} = {name}");

// A file-type filter value cleaned up.
var filter = FileTypeShortNameNormalizer.StripDriftPrefix("FileType_audio/x-wav");
Console.WriteLine($"Filter:      {FileTypeShortNameNormalizer.ExtractFormatToken(filter)} (looks like a type: {FileTypeShortNameNormalizer.LooksLikeMimeOrExtension(filter)})");

enum Priority
{
    Low,
    [Display(Name = "Needs attention")]
    High,
    ActionRequired,
}
