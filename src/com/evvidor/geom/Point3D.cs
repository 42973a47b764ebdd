/*
 * Represents a 3D point built on Point2D and supplies static helpers for distance, heading, polar
 * offset and interpolation. Roots and trig go through single-precision Mathf, so results carry
 * float precision even though the fields are double.
 */
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


namespace com.evvidor.geom {
	public class Point3D : Point2D {

		public double z;
		/// <summary>
		/// x and y are assigned after base(0, 0), so the base constructor only ever sees zeros.
		/// </summary>
		public Point3D(double x = 0, double y = 0, double z = 0):base(0, 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static double distance(Point3D ptA, Point3D ptB) {
			double dx = (ptB.x - ptA.x);
			double dy = (ptB.y - ptA.y);
			double dz = (ptB.z - ptA.z);
			return (UnityEngine.Mathf.Sqrt((float)((((dx * dx) + (dy * dy)) + (dz * dz)))));
		}
		/// <summary>
		/// Gives the heading in the x-y plane only, ignoring z. Atan returns a value in (-π/2,
		/// π/2), which is shifted into [0, 2π): dx = -1, dy = 1 gives -π/4 + π = 3π/4, and dx = 1,
		/// dy = -1 gives -π/4 + 2π = 7π/4.
		/// </summary>
		public static double theta(Point3D ptA, Point3D ptB) {
			double dx = (ptB.x - ptA.x);
			double dy = (ptB.y - ptA.y);
			double result = UnityEngine.Mathf.Atan((float)dy / (float)dx);
			if (dx < 0) {
				result += UnityEngine.Mathf.PI;
			};
			if ((((dx >= 0)) && ((dy < 0)))) {
				result += (UnityEngine.Mathf.PI * 2);
			};
			return (result);
		}
		public static double angle(Point3D ptA, Point3D ptB) {
			return (((theta(ptA, ptB) * 180) / UnityEngine.Mathf.PI));
		}
		public static Point3D polar(Point3D originPt, double radius, double theta = 0) {
			double px = (originPt.x + (UnityEngine.Mathf.Cos((float)theta) * radius));
			double py = (originPt.y + (UnityEngine.Mathf.Sin((float)theta) * radius));
			double pz = originPt.z;
			return (new Point3D(px, py, pz));
		}
		/// <summary>
		/// When f is at or outside 0..1, the input object itself is returned rather than a copy, so
		/// later changes to the result also alter that endpoint.
		/// </summary>
		public static Point3D interpolate(Point3D ptA, Point3D ptB, double f) {
			if (f <= 0) {
				return (ptA);
			};
			if (f >= 1) {
				return (ptB);
			};
			double px = (((ptB.x - ptA.x) * f) + ptA.x);
			double py = (((ptB.y - ptA.y) * f) + ptA.y);
			double pz = (((ptB.z - ptA.z) * f) + ptA.z);
			return (new Point3D(px, py, pz));
		}

		public override double length {
			get {
				return ((double)UnityEngine.Mathf.Sqrt((float)(((x * x) + (y * y) + (z * z)))));
			}
		}

		public override flash.geom.Point clone() {
			return (new Point3D(x, y, z));
		}
		public override string toString() {
			return (("x " + x) + ("y " + y) + ("z " + z));
		}

	}
}
