/*
 * Reads claims from a ClaimsIdentity and from the payload of a JWT string, decoding its base64url
 * segment into one claim per top-level JSON property.
 */
using System.Security.Claims;
using System.Text.Json;

namespace Sailor.AI.Shared
{
    public static class AuthHelper
    {
        public static string GetClaim(this ClaimsIdentity user, string claimType)
        {
            return user.Claims.FirstOrDefault(c => c.Type == claimType)?.Value;
        }

        public static IEnumerable<Claim> ParseClaimsFromJwt(string jwt)
        {
            // Takes the second dot-separated segment; an array or object value becomes a single
            // claim holding its raw JSON text.
            return JsonSerializer.Deserialize<Dictionary<string, object>>(ParseBase64WithoutPadding(jwt.Split('.')[1]))
                .Select(kvp => new Claim(kvp.Key, kvp.Value.ToString()));
        }

        private static byte[] ParseBase64WithoutPadding(string base64)
        {
            // Turns base64url into base64 and restores padding, so "eyJ" (length 3) becomes
            // "eyJ=".
            base64 = base64.Replace('-', '+').Replace('_', '/');
            switch (base64.Length % 4)
            {
                case 2: base64 += "=="; break;
                case 3: base64 += "="; break;
            }
            return Convert.FromBase64String(base64);
        }
    }
}
