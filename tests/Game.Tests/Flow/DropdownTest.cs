using System.Linq;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A dropdown as a caller writes one: a DropdownBase subclass with its option item.</summary>
public class DropdownTest : FlowTest
{
    public class Option : DropdownItemBase<string>
    {
        public override void Assign(string data) { GetComponent<Text>().text = data; }
    }

    public class Picker : DropdownBase<string, Option> { }

    private Picker _picker;
    private RectTransform _content;
    private string _picked;

    /// <summary>A 200x30 header over a 200x90 options mask, three options of 30 shown at once.</summary>
    private void Build(params string[] options)
    {
        Option option = Prefab("Option", new Vector2(200f, 30f), typeof(Text), typeof(Option)).GetComponent<Option>();
        ((RectTransform)option.transform).pivot = new Vector2(0f, 1f);
        GameObject root = Ui("Picker", null, new Vector2(200f, 30f), typeof(Image));
        root.SetActive(false);
        RectTransform active = (RectTransform)Ui("Active", root.transform, new Vector2(200f, 30f)).transform;
        RectTransform mask = (RectTransform)Ui("Mask", root.transform, new Vector2(200f, 90f)).transform;
        mask.pivot = new Vector2(0f, 1f);
        mask.localPosition = new Vector3(-100f, -15f, 0f);
        _content = (RectTransform)Ui("Content", mask, new Vector2(200f, 90f)).transform;
        _picker = root.AddComponent<Picker>();
        _picker.Set("_virtualElementPrefab", option).Set("_contentRoot", _content).Set("_activeOption", active).Set("_optionsMask", mask)
            .Set("_useEditorData", true).Set("_editorData", options);
        root.SetActive(true);
        _picker.OnValueChanged.AddListener(v => _picked = v);
        Frames(2);
    }

    private Option Shown(int index)
    {
        return System.Array.Find(_content.GetComponentsInChildren<Option>(), o => o.Index == index);
    }

    [Fact]
    public void AClickShowsTheOptionsAPickSelectsItAndHidesThem()
    {
        Build("Red", "Green", "Blue", "Black", "White");
        Assert.False(_content.gameObject.activeSelf);

        ClickAt(At(_picker));
        Frames(1);
        Assert.True(_content.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "Red", "Green", "Blue" }, new[] { 0, 1, 2 }.Select(i => Shown(i).GetComponent<Text>().text));

        Assert.Same(Shown(1).gameObject, ClickAt(At(Shown(1))));
        Frames(1);
        Assert.Equal("Green", _picked);
        Assert.Equal("Green", _picker.GetFirstSelectedOrDefault());
        Assert.Equal("Green", _picker.ActiveOptionRoot.GetComponentInChildren<Text>().text);
        Assert.False(_content.gameObject.activeSelf);
    }
}
