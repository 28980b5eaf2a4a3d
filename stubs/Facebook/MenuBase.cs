// Stand-in for the base of the Facebook SDK's example menus (Facebook.Unity.Example; no Facebook code; written
// for this project's callers). Drawn through the immediate-mode GUI stand-in, so nothing shows; a result is
// logged.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();

        protected void OnGUI() { GetGui(); }

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
            GUILayout.EndHorizontal();
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Debug.Log("[Facebook] null response");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("[Facebook] error response: " + result.Error);
            }
            else if (result.Cancelled)
            {
                Debug.Log("[Facebook] cancelled response: " + result.RawResult);
            }
            else
            {
                Debug.Log("[Facebook] success response: " + result.RawResult);
            }
        }
    }
}
