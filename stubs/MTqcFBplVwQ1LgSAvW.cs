// Stand-in for the obfuscator's runtime class, which the protected build injected and which is
// not in the tree. It is compiled into the program. Its string call returns the empty string for
// every id: no text is decoded and none is kept here.
using System.Reflection;
using System.Security.Cryptography;

namespace JamL9h7kWK442Klksl
{
    internal static class MTqcFBplVwQ1LgSAvW
    {
        // The hidden string with this id: always the empty string here.
        internal static string AMk7OuQ3ex(int id)
        {
            return string.Empty;
        }

        // Opaque predicate: the value that sends control into the branch holding the method's work.
        internal static bool UUT7EVFPS0(int id)
        {
            return id == 240 || id == 244 || id == 256 || id == 260;
        }

        // 16-byte hash.
        internal static byte[] B4R76OkQIr(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        // The cipher the licence stores use.
        internal static SymmetricAlgorithm TS97SCGBPg()
        {
            return Aes.Create();
        }

        internal static string GetAssemblyLocation(Assembly assembly)
        {
            return assembly.Location;
        }
    }
}

namespace InitHelper
{
    // Stand-in for the same runtime's start guard, which the protected build calls at the start of
    // constructors. It has nothing to do here.
    internal static class InitGuard
    {
        internal static void Initialize()
        {
        }
    }
}
