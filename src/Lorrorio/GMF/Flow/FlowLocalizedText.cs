/*
 * Localized text component that reads and writes its string through the first UIBehaviour on the
 * same GameObject that UIConnectors can both read and write as a string. It finds that component
 * lazily and caches it. Init runs the base setup only when such a component exists. Without one,
 * Text reads as empty and writes are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow
{
    public class FlowLocalizedText : Localization.LocalizedTextBase
    {
        UIBehaviour _cachedTextComponent = null;

        UIBehaviour TextComponent
        {
            get
            {
                // Unity's bool conversion makes a destroyed component count as absent, so the
                // search runs again.
                if (_cachedTextComponent)
                    return _cachedTextComponent;

                // Get the first UIBehaviour component that is Text component.
                foreach (var c in GetComponents<UIBehaviour>())
                {
                    // Both directions are required: a component that can only be read or only
                    // written is skipped. The first match in GetComponents order wins.
                    if (UIConnectors.CanValueBeSetFrom<string>(c)
                        && UIConnectors.CanGetValueOf<string>(c))
                    {
                        _cachedTextComponent = c;
                        return c;
                    }
                }

                // None found.
                return null;
            }
        }

        protected override void Init(bool autoSetTextKey)
        {
            // Without a usable component the base Init is skipped entirely and only a log line is
            // written.
            if (TextComponent == null)
            {
                Debug.Log("[Lorrorio.Flow.FlowLocalizedText] Cannot init the textable " +
                    "component, since no suitable UIBehaviour was found on this GameObject. " +
                    "It is either missing or its component type has not been registered in " +
                    "the UIDelegates.");
            }
            else
            {
                base.Init(autoSetTextKey);
            }
        }

        protected override string Text
        {
            get
            {
                // A miss is not cached, so every access with no match searches all components
                // again.
                if (TextComponent == null)
                    return string.Empty;

                return UIConnectors.GetValue<string>(TextComponent);
            }
            set
            {
                if (TextComponent != null)
                {
                    UIConnectors.SetValue(TextComponent, value);
                }
            }
        }
    }
}
