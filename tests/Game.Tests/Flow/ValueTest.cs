/*
 * Tests the value spinners, localized text, and the UIConnectors helpers that write a value into
 * whichever UI component shows it. Spinner wires a spinner's previous and next buttons, value
 * array, starting index and loop flag on an inactive object. It then activates the object and
 * waits a frame, so the starting value is written before the test reads it. Click sends a pointer
 * click straight to a button, and the asserts read both the shown value and which buttons are
 * still interactable.
 */
using System.Collections.Generic;
using Lorrorio.GMF.Flow;
using Lorrorio.Localization;
using Lorrorio.Localization.Culture;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The value spinners, the localized text and the UI connectors they write through.</summary>
public class ValueTest : UiTest
{
    public class Label : Text { }

    private static T Spinner<T, TValue>(Component field, TValue[] values, int start, bool loop, out Button previous, out Button next)
        where T : EnumerableValueBase<TValue>
    {
        GameObject go = new GameObject("Spinner");
        // The private fields are set before activation, so the spinner starts with its buttons,
        // values and field already in place.
        go.SetActive(false);
        previous = new GameObject("Previous").AddComponent<Button>();
        next = new GameObject("Next").AddComponent<Button>();
        T spinner = go.AddComponent<T>().Set("_previous", previous).Set("_next", next).Set("_values", values)
            .Set("_startingIndex", start).Set("_loopAround", loop);
        // A null field leaves _valueField unset. The GameObject spinner is built this way and
        // shows its value by toggling the objects instead.
        if (field != null)
        {
            spinner.Set("_valueField", field);
        }
        go.SetActive(true);
        Frames(1);
        return spinner;
    }

    private static void Click(Button button)
    {
        Send(button.gameObject, ExecuteEvents.pointerClickHandler);
    }

    [Fact]
    public void SpinnerButtonsStepThroughTheValuesAndRaiseTheChange()
    {
        Text text = Ui("Value", null, new Vector2(100f, 50f), typeof(Text)).GetComponent<Text>();
        // Starting at index 1 of 10, 20, 30 shows 20.
        EnumerableIntValue levels = Spinner<EnumerableIntValue, int>(text, new[] { 10, 20, 30 }, 1, false, out Button previous, out Button next);
        List<int> changes = new List<int>();
        levels.OnValueChanged += changes.Add;
        Assert.Equal("20", text.text);

        // Without looping, the second next click does nothing at the end: the text stays 30, next
        // becomes non-interactable and OnValueChanged is not raised again.
        Click(next);
        Click(next);
        Assert.Equal(("30", false, true), (text.text, next.interactable, previous.interactable));
        // Three previous clicks go to 20, then 10, then stop. The recorded changes are therefore
        // 30, 20, 10, with no entry for either blocked click.
        Click(previous);
        Click(previous);
        Click(previous);
        Assert.Equal(("10", true, false), (text.text, next.interactable, previous.interactable));
        Assert.Equal(new[] { 30, 20, 10 }, changes);
    }

    [Fact]
    public void ALoopingSpinnerWrapsAroundAndObjectsAndSpritesAreShownToo()
    {
        GameObject[] pages = { new GameObject("P0"), new GameObject("P1"), new GameObject("P2") };
        EnumerableGameObjectValue spinner = Spinner<EnumerableGameObjectValue, GameObject>(null, pages, 0, true, out Button previous, out Button next);
        // When looping, previous from index 0 wraps to 2, turning page 0 off and page 2 on. Next
        // wraps back to 0, and previous stays interactable at the start.
        Click(previous);
        Assert.Equal((2, false, true), (spinner.CurrentIndex, pages[0].activeSelf, pages[2].activeSelf));
        Click(next);
        Assert.Equal((0, true, true), (spinner.CurrentIndex, pages[0].activeSelf, previous.interactable));

        Sprite[] icons = { Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero), Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero) };
        Image image = Ui("Icon", null, new Vector2(50f, 50f), typeof(Image)).GetComponent<Image>();
        // A sprite spinner writes its starting sprite into the Image.
        Spinner<EnumerableSpriteValue, Sprite>(image, icons, 1, false, out previous, out next);
        Assert.Same(icons[1], image.sprite);
        // A string cannot be written into an Image, so this spinner only logs an error.
        Spinner<EnumerableStringValue, string>(image, new[] { "a" }, 0, false, out previous, out next);
        Assert.Contains(EngineHost.Log, l => l.Contains("Cannot set the value of the UnityEngine.UI.Image component"));
    }

    [Fact]
    public void FlowLocalizedTextFollowsItsKeyAndTheCulture()
    {
        Localization.Load(Resources.Load<TextAsset>("Localization").bytes, "default");
        Localization.Culture = new CultureDefinition(LanguageCode.en, CountryCode.US);
        GameObject go = Ui("Yes", null, new Vector2(100f, 50f), typeof(Label));
        // The key is written as the text before the component is added; FlowLocalizedText takes it
        // as its key and replaces it with the translation.
        go.GetComponent<Text>().text = "txt_yes";
        go.AddComponent<FlowLocalizedText>();
        Assert.Equal("Yes", go.GetComponent<Text>().text);
        go.GetComponent<FlowLocalizedText>().SetTextKey("txt_no");
        // The culture change alone rewrites the text with the new key's Japanese entry.
        Localization.Culture = new CultureDefinition(LanguageCode.ja, CountryCode.JP);
        Assert.Equal("いいえ", go.GetComponent<Text>().text);

        // On an object with no text component, FlowLocalizedText finds nothing to write to and
        // logs that.
        Ui("Picture", null, Vector2.one, typeof(Image), typeof(FlowLocalizedText));
        Assert.Contains(EngineHost.Log, l => l.Contains("no suitable UIBehaviour was found"));
    }

    [Fact]
    public void ConnectorsSetAndGetTheValuesOfTheirComponentsAndRefuseOtherPairs()
    {
        Text text = Ui("Text", null, Vector2.one, typeof(Label)).GetComponent<Text>();
        Image image = Ui("Image", null, Vector2.one, typeof(Image)).GetComponent<Image>();
        RawImage raw = Ui("Raw", null, Vector2.one, typeof(RawImage)).GetComponent<RawImage>();
        Toggle toggle = Ui("Toggle", null, Vector2.one, typeof(Toggle)).GetComponent<Toggle>();
        Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero);
        Texture2D texture = new Texture2D(2, 2);

        // A float is written into a Text as its string and is read back the same way.
        UIConnectors.SetValue(text, 25f);
        Assert.Equal("25", UIConnectors.GetValue<string>(text));
        // Double and int values are accepted too, and the last write, 3, is the one shown.
        Assert.True(UIConnectors.TrySetValue(text, 7.25d) && UIConnectors.TrySetValue(text, 3));
        UIConnectors.SetValue(image, sprite);
        UIConnectors.SetValue(raw, texture);
        Assert.Equal(("3", sprite, (Texture)texture), (text.text, image.sprite, raw.texture));

        // None of these pairs has a connector: a Toggle takes no bool, an Image takes no string,
        // and a RawImage takes no Sprite.
        Assert.False(UIConnectors.TrySetValue(toggle, true) || UIConnectors.TrySetValue(image, "x") || UIConnectors.CanValueBeSetFrom<Sprite>(raw));
        // An Image accepts a sprite but does not give one back, and GetValue on an unsupported
        // pair returns null without throwing.
        Assert.False(UIConnectors.CanGetValueOf<Sprite>(image) || UIConnectors.CanGetValueOf<string>(toggle));
        Assert.Null(UIConnectors.GetValue<string>(image));
        // SetValue on a refused pair logs an error instead of writing.
        UIConnectors.SetValue(text, sprite);
        Assert.Contains(EngineHost.Log, l => l.Contains("A Sprite value cannot be set on"));
    }
}
