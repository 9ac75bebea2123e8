/*
 * Applies RSA as raw modular exponentiation over byte blocks: each public or private key overload
 * picks the exponent (Exponent or D) and the modulus, then Transform cuts the input into blocks,
 * raises each block to the exponent modulo the modulus and concatenates the results. Encryption
 * uses blocks one byte shorter than the modulus while decryption reads full modulus-length blocks,
 * so the two directions must be paired with matching keys. Signing hashes the data and encrypts
 * the hash; verifying hashes again, decrypts the signature and compares bytes.
 */
namespace ZalmeNia.Core;

using System;
using System.IO;
using System.Security.Cryptography;

internal class RsaHelper
{
		public static byte[] Encrypt(byte[] data, RsaPublicKey publicKey)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (publicKey == null)
      {
        throw new ArgumentNullException("publicKey");
      }
            // For a 128-byte modulus this gives 127-byte blocks, so 300 bytes of input are
            // processed as blocks of 127, 127 and 46.
            int num = publicKey.Modulus.Length - 1;
            return Transform(data, publicKey, num);
    }

    public static byte[] Decrypt(byte[] data, RsaPrivateKey privateKey)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (privateKey == null)
      {
        throw new ArgumentNullException("privateKey");
      }
            // Decryption reads one full modulus length per block, 128 bytes for a 128-byte
            // modulus.
            int num = privateKey.Modulus.Length;
            return Transform(data, privateKey, num);
    }

    public static byte[] SignData(byte[] data, RsaPublicKey publicKey, HashAlgorithm hash)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (publicKey == null)
      {
        throw new ArgumentNullException("publicKey");
      }
      if (hash == null)
      {
        throw new ArgumentNullException("hash");
      }
            // The hash, not the data itself, is what gets transformed, so the signature covers
            // only the hash output.
            byte[] buffer = hash.ComputeHash(data);
            byte[] buffer2 = RsaHelper.Encrypt(buffer, publicKey);
            return buffer2;
    }

    public static bool VerifyData(byte[] data, RsaPrivateKey privateKey, HashAlgorithm hash, byte[] signature)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (privateKey == null)
      {
        throw new ArgumentNullException("privateKey");
      }
      if (hash == null)
      {
        throw new ArgumentNullException("hash");
      }
      if (signature == null)
      {
        throw new ArgumentNullException("signature");
      }
            byte[] buffer = hash.ComputeHash(data);
            byte[] buffer2 = Decrypt(signature, privateKey);
            // A length mismatch, including a null decrypt result, fails without comparing;
            // otherwise the loop returns false at the first differing byte.
            if ((buffer2 != null) && (buffer2.Length == buffer.Length))
            {
                for (int i = 0; i < buffer2.Length; i++)
                {
                    if (buffer2[i] != buffer[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
    }

		public static byte[] Encrypt(byte[] data, RsaPrivateKey privateKey)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (privateKey == null)
      {
        throw new ArgumentNullException("privateKey");
      }
            // Same block sizing as the public key Encrypt, with D taken as the exponent in
            // Transform.
            int num = privateKey.Modulus.Length - 1;
            return Transform(data, privateKey, num);
    }

		public static byte[] Decrypt(byte[] data, RsaPublicKey publicKey)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (publicKey == null)
      {
        throw new ArgumentNullException("publicKey");
      }
            int num = publicKey.Modulus.Length;
            return Transform(data, publicKey, num);
    }

    public static byte[] SignData(byte[] data, RsaPrivateKey privateKey, HashAlgorithm hash)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (privateKey == null)
      {
        throw new ArgumentNullException("privateKey");
      }
      if (hash == null)
      {
        throw new ArgumentNullException("hash");
      }
            byte[] buffer = hash.ComputeHash(data);
            // The private key Encrypt raises the hash to D; VerifyData with the matching public
            // key reverses it with Exponent.
            byte[] buffer2 = RsaHelper.Encrypt(buffer, privateKey);
            return buffer2;
    }

    public static bool VerifyData(byte[] data, RsaPublicKey publicKey, HashAlgorithm hash, byte[] signature)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      if (publicKey == null)
      {
        throw new ArgumentNullException("publicKey");
      }
      if (hash == null)
      {
        throw new ArgumentNullException("hash");
      }
      if (signature == null)
      {
        throw new ArgumentNullException("signature");
      }
            byte[] buffer = hash.ComputeHash(data);
            byte[] buffer2 = RsaHelper.Decrypt(signature, publicKey);
            if ((buffer2 != null) && (buffer2.Length == buffer.Length))
            {
                for (int i = 0; i < buffer2.Length; i++)
                {
                    if (buffer2[i] != buffer[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
    }

		/// <summary>
		/// The final block may be shorter than blockSize; each result is written with as many bytes
		/// as GetBytes returns, and an empty input yields an empty array.
		/// </summary>
		private static byte[] Transform(byte[] data, RsaPublicKey publicKey, int blockSize)
    {
      BigInteger exponent = new BigInteger(publicKey.Exponent);
      BigInteger modulus = new BigInteger(publicKey.Modulus);
            int offset = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                while (offset < data.Length)
                {
                    int length = Math.Min(blockSize, data.Length - offset);
                    byte[] block = new byte[length];
                    Buffer.BlockCopy(data, offset, block, 0, length);
                    BigInteger value = new BigInteger(block);
                    BigInteger result = value.ModPow(exponent, modulus);
                    byte[] bytes = result.GetBytes();
                    stream.Write(bytes, 0, bytes.Length);
                    offset += length;
                }
                return stream.ToArray();
            }
    }

		/// <summary>
		/// Identical to the public key Transform except that D is used as the exponent.
		/// </summary>
		private static byte[] Transform(byte[] data, RsaPrivateKey privateKey, int blockSize)
    {
      BigInteger exponent = new BigInteger(privateKey.D);
      BigInteger modulus = new BigInteger(privateKey.Modulus);
            int offset = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                while (offset < data.Length)
                {
                    int length = Math.Min(blockSize, data.Length - offset);
                    byte[] block = new byte[length];
                    Buffer.BlockCopy(data, offset, block, 0, length);
                    BigInteger value = new BigInteger(block);
                    BigInteger result = value.ModPow(exponent, modulus);
                    byte[] bytes = result.GetBytes();
                    stream.Write(bytes, 0, bytes.Length);
                    offset += length;
                }
                return stream.ToArray();
            }
    }

}
