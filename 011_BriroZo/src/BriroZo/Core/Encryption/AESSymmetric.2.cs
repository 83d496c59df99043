using System.IO;
using System.Security.Cryptography;

namespace BriroZo.Core.Encryption;

/// <summary>
/// message structure:<br />
/// [16 byte HMAC salt] + [16 byte AES salt] + [16 byte AES block] + [encrypted data] + [32 byte signature]
/// </summary>
public static class AESSymmetric
{
    /// <summary>
    /// Every call draws fresh salts and a new IV, so encrypting the same data twice gives different
    /// output.
    /// </summary>
    public static byte[] Encrypt(byte[] unencryptedData, string password)
    {
        // build salts and IV
        byte[] hmacSalt = GenerateRandomBytes(ByteSize.Salt);
        byte[] aesSalt = GenerateRandomBytes(ByteSize.Salt);
        byte[] initVector = GenerateRandomBytes(ByteSize.InitVector);

        // build keys
        byte[] hmacKey = CreateSaltedKey(password, hmacSalt);
        // Using a separate salt makes the AES key differ from the HMAC key even though both come
        // from one password.
        byte[] aesKey = CreateSaltedKey(password, aesSalt);

        // encrypt data
        byte[] encryptedData;
        using (Aes aes = CreateAes())
            using (ICryptoTransform cryptor = aes.CreateEncryptor(aesKey, initVector))
                encryptedData = cryptor.TransformFinalBlock(unencryptedData, 0, unencryptedData.Length);

        // build message
        byte[] message = ArrayUtils.MergeArrays<byte>(ByteSize.Signature, hmacSalt, aesSalt, initVector, encryptedData);

        // calculate and append signature
        using (HMACSHA256 hmac = new HMACSHA256(hmacKey))
        {
            // The signature covers the salts, IV and ciphertext, and is then written over the last
            // 32 bytes.
            int signatureOffset = message.Length - ByteSize.Signature;
            byte[] signature = hmac.ComputeHash(message, 0, signatureOffset);
            signature.CopyTo(message, signatureOffset);
        }

        return message;
    }

    // the minimum size of a valid encrypted message
    private const int MinimumEncryptedMessageByteSize = ByteSize.Salt + ByteSize.Salt + ByteSize.InitVector + ByteSize.AesBlock + ByteSize.Signature;

    public static byte[] Decrypt(byte[] encryptedData, string password)
    {
        // The smallest valid message is 16+16+16+16+32 = 96 bytes. PKCS7 always produces at least
        // one cipher block.
        if (encryptedData.Length < MinimumEncryptedMessageByteSize)
            throw new ArgumentException("Invalid length of encrypted data");

        using BinaryReader reader = new BinaryReader(new MemoryStream(encryptedData));

        // These reads must follow the exact layout written by Encrypt: HMAC salt, then AES salt,
        // then IV.
        byte[] hmacSalt = reader.ReadBytes(ByteSize.Salt);
        byte[] aesSalt = reader.ReadBytes(ByteSize.Salt);
        byte[] initVector = reader.ReadBytes(ByteSize.InitVector);

        // get offset we're currently at in the buffer message and compute sizes
        long cipherTextOffset = reader.BaseStream.Position;
        // For example, a 112-byte message holds 112 − 48 − 32 = 32 bytes of ciphertext.
        int cipherTextSize = encryptedData.Length
                             - (int)cipherTextOffset
                             - ByteSize.Signature;

        // get the HMAC
        byte[] hmac = encryptedData[^ByteSize.Signature..];

        // generate a new HMAC for the entire message
        byte[] hmacKey = CreateSaltedKey(password, hmacSalt);

        // The signature is checked before decrypting, so a wrong password or altered bytes fail
        // here rather than during unpadding.
        using (HMACSHA256 hmacGenerator = new HMACSHA256(hmacKey))
        {
            int signatureOffset = encryptedData.Length - ByteSize.Signature;
            byte[] messageSignature = hmacGenerator.ComputeHash(encryptedData, 0, signatureOffset);
            // OR-ing the XOR of every byte pair takes the same time wherever the first mismatch
            // falls.
            int difference = 0;
            for (int i = 0; i < hmac.Length; i++)
                difference |= hmac[i] ^ messageSignature[i];
            if (difference != 0)
                throw new CryptographicException("Invalid signature");
        }

        byte[] aesKey = CreateSaltedKey(password, aesSalt);
        using Aes aes = CreateAes();
        using ICryptoTransform cryptor = aes.CreateDecryptor(aesKey, initVector);
        byte[] unencryptedData = cryptor.TransformFinalBlock(encryptedData, (int)cipherTextOffset, cipherTextSize);
        return unencryptedData;
    }

    /// <summary>
    /// Changing any of these sizes makes messages encrypted earlier unreadable.
    /// </summary>
    public static class ByteSize
    {
        internal const int AesBlock = 16;  // fixed to AES standard
        internal const int InitVector = 16; // value should match AesBlock
        internal const int Salt = 16; // recommended size of password salt 
        internal const int KeySize = 32; // AES256
        internal const int Signature = 32; // HMAC256
    }

    // recommended min number of iterations to generate valid salted keys (PBKDF2 spec)
    internal const int PasswordIterationCount = 100000;
    /// <summary>
    /// A single shared instance supplies the salts and IVs for every call.
    /// </summary>
    private static RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create();
    private static readonly System.Text.Encoding defaultEncoding = System.Text.Encoding.UTF8;

    /// <summary>
    /// Creates an instance of the Aes algorithm configured for use in this symmetric encryption context.
    /// </summary>
    /// <remarks>The returned Aes instance uses CBC (Cipher Block Chaining) mode and PKCS7 padding, which are
    /// standard for symmetric encryption operations. The instance should be disposed when no longer needed to release
    /// unmanaged resources.</remarks>
    /// <returns>An Aes instance ready for use with CBC mode and PKCS7 padding.</returns>
    private static Aes CreateAes()
    {
        // Encrypt and Decrypt must use the same mode and padding.
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }


    /// <summary>
    /// Derives a cryptographic key from the specified password and salt using the PBKDF2 algorithm with SHA-256.
    /// </summary>
    /// <remarks>This method is suitable for generating salted keys for password-based encryption scenarios. The
    /// 256-bit output is appropriate for use with AES-256 and similar algorithms.</remarks>
    /// <param name="password">The password from which to derive the key. Cannot be null.</param>
    /// <param name="passwordSalt">The salt value used to enhance the security of the generated key. Must be non-null and unique for each password.</param>
    /// <returns>A byte array containing the derived 256-bit key.</returns>
    private static byte[] CreateSaltedKey(string password, byte[] passwordSalt)
    {
        // The password is always encoded as UTF-8, regardless of the encoding passed to
        // EncryptString.
        byte[] passwordBytes = defaultEncoding.GetBytes(password);
        using Rfc2898DeriveBytes key = new (passwordBytes, passwordSalt, PasswordIterationCount, HashAlgorithmName.SHA256);
        // The 32-byte output makes Aes use a 256-bit key.
        return key.GetBytes(ByteSize.KeySize);
    }

    private static byte[] GenerateRandomBytes(int numberOfBytes)
    {
        byte[] bytes = new byte[numberOfBytes];
        randomNumberGenerator.GetBytes(bytes);
        return bytes;
    }
    
    /// <summary>
    /// The encoding applies to the value only. DecryptString must be given the same encoding to
    /// read it back.
    /// </summary>
    public static byte[] EncryptString(string value, string password, System.Text.Encoding? encoding= null)
    {
        byte[] bytes = (encoding ?? defaultEncoding).GetBytes(value);
        return Encrypt(bytes, password);
    }
    
    public static string DecryptString(byte[] encryptedData, string password, System.Text.Encoding? encoding= null)
    {
        byte[] bytes = Decrypt(encryptedData, password);
        return (encoding ?? defaultEncoding).GetString(bytes);
    }
}
