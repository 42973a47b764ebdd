using flash.geom;

namespace com.evvidor.geom {
	/// <summary>A point of the flat map: a flash Point under the game's own name.</summary>
	public class Point2D : Point {
		public Point2D(double x = 0, double y = 0):base(x, y) {
		}
	}
}
