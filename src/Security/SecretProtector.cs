using System;
using System.Security.Cryptography;
using System.Text;

namespace Sailor.AI.Shared.Security;

/// <summary>
/// Symmetric authenticated encryption (AES-256-GCM) for secrets that must be
/// given back in plaintext while being kept encrypted at rest.
///
/// Ciphertext is a version marker followed by base64 of a 12-byte nonce + 16-byte
/// tag + ciphertext, so it round-trips through a plain string field with no
/// separate nonce storage. The key should be Base64 of 32 random bytes;
/// anything that isn't valid Base64 of exactly 32 bytes is SHA-256'd into the
/// key instead, so a plain passphrase still works.
/// </summary>
public sealed class SecretProtector
{
    private const string Marker = "v1:";
    private const int NonceSize = 12;   // GCM standard.
    private const int TagSize = 16;     // GCM standard.

    // Kept for callers that name it. The constructor never falls back to it.
    public const string DevFallbackKey = "DEV_FALLBACK_KEY_PLACEHOLDER";

    private readonly byte[] _key;

    public SecretProtector(string key)
    {
        // A null or blank key throws, so an unconfigured environment never uses a key that is
        // written in the code.
        ArgumentException.ThrowIfNullOrWhiteSpace(key);
        _key = DeriveKey(key);
    }

    public string Protect(string plaintext)
    {
        ArgumentNullException.ThrowIfNull(plaintext);

        var plainBytes = Encoding.UTF8.GetBytes(plaintext);
        // A fresh random nonce on each call means the same plaintext protects to a different
        // string every time. A nonce must never repeat under one key.
        var nonce = RandomNumberGenerator.GetBytes(NonceSize);
        var cipher = new byte[plainBytes.Length];
        var tag = new byte[TagSize];

        using var aes = new AesGcm(_key, TagSize);
        aes.Encrypt(nonce, plainBytes, cipher, tag);

        // The layout is nonce [0..12), tag [12..28), ciphertext [28..). GCM keeps the length, so a
        // 5-byte secret gives a 33-byte blob.
        var blob = new byte[NonceSize + TagSize + cipher.Length];
        Buffer.BlockCopy(nonce, 0, blob, 0, NonceSize);
        Buffer.BlockCopy(tag, 0, blob, NonceSize, TagSize);
        Buffer.BlockCopy(cipher, 0, blob, NonceSize + TagSize, cipher.Length);

        return Marker + Convert.ToBase64String(blob);
    }

    /// <exception cref="FormatException">Value isn't a recognised ciphertext.</exception>
    /// <exception cref="CryptographicException">The key doesn't match or the blob was tampered with.</exception>
    public string Unprotect(string protectedValue)
    {
        ArgumentNullException.ThrowIfNull(protectedValue);

        if (!protectedValue.StartsWith(Marker, StringComparison.Ordinal))
            throw new FormatException("Protected value is missing the expected version marker.");

        // Invalid Base64 after the marker throws FormatException.
        var blob = Convert.FromBase64String(protectedValue[Marker.Length..]);
        // Exactly 28 bytes is accepted: an empty plaintext round-trips to an empty string.
        if (blob.Length < NonceSize + TagSize)
            throw new FormatException("Protected value is too short to be valid.");

        var nonce = blob.AsSpan(0, NonceSize);
        var tag = blob.AsSpan(NonceSize, TagSize);
        var cipher = blob.AsSpan(NonceSize + TagSize);
        var plain = new byte[cipher.Length];

        using var aes = new AesGcm(_key, TagSize);
        // Throws CryptographicException when the tag does not verify, before any plaintext is
        // returned.
        aes.Decrypt(nonce, cipher, tag, plain);

        return Encoding.UTF8.GetString(plain);
    }

    /// <summary>Decrypts, or returns null if the value isn't decryptable with this key (wrong key, corrupted, absent).</summary>
    public string? TryUnprotect(string protectedValue)
    {
        if (string.IsNullOrEmpty(protectedValue))
            return null;
        // Every failure is swallowed, so callers cannot tell a wrong key from corrupted or
        // malformed input.
        try
        {
            return Unprotect(protectedValue);
        }
        catch
        {
            return null;
        }
    }

    private static byte[] DeriveKey(string key)
    {
        if (!string.IsNullOrWhiteSpace(key))
        {
            try
            {
                var raw = Convert.FromBase64String(key);
                // Base64 that decodes to any other length is hashed as text, not as the decoded
                // bytes.
                if (raw.Length == 32)
                    return raw;
            }
            catch (FormatException)
            {
                // Not Base64 - fall through to the passphrase path.
            }
        }

        return SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
    }
}
