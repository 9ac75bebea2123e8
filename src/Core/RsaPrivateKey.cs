/*
 * Holds an RSA key's Modulus and D bytes, both null until set.
 */
namespace ZalmeNia.Core;

internal class RsaPrivateKey
{
    public byte[] Modulus = null;
    public byte[] D = null;
}
