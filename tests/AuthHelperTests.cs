/*
 * Checks that claims parsed from a hand-built token's payload can be looked up by type, and that
 * base64url payloads of every unpadded length decode.
 */
using System.Security.Claims;
using System.Text;

namespace Sailor.AI.Shared.Tests;

public class AuthHelperTests
{
    /// <summary>
    /// Header and signature are placeholders; only the middle base64url segment carries claims.
    /// </summary>
    private static string Jwt(string payload) =>
        "header." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".signature";

    [Fact]
    public void Claims_from_a_token_are_found_by_type()
    {
        var user = new ClaimsIdentity(AuthHelper.ParseClaimsFromJwt(Jwt("""{"sub":"u1","roles":["a","b"],"n":5}""")));

        Assert.Equal("u1", user.GetClaim("sub"));
        // Arrays come back as their raw JSON text, and numbers as their digits.
        Assert.Equal("""["a","b"]""", user.GetClaim("roles"));
        Assert.Equal("5", user.GetClaim("n"));
        Assert.Null(user.GetClaim("email"));
    }

    [Theory]
    [InlineData("""{"name":"a???"}""")]  // base64url length % 4 == 0, with '_'
    [InlineData("""{"name":"ab~~~"}""")] // % 4 == 2, with '-'
    [InlineData("""{"name":"???"}""")]   // % 4 == 3
    public void Base64url_payload_is_read_without_padding(string payload)
    {
        var claim = Assert.Single(AuthHelper.ParseClaimsFromJwt(Jwt(payload)));

        // Skipping the 9 characters of {"name":" and the closing two leaves the value, for example
        // ??? in the third case.
        Assert.Equal(("name", payload[9..^2]), (claim.Type, claim.Value));
    }
}
