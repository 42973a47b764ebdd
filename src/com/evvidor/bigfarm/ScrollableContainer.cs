/*
 * Arranges its children in a paged grid: each page holds cols times rows cells, and page n starts
 * n container widths to the right. Scrolling moves the scrollRect window, so only one page-width
 * slice is visible at a time. The add and remove overrides place or shift children by index and
 * keep totalPages current. Changing cols or rows moves nothing until updateAllElements runs.
 */
using flash.display;
using flash.geom;
using UnityEngine;

namespace com.evvidor.bigfarm
{
    public class ScrollableContainer : FSprite
    {
        private flash.geom.Rectangle _rect;
        private int _rows;
        private int _cols;
        private int _totalPages;
        private double _elementWidth;
        private double _elementHeight;
        private double _elementOffsetX;
        private double _elementOffsetY;
        private int _elementsPerPage;
        private int _mode;
        public const int MODE_HORIZONTAL = 0;
        public const int MODE_VERTICAL = 1;

        public ScrollableContainer(double width = 100d, double height = 100d, int cols = 3, int rows = 2, double elementWidth = 10d, double elementHeight = 10d, double elementOffsetX = 0d, double elementOffsetY = 0d, int mode = 0)
        {
            _rect = new flash.geom.Rectangle(0d, 0d, width, height);
            _elementWidth = elementWidth;
            _elementHeight = elementHeight;
            _elementOffsetX = elementOffsetX;
            _elementOffsetY = elementOffsetY;
            _rows = rows;
            _cols = cols;
            // cols and rows must both be positive; with a zero product, the % in
            // updateElementPosition throws DivideByZeroException.
            _elementsPerPage = _cols * _rows;
            _totalPages = 0;
            _mode = mode;
            updateScrollRect();
        }

        public override double width
        {
            get { return _rect.width; }
            set
            {
                _rect.width = value;
                updateScrollRect();
            }
        }

        public override double height
        {
            get { return _rect.height; }
            set
            {
                _rect.height = value;
                updateScrollRect();
            }
        }

        public int mode
        {
            get { return _mode; }
        }

        /// <summary>
        /// Every change to _rect is followed by this call so that scrollRect follows it.
        /// </summary>
        public void updateScrollRect()
        {
            scrollRect = _rect;
        }

        public int cols
        {
            get { return _cols; }
            set
            {
                _cols = value;
                _elementsPerPage = _rows * _cols;
            }
        }

        public int rows
        {
            get { return _rows; }
            set
            {
                _rows = value;
                _elementsPerPage = _rows * _cols;
            }
        }

        public void updateAllElements()
        {
            for (int i = 0; i < numChildren; i++)
            {
                updateElementPosition(getChildAt(i), i);
            }
            // The integer division runs before Floor. For example, 7 children at 6 per page give 6
            // / 6 = 1, so 2 pages. With no children, -1 / 6 truncates to 0, so 1 page.
            _totalPages = (int)Mathf.Floor((float)((numChildren - 1) / _elementsPerPage)) + 1;
        }

        public void scrollToPage(double page)
        {
            // Page 2 at width 300 sets x to 600; a fractional page gives a partial offset.
            _rect.x = _rect.width * page;
            updateScrollRect();
        }

        /// <summary>
        /// Shows only the three children from idx onward, placing them from start in steps of
        /// offset and hiding the rest. For example, idx 2, start 0 and offset 50 put children 2, 3
        /// and 4 at x 0, 50 and 100. y is left unchanged.
        /// </summary>
        public void scrollElement(double idx, double offset = 0d, double start = 0d)
        {
            for (int i = 0; i < childsList.Count; i++)
            {
                childsList[i].visible = false;
                if (i >= idx && i < idx + 3d)
                {
                    childsList[i].visible = true;
                    childsList[i].x = start;
                    start = start + offset;
                }
            }
        }

        public int totalPages
        {
            get { return _totalPages; }
        }

        public void updateElementPosition(DisplayObject child, int idx)
        {
            // Example with 3 columns, 2 rows and index 7: page 1, slot 1, row 0, column 1, so x is
            // one page width plus one element width and gap.
            int page = (int)Mathf.Floor((float)idx / (float)_elementsPerPage);
            int indexOnPage = idx % _elementsPerPage;
            int row = (int)Mathf.Floor((float)indexOnPage / (float)_cols);
            int col = indexOnPage % _cols;
            child.x = page * _rect.width + col * (_elementWidth + _elementOffsetX);
            child.y = row * (_elementHeight + _elementOffsetY);
        }

        public int getElementPage(DisplayObject child)
        {
            int index = getChildIndex(child);
            if (index < 0)
            {
                return -1;
            }
            int page = (int)Mathf.Floor((float)index / (float)_elementsPerPage);
            return page;
        }

        public override DisplayObject addChild(DisplayObject child)
        {
            // The new child will take index numChildren, so it is placed and counted before
            // base.addChild runs.
            int index = numChildren;
            updateElementPosition(child, index);
            _totalPages = (int)Mathf.Floor((float)index / (float)_elementsPerPage) + 1;
            return base.addChild(child);
        }

        public override DisplayObject addChildAt(DisplayObject child, int index)
        {
            // Clamps the index into 0..numChildren; for example, -4 becomes 0, and 99 with 5
            // children becomes 5.
            index = index <= numChildren ? (index >= 0 ? index : 0) : numChildren;
            base.addChildAt(child, index);
            // Every child is repositioned, because an insertion shifts all later indices by one.
            for (int i = numChildren - 1; i >= 0; i--)
            {
                updateElementPosition(getChildAt(i), i);
            }
            _totalPages = (int)Mathf.Floor((float)(numChildren - 1) / (float)_elementsPerPage) + 1;
            return child;
        }

        public override DisplayObject removeChild(DisplayObject child)
        {
            int index = getChildIndex(child);
            // Runs before base.removeChild, while the removed child still counts. Each later child
            // moves back one slot, and numChildren - 2 is the last index after the removal.
            for (int i = index + 1; i < numChildren; i++)
            {
                updateElementPosition(getChildAt(i), i - 1);
            }
            _totalPages = (int)Mathf.Floor((float)(numChildren - 2) / (float)_elementsPerPage) + 1;
            return base.removeChild(child);
        }

        public override DisplayObject removeChildAt(int index)
        {
            // Same shifting and page count as removeChild, but by index.
            for (int i = index + 1; i < numChildren; i++)
            {
                updateElementPosition(getChildAt(i), i - 1);
            }
            _totalPages = (int)Mathf.Floor((float)(numChildren - 2) / (float)_elementsPerPage) + 1;
            return base.removeChildAt(index);
        }
    }
}
