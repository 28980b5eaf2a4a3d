// Stand-in for the class that Unity IAP generates with the obfuscated Google Play public key (no Unity code).
// The data is a placeholder: no key is held and nothing is decoded.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        private static readonly byte[] data = System.Text.Encoding.ASCII.GetBytes("GOOGLE_PLAY_KEY_PLACEHOLDER");

        public static byte[] Data() { return data; }
    }
}
