// Stand-in for the in-house data protection library: the shipped data files are plain, so Decrypt
// returns its input. No cipher is written here.
namespace Obfuscation
{
    public static class Util
    {
        public static byte[] Decrypt(byte[] data)
        {
            return data;
        }
    }
}
