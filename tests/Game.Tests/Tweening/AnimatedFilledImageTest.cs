using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimatedFilledImageTest : UiTest
{
    [Fact]
    public void FillsInEachModeLoopsAndRestoresTheImageSettings()
    {
        GameObject go = Ui("Fill", null, new Vector2(100, 20), typeof(AnimatedFilledImage));
        Image image = go.GetComponent<Image>();
        image.fillMethod = Image.FillMethod.Horizontal;
        image.fillAmount = 0.25f;
        AnimatedFilledImage fill = go.GetComponent<AnimatedFilledImage>();
        fill.StepTime = 0.5f;
        fill.StartingFillAmount = 0f;
        fill.TargetFillAmount = 1f;

        // Simple: from the starting to the target fill, which it keeps.
        fill.TriggerFillAnimation();
        Frames(6);
        Assert.Equal(0.4f, image.fillAmount, 2);
        Frames(10);
        Assert.False(fill.InTransition);
        Assert.Equal(1f, image.fillAmount);

        // Revert: there and back over two steps, then the image's own fill again.
        fill.AnimationMode = FilledAnimationMode.Revert;
        image.fillAmount = 0.25f;
        fill.TriggerFillAnimation();
        Frames(15);
        Assert.Equal(1f, image.fillAmount, 2);
        Frames(9);
        Assert.Equal(0.4f, image.fillAmount, 2);
        Frames(7);
        Assert.False(fill.InTransition);
        Assert.Equal(0.25f, image.fillAmount);

        // Follow: the origin flips for the second step and comes back at the end.
        fill.AnimationMode = FilledAnimationMode.Follow;
        fill.TriggerFillAnimation();
        Frames(18);
        Assert.Equal((int)Image.OriginHorizontal.Right, image.fillOrigin);
        Assert.Equal(0.8f, image.fillAmount, 2);
        Frames(13);
        Assert.Equal((int)Image.OriginHorizontal.Left, image.fillOrigin);
        Assert.Equal(0.25f, image.fillAmount);

        // Two Follow loops with a delay between: 2 x (1 + 0.25) s, each from the starting fill.
        fill.Loop = true;
        fill.LoopIterations = 2;
        fill.DelayBetweenIterations = 0.25f;
        fill.TriggerFillAnimation();
        Frames(42);
        Assert.True(fill.InTransition);
        Assert.Equal(0.3f, image.fillAmount, 2);
        Assert.Equal((int)Image.OriginHorizontal.Left, image.fillOrigin);
        Frames(34);
        Assert.False(fill.InTransition);
        Assert.Equal(0.25f, image.fillAmount);

        // Forever, until cancelled.
        fill.LoopIterations = -1;
        fill.TriggerFillAnimation();
        Frames(200);
        Assert.True(fill.InTransition);
        fill.CancelFillAnimation();
        Assert.False(fill.InTransition);
        Assert.Equal((Image.FillMethod.Horizontal, 0, 0.25f), (image.fillMethod, image.fillOrigin, image.fillAmount));
    }
}
