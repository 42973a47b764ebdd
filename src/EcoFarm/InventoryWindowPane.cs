/*
 * Fills one inventory tab in one of two modes chosen at Initialize. In item mode, AddItem pulls
 * InventoryWindowItem tiles from a pool, parents them under the container and wires the shared
 * click callback, and Clear returns them all. In collections mode the pane keeps a list of library
 * items and recycles a small set of CollectionWidget rows. Each scroll event, Refresh and
 * ScrollToItem runs OnScrollChanged, which finds the first row to show, rotates and repositions
 * the widgets and rebinds each one to its list entry. ScrollToItem brings an item into view in
 * either mode and returns its row object.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EcoFarm
{
    public class InventoryWindowPane : MonoBehaviour
    {
        [SerializeField] private InventoryWindowItem _inventoryWindowItemPrefab;
        [SerializeField] private CollectionWidget _collectionWidgetPrefab;
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private Transform _cacheCont;
        [SerializeField] private ScrollRect _listScrollRect;
        [SerializeField] private CustomLayoutGroup _layoutGroup;

        public string Type { get; set; }
        public ScrollRect ListScrollRect => _listScrollRect;

        private List<InventoryItem> _items;
        private List<InventoryItem> _filteredItems;
        private List<LibraryItem> _libItems;
        private int _minIndexPrev;
        
        private System.Action<InventoryWindowItem> _itemClickCallback;

        private EcoFarm.Core.Cache<InventoryWindowItem> _cache;
        private Transform _trash;
        private bool _isCollections;

        public void Initialize(System.Action<InventoryWindowItem> itemClickCallback, bool isCollections)
        {
            _itemClickCallback = itemClickCallback;

            _trash = new GameObject().AddComponent<RectTransform>();
            _trash.SetParent(transform);
            _trash.gameObject.SetActive(false);
            _cache = new EcoFarm.Core.Cache<InventoryWindowItem>(_inventoryWindowItemPrefab, _cacheCont, false, false);
            _isCollections = isCollections;
            _libItems = new List<LibraryItem>();

            // Only collections mode follows scrolling; item-mode tiles all stay instantiated, so
            // no rows are recycled.
            if (_isCollections)
                _listScrollRect.onValueChanged.AddListener(OnScrollChanged);

            // -2 is below any minIndex OnScrollChanged can compute (the lowest is -1), so the
            // first call never takes the early return.
            _minIndexPrev = -2;
        }

        private void OnScrollChanged(Vector2 arg0)
        {
            var p = _listScrollRect.content.localPosition;

            var h = _layoutGroup.ElementSize.y;
            
            // Rows needed to cover the viewport, plus one spare for a partly shown row; e.g. a
            // 500-high viewport with 100-high rows gives ceil(5) + 1 = 6.
            var capacity = Mathf.CeilToInt(_listScrollRect.viewport.rect.height / h) + 1;
            // The first bound row is one above the topmost visible one, and at the top it is -1, a
            // hidden slot. E.g. content y 350 with h 100 gives floor(3.5) = 3, so minIndex is 2.
            var minIndex = Mathf.Max(0, Mathf.FloorToInt(p.y / h)) - 1;

            if (minIndex == _minIndexPrev)
                return;

            if (Game.Facade.UserInterface.TutorialArrow.Visible &&
                Game.Facade.UserInterface.TutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.INVENTORY_ITEM)
            {
                Game.Facade.UserInterface.TutorialArrow.Kill();
            }

            // Rotation keeps child order matching row order: scrolling down from row 2 to 4 moves
            // two children from the front to the end, and scrolling up moves them back. It is
            // skipped when the previous value is the -1 top slot or the -2 forced sentinel.
            if (_minIndexPrev >= 0)
            {
                for (var i = _minIndexPrev; i < minIndex; i++)
                    _itemsContainer.GetChild(0).SetAsLastSibling();
                for (var i = minIndex; i < _minIndexPrev; i++)
                    _itemsContainer.GetChild(_itemsContainer.childCount - 1).SetAsFirstSibling();
            }

            _minIndexPrev = minIndex;

            // Widgets are only ever added here, never removed, so the set grows to the largest
            // capacity seen.
            while (capacity > _itemsContainer.childCount)
            {
                var w = GameObject.Instantiate(_collectionWidgetPrefab, _itemsContainer, false);
            }

            for (var i = 0; i < _itemsContainer.childCount; i++)
            {
                var child = _itemsContainer.GetChild(i);
                // Child i sits at row i + minIndex, one h further down per row; with minIndex 2
                // and h 100, child 0 goes to y = -200.
                child.localPosition = new Vector3(child.localPosition.x, -(i + minIndex) * h);

                var element = child.gameObject.GetComponent<CollectionWidget>();
                var idx = i + minIndex;
                // Rows before the list start (index -1) or past its end are hidden rather than
                // bound.
                if (idx >= 0 && idx < _libItems.Count)
                {
                    element.SetData(_libItems[idx]);
                    element.gameObject.SetActive(true);
                }
                else
                {
                    element.gameObject.SetActive(false);
                }
            }
        }

        public void SetItems(List<LibraryItem> collection)
        {
            _libItems = collection;
            Refresh();
        }

        public void Refresh()
        {
            _layoutGroup.ElementsCount = _libItems.Count;
            // Reset before the layout pass so it rebinds every widget, since list contents may
            // have changed without the first row moving.
            _minIndexPrev = -2; //force update contents
            OnScrollChanged(Vector2.zero);
        }

        public void AddItem(InventoryItem inventoryItem)
        {
            var itemRef = _cache.GetFromCache();
            itemRef.transform.SetParent(_itemsContainer, false);
            itemRef.SetData(inventoryItem);
            itemRef.Callback = _itemClickCallback;
        }

        public void AddItem(LibraryItem collection)
        {
            _libItems.Add(collection);
            Refresh();
        }

        public GameObject ScrollToItem(LibraryItem libraryItem)
        {
            if (_isCollections && _listScrollRect != null && _layoutGroup != null)
            {
                // Scrolls so the item's row sits at the top of the content. An item not in the
                // list gives idx -1, which is a y of minus one row height.
                var idx = _libItems.IndexOf(libraryItem);
                Debug.LogFormat("Scroll to item: {0}, idx: {1}", libraryItem.id, idx);
                _listScrollRect.StopMovement();
                _listScrollRect.content.anchoredPosition = new Vector3(0, idx * _layoutGroup.ElementSize.y);
                Debug.LogFormat("Scroll to item: {0}, idx: {1}, position {2}", libraryItem.id, idx, _listScrollRect.content.anchoredPosition);
                // Rebinds the rows for the new position right away, so the search below sees
                // widgets bound to the target item.
                OnScrollChanged(Vector2.zero);
                
                for (var i = 0; i < _itemsContainer.childCount; i++)
                {
                    var child = _itemsContainer.GetChild(i);
                    var element = child.gameObject.GetComponent<CollectionWidget>();
                    if (element.CollectionId == libraryItem.id)
                    {
                        return element.gameObject;
                    }
                }
            }
            else
            {
                InventoryWindowItem item = null;
                // Item mode takes the first tile whose inventory record carries the item's library
                // id.
                for (var i = 0; i < _itemsContainer.childCount; i++)
                {
                    var child = _itemsContainer.GetChild(i);
                    var element = child.gameObject.GetComponent<InventoryWindowItem>();
                    if (element.InventoryItem.libraryItemId.Equals(libraryItem.id))
                    {
                        item = element;
                        break;
                    }
                }

                if (item != null && _itemsContainer is RectTransform && _listScrollRect != null)
                {
                    var container = item.transform as RectTransform;
                    var layout = _itemsContainer as RectTransform;
                    var mask = _listScrollRect.transform as RectTransform;

                    var deltaY = 0f;
                    // -container.offsetMax.y - layout.offsetMax.y is the tile's top, measured down
                    // from the viewport's top edge. A negative value means the tile is above view,
                    // so the content is lowered by that amount; e.g. a top of -30 gives deltaY 30,
                    // and the anchored y drops by 30.
                    if (-container.offsetMax.y - layout.offsetMax.y < 0)
                    {
                        deltaY = -(-container.offsetMax.y - layout.offsetMax.y);
                    }
                    else if (-container.offsetMin.y - layout.offsetMax.y > mask.rect.height)
                    {
                        // A tile whose bottom passes the mask height raises the content by the
                        // overflow; a bottom at 550 in a 500-high mask gives deltaY -50, lifting y
                        // by 50. A tile already in view leaves deltaY at 0.
                        deltaY = -(-container.offsetMin.y - layout.offsetMax.y -  mask.rect.height);
                    }

                    var pos = layout.anchoredPosition;
                    pos.y -= deltaY;
                    layout.anchoredPosition = pos;                    
                }

                if (item != null)
                {
                    return item.gameObject;
                }
            }

            return null;
        }

        public void Clear()
        {
            // Only pooled item-mode tiles go back to the pool; collection widgets and the library
            // list are left as they are.
            _cache.ReturnToCacheAll();
        }
    }
}
