/*
 * Builds dialogs from a prefab whose private slot lists tie keys to child UI parts. It then shows
 * them through placeholders, which put them on screen at once or queue them. UIDialogData fills
 * those keys with text, sprites, textures and button callbacks. The UI manager shows queued
 * dialogs one at a time in the reserved Dialog state. Clicks are sent through the flow test's
 * pointer helpers.
 */
using System.Collections.Generic;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Dialogs shown and queued through their placeholders and the UI manager.</summary>
public class DialogTest : FlowTest
{
    /// <summary>A dialog that declares a slot of its own, as a subclass does.</summary>
    public class NoteDialog : UIDialog
    {
        /// <summary>
        /// RegisterText adds a key from code. The second test calls it twice with the same key.
        /// </summary>
        public void Declare() { RegisterText("note", "Note"); }
    }

    private static UIDialog.UIBehaviourKeyValuePair Slot(string key, UIBehaviour target)
    {
        return new UIDialog.UIBehaviourKeyValuePair { Key = key, Value = target };
    }

    /// <summary>A 600x400 dialog prefab with a title, an icon, a photo and an OK button.</summary>
    private UIDialog DialogPrefab()
    {
        GameObject go = Prefab("Dialog", new Vector2(600f, 400f), typeof(Image), typeof(UIDialog));
        Transform t = go.transform;
        // Set writes private serialized fields, as the inspector would. Each key names one child
        // part.
        go.GetComponent<UIDialog>()
            .Set("_texts", new List<UIDialog.UIBehaviourKeyValuePair> { Slot("title", Ui("Title", t, new Vector2(600f, 50f), typeof(Text)).GetComponent<Text>()) })
            .Set("_sprites", new List<UIDialog.UIBehaviourKeyValuePair> { Slot("icon", Ui("Icon", t, new Vector2(50f, 50f), typeof(Image)).GetComponent<Image>()) })
            .Set("_textures", new List<UIDialog.UIBehaviourKeyValuePair> { Slot("photo", Ui("Photo", t, new Vector2(50f, 50f), typeof(RawImage)).GetComponent<RawImage>()) })
            .Set("_buttons", new List<UIDialog.UIBehaviourKeyValuePair> { Slot("ok", Ui("Ok", t, new Vector2(100f, 50f), typeof(Image), typeof(Button)).GetComponent<Button>()) });
        return go.GetComponent<UIDialog>();
    }

    private UIDialogPlaceHolder PlaceHolder(UIDialog prefab, UIDialogData data)
    {
        // A placeholder holds the prefab and the data to show with it.
        return new GameObject("PlaceHolder").AddComponent<UIDialogPlaceHolder>().Set("_dialogPrefab", prefab).Set("_data", data);
    }

    private static UIDialog[] Shown
    {
        // Counts every live dialog in the scene, not only those from one placeholder.
        get { return Object.FindObjectsOfType<UIDialog>(); }
    }

    [Fact]
    public void ADialogShowsItsDataAQueuedOneWaitsForItAndDisplayTimeClosesIt()
    {
        StartFlow();
        UIDialog prefab = DialogPrefab();
        Sprite icon = Sprite.Create(new Texture2D(8, 8), new Rect(0f, 0f, 8f, 8f), Vector2.zero);
        Texture2D photo = new Texture2D(4, 4);
        int okClicks = 0;
        UIDialogData first = new UIDialogData();
        // The escaped "\n" in the data is shown as a real line break, as the first assert after
        // showing checks.
        first.SetString("title", "Hello\\nthere");
        first.SetSprite("icon", icon);
        first.SetTexture("photo", photo);
        ButtonCallbacks ok = new ButtonCallbacks { CloseDialogOnClick = true };
        ok.OnClick.AddListener(() => okClicks++);
        first.SetButtonCallbacks("ok", ok);
        UIDialogData second = new UIDialogData { DisplayTime = 1f };
        second.SetString("title", "Later");
        List<string> events = new List<string>();
        first.OnShow = new UIDialog.UIDialogEvent();
        first.OnShow.AddListener(d => events.Add("show"));
        first.OnRemove = new UIDialog.UIDialogEvent();
        first.OnRemove.AddListener(d => events.Add("remove"));

        PlaceHolder(prefab, first).Queue();
        // Queued behind the first, so only one dialog is on screen at a time.
        PlaceHolder(prefab, second).Queue();
        Frames(2);
        UIDialog dialog = Assert.Single(Shown);
        Assert.Equal(("Hello\nthere", icon, photo), (dialog.GetComponentInChildren<Text>().text, dialog.transform.Find("Icon").GetComponent<Image>().sprite,
            dialog.transform.Find("Photo").GetComponent<RawImage>().texture));
        // A shown dialog sits in the UI manager's reserved Dialog state.
        Assert.Equal(UIManager.GetReservedState(UIReservedState.Dialog), dialog.State.StateReference);
        Assert.Equal(new[] { "show" }, events);

        ClickAt(At(dialog.transform.Find("Ok")));
        // The OK click runs the callback, closes the dialog and fires OnRemove. The queued dialog
        // then takes its place.
        Frames(3);
        Assert.Equal(1, okClicks);
        Assert.Equal(new[] { "show", "remove" }, events);
        dialog = Assert.Single(Shown);
        Assert.Equal("Later", dialog.GetComponentInChildren<Text>().text);
        // With a 1-second DisplayTime, the second dialog is still up after 28 frames and gone
        // within 4 more.
        Frames(28);
        Assert.Single(Shown);
        Frames(4);
        Assert.Empty(Shown);

        // A dialog given other data no longer calls the earlier data's callbacks.
        UIDialog reused = Object.Instantiate(prefab);
        reused.Data = first;
        reused.Data = second;
        reused.FireOnShowDialog();
        Assert.Equal(new[] { "show", "remove" }, events);
    }

    [Fact]
    public void ARepeatedKeyLeavesTheOtherKeysKnownAndADeclaredKeyIsKnownAtOnce()
    {
        StartFlow();
        // The JSON repeats the "title" key.
        UIDialogData data = JsonUtility.FromJson<UIDialogData>("{\"_texts\":[{\"_key\":\"title\"},{\"_key\":\"title\"}],\"_buttons\":[{\"_key\":\"ok\"}]}");
        // The repeated key does not stop "ok" from being known.
        Assert.True(data.IsKeyDefined("ok"));
        UIDialog prefab = DialogPrefab();
        Text title = prefab.GetComponentInChildren<Text>();
        // The same slot appears twice under one key on the prefab.
        prefab.Set("_texts", new List<UIDialog.UIBehaviourKeyValuePair> { Slot("title", title), Slot("title", title) });
        Assert.True(Object.Instantiate(prefab).IsKeyDefined("ok"));

        NoteDialog note = new GameObject("Note").AddComponent<NoteDialog>();
        note.Declare();
        Assert.True(note.IsKeyDefined("note"));
        // Declaring the same key again does not throw, and a copy of the dialog still knows it.
        note.Declare();
        Assert.True(Object.Instantiate(note).IsKeyDefined("note"));
    }

    [Theory]
    [InlineData(false, false, false, 1, 1, 1)]
    [InlineData(true, false, false, 0, 1, 1)]
    [InlineData(true, true, false, 0, 0, 0)]
    [InlineData(false, false, true, 1, 1, 0)]
    public void AClickHidesTheDialogAsItsModalAndClickSettingsSay(bool modal, bool clickAnywhere, bool clickToHide, int behind, int afterClickAside, int afterClickOn)
    {
        StartFlow();
        UIDialog prefab = DialogPrefab();
        prefab.IsModal = modal;
        prefab.ClickAnywhereToHide = clickAnywhere;
        prefab.ClickToHide = clickToHide;
        int clicks = 0;
        Button back = Ui("Back", null, new Vector2(100f, 100f), typeof(Image), typeof(Button)).GetComponent<Button>();
        // Placed well away from the dialog, so the click lands outside it.
        back.transform.localPosition = new Vector3(-400f, -800f, 0f);
        back.onClick.AddListener(() => clicks++);
        // With _useData off, the null data is never used.
        PlaceHolder(prefab, null).Set("_useData", false).Show();
        Frames(2);
        ClickAt(At(back));
        Frames(2);
        Assert.Equal((behind, afterClickAside), (clicks, Shown.Length));
        if (Shown.Length > 0)
        {
            // This offset lies inside the dialog's half size of 300 by 200.
            ClickAt(At(Shown[0]) + new Vector2(250f, 150f));
            Frames(2);
            Assert.Equal(afterClickOn, Shown.Length);
        }
    }
}
