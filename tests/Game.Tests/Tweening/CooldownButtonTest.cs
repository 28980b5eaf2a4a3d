/*
 * Drives CooldownButton through a click, a restart, a seek by RemainingTime and both cancels. It
 * counts the start, step and complete events and reads the overlay fill and countdown text. Each
 * frame is 1/30 s, so 44 frames leave 3 − 1.467 = 1.533 s.
 */
using System.Globalization;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CooldownButtonTest : UiTest
{
    [Fact]
    public void ClickRunsTheCooldownThatRestartsSeeksAndCancels()
    {
        // The documented layout: the overlay image under the button, the countdown text under the image.
        GameObject go = Ui("Button", null, new Vector2(200, 80), typeof(Image), typeof(Button));
        Image overlay = Ui("Overlay", go.transform, new Vector2(200, 80), typeof(Image)).GetComponent<Image>();
        Text count = Ui("Count", overlay.transform, new Vector2(200, 80), typeof(Text)).GetComponent<Text>();
        CooldownButton cooldown = go.AddComponent<CooldownButton>();
        cooldown.CooldownTime = 3f;
        cooldown.UseSteps = true;
        cooldown.NumberOfSteps = 3;
        int started = 0, steps = 0, completed = 0;
        cooldown.OnStart.AddListener(() => started++);
        cooldown.OnStep.AddListener(() => steps++);
        cooldown.OnComplete.AddListener(() => completed++);
        Frames(1);
        Assert.False(overlay.enabled);

        Assert.True(EngineHost.Click("Button"));
        Frames(44);
        Assert.False(go.GetComponent<Button>().interactable);
        Assert.True(overlay.enabled);
        // Fill is the remaining time over the total, 1.533/3; the text rounds up to 1.54.
        Assert.Equal(1.533f / 3f, overlay.fillAmount, 2);
        Assert.Equal("1.54", count.text);
        // With three steps over 3 s, a step fires at 3 s and at 2 s remaining, so two have fired
        // so far.
        Assert.Equal((1, 2, 0), (started, steps, completed));
        Assert.Equal(1.533f, cooldown.RemainingTime, 2);

        // Restart refills the overlay to 1 and fires a step but no new start. 36 frames later 1.8
        // s remain and the 2 s step has fired.
        cooldown.RestartCooldown();
        Assert.Equal(1f, overlay.fillAmount, 3);
        Frames(36);
        Assert.Equal(1.8f, cooldown.RemainingTime, 2);
        Assert.Equal((1, 4, 0), (started, steps, completed));
        // Setting RemainingTime moves the fill and text at once; the next 40 frames cross the 1 s
        // step and finish.
        cooldown.RemainingTime = 1.234f;
        Assert.Equal(1.234f / 3f, overlay.fillAmount, 2);
        Assert.Equal("1.24", count.text);
        Frames(40);
        Assert.Equal((1, 5, 1), (started, steps, completed));
        Assert.False(overlay.enabled);
        Assert.True(go.GetComponent<Button>().interactable);
        // On finishing, the text is emptied, the overlay hidden and the button usable again.
        Assert.Equal("", count.text);

        EngineHost.Click("Button");
        Frames(3);
        cooldown.CancelCooldown();
        // CancelCooldown fires OnComplete, after the new click's start and first step.
        Assert.Equal((2, 6, 2), (started, steps, completed));
        Assert.True(go.GetComponent<Button>().interactable);
        EngineHost.Click("Button");
        Frames(3);
        cooldown.CancelCooldownNoCallbacks();
        Frames(1);
        // The no-callback cancel leaves completed at 2 but still resets the button.
        Assert.Equal((3, 7, 2), (started, steps, completed));
        Assert.False(overlay.enabled);
        Assert.True(go.GetComponent<Button>().interactable);

        // Under a culture with a decimal comma the countdown keeps its decimals.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            EngineHost.Click("Button");
            Frames(44);
            Assert.Equal("1,54", count.text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
