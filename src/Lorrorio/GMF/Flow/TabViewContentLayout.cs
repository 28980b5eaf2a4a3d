/*
 * Lays out the tab pages and keeps their TabView in step. The horizontal input pass runs first, so
 * it calls UpdateLayout and caches the axis for the later passes. After the children are placed,
 * the view snaps back to its current tab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow
{
    public sealed class TabViewContentLayout : HorizontalOrVerticalLayoutGroup
    {
        [SerializeField] private TabView _tabView;

        private bool IsVertical { get; set; }

        public TabView TabView
        {
            get { return _tabView; }
            set { _tabView = value; }
        }

        public override void CalculateLayoutInputHorizontal()
        {
            IsVertical = false;

            if (_tabView)
            {
                _tabView.UpdateLayout();
                IsVertical = _tabView.ContentDirection == TabView.LayoutDirection.VerticalLayout;
            }

            base.CalculateLayoutInputHorizontal();
            // CalcAlongAxis gets the cached flag, so vertical content stacks its pages on axis 1.
            CalcAlongAxis(0, IsVertical);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1, IsVertical);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, IsVertical);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, IsVertical);

            if (Application.isPlaying && _tabView)
            {
                _tabView.ResetPosition();
            }
        }
    }
}
