/*
 * Builds a tab view from a toggle group of three tabs and a scroll rect whose content lays out
 * three pages. It checks that clicking a tab or dragging the content scrolls until one page
 * exactly fills the viewport, with only its tab selected. The tests compare world rectangles, so
 * page size and position come from the content layout, not from the 10x10 each page is created
 * with.
 */
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>TabView on the UI stand-ins: its toggles, scroll rect and content layout working together.</summary>
public class TabViewTest : UiTest
{
    /// <summary>
    /// Build fills these arrays, one entry per index; a tab and its page share an index.
    /// </summary>
    private readonly Tab[] _tabs = new Tab[3];
    private readonly RectTransform[] _pages = new RectTransform[3];
    private RectTransform _viewport;
    private ScrollRect _scroll;

    /// <summary>Three tabs in a toggle group, three pages in a 300x200 viewport.</summary>
    private void Build(TabView.LayoutDirection direction)
    {
        GameObject root = Ui("TabView", null, new Vector2(300f, 300f));
        GameObject tabs = Ui("Tabs", root.transform, new Vector2(300f, 50f), typeof(ToggleGroup));
        _scroll = Ui("Scroll", root.transform, new Vector2(300f, 200f), typeof(ScrollRect)).GetComponent<ScrollRect>();
        _viewport = (RectTransform)Ui("Viewport", _scroll.transform, new Vector2(300f, 200f)).transform;
        GameObject content = Ui("Content", _viewport, new Vector2(300f, 200f), typeof(TabViewContentLayout));
        for (int i = 0; i < 3; ++i)
        {
            _tabs[i] = Ui("Tab" + i, tabs.transform, new Vector2(100f, 50f), typeof(Toggle), typeof(Tab)).GetComponent<Tab>();
            _pages[i] = (RectTransform)Ui("Page" + i, content.transform, new Vector2(10f, 10f)).transform;
        }
        _scroll.viewport = _viewport;
        _scroll.content = (RectTransform)content.transform;
        TabView view = root.AddComponent<TabView>();
        // Set writes the private fields and returns the view so calls chain; the content layout
        // gets the view separately.
        view.Set("_tabsSection", tabs.transform).Set("_scroll", _scroll).Set("_contentDirection", direction);
        content.GetComponent<TabViewContentLayout>().TabView = view;
        // A frame lets the layout size and place the pages before the tests read them.
        Frames(1);
    }

    private static Rect Shown(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        // Corners 0 and 2 are the bottom-left and top-right of the world-space rectangle.
        return Rect.MinMaxRect(R(corners[0].x), R(corners[0].y), R(corners[2].x), R(corners[2].y));
    }

    [Theory]
    [InlineData(TabView.LayoutDirection.HorizontalLayout)]
    [InlineData(TabView.LayoutDirection.VerticalLayout)]
    public void PressingATabScrollsToItsPageAndUnselectsTheOthers(TabView.LayoutDirection direction)
    {
        Build(direction);
        Assert.Equal(Shown(_viewport), Shown(_pages[0]));

        Send(_tabs[2].gameObject, ExecuteEvents.pointerClickHandler);
        // Thirty frames let the scroll reach the page.
        Frames(30);

        Assert.Equal(Shown(_viewport), Shown(_pages[2]));
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(_tabs, t => t.Selected && t.Toggle.isOn));
    }

    [Fact]
    public void ASlowDragPastHalfAPageSnapsToTheNextPage()
    {
        Build(TabView.LayoutDirection.HorizontalLayout);
        // Ten drags of 20 units each move the content 200 left, past half of the 300-wide page,
        // one frame apart so the release is slow.
        PointerEventData drag = new PointerEventData(EventSystem.current) { position = new Vector2(500f, 900f), delta = new Vector2(-20f, 0f) };
        ExecuteEvents.Execute(_scroll.gameObject, drag, ExecuteEvents.beginDragHandler);
        for (int i = 1; i <= 10; ++i)
        {
            drag.position = new Vector2(500f - 20f * i, 900f);
            ExecuteEvents.Execute(_scroll.gameObject, drag, ExecuteEvents.dragHandler);
            Frames(1);
        }
        ExecuteEvents.Execute(_scroll.gameObject, drag, ExecuteEvents.endDragHandler);
        // After release the view snaps to page 1 and selects its tab.
        Frames(30);

        Assert.Equal(Shown(_viewport), Shown(_pages[1]));
        Assert.True(_tabs[1].Selected);
    }
}
