/*
 * Starts state tweens on a 400x300 panel inside a 1000x1600 screen, with frames of 1/30 s. It
 * reads position, scale, angle and the canvas group's alpha at chosen frames, and checks loops,
 * kills, dropdown slides and delayed actions.
 */
using Lorrorio.GMF.Flow;
using Lorrorio.GMF.Flow.Internal;
using UnityEngine;
using Xunit;

public class TweenManagerTest : UiTest
{
    private RectTransform Panel(out CanvasGroup group)
    {
        RectTransform screen = (RectTransform)Ui("Screen", null, new Vector2(1000, 1600)).transform;
        GameObject go = Ui("Panel", screen, new Vector2(400, 300), typeof(CanvasGroup), typeof(UIState));
        group = go.GetComponent<CanvasGroup>();
        // The state registers and shows on its first frame; the tweens under test start after.
        Frames(1);
        return (RectTransform)go.transform;
    }

    [Fact]
    public void StateInComesFromTheOffsetsAndStateOutGoesToThem()
    {
        RectTransform rt = Panel(out CanvasGroup group);
        // StateIn starts from the offsets. Left sets x to -400, the scale offset takes one to
        // (0,0,1), the angle starts at 90 and alpha at 0.
        StateIn show = new StateIn { Enabled = true, MinimalTotalTime = 1f, Target = rt };
        show.Position.Enabled = show.Scale.Enabled = show.Rotation.Enabled = show.Alpha.Enabled = true;
        show.Position.Value.Direction = Direction.Left;
        show.Scale.Value.Scale = new Vector3(-1, -1, 0);
        show.Rotation.Value.Euler = new Vector3(0, 0, 90);
        bool shown = false;
        Assert.NotNull(TweenManager.StartTween(show, new TimeScaleData(), false, () => shown = true));
        Assert.Equal((new Vector3(-400, 0, 0), Vector3.forward, 90f, 0f), (R(rt.localPosition), R(rt.localScale), R(rt.localEulerAngles.z), R(group.alpha)));
        Frames(9);
        // After 9 frames each value is 60% of the way: x -160, alpha 0.6, angle 36.
        Assert.Equal(-160f, rt.localPosition.x, 1);
        Assert.Equal(0.6f, group.alpha, 2);
        Assert.Equal(36f, rt.localEulerAngles.z, 1);
        Frames(7);
        Assert.Equal((Vector3.zero, Vector3.one, 0f, 1f), (R(rt.localPosition), R(rt.localScale), R(rt.localEulerAngles.z), R(group.alpha)));
        // Values settle by frame 16, but the callback waits for MinimalTotalTime, about one
        // second.
        Assert.False(shown);
        Frames(15);
        Assert.True(shown);

        StateOut hide = new StateOut { Enabled = true, Target = rt };
        hide.Position.Enabled = hide.Scale.Enabled = hide.Rotation.Enabled = hide.Alpha.Enabled = true;
        hide.Position.Space = hide.Scale.Space = hide.Rotation.Space = Lorrorio.GMF.Flow.Space.Local;
        hide.Position.Value.Direction = Direction.Bottom;
        hide.Scale.Value.Scale = new Vector3(0.5f, 0.5f, 1);
        hide.Rotation.Value.Euler = new Vector3(0, 0, 45);
        bool hidden = false;
        // With true, the hide lands on its offsets within one frame; Bottom moves y by the 1600
        // screen height.
        TweenManager.StartTween(hide, new TimeScaleData(), true, () => hidden = true);
        Frames(1);
        Assert.True(hidden);
        Assert.Equal((new Vector3(0, -1600, 0), new Vector3(0.5f, 0.5f, 1), 45f, 0f), (R(rt.localPosition), R(rt.localScale), R(rt.localEulerAngles.z), R(group.alpha)));
    }

    [Fact]
    public void DisabledStatesCallBackLoopsRunUntilKilledDropdownsSlide()
    {
        RectTransform rt = Panel(out CanvasGroup group);
        bool called = false;
        // A disabled state starts no tween and returns null; its callback still runs, a frame
        // later, not during the call.
        Assert.Null(TweenManager.StartTween(new StateIn { Target = rt }, new TimeScaleData(), false, () => called = true));
        Assert.False(called);
        Frames(1);
        Assert.True(called);

        StateLoop loop = new StateLoop { Enabled = true, Target = rt };
        loop.Position.Enabled = loop.Alpha.Enabled = true;
        loop.Position.To = new Vector3(0, 20, 0);
        loop.Position.Timing.Time = 1f;
        loop.Alpha.From = 1f;
        loop.Alpha.To = 0.5f;
        loop.Alpha.Timing.Time = 1f;
        TweenManager.StartTween(loop, new TimeScaleData());
        // The loop takes one second there and back. 15 frames is half a second, the far end; 330
        // frames is eleven seconds, back at the start.
        Frames(15);
        Assert.Equal((20f, 0.5f), (R(rt.localPosition.y), R(group.alpha)));
        Frames(315);
        Assert.Equal((0f, 1f), (R(rt.localPosition.y), R(group.alpha)));
        TweenManager.KillTween(rt.GetComponent<UIState>());
        // After KillTween the position stays where the loop left it.
        Vector3 stopped = rt.localPosition;
        Frames(10);
        Assert.Equal(stopped, rt.localPosition);

        rt.localPosition = Vector3.zero;
        group.alpha = 1f;
        DropdownIn open = new DropdownIn { Enabled = true, Target = rt };
        open.Position.Enabled = open.Alpha.Enabled = true;
        TweenManager.StartTween(open, new TimeScaleData());
        // The dropdown starts 1600 up and transparent and settles within 16 frames; the out tween
        // returns it to the same place.
        Assert.Equal((1600f, 0f), (R(rt.localPosition.y), R(group.alpha)));
        Frames(16);
        Assert.Equal((0f, 1f), (R(rt.localPosition.y), R(group.alpha)));
        DropdownOut close = new DropdownOut { Enabled = true, Target = rt };
        close.Position.Enabled = close.Alpha.Enabled = true;
        TweenManager.StartTween(close, new TimeScaleData());
        Frames(16);
        Assert.Equal((1600f, 0f), (R(rt.localPosition.y), R(group.alpha)));

        called = false;
        TweenManager.DelayedAction(0.5f, () => called = true);
        // The 0.5 s delay has not run by 14 frames (0.467 s) and has run by 16.
        Frames(14);
        Assert.False(called);
        Frames(2);
        Assert.True(called);
    }
}
