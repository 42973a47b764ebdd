/*
 * A mutable 2D point with double coordinates. offset and normalize change this instance, while
 * add, subtract, clone, interpolate and polar return new points, and distance is built on subtract
 * and length.
 */
using UnityEngine;

namespace flash.geom
{
    public class Point
    {
        public double x;

        public double y;

        // Constructor
        public Point(double x = 0, double y = 0)
        {
            this.x = x;
            this.y = y;
        }

        // Static Methods
        static public Point interpolate(Point pt1, Point pt2, double f)
        {
            // f weights pt1 and 1 - f weights pt2: pt1 (10, 0), pt2 (0, 0) and f = 0.25 give (2.5,
            // 0), and f = 1 returns pt1's position.
            return new Point(pt2.x + f * (pt1.x - pt2.x), pt2.y + f * (pt1.y - pt2.y));
        }

        static public double distance(Point pt1, Point pt2)
        {
            return pt1.subtract(pt2).length;
        }

        static public Point polar(double len, double angle)
        {
            return new Point(len * Mathf.Cos((float)angle), len * Mathf.Sin((float)angle));
        }

        // Properties
        public virtual double length
        {
            get
            {
                // The square root runs in float, so large or very precise coordinates lose digits.
                return Mathf.Sqrt((float)(this.x * this.x + this.y * this.y));
            }
        }

        // Methods
        public virtual Point clone()
        {
            return new Point(this.x, this.y);
        }

        public void offset(double dx, double dy)
        {
            this.x += dx;
            this.y += dy;
        }

        public bool equals(Point toCompare)
        {
            return toCompare.x == this.x && toCompare.y == this.y;
        }

        public Point subtract(Point v)
        {
            return new Point(this.x - v.x, this.y - v.y);
        }

        public Point add(Point v){
            return new Point(this.x + v.x, this.y + v.y);
        }

        /// <summary>
        /// Rescales to length thickness, so (3, 4) with thickness 10 becomes (6, 8); a zero-length
        /// point is left as it is, which avoids dividing by zero.
        /// </summary>
        public void normalize(double thickness)
        {
            double len = this.length;
            if (len > 0)
            {
                len = thickness / len;
                this.x = this.x * len;
                this.y = this.y * len;
            }
        }

        public virtual string toString()
	    {
		    return "(x=" + this.x + " ,  y=" + this.y + ")";
	    }
    }

}
