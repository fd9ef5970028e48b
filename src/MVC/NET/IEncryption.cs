/*
 * Pairs Encrypt and Decrypt on strings, each keyed by a password and a salt byte array.
 */
namespace NORLENIA.MVC.NET
{
    public interface IEncryption
    {
        string Encrypt(string inputText, string password, byte[] salt);

        string Decrypt(string inputText, string password, byte[] salt);
    }
}
