/*
 * Holds the key, as text, that Encryptor uses for its keyed hash.
 */
namespace Valsadex.Services.Util.Encryption;

public class EncryptionSettings
{
    public string Key { get; set; }
}
