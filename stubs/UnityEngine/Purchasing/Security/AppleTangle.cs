// Stand-in for the class that Unity IAP generates with the obfuscated Apple root certificate (no Unity code).
// The data is a placeholder: no certificate is held and nothing is decoded.
namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        private static readonly byte[] data = System.Text.Encoding.ASCII.GetBytes("APPLE_ROOT_CERT_PLACEHOLDER");

        public static byte[] Data() { return data; }
    }
}
