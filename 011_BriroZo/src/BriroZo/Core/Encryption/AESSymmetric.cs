/*
 * Password-based encrypt-then-MAC. Encrypt draws two random salts and an IV, derives two 32-byte
 * keys from the password with PBKDF2-SHA256, encrypts with AES-CBC and writes an HMAC-SHA256 over
 * everything before it. Decrypt reads the same layout back (salt, salt, IV, ciphertext, 32-byte
 * signature), rebuilds both keys, checks the HMAC and only then decrypts. The string wrappers add
 * only text encoding, UTF-8 unless another encoding is passed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BriroZo.Core.Encryption
{
	public static class AESSymmetric
	{
		private static RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create();

		private static readonly Encoding defaultEncoding = Encoding.UTF8;

		internal const int PasswordIterationCount = 100000;
		/// <summary>
		/// 16 + 16 bytes of salt, a 16-byte IV, at least one 16-byte PKCS7-padded block and a
		/// 32-byte HMAC add up to 96, the smallest output Encrypt produces.
		/// </summary>
		private const int MinimumEncryptedMessageByteSize = 96;

		// https://crypto.stackexchange.com/a/11984
		// https://crypto.stackexchange.com/a/5694
		// use encrypt-then-mac
		public static byte[] Encrypt(
			byte[] unencryptedData,
			string password)
		{
			var aesSalt = GenerateRandomBytes(ByteSize.Salt);
			var signSalt = GenerateRandomBytes(ByteSize.Salt);
			var initializationVector = GenerateRandomBytes(ByteSize.InitVector);

			var aesKey = CreateSaltedKey(password, aesSalt);
			var signKey = CreateSaltedKey(password, signSalt);

			byte[] encryptedBytes;

			using (var aes = CreateAes())
			{
				using (var encryptor = aes.CreateEncryptor(signKey, initializationVector))
				{
					encryptedBytes = encryptor.TransformFinalBlock(unencryptedData, 0, unencryptedData.Length);
				}
			}

			// The HMAC step below writes into the last ByteSize.Signature bytes, giving the layout
			// Decrypt reads; a 100-byte input pads to 112 bytes of ciphertext, for 16+16+16+112+32
			// = 192 bytes.
			var contents = ArrayUtils.MergeArrays<byte>(ByteSize.Signature, new[] { aesSalt, signSalt, initializationVector, encryptedBytes });

			// signature starts from the empty blob
			using (var hmac = new HMACSHA256(aesKey))
			{
				var length = contents.Length - ByteSize.Signature;
				// The hash covers every byte before the signature slot, salts and IV included, so
				// changing any of them makes Decrypt reject the message.
				hmac.ComputeHash(contents, 0, length).CopyTo(contents, length);
			}

			return contents;
		}

		public static byte[] Decrypt(
			byte[] encryptedData,
			string password)
		{
			if (encryptedData.Length < MinimumEncryptedMessageByteSize)
			{
				throw new ArgumentException("Invalid length of encrypted data");
			}

			var binaryReader = new BinaryReader(new MemoryStream(encryptedData));

			var aesSalt = binaryReader.ReadBytes(ByteSize.Salt);
			var signSalt = binaryReader.ReadBytes(ByteSize.Salt);
			var initializationVector = binaryReader.ReadBytes(ByteSize.InitVector);

			// After the three reads the position is 48, so the ciphertext runs from here up to the
			// trailing 32-byte signature.
			var cipherStartIndex = (int)binaryReader.BaseStream.Position;
			var encryptedLength = encryptedData.Length - cipherStartIndex - ByteSize.Signature;

			var signature = encryptedData[^ByteSize.Signature..];

			var aesKey = CreateSaltedKey(password, aesSalt);
			var signKey = CreateSaltedKey(password, signSalt);

			// signature starts from the empty blob
			using (var hmac = new HMACSHA256(aesKey))
			{
				var length = encryptedData.Length - ByteSize.Signature;
				var computedHash = hmac.ComputeHash(encryptedData, 0, length);

				// Every byte pair is compared and the differences OR-ed together before any
				// decision, so the loop length doesn't depend on where a mismatch is; a wrong
				// password derives different keys and fails here.
				var difference = 0;
				for (int i = 0; i < signature.Length; i++)
				{
					difference |= signature[i] ^ computedHash[i];
				}

				if (difference is not 0)
				{
					throw new CryptographicException("Invalid signature");
				}
			}

			using var aes = CreateAes();
			using var decryptor = aes.CreateDecryptor(signKey, initializationVector);
			return decryptor.TransformFinalBlock(encryptedData, cipherStartIndex, encryptedLength);
		}

		private static Aes CreateAes()
		{
			var aes = Aes.Create();

			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			return aes;
		}

		private static byte[] CreateSaltedKey(
			string password,
			byte[] passwordSalt)
		{
			// The same password and salt always derive the same 32-byte key, which is how Decrypt
			// rebuilds the keys from the stored salts.
			return Rfc2898DeriveBytes.Pbkdf2(defaultEncoding.GetBytes(password), passwordSalt, PasswordIterationCount, HashAlgorithmName.SHA256, 32);
		}

		private static byte[] GenerateRandomBytes(int numberOfBytes)
		{
			var bytes = new byte[numberOfBytes];
			randomNumberGenerator.GetBytes(bytes);
			return bytes;
		}

		public static byte[] EncryptString(
			string value,
			string password,
			Encoding? encoding = null)
		{
			return Encrypt((encoding ?? defaultEncoding).GetBytes(value), password);
		}

		public static string DecryptString(
			byte[] encryptedData,
			string password,
			Encoding? encoding = null)
		{
			var dencryptedData = Decrypt(encryptedData, password);
			return (encoding ?? defaultEncoding).GetString(dencryptedData);
		}

		public static class ByteSize
		{
			internal const int AesBlock = 16; // Aes256.Block size
			internal const int InitVector = 16;
			internal const int Salt = 16;
			internal const int KeySize = 32; // Aes256.KeySize
			internal const int Signature = 32;
		}
	}
}
