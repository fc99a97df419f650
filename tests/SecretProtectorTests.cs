/*
 * Tests round trips, wrong keys, malformed input and key derivation for SecretProtector, and
 * reopens its output with AesGcm directly to pin the stored layout.
 */
using System.Security.Cryptography;
using System.Text;
using Sailor.AI.Shared.Security;

namespace Sailor.AI.Shared.Tests;

public class SecretProtectorTests
{
    // Opens a protected value by its documented layout: marker, then nonce, tag, ciphertext.
    private static string Open(byte[] key, string protectedValue)
    {
        // After the v1: marker the base64 blob holds a 12-byte nonce, a 16-byte tag and then the
        // ciphertext, which is as long as the plaintext.
        var blob = Convert.FromBase64String(protectedValue["v1:".Length..]);
        var plain = new byte[blob.Length - 28];
        using var aes = new AesGcm(key, 16);
        aes.Decrypt(blob[..12], blob[28..], blob[12..28], plain);
        return Encoding.UTF8.GetString(plain);
    }

    [Fact]
    public void Protected_secret_round_trips_and_differs_each_time()
    {
        var protector = new SecretProtector("a passphrase");
        var first = protector.Protect("s3cret");

        Assert.Equal("s3cret", protector.Unprotect(first));
        Assert.NotEqual(first, protector.Protect("s3cret"));
        // An empty secret gives a blob of exactly 28 bytes, nonce and tag only.
        Assert.Equal("", protector.Unprotect(protector.Protect("")));
    }

    [Fact]
    public void Another_key_cannot_unprotect()
    {
        var protectedValue = new SecretProtector("key one").Protect("s3cret");
        var other = new SecretProtector("key two");

        Assert.ThrowsAny<CryptographicException>(() => other.Unprotect(protectedValue));
        // TryUnprotect turns the same failure into null.
        Assert.Null(other.TryUnprotect(protectedValue));
    }

    [Fact]
    public void Malformed_values_are_format_errors()
    {
        var protector = new SecretProtector("key");

        // Forty bytes without the v1: marker, and 27 bytes with it, one short of nonce plus tag,
        // are both rejected as format errors.
        Assert.Throws<FormatException>(() => protector.Unprotect(Convert.ToBase64String(new byte[40])));
        Assert.Throws<FormatException>(() => protector.Unprotect("v1:" + Convert.ToBase64String(new byte[27])));
    }

    [Fact]
    public void Key_is_32_base64_bytes_used_as_is_or_a_hashed_passphrase_and_never_blank()
    {
        var raw = RandomNumberGenerator.GetBytes(32);

        Assert.Equal("s3cret", Open(raw, new SecretProtector(Convert.ToBase64String(raw)).Protect("s3cret")));
        // "pass" decodes from base64 to 3 bytes, not 32, so it is hashed with SHA-256 into the
        // key.
        Assert.Equal("s3cret", Open(SHA256.HashData("pass"u8), new SecretProtector("pass").Protect("s3cret")));
        Assert.ThrowsAny<ArgumentException>(() => new SecretProtector(" "));
        Assert.ThrowsAny<ArgumentException>(() => new SecretProtector(null));
    }
}
