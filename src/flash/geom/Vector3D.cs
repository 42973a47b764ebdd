/*
 * A mutable 3D vector with an extra w component that most methods ignore: arithmetic, dotProduct,
 * length and normalize use x, y and z only, add and subtract set w to 0, crossProduct sets it to
 * 1, and equals and nearEquals check it only when allFour is true. project is the one method that
 * reads w, dividing x, y and z by it. Square roots and the arc cosine run through float Mathf
 * calls.
 */
using UnityEngine;

namespace flash.geom
{
    public class Vector3D
    {
        /// <summary>
        /// The axis vectors are shared mutable instances, so calling scaleBy, normalize or another
        /// in-place method on one changes it for every user.
        /// </summary>
        public static Vector3D X_AXIS = new Vector3D (1, 0, 0, 0);

        public static Vector3D Y_AXIS = new Vector3D(0, 1, 0, 0);

        public static Vector3D Z_AXIS = new Vector3D(0, 0, 1, 0);

        public double x;

        public double y;

        public double z;

        public double w;


        public Vector3D(double x = 0, double y = 0, double z = 0, double w = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static double angleBetween(Vector3D a , Vector3D b)
        {
            // Gives radians from the cosine dot / (|a| * |b|), so X_AXIS and Y_AXIS give about
            // 1.5708; a zero-length input makes this 0 / 0 and the result NaN.
            double dot = a.x * b.x + a.y * b.y + a.z * b.z;
            double lengthA = a.length;
            double lengthB = b.length;
            return UnityEngine.Mathf.Acos((float)(dot / (lengthA * lengthB)));
        }

        public static double distance(Vector3D pt1, Vector3D pt2)
        {
            return pt1.subtract(pt2).length;
        }


        public Vector3D clone()
        {
            return new Vector3D (x, y, z, w);
        }

        public double dotProduct(Vector3D a)
        {
            return this.x * a.x + this.y * a.y + this.z * a.z;
        }

        public Vector3D crossProduct (Vector3D a )
        {
            // X_AXIS crossProduct Y_AXIS gives (0, 0, 1, 1) with these component formulas.
            return new Vector3D(this.y * a.z - this.z * a.y, this.z * a.x - this.x * a.z, this.x * a.y - this.y * a.x, 1);
        }


        public double length
        {
            get
            {
                double squared = this.x * this.x + this.y * this.y + this.z * this.z;
                // Squares are never negative, so this early return catches only the zero vector
                // and skips the square root.
                if (squared <= 0)
                {
                    return 0;
                }
                return UnityEngine.Mathf.Sqrt((float)squared);
            }
        }

        public double lengthSquared
        {
            get
            {
                return this.x * this.x + this.y * this.y + this.z * this.z;
            }
        }

        public double normalize()
        {
            // Returns the length before scaling: (3, 4, 0) returns 5 and becomes (0.6, 0.8, 0); a
            // zero vector stays zero because its inverse is set to 0.
            double len = this.length;
            double inverse = (len == 0 ? 0 : 1 / len);
            this.x = this.x * inverse;
            this.y = this.y * inverse;
            this.z = this.z * inverse;
            return len;
        }

        public void scaleBy (double s)
        {
            this.x = this.x * s;
            this.y = this.y * s;
            this.z = this.z * s;
        }

        public void incrementBy (Vector3D a)
        {
            this.x = this.x + a.x;
            this.y = this.y + a.y;
            this.z = this.z + a.z;
        }

        public void decrementBy (Vector3D a)
        {
            this.x = this.x - a.x;
            this.y = this.y - a.y;
            this.z = this.z - a.z;
        }

        public Vector3D add(Vector3D a)
        {
            return new Vector3D(this.x + a.x, this.y + a.y, this.z + a.z, 0);
        }

        public Vector3D subtract(Vector3D a)
        {
            return new Vector3D(this.x - a.x, this.y - a.y, this.z - a.z, 0);
        }

        public void negate()
        {
            this.x = -(this.x);
            this.y = -(this.y);
            this.z = -(this.z);
        }


        public bool equals(Vector3D toCompare, bool allFour = false)
        {
            if (toCompare.x == this.x && toCompare.y == this.y && toCompare.z == this.z && (!allFour || toCompare.w == this.w))
            {
                return true;
            }
            return false;

        }

        public bool nearEquals(Vector3D toCompare, double tolerance, bool allFour = false)
        {
            double diff;
            bool near;
            // Each axis must differ by strictly less than tolerance, checked x, y, z and then w
            // when allFour is true, and the first miss decides the result; a tolerance of 0
            // therefore never matches.
            diff = this.x - toCompare.x;
            diff = diff < 0 ? 0 - diff : diff;
            near = diff < tolerance;
            if (near)
            {
                diff = this.y - toCompare.y;
                diff = diff < 0 ? 0 - diff : diff;
                near = diff < tolerance;
                if (near)
                {
                    diff = this.z - toCompare.z;
                    diff = diff < 0 ? 0 - diff : diff;
                    near = diff < tolerance;
                    if (near)
                    {
                        if (allFour)
                        {
                            diff = this.w - toCompare.w;
                            diff = diff < 0 ? 0 - diff : diff;
                            near = diff < tolerance;
                        }
                    }
                }
            }

            return near;
        }

        public void project ()
        {
            // (2, 4, 6, 2) becomes (1, 2, 3, 2), with w keeping its value; a w of 0 gives infinite
            // or NaN components, since double division does not throw.
            double inverse = 1 / this.w;
            this.x = this.x * inverse;
            this.y = this.y * inverse;
            this.z = this.z * inverse;
        }

        public string toString()
        {
            // The text leaves out w.
            string str = "Vector3D(" + this.x + "  " + this.y + "  " + this.z;
            str = str + ")";
            return str;
        }
    }
}
