/*
 * Sends pointer events to the press tweens and steps frames to read size, position and scale
 * mid-tween and at rest. Seven frames always finish a tween here.
 */
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PressTweenTest : UiTest
{
    [Fact]
    public void PressShrinksAndMovesReleaseOrExitSpringsBackReenteringResumes()
    {
        GameObject go = Ui("Button", null, new Vector2(200, 80), typeof(UIPressedTween));
        RectTransform rt = (RectTransform)go.transform;
        UIPressedTween press = go.GetComponent<UIPressedTween>();
        // At full press the 200x80 rect becomes 180x40 and moves 5 down.
        press.Percentage = new Vector2(0.9f, 0.5f);
        press.Delta = new Vector2(0, -5);
        press.Ease.EaseFunc = DG.Tweening.Ease.InQuad;

        Send(go, ExecuteEvents.pointerEnterHandler);
        Send(go, ExecuteEvents.pointerDownHandler);
        // Halfway: InQuad on the whole press over the tweens' own default OutQuad.
        Frames(3);
        // Halfway, the press ease gives InQuad(0.5) = 0.25, and OutQuad of that is 1 − 0.75² =
        // 0.4375 of the 20-unit shrink.
        Assert.Equal(0.4375f, (200 - rt.rect.width) / 20, 2);
        Frames(4);
        Assert.Equal(new Vector2(180, 40), rt.rect.size);
        Assert.Equal(new Vector2(0, -5), rt.anchoredPosition);
        Send(go, ExecuteEvents.pointerUpHandler);
        Frames(7);
        Assert.Equal((new Vector2(200, 80), Vector2.zero), (rt.rect.size, rt.anchoredPosition));

        Send(go, ExecuteEvents.pointerDownHandler);
        Frames(7);
        // Leaving while still down springs back; re-entering with the pointer still down resumes
        // the full press.
        Send(go, ExecuteEvents.pointerExitHandler);
        Frames(7);
        Assert.Equal(new Vector2(200, 80), rt.rect.size);
        Send(go, ExecuteEvents.pointerEnterHandler);
        Frames(7);
        Assert.Equal((new Vector2(180, 40), new Vector2(0, -5)), (rt.rect.size, rt.anchoredPosition));
    }

    [Fact]
    public void PressScalesDownAndReleaseScalesBack()
    {
        GameObject go = Ui("Button", null, new Vector2(200, 80), typeof(UIScaleOnPress));
        UIScaleOnPress press = go.GetComponent<UIScaleOnPress>();
        press.Percentage = new Vector2(0.8f, 0.5f);
        press.Ease.EaseFunc = DG.Tweening.Ease.OutBack;

        Send(go, ExecuteEvents.pointerEnterHandler);
        Send(go, ExecuteEvents.pointerDownHandler);
        Frames(3);
        // OutBack has already gone past 0.9, halfway from 1 to 0.8, by frame 3. The z scale stays
        // 1 throughout.
        Assert.True(go.transform.localScale.x < 0.9f);
        Frames(4);
        Assert.Equal(new Vector3(0.8f, 0.5f, 1f), go.transform.localScale);
        Send(go, ExecuteEvents.pointerUpHandler);
        Frames(7);
        Assert.Equal(Vector3.one, go.transform.localScale);
    }
}
