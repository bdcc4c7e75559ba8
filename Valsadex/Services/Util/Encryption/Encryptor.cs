/*
 * Returns a Base64 HMAC-SHA256 of the text's UTF-8 bytes, keyed by the configured key. The 32-byte
 * hash becomes 44 characters, and equal inputs give equal strings.
 */
using System.Security.Cryptography;
using System.Text;
using Valsadex.Services.Interfaces;

namespace Valsadex.Services.Util.Encryption;

public class Encryptor : IEncryptor
{
    private readonly EncryptionSettings settings;

    public Encryptor(EncryptionSettings settings)
    {
        this.settings = settings;
    }

    public string Encrypt(string text)
    {
        return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(settings.Key), Encoding.UTF8.GetBytes(text)));
    }
}
