/*
 * Gathers shared constants: the key used for encryption, the default pool size, the mixer
 * attenuation range in decibels, store, social and legal web addresses, and a position far outside
 * the world.
 */
using UnityEngine;

namespace Lorrorio.RenmeFen
{
    public static class Constants
    {
        public const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// The default number of pooled instances when no other size is given.
        /// </summary>
        public const int DefaultPoolSize = 4;

        /// <summary>
        /// Attenuation bounds in decibels, where -80 is the quietest level Unity's mixer reaches
        /// and 0 leaves the level unchanged.
        /// </summary>
        public const float MinAudioAttenuation = -80f;
        public const float MaxAudioAttenuation = 0f;

        //HTTP and Contacts
        public const string FBUrl = "https://www.facebook.com/ExampleStudio/";
        public const string TwitterUrl = "https://twitter.com/ExampleStudio";
        public const string AppleStoreURL = "itms-apps://itunes.apple.com/app/id0000000000";
        public const string GoogleStoreURL = "market://details?id=com.example.laps";
        public const string AppleMoreGamesURL = "https://itunes.apple.com/developer/example-studio/id0000000000";
        public const string GoogleMoreGamesURL = "https://play.google.com/store/apps/dev?id=0000000000000000000";
        public const string SupportURL = "support@studio.example";
        public const string TermsOfServiceURL = "http://studio.example/en/terms-of-service.html";
        public const string PrivacyPolicyURL = "http://studio.example/en/privacy-policy.html";
        public const string WebsiteURL = "http://studio.example/";

        //CONTROLS
        public static Vector3 OutOfWorldVector = new Vector3(-1000f, -1000f, -1000f);
    }
}
