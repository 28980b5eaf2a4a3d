/*
 * Drives a list view the way a game screen would. A NameList subclass maps string data onto pooled
 * NameRow objects, Build puts together a viewport whose content rect is pinned to the top, and
 * Rows reads the visible texts back in screen order. The tests set data, move the content to
 * scroll, call UpdateList and click, then check which rows are live, which row is selected and
 * what OnClick reports.
 */
using System.Linq;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A list view as a caller writes one: a ListViewController subclass with its row.</summary>
public class ListViewTest : FlowTest
{
    public class NameRow : ListViewItemBase { }

    public class NameList : ListViewController<string, NameRow>
    {
        protected override void Assign(NameRow item, int index)
        {
            // Selected is read on every assignment, so a row that is assigned again after the
            // selection changes gains or loses its " *" suffix.
            item.GetComponent<Text>().text = GetDataAtIndex(index) + (item.Selected ? " *" : "");
        }
    }

    private NameList _list;
    private RectTransform _content;

    /// <summary>A 300x200 viewport, its content pinned at the top, rows of 40.</summary>
    private void Build()
    {
        GameObject row = Prefab("Row", new Vector2(300f, 40f), typeof(Text), typeof(NameRow));
        GameObject root = Ui("List", null, new Vector2(300f, 200f), typeof(Image));
        // The root stays inactive while the list component is added and wired, so the component
        // only wakes once its viewport, content and prefab fields are set.
        root.SetActive(false);
        ((RectTransform)root.transform).pivot = new Vector2(0f, 1f);
        // Content starts at zero size and is pinned to the top edge with a top-left pivot, so a
        // positive y localPosition scrolls the rows upward; the list grows its height to fit the
        // data.
        _content = (RectTransform)Ui("Content", root.transform, new Vector2(0f, 0f)).transform;
        _content.anchorMin = new Vector2(0f, 1f);
        _content.anchorMax = Vector2.one;
        _content.pivot = new Vector2(0f, 1f);
        _content.localPosition = Vector3.zero;
        _list = root.AddComponent<NameList>();
        _list._viewport = (RectTransform)root.transform;
        _list._content = _content;
        _list._itemPrefab = row;
        root.SetActive(true);
    }

    /// <summary>The texts of the active rows, top to bottom.</summary>
    private string[] Rows
    {
        get
        {
            // Rows are sorted by descending y because Unity's y axis points up, so the topmost row
            // comes first; GetComponentsInChildren skips inactive rows.
            return _content.GetComponentsInChildren<NameRow>().OrderByDescending(r => r.transform.localPosition.y)
                .Select(r => r.GetComponent<Text>().text).ToArray();
        }
    }

    [Fact]
    public void RowsCoverTheViewFollowTheScrollAndAClickSelectsOne()
    {
        Build();
        string picked = null;
        _list.OnClick.AddListener((name, index) => picked = name + index);
        _list.SetRangeData(Enumerable.Range(0, 50).Select(i => "N" + i).ToArray());
        // 50 rows of 40 give a content height of 2000. At scroll 0 the 200-high view spans 0..200
        // and touches rows 0 to 5, so six rows are live while childCount counts one more child.
        Assert.Equal(2000f, _content.rect.height);
        Assert.Equal(new[] { "N0", "N1", "N2", "N3", "N4", "N5" }, Rows);
        Assert.Equal(7, _content.childCount);

        // At 85 the view covers 85..285 of the content: 85 / 40 falls in row 2 and 285 / 40 falls
        // in row 7, so rows N2 to N7 are shown and the child count stays the same.
        _content.localPosition = new Vector3(0f, 85f, 0f);
        _list.UpdateList();
        Assert.Equal(new[] { "N2", "N3", "N4", "N5", "N6", "N7" }, Rows);
        Assert.Equal(7, _content.childCount);

        // The click lands in row 4, which spans 160..200 of the content; the view's middle, 100
        // below its top, sits at 85 + 100 = 185. The listener gets "N4" and 4, so picked holds
        // "N44" and only its first two characters are compared.
        ClickAt(At(_list));
        Assert.Equal(("N4", 4), (picked.Substring(0, 2), _list.SelectedIndex));
        Assert.Equal("N4 *", Rows[2]);
        Assert.Equal("N4", _list.SelectedData);

        // The rows' index ranges: one inside another overlaps it.
        Assert.True(new IndexInterval(5, 7).Overlaps(new IndexInterval(4, 9)));
    }

    [Fact]
    public void AClickOnTheEmptyViewClearsTheSelectionAndNoDataShowsNoRows()
    {
        Build();
        _list.SetRangeData(new[] { "A", "B" });
        // Index 7 is past the two items, yet the marked row is B, the last one.
        _list.SelectedIndex = 7;
        Assert.Equal(new[] { "A", "B *" }, Rows);
        // 80 below the middle is 180 into the content, past the two rows that end at 80, so the
        // click hits no row and the selection is cleared to -1.
        ClickAt(At(_list) + new Vector2(0f, -80f));
        Assert.Equal(new[] { "A", "B" }, Rows);
        Assert.Equal(-1, _list.SelectedIndex);

        // After a frame an empty array leaves no active rows, and SelectedData then gives null.
        _list.SetRangeData(new string[0]);
        Frames(1);
        Assert.Empty(Rows);
        Assert.Null(_list.SelectedData);
    }
}
