// Stand-in for the Facebook SDK (Facebook.Unity; no Facebook code; written for this project's callers). Nothing
// reaches Facebook: init succeeds on the next frame, app activation is logged, and a canvas payment answers
// unpaid.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IPayResult : IResult
    {
    }

    /// <summary>
    /// Every payment gets this fixed declined result and never a cancel, whereas the real SDK
    /// reports Facebook's actual answer.
    /// </summary>
    internal sealed class PayResult : IPayResult
    {
        public string Error { get { return "Payment declined"; } }
        public string RawResult { get { return "{\"error_code\":1383010,\"error_message\":\"Payment declined\"}"; } }
        public bool Cancelled { get { return false; } }
    }

    public static class FB
    {
        static FB()
        {
            UnityEngine.EngineHost.ResetHooks += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// onHideUnity and authResponse are ignored here.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            UnityEngine.StandInFrames.Later(1, () =>
            {
                IsInitialized = true;
                UnityEngine.Debug.Log("[Facebook] initialized");
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() { UnityEngine.Debug.Log("[Facebook] ActivateApp"); }

        public static class Canvas
        {
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                UnityEngine.Debug.Log("[Facebook] payment for " + product + " answered unpaid");
                UnityEngine.StandInFrames.Later(1, () => callback?.Invoke(new PayResult()));
            }
        }
    }
}
