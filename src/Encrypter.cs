/*
 * Encrypts text with a DES key derived from the password and returns Base64 of the IV followed by
 * the ciphertext. TryDecrypt reverses this by reading the first 8 bytes back as the IV. The IV
 * doubles as the salt for Rfc2898DeriveBytes, so both methods must use the same iteration count
 * and key length.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/* encrypt and decrypt any text with a password */
public class Encrypter {

    /// <summary>
    /// Both methods must share this value, or the derived keys differ and decryption fails.
    /// </summary>
    const int iterations = 1000;

    public Encrypter() {
        
    }

    public string Encrypt(string text, string password) {
        // Null text yields null rather than an exception, while empty text still produces an IV
        // plus one padded block.
        if(text == null)
            return null;

        if(string.IsNullOrEmpty(password))
            throw new ArgumentNullException("password");

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // The provider's random IV also serves as the salt, which is why it is stored with the
        // output.
        Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, des.IV , iterations);
        byte[] key = pdb.GetBytes(8);

        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream encStream = new CryptoStream(ms, des.CreateEncryptor(key, des.IV), CryptoStreamMode.Write)) {
                // Written straight to ms before any data enters encStream, so the 8 IV bytes
                // precede the ciphertext.
                ms.Write(des.IV, 0, des.IV.Length);
                byte[] plainBytes = Encoding.UTF8.GetBytes(text);
                encStream.Write(plainBytes, 0, plainBytes.Length);
                // Pads and emits the last block; without it ms.ToArray would lack the final
                // ciphertext block.
                encStream.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }

    public bool TryDecrypt(string encryptedText, string password, out string text) {
        if(string.IsNullOrEmpty(encryptedText) || string.IsNullOrEmpty(password)) {
            text = string.Empty;
            return false;
        }

        try {
            byte[] encrypted = Convert.FromBase64String(encryptedText);
            using (MemoryStream ms = new MemoryStream(encrypted)) {
                byte[] initVector = new byte[8];
                // Leaves the stream positioned at the ciphertext, which the decryptor then reads.
                ms.Read(initVector, 0, initVector.Length);
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(password, initVector, iterations);
                byte[] key = pdb.GetBytes(8);

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                using (CryptoStream encStream = new CryptoStream(ms, des.CreateDecryptor(key, initVector), CryptoStreamMode.Read)) {
                    using (StreamReader sr = new StreamReader(encStream)) {
                        text = sr.ReadToEnd();
                        return true;
                    }
                }
            }
        } catch(Exception e) {
            // Bad Base64, truncated data or a padding error from a wrong key end here as false
            // with empty text.
            UnityEngine.Debug.Log(e);
            text = string.Empty;
            return false;
        }

    }
}
