namespace ZalmeNia.Core;

/// <summary>
/// Unsigned big-endian integer over System.Numerics.BigInteger, as the RSA key bytes are stored.
/// </summary>
internal class BigInteger
{
    private readonly System.Numerics.BigInteger value;

    public BigInteger(byte[] data)
    {
        // System.Numerics reads little-endian two's complement, so the bytes are reversed and a
        // zero byte is appended to keep the value positive.
        byte[] bytes = new byte[data.Length + 1];
        for (int i = 0; i < data.Length; i++)
        {
            bytes[i] = data[data.Length - 1 - i];
        }
        this.value = new System.Numerics.BigInteger(bytes);
    }

    private BigInteger(System.Numerics.BigInteger value)
    {
        this.value = value;
    }

    public BigInteger ModPow(BigInteger exponent, BigInteger modulus)
    {
        return new BigInteger(System.Numerics.BigInteger.ModPow(this.value, exponent.value, modulus.value));
    }

    /// <summary>
    /// Big-endian bytes without leading zeros.
    /// </summary>
    public byte[] GetBytes()
    {
        byte[] bytes = this.value.ToByteArray();
        int length = bytes.Length;
        while (length > 0 && bytes[length - 1] == 0)
        {
            length--;
        }
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            result[i] = bytes[length - 1 - i];
        }
        return result;
    }
}
