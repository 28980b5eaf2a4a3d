// The player's `show` command: the menu and the popup shown now, each with its active texts and buttons.
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Show
{
    public static string Describe()
    {
        StringBuilder sb = new StringBuilder();
        FlowManager flow = FlowManager.Exists ? FlowManager.Instance : null;
        Screen(sb, "menu", flow, "_menu");
        Screen(sb, "popup", flow, "_popup");
        return sb.ToString();
    }

    /// <summary>FlowManager's current menu or popup (the one it last switched to), with what it shows.</summary>
    private static void Screen(StringBuilder sb, string kind, FlowManager flow, string field)
    {
        BaseUI ui = flow ? (BaseUI)typeof(FlowManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(flow) : null;
        sb.Append(kind).Append(' ').Append(ui ? ui.name : "-").AppendLine();
        if (ui)
        {
            Describe(sb, ui.transform);
        }
    }

    private static void Describe(StringBuilder sb, Transform t)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text && text.enabled)
        {
            sb.Append("  text ").Append(t.name).Append(": ").Append(text.text).AppendLine();
        }
        Button button = t.GetComponent<Button>();
        if (button && button.enabled)
        {
            sb.Append("  button ").Append(t.name).Append(button.interactable ? "" : " (disabled)").AppendLine();
        }
        for (int i = 0; i < t.childCount; ++i)
        {
            Describe(sb, t.GetChild(i));
        }
    }
}
