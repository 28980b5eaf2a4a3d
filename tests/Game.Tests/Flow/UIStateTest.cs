/*
 * Exercises UI states run by the UI manager. It covers a transition component that hides one state
 * and shows another through their alpha and position tweens, the shared input blocker, and the
 * loading screen that the manager holds as a reserved state. State builds a 400x400 UI state whose
 * object is turned off when hidden, so activeSelf tells shown from hidden. Blocker finds the
 * blocker under the manager's canvas.
 */
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>UI states run by the UI manager: their transitions, the state transition component, the blocker, the loading screen.</summary>
public class UIStateTest : FlowTest
{
    private class Requestor : IBlockerRequestor { }

    private UIState State(string id, UIState.ActionOnStart onStart)
    {
        UIState state = Ui(id, null, new Vector2(400f, 400f), typeof(UIState)).GetComponent<UIState>();
        // _stateReference is the id by which transitions and the manager look states up.
        state.Set("_stateReference", Ref(id)).Set("_onStart", onStart);
        state.DisabledWhenHidden = true;
        state.CallbacksOnRegister = true;
        return state;
    }

    private static GameObject Blocker
    {
        get { return FlowEngine.UI.transform.Find("Canvas/[Blocker]").gameObject; }
    }

    [Fact]
    public void AClickedTransitionHidesAndShowsItsStatesThroughTheirTransitionsWhileInputIsBlocked()
    {
        StartFlow();
        UIState menu = State("menu", UIState.ActionOnStart.ShowImmediate);
        // menu fades out by alpha, and shop fades in by alpha and then loops its position toward y
        // 20.
        menu.TransitionOut.Enabled = menu.TransitionOut.Alpha.Enabled = true;
        UIState shop = State("shop", UIState.ActionOnStart.HideImmediate);
        shop.TransitionIn.Enabled = shop.TransitionIn.Alpha.Enabled = true;
        shop.TransitionLoop.Enabled = shop.TransitionLoop.Position.Enabled = true;
        shop.TransitionLoop.Position.To = new Vector3(0f, 20f, 0f);
        int shown = 0, started = 0, completed = 0;
        shop.OnShown.AddListener(() => shown++);
        UIStateTransition toShop = Ui("ToShop", null, new Vector2(100f, 100f), typeof(Image), typeof(UIStateTransition)).GetComponent<UIStateTransition>();
        toShop.Hide = new[] { Ref("menu") };
        toShop.Show = new[] { Ref("shop") };
        toShop.BlocksInput = true;
        toShop.OnWillStart.AddListener(() => started++);
        toShop.OnCompleted.AddListener(() => completed++);
        Frames(2);
        // Two frames let the start actions run: menu is shown, shop is hidden with its object off,
        // and there is no blocker.
        Assert.Equal((true, false, false), (menu.gameObject.activeSelf, shop.gameObject.activeSelf, Blocker.activeSelf));

        ClickAt(At(toShop));
        Frames(6);
        // Mid-way both tweens run together, with menu at 0.6 and shop at 0.4. OnWillStart has been
        // raised once, and the blocker is up because BlocksInput is set.
        Assert.Equal((1, 0, true), (started, completed, Blocker.activeSelf));
        Assert.Equal((0.6f, 0.4f), (R(menu.Group.alpha), R(shop.Group.alpha)));
        // ClickAt returns what the click hit. While the transition runs that is the blocker, so
        // the button cannot start the transition again.
        Assert.Same(Blocker, ClickAt(At(toShop)));
        Frames(10);
        // When the tweens end, OnCompleted and OnShown fire once each, the blocker comes down and
        // menu's object is turned off.
        Assert.Equal((1, 1, 1, false), (started, completed, shown, Blocker.activeSelf));
        Assert.Equal((false, 1f), (menu.gameObject.activeSelf, shop.Group.alpha));
        Frames(15);
        // The loop tween has moved shop partway toward y 20.
        Assert.InRange(shop.transform.localPosition.y, 1f, 20f);
    }

    [Fact]
    public void TheBlockerStaysWhileAnyRequestorHoldsIt()
    {
        StartFlow();
        Requestor first = new Requestor(), second = new Requestor();
        UIManager.RequestBlocker(first);
        UIManager.RequestBlocker(second);
        // Releasing first twice does not count against second's hold; the blocker goes only once
        // every requestor that asked for it has released it.
        UIManager.ReleaseBlocker(first);
        UIManager.ReleaseBlocker(first);
        Assert.True(Blocker.activeSelf);
        UIManager.ReleaseBlocker(second);
        Assert.False(Blocker.activeSelf);
    }

    [Fact]
    public void TheLoadingScreenShowsAndHidesThroughTheUIManagerWithItsEvents()
    {
        StartFlow();
        LoadingScreen loading = Ui("Loading", null, new Vector2(400f, 400f), typeof(LoadingScreen)).GetComponent<LoadingScreen>();
        int shows = 0, hides = 0;
        loading.OnShow.AddListener(() => shows++);
        loading.OnHide.AddListener(() => hides++);
        Frames(1);
        // After one frame the loading screen is registered as the reserved LoadingScreen state and
        // starts hidden.
        Assert.False(loading.gameObject.activeSelf);
        Assert.Equal(UIManager.GetReservedState(UIReservedState.LoadingScreen), loading.State.StateReference);

        // Show and Hide each take effect over two frames and raise their own event once.
        loading.Show();
        Frames(2);
        Assert.Equal((true, 1, 0), (loading.gameObject.activeSelf, shows, hides));
        loading.Hide();
        Frames(2);
        Assert.Equal((false, 1, 1), (loading.gameObject.activeSelf, shows, hides));
    }
}
