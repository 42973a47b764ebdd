/*
 * Affine 2D matrix where a point (x, y) maps to (a*x + c*y + tx, b*x + d*y + ty). Every operation
 * edits the fields in place except clone, deltaTransformPoint and transformPoint; rotate and scale
 * multiply by a temporary matrix through concat, and createBox chains identity, rotate and scale
 * and then writes the translation directly.
 */
using System;
using flash.geom;
using UnityEngine;

namespace flash.geom {
    public class Matrix {	

		public double a, b, c, d, tx, ty;


		public Matrix(double a = 1, double b = 0, double c = 0, double d = 1, double tx = 0, double ty = 0) {
			this.a = a;
			this.b = b;
			this.c = c;
			this.d = d;
			this.tx = tx;
			this.ty = ty;
		}

		public Matrix clone() {
			return new Matrix( a,  b,  c,  d,  tx,  ty);
		}

		public void concat( Matrix m) {
			double a1 = Double.NaN;
			double b1 = Double.NaN;
			double c1 = Double.NaN;
			double d1 = Double.NaN;
			double txTemp = Double.NaN;
			double tyTemp = Double.NaN;
			// Products start from the diagonal-only case and add the b and c terms only when
			// either matrix has them. With this a=2, d=3, tx=1, ty=1 and m a=1, d=1, tx=5, ty=0
			// the result is a=2, d=3, tx=6, ty=1, so m is applied after this.
			a1 = this.a * m.a;
			d1 = this.d * m.d;
			b1 = c1 = 0.0;
			txTemp = this.tx * m.a + m.tx;
			tyTemp = this.ty * m.d + m.ty;
			if (this.b != 0.0 || this.c != 0.0 || m.b != 0 || m.c != 0) {
				a1 += this.b * m.c;
				d1 += this.c * m.b;
				b1 += this.a * m.b + this.b * m.d;
				c1 += this.c * m.a + this.d * m.c;
				txTemp += this.ty * m.c;
				tyTemp += this.tx * m.b;
			}
			this.a = a1;
			this.b = b1;
			this.c = c1;
			this.d = d1;
			this.tx = txTemp;
			this.ty = tyTemp;
		}

		public void invert() {
			double a1 = Double.NaN;
			double b1 = Double.NaN;
			double c1 = Double.NaN;
			double d1 = Double.NaN;
			double det = Double.NaN;
			Point delta = null;
			// Diagonal shortcut: a and d become reciprocals first and the new values then scale
			// the translation, so a=2, d=4, tx=6, ty=8 becomes a=0.5, d=0.25, tx=-3, ty=-2.
			if (((this.b == 0.0)) && ((this.c == 0.0))) {
				this.a = (1 / this.a);
				this.d = (1 / this.d);
				this.b = (this.c = 0);
				this.tx = (-((this.a)) * this.tx);
				this.ty = (-((this.d)) * this.ty);
			} else {
				a1 = this.a;
				b1 = this.b;
				c1 = this.c;
				d1 = this.d;
				det = ((a1 * d1) - (b1 * c1));
				// A zero determinant has no inverse, so the matrix resets to identity instead of
				// dividing by zero.
				if (det == 0) {
					this.identity();
					return;
				}
				det = (1 / det);
				this.a = (d1 * det);
				this.b = (-(b1) * det);
				this.c = (-(c1) * det);
				this.d = (a1 * det);
				delta = this.deltaTransformPoint(
							new Point(this.tx, this.ty)
						);
				this.tx = -(delta.x);
				this.ty = -(delta.y);
			}
		}

		public void identity() {
			this.a = (this.d = 1);
			this.b = (this.c = 0.0);
			this.tx = (this.ty = 0.0);
		}

		public void createBox(double scaleX, double scaleY, double rotation = 0.0, double tx = 0.0, double ty = 0.0) {
			this.identity();
			this.rotate(rotation);
			this.scale(scaleX, scaleY);
			this.tx = tx;
			this.ty = ty;
		}

		public void createGradientBox(double width, double height, double rotation = 0.0, double tx = 0.0, double ty = 0.0) {
			// Sizes are divided by 1638.4 to get the scale, and half the width and height are
			// added so the translation lands on the box centre.
			this.createBox((width / 1638.4), (height / 1638.4), rotation, (tx + (width / 2)), (ty + (height / 2)));
		}

		public void rotate(double angle) {
			// Angles are in radians and go through float Mathf calls, so results carry only single
			// precision.
			double u = (Mathf.Cos((float)angle));
			double v = (Mathf.Sin((float)angle));
			Matrix temp = new Matrix(u, v, -(v), u, 0, 0);
			this.concat(temp);
		}

		public void translate(double dx, double dy) {
			this.tx = (this.tx + dx);
			this.ty = (this.ty + dy);
		}
		
		public void scale(double sx, double sy) {
			Matrix temp = new Matrix(sx, 0, 0, sy, 0, 0);
			this.concat(temp);
		}

		/// <summary>
		/// Unlike transformPoint this leaves out tx and ty, which is how invert turns the old
		/// translation into the new one.
		/// </summary>
		public Point deltaTransformPoint(Point point) {
			return new Point(
				((this.a * point.x) + (this.c * point.y)), ((this.d * point.y) + (this.b * point.x))
			);
		}

		public Point transformPoint( Point point) {
			return new Point(
				((((this.a * point.x) + (this.c * point.y)) + this.tx)), ((((this.d * point.y) + (this.b * point.x)) + this.ty))
			);
		}

		public string toString() {
			return ((((((((((("(a=" + this.a) + " ,  b=") + this.b) + " ,  c=") + this.c) + " ,  d=") + this.d) + " ,  tx=") + this.tx) + " ,  ty=") + this.ty) + ")";
		}
	}
}
