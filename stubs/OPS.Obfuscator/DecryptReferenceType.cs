// Stand-in for the outside string decryptor of the OPS obfuscator (OPS.Obfuscator), which can't be had.
// It decodes nothing: every hidden string comes back as the text it was given.
namespace OPS.Obfuscator
{
    public static class DecryptReferenceType
    {
        public static string DecryptStringFromBytesReferenceMethod(string value, bool unused, int key)
        {
            return value;
        }
    }
}
