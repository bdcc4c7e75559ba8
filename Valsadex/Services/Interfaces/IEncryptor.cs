/*
 * Contract with one method that maps a text string to another string.
 */
namespace Valsadex.Services.Interfaces;

public interface IEncryptor
{
    string Encrypt(string text);
}
