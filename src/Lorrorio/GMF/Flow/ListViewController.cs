/*
 * Displays a virtualized vertical list: the content rect is sized to hold every entry at the
 * prefab's item height, but only enough item instances to cover the viewport plus two are created,
 * and they are reused as the content scrolls. Setting or adding data ends in UpdateList, which
 * first grows or shrinks the pool of children (or shows the empty-list placeholder) and then
 * positions them from the content's current offset and binds each one to a data index through the
 * overridable Assign hook. Selection is a single index shared by SelectedIndex, item clicks and
 * ClearSelection. Item clicks arrive through OnItemClicked, and clicks on the bare viewport clear
 * the selection. OnEnable runs the resource check, which also caches the item height used for
 * sizing and positioning.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Lorrorio.GMF.Flow.RectTransformExtensions;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// T is the type of one data entry and TViewItem is the row component on the item prefab;
    /// subclasses fill rows by overriding Assign.
    /// </summary>
    public abstract class ListViewController<T, TViewItem> : MonoBehaviour, IListViewController where TViewItem : ListViewItemBase
    {
        /// <summary>
        /// Raised after a row is clicked, with that row's data entry and its index into _data.
        /// </summary>
        public OnItemClickedEvent OnClick = new OnItemClickedEvent();

        /// <summary>
        /// Inclusive range of data indices currently in view; secondIndex is -1 when the list is
        /// empty, so loops over the range run zero times.
        /// </summary>
        protected struct Range
        {
            public int firstIndex;
            public int secondIndex;
        }

        [System.Serializable]
        public class OnItemClickedEvent : UnityEvent<T, int>
        {
            public OnItemClickedEvent() : base() { }
        }

        // The viewport which contains the "content" whose height is resized by the script
        public RectTransform _viewport;
        // The _content that will hold all the elements. This should be a child of the _viewport
        // A good practice is to set the pivot of the _content to the top edge
        public RectTransform _content;
        // The base prefab which displays the data from _dataSource
        public GameObject _itemPrefab;
        // The prefab's RectTransform
        protected RectTransform _itemPrefabTransform;
        // Used when there are 0 entries in the _dataSource
        public GameObject _noItemPrefab;
        /// <summary>
        /// Instance of _noItemPrefab, present only while the list has no rows.
        /// </summary>
        private GameObject _noItemChild;
        [SerializeField]
        private Object[] _customData = new Object[0];
        public Object[] CustomData
        {
            get { return _customData; }
            protected set { _customData = value; }
        }

        /// <summary>
        /// Backing data; every row's Index is a position in this list.
        /// </summary>
        protected System.Collections.Generic.List<T> _data = new System.Collections.Generic.List<T>();
        /// <summary>
        /// Pooled row instances in display order: _child[k] shows data index firstIndex + k of the
        /// current Range.
        /// </summary>
        private System.Collections.Generic.List<GameObject> _child = new System.Collections.Generic.List<GameObject>();
        // Useful for SelectedIndex and SelectedData
        private int _lastSelectedIndex = -1;

        public bool HasItemPrefab
        {
            get { return _itemPrefab != null; }
        }

        /// <summary>
        /// Cached from the prefab in CheckResources and zero until then; content height and row
        /// positions are multiples of it.
        /// </summary>
        private float ItemHeight
        {
            get;
            set;
        }

        #region Inspector Variables
        /// <summary>
        /// The viewport gets a ListViewUnselect before the remaining checks, so it is added even if
        /// a later check fails. The listener is wired only when this method creates the component,
        /// so one already on the viewport is not connected to ClearSelection.
        /// </summary>
        private bool CheckResources()
        {
            if (_viewport == null)
            {
                Debug.LogError("The RectTransform of the viewport of the list must be setup.");
                return false;
            }

            if (_viewport.GetComponent<ListViewUnselect>() == null)
            {
                var listViewUnselect = _viewport.gameObject.AddComponent<ListViewUnselect>();
                listViewUnselect._OnClick.AddListener(ClearSelection);
            }

            if (_content == null)
            {
                Debug.LogError("The RectTransform of the _content of the list must be setup.");
                return false;
            }

            // GetComponentsInParent includes _content itself and its inactive ancestors, so this
            // check passes when _viewport is _content or any ancestor of it.
            if (System.Array.Find(_content.GetComponentsInParent<RectTransform>(true), item => item == _viewport) == null)
            {
                Debug.LogError("The _content needs to be a child of _viewport.");
                return false;
            }

            if (HasItemPrefab)
            {
                TViewItem viewItem = _itemPrefab.GetComponent<TViewItem>();

                if (viewItem == null)
                {
                    Debug.LogError("The list item prefab must contain a UGUIListItem component at its base.");
                    return false;
                }

                // The view item reports its own RectTransform height, so the prefab's height sets
                // the row height.
                ItemHeight = viewItem.ItemHeight;
            }
            else
            {
                Debug.LogError("The list item prefab must be set in order to use the list.");
                return false;
            }

            return true;
        }

        public void OnEnable()
        {
            if(!CheckResources())
            {
                // Disabling the component stops its Unity callbacks, but the public data methods
                // can still be called.
                enabled = false;
            }
        }
        #endregion

        #region Modify the dataset
        /// <summary>
        /// Replaces all data with one entry; a null entry leaves the list empty, but it is still
        /// rebuilt and the selection is still reset.
        /// </summary>
        public void SetData(T data)
        {
            if(_lastSelectedIndex >= 0)
            {
                _lastSelectedIndex = -1;
            }

            _data.Clear();
            AddData(data);
        }

        public void SetRangeData(System.Collections.Generic.List<T> range)
        {
            if (_lastSelectedIndex >= 0)
            {
                _lastSelectedIndex = -1;
            }

            _data.Clear();
            AddRangeData(range);
        }

        public void SetRangeData(T[] range)
        {
            if (_lastSelectedIndex >= 0)
            {
                _lastSelectedIndex = -1;
            }

            _data.Clear();
            AddRangeData(range);
        }

        /// <summary>
        /// OnDataChanged gets true only when entries existed before this one: going from 0 to 1
        /// entry passes false, from 1 to 2 passes true. A null entry skips the hook but still
        /// rebuilds the list.
        /// </summary>
        public void AddData(T data)
        {
            if (data != null)
            {
                _data.Add(data);
                OnDataChanged(_data.Count > 1);
            }
            ResetList();
        }

        public void AddRangeData(System.Collections.Generic.List<T> range)
        {
            bool hadData = false;
            if(range != null && range.Count > 0)
            {
                _data.AddRange(range);
                // The counts differ only if data was already present.
                hadData = _data.Count != range.Count;
            }
            // Called even for a null or empty range, then with false. Example: 3 existing entries
            // plus 2 new ones give 5 != 2, so true.
            OnDataChanged(hadData);
            ResetList();
        }

        public void AddRangeData(T[] range)
        {
            bool hadData = false;
            if (range != null && range.Length > 0)
            {
                _data.AddRange(range);
                // Same rule as the list overload: the count differs from the array length only if
                // entries were already present.
                hadData = _data.Count != range.Length;
            }
            OnDataChanged(hadData);
            ResetList();
        }

        /// <summary>
        /// Subclass hook run before the list is rebuilt; the argument is true only when entries
        /// existed before the append.
        /// </summary>
        protected virtual void OnDataChanged(bool dataWasAdded)
        {
        }

        private void ResetList()
        {
            UpdateList();
        }

        public int NumberOfElements
        {
            get { return _data.Count; }
        }

        /// <summary>
        /// The setter clamps into range: with 5 entries, 9 becomes 4 and -3 becomes 0, so a
        /// negative value cannot clear a selection on a non-empty list; ClearSelection does that.
        /// An unchanged value returns without a relayout.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _lastSelectedIndex;
            }
            set
            {
                if (_lastSelectedIndex == value)
                {
                    return;
                }

                if(NumberOfElements == 0)
                {
                    _lastSelectedIndex = -1;
                }
                else
                {
                    _lastSelectedIndex = Mathf.Clamp(value, 0, NumberOfElements - 1);
                }

                UpdateList();
            }

        }

        /// <summary>
        /// Returns default(T) when nothing is selected.
        /// </summary>
        public T SelectedData
        {
            get
            {
                if (SelectedIndex < 0)
                {
                    return default(T);
                }
                return _data[_lastSelectedIndex];
            }
        }

        protected T GetDataAtIndex(int index)
        {
            return _data[index];
        }
        #endregion

        #region Prepare the list

        
        /// <summary>
        /// Pool size is the smaller of the viewport's row capacity and the entry count. Example:
        /// viewport 300, rows 50, 40 entries gives content height 2000 and 6 + 2 = 8 children.
        /// </summary>
        private void InstantiatePrefabItems()
        {
            _content.SetHeight(NumberOfElements * ItemHeight);

            int max = Mathf.Min(FindMaxInstances(), NumberOfElements);

            if(_child.Count > max)
            {
                while(_child.Count > max)
                {
                    var lastChild = _child[_child.Count - 1];
                    _child.Remove(lastChild);
                    Destroy(lastChild);
                }
            }
            else if(_child.Count < max)
            {
                while (_child.Count < max)
                {
                    // Each new row gets Controller = this so its clicks reach OnItemClicked.
                    // SetParent keeps the world position by default, so scale and z are reset
                    // afterwards to fit the content.
                    var child = Instantiate(_itemPrefab);
                    var listViewItem = child.GetComponent<TViewItem>();
                    listViewItem.Selected = false;
                    listViewItem.Controller = this;
                    var rectTransform = child.transform as RectTransform;
                    rectTransform.SetParent(_content);
                    rectTransform.SetWidth(_content.GetWidth());
                    rectTransform.SetDefaultScale();
                    Vector3 localPosition = rectTransform.localPosition;
                    localPosition.z = 0;
                    rectTransform.localPosition = localPosition;
                    _child.Add(child);
                }
            }

            // max is zero when there are no entries, and then the placeholder is pinned to the
            // content's top left.
            if (max == 0)
            {
                if (_noItemPrefab != null && _noItemChild == null)
                {
                    _noItemChild = Instantiate(_noItemPrefab);
                    var rectTransform = _noItemChild.transform as RectTransform;
                    rectTransform.SetParent(_content);
                    rectTransform.SetWidth(_content.GetWidth());
                    rectTransform.SetDefaultScale();
                    Vector3 localPosition = rectTransform.localPosition;
                    localPosition.z = 0;
                    rectTransform.localPosition = localPosition;
                    rectTransform.SetLeftTopPosition(Vector2.zero);
                }
            }
            else if (_noItemChild != null)
            {
                // Unity's null check treats a destroyed object as null, so a later empty list
                // creates a fresh placeholder.
                Destroy(_noItemChild);
            }
        }

        /// <summary>
        /// The pool is resized before rows are positioned and bound, because binding indexes _child
        /// by the visible range.
        /// </summary>
        public void UpdateList()
        {
            InstantiatePrefabItems();
            AssignVirtualElements();
        }
        #endregion

        #region Position the elements
        /// <summary>
        /// Example: content y 120, rows 50, viewport 300, 40 entries gives first 2, second
        /// floor(420 / 50) = 8 and offset 100. Child k sits at y = -(100 + 50k), children 0 to 6
        /// are active and bound to indices 2 to 8, and child 7 stays hidden.
        /// </summary>
        private void AssignVirtualElements()
        {
            Range range = GetShownElements();
            float offset = range.firstIndex * ItemHeight;
            for (int i = 0; i < _child.Count; i++)
            {
                var rt = _child[i].transform as RectTransform;

                float y = -(offset + i * ItemHeight);
                rt.SetLeftTopPosition(new Vector2(0, y));
                rt.SetWidth(_content.GetWidth());

                // A row stays visible only if it starts inside the content's total height and
                // falls within the count of rows in view.
                _child[i].SetActive((y > -NumberOfElements * ItemHeight) && (range.secondIndex - range.firstIndex + 1 > i));
            }

            for (int i = range.firstIndex; i <= range.secondIndex; i++)
            {
                AssignBase(_child[i - range.firstIndex].GetComponent<TViewItem>(), i);
            }
        }

        /// <summary>
        /// Index and Selected are set before the subclass Assign runs, so Assign can rely on them.
        /// </summary>
        private void AssignBase(TViewItem item, int index)
        {
            item.Index = index;
            item.Selected = _lastSelectedIndex == index;

            Assign(item, index);
        }

        /// <summary>
        /// Override to fill the row from GetDataAtIndex(index).
        /// </summary>
        protected virtual void Assign(TViewItem item, int index)
        {

        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Indices come from the content's local y and the viewport height divided by the prefab's
        /// height, clamped to 0 and to the last entry.
        /// </summary>
        protected Range GetShownElements()
        {
            float topY = _content.localPosition.y;
            float bottomY = _viewport.GetHeight() + topY;

            var item = _itemPrefab.GetComponent<TViewItem>();
            return new Range()
            {
                firstIndex = Mathf.Max(Mathf.FloorToInt(topY / item.ItemHeight), 0),
                secondIndex = Mathf.Min(Mathf.FloorToInt(bottomY / item.ItemHeight), NumberOfElements - 1)
            };
        }

        /// <summary>
        /// The two extra rows cover partly visible rows at the top and bottom: a 320 viewport with
        /// 50 rows gives floor(6.4) + 2 = 8.
        /// </summary>
        private int FindMaxInstances()
        {
            var item = _itemPrefab.GetComponent<TViewItem>();
            float itemHeight = item.ItemHeight;

            return Mathf.Max(Mathf.FloorToInt(_viewport.GetHeight() / itemHeight) + 2, 0);
        }
        #endregion

        /// <summary>
        /// Only rows are rebound here, not the pool; rebinding resets Selected on every visible
        /// row, which clears the highlight on the row that was selected before.
        /// </summary>
        public void OnItemClicked(ListViewItemBase item, PointerEventData eventData)
        {
            item.Selected = true;
            _lastSelectedIndex = item.Index;
            AssignVirtualElements();

            if(OnClick != null)
            {
                OnClick.Invoke(GetDataAtIndex(item.Index), item.Index);
            }
        }

        /// <summary>
        /// Wired to viewport clicks by CheckResources.
        /// </summary>
        public void ClearSelection()
        {
            _lastSelectedIndex = -1;
            UpdateList();
        }
    }
}
