/*
 * Builds a dropdown the way a caller would. A header and an options mask sit on one root, and
 * DropdownBase fills the mask with reused option items. The tests then open, pick, scroll and
 * close it through clicks and drag events. Items are found by their Index, and the OnValueChanged
 * listener keeps the last pick in _picked.
 */
using System.Linq;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>A dropdown as a caller writes one: a DropdownBase subclass with its option item.</summary>
public class DropdownTest : FlowTest
{
    public class Option<T> : DropdownItemBase<T>
    {
        /// <summary>
        /// Shows the option's value as text through its ToString.
        /// </summary>
        public override void Assign(T data) { GetComponent<Text>().text = data.ToString(); }
    }

    public class Picker : DropdownBase<string, Option<string>> { }

    public class NumberPicker : DropdownBase<int, Option<int>> { }

    private UIContainerBase _picker;
    private RectTransform _content;
    /// <summary>
    /// Set by the OnValueChanged listener registered in Build.
    /// </summary>
    private string _picked;

    /// <summary>A 200x30 header over a 200x90 options mask, three options of 30 shown at once.</summary>
    private TPicker Build<TPicker, T>(params T[] options) where TPicker : DropdownBase<T, Option<T>>
    {
        Option<T> option = Prefab("Option", new Vector2(200f, 30f), typeof(Text), typeof(Option<T>)).GetComponent<Option<T>>();
        ((RectTransform)option.transform).pivot = new Vector2(0f, 1f);
        GameObject root = Ui("Picker", null, new Vector2(200f, 30f), typeof(Image));
        // The root stays inactive while its private fields are set. On an inactive object, Awake
        // of the added component waits until SetActive(true), so it sees the finished setup.
        root.SetActive(false);
        RectTransform active = (RectTransform)Ui("Active", root.transform, new Vector2(200f, 30f)).transform;
        RectTransform mask = (RectTransform)Ui("Mask", root.transform, new Vector2(200f, 90f)).transform;
        mask.pivot = new Vector2(0f, 1f);
        // With the mask's top-left pivot, -100 lines it up with the header's left edge (half of
        // 200). -15 puts it just below the header (half of 30).
        mask.localPosition = new Vector3(-100f, -15f, 0f);
        _content = (RectTransform)Ui("Content", mask, new Vector2(200f, 90f)).transform;
        TPicker picker = root.AddComponent<TPicker>();
        _picker = picker;
        picker.Set("_virtualElementPrefab", option).Set("_contentRoot", _content).Set("_activeOption", active).Set("_optionsMask", mask)
            .Set("_useEditorData", true).Set("_editorData", options);
        root.SetActive(true);
        picker.OnValueChanged.AddListener(v => _picked = v.ToString());
        Frames(2);
        return picker;
    }

    private ItemBase Shown(int index)
    {
        // Returns null when no item currently holds that index.
        return System.Array.Find(_content.GetComponentsInChildren<ItemBase>(), o => o.Index == index);
    }

    private string[] Texts
    {
        // Includes a partly visible row, so it can hold one more row than the mask shows in full.
        get { return _content.GetComponentsInChildren<ItemBase>().OrderBy(o => o.Index).Select(o => o.GetComponent<Text>().text).ToArray(); }
    }

    [Fact]
    public void AClickShowsTheOptionsAPickSelectsItAndHidesThem()
    {
        Picker picker = Build<Picker, string>("Red", "Green", "Blue", "Black", "White");
        Assert.False(_content.gameObject.activeSelf);

        ClickAt(At(_picker));
        Frames(1);
        Assert.True(_content.gameObject.activeInHierarchy);
        // The 90-high mask holds three 30-high options.
        Assert.Equal(new[] { "Red", "Green", "Blue" }, new[] { 0, 1, 2 }.Select(i => Shown(i).GetComponent<Text>().text));

        // ClickAt returns the object the click hit.
        Assert.Same(Shown(1).gameObject, ClickAt(At(Shown(1))));
        Frames(1);
        Assert.Equal("Green", _picked);
        Assert.Equal("Green", picker.GetFirstSelectedOrDefault());
        Assert.Equal("Green", picker.ActiveOptionRoot.GetComponentInChildren<Text>().text);
        Assert.False(_content.gameObject.activeSelf);

        // A listener saved with the dropdown, as the inspector saves one, comes with its copy.
        GameObject seen = new GameObject("Seen");
        // A persistent listener is serialized with the component, so Object.Instantiate carries it
        // over to the copy.
        picker.OnValueChanged.AddPersistentListener(System.Delegate.CreateDelegate(typeof(UnityAction<string>), seen, "set_name"));
        Picker copy = Object.Instantiate(picker, picker.transform.parent);
        Frames(1);
        copy.SetAsActive(2);
        // Selecting index 2 on the copy renames the GameObject to "Blue".
        Assert.Equal("Blue", seen.name);
    }

    private void Drag(float dy, int steps)
    {
        PointerEventData drag = new PointerEventData(EventSystem.current) { delta = new Vector2(0f, dy) };
        ExecuteEvents.Execute(_picker.gameObject, drag, ExecuteEvents.beginDragHandler);
        for (int i = 0; i < steps; ++i)
        {
            ExecuteEvents.Execute(_picker.gameObject, drag, ExecuteEvents.dragHandler);
            Frames(1);
        }
        ExecuteEvents.Execute(_picker.gameObject, drag, ExecuteEvents.endDragHandler);
    }

    [Fact]
    public void TheOptionsScrollOnReusedItemsAPickIsReportedOnceAndAClickAsideCloses()
    {
        NumberPicker picker = Build<NumberPicker, int>(Enumerable.Range(0, 10).ToArray());
        ClickAt(At(picker));
        Frames(1);
        // Three rows in full plus one partly shown, so 0 to 3.
        Assert.Equal(new[] { "0", "1", "2", "3" }, Texts);
        ClickAt(At(Shown(0)));
        Assert.Equal("0", _picked);
        _picked = null;
        picker.SetAsActive(0);
        picker.SetAsActive(42);
        // Index 42 is past the ten options, so the pick lands on the last one, 9.
        Assert.Equal(("9", 9), (_picked, picker.GetFirstSelectedOrDefault()));
        Frames(1);

        ClickAt(At(picker));
        Frames(1);
        // Includes inactive items, so the later check covers every item ever made.
        Option<int>[] made = _content.GetComponentsInChildren<Option<int>>(true);
        Drag(15f, 4);
        // 4 steps of 15 scroll 60, which is two 30-high rows, so the first visible row is 2.
        Assert.Equal(new[] { "2", "3", "4", "5" }, Texts);
        Drag(30f, 10);
        Frames(30);
        // Ten rows of 30 make 300. Minus the 90 mask, the scroll can go at most 210, which puts
        // row 7 first after the drag overshoots and settles.
        Assert.Equal(new[] { "7", "8", "9" }, Texts);
        Assert.True(Shown(9).Selected && !Shown(8).Selected);
        // Scrolling reuses the same item objects and makes no new ones.
        Assert.Equal(made, _content.GetComponentsInChildren<Option<int>>(true));

        int behind = 0;
        Button back = Ui("Back", null, new Vector2(100f, 100f), typeof(Image), typeof(Button)).GetComponent<Button>();
        back.transform.localPosition = new Vector3(300f, 600f, 0f);
        back.onClick.AddListener(() => behind++);
        ClickAt(At(back));
        Frames(1);
        // The click aside reaches the button behind and also closes the list.
        Assert.Equal((1, false), (behind, _content.gameObject.activeSelf));
    }
}
