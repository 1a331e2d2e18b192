// Stand-in for Unity IAP's key obfuscator (UnityEngine.Purchasing.Security): undoes the key; the validator reads nothing anyway.
namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        // Returns a copy of the data with each byte xor-ed with the key. The slice order is not undone:
        // the only reader, CrossPlatformValidator, refuses every receipt without looking at the key.
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            var result = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ key);
            }
            return result;
        }
    }
}
