/*
 * Help popup whose Setup jumps the tab view straight to a given page.
 */
using UnityEngine;
using Lorrorio.GMF.Flow;

public class PopupHelp : Popup {
    [SerializeField]
    private TabView _tabView;

    public void Setup(int page)
    {
        _tabView.GoToTabImmediate(page);
    }
}
