/*
 * An axis-aligned rectangle stored as x, y, width and height, with left, right, top, bottom and
 * the Point-valued properties derived from those four fields. Edge setters move one edge and keep
 * the opposite edge fixed by adjusting width or height. contains, containsPoint and containsRect
 * treat the right and bottom edges as outside, intersection and intersects share one overlap
 * calculation done in float, and union returns the bounding box of both.
 */
using flash.geom;

namespace flash.geom
{
    public class Rectangle
    {
        public double x;

        public double y;

        public double width;

        public double height;

        // Constructor
        public Rectangle(double x = 0, double y = 0, double width = 0, double height = 0)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        // Properties
        public double left
        {
            get
            {
                return this.x;
            }
            // Moving the left edge keeps the right edge still: x=10, width=20 and left=5 give x=5,
            // width=25, so right stays 30; top below works the same way vertically.
            set
            {
                this.width = this.width + (this.x - value);
                this.x = value;
            }
        }

        public double right
        {
            get
            {
                return this.x + this.width;
            }
            // Only width changes, so x stays put; a value left of x gives a negative width, which
            // isEmpty counts as empty.
            set
            {
                this.width = value - this.x;
            }
        }

        public double top
        {
            get
            {
                return this.y;
            }
            set
            {
                this.height = this.height + (this.y - value);
                this.y = value;
            }
        }

        public double bottom
        {
            get
            {
                return this.y + this.height;
            }
            set
            {
                this.height = value - this.y;
            }
        }

        public Point topLeft
        {
            // The getter casts to int, cutting fractions toward zero (2.7 reads as 2, -2.7 as -2),
            // while the setter keeps full double values and holds the bottom-right corner fixed.
            get
            {
                return new Point((int)this.x, (int)this.y);
            }
            set
            {
                this.width = this.width + (this.x - value.x);
                this.height = this.height + (this.y - value.y);
                this.x = value.x;
                this.y = value.y;
            }
        }

        public Point bottomRight
        {
            get
            {
                return new Point((int)this.right, (int)this.bottom);
            }
            // Keeps x and y and resizes so the far corner lands on value.
            set
            {
                this.width = value.x - this.x;
                this.height = value.y - this.y;
            }
        }

        public Point size
        {
            get
            {
                return new Point((int)this.width, (int)this.height);
            }
            set
            {
                this.width = value.x;
                this.height = value.y;
            }
        }


        // Methods
        public Rectangle clone()
        {
            return new Rectangle(this.x, this.y, this.width, this.height);
        }

        public bool isEmpty()
        {
             // Zero or negative width or height counts as empty, even when the other side is
             // positive.
             return this.width <= 0 || this.height <=0;
        }

        public void setEmpty()
        {
            this.x = 0;
            this.y = 0;
            this.width = 0;
            this.height = 0;
        }

        /// <summary>
        /// Grows by dx on both left and right and by dy on top and bottom: x=10, width=20 and dx=5
        /// give x=5, width=30.
        /// </summary>
        public void inflate(double dx, double dy)
        {
            this.x = this.x - dx;
            this.width = this.width + 2 * dx;
            this.y = this.y - dy;
            this.height = this.height + 2 * dy;
        }

        public void inflatePoint(Point point)
        {
            this.x = this.x - point.x;
            this.width = this.width + 2 * point.x;
            this.y = this.y - point.y;
            this.height = this.height + 2 * point.y;
        }

        public void offset(double dx, double dy)
        {
            this.x = this.x + dx;
            this.y = this.y + dy;
        }

        public void offsetPoint(Point point)
        {
            this.x = this.x + point.x;
            this.y = this.y + point.y;
        }

        public bool contains(double x , double y)
        {
            // Half-open test: a point on the left or top edge is inside, one on the right or
            // bottom edge is not.
            return x >= this.x && x < this.x + this.width && y >= this.y && y < this.y + this.height;
        }

        public bool containsPoint(Point point)
        {
            return point.x >= this.x && point.x < this.x + this.width && point.y >= this.y && point.y < this.y + this.height;
        }

        public bool containsRect(Rectangle rect)
        {
            double rectRight = rect.x + rect.width;
            double rectBottom = rect.y + rect.height;
            double thisRight = this.x + this.width;
            double thisBottom = this.y + this.height;
            // rect's left and top must fall inside this rectangle and its right and bottom may
            // touch this one's far edges; for this (0, 0, 10, 10), rect (5, 5, 5, 5) is contained
            // and rect (5, 5, 6, 5) is not.
            return rect.x >= this.x && rect.x < thisRight && rect.y >= this.y && rect.y < thisBottom && rectRight > this.x && rectRight <= thisRight && rectBottom > this.y && rectBottom <= thisBottom;
        }

        public Rectangle intersection(Rectangle toIntersect)
        {
            Rectangle result = new Rectangle();
            // An empty input gives a zeroed result without computing any overlap.
            if (this.isEmpty() || toIntersect.isEmpty())
            {
                result.setEmpty();
                return result;
            }
            // Overlap runs from the larger left and top edges to the smaller right and bottom
            // edges, in float: (0, 0, 10, 10) with (5, 5, 10, 10) gives (5, 5, 5, 5), while
            // rectangles that only touch get width 0 and are emptied.
            result.x = UnityEngine.Mathf.Max((float)(this.x), (float)(toIntersect.x));
            result.y = UnityEngine.Mathf.Max((float)(this.y), (float)(toIntersect.y));
            result.width = UnityEngine.Mathf.Min((float)this.x + (float)this.width, (float)toIntersect.x + (float)toIntersect.width) - result.x;
            result.height = UnityEngine.Mathf.Min((float)this.y + (float)this.height, (float)toIntersect.y + (float)toIntersect.height) - result.y;
            if (result.width <= 0 || result.height <= 0)
            {
                result.setEmpty();
            }
            return result;
        }

        public bool intersects(Rectangle toIntersect)
        {
            double interX;
            double interY;
            double interWidth;
            double interHeight;
            // Runs the same overlap test as intersection without creating a Rectangle.
            if (this.isEmpty() || toIntersect.isEmpty())
            {
                return false;
            }
            interX = UnityEngine.Mathf.Max((float)(this.x), (float)(toIntersect.x));
            interY = UnityEngine.Mathf.Max((float)(this.y), (float)(toIntersect.y));
            interWidth = UnityEngine.Mathf.Min((float)this.x + (float)this.width, (float)toIntersect.x + (float)toIntersect.width) - interX;
            interHeight = UnityEngine.Mathf.Min((float)this.y + (float)this.height, (float)toIntersect.y + (float)toIntersect.height) - interY;
            if (interWidth <= 0 || interHeight <= 0)
            {
                return false;
            }
            return true;
        }

        public Rectangle union(Rectangle toUnion)
	    {
            Rectangle result = new Rectangle();
            // An empty side contributes nothing, so the other is cloned; when both are empty the
            // clone of toUnion is returned.
            if (this.isEmpty())
            {
                return toUnion.clone();
            }
            if (toUnion.isEmpty())
            {
                return this.clone();
            }
            result = new Rectangle();
            // The bounding box includes any gap: (0, 0, 10, 10) with (20, 5, 5, 5) gives (0, 0,
            // 25, 10).
            result.x = UnityEngine.Mathf.Min((float)(this.x), (float)(toUnion.x));
            result.y = UnityEngine.Mathf.Min((float)(this.y), (float)(toUnion.y));
            result.width = UnityEngine.Mathf.Max((float)this.x + (float)this.width, (float)toUnion.x + (float)toUnion.width) - result.x;
            result.height = UnityEngine.Mathf.Max((float)this.y + (float)this.height, (float)toUnion.y + (float)toUnion.height) - result.y;
            return result;
	    }

        public bool equals(Rectangle toCompare)
        {
            // Exact double comparison with no tolerance; a null argument throws
            // NullReferenceException.
            return toCompare.x == this.x && toCompare.y == this.y && toCompare.width == this.width && toCompare.height == this.height;
        }



        // toString() method
        public string toString()
        {
            return "(x=" + this.x + ", y=" + this.y + ", w=" + this.width + ", h=" + this.height + ")";
        }



    }
}
