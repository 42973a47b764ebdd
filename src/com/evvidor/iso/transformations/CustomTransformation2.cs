/*
 * Converts with fixed constants. spaceToScreen uses 16, 32 and 8 pixel steps, and screenToSpace
 * solves it back exactly: screen x plus four times (screen y + 16z) equals 80 times space x, and
 * (screen y + 16z) minus screen x equals 40 times space y.
 */
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


using com.evvidor.geom;

namespace com.evvidor.iso.transformations {
	public class CustomTransformation2 : IAxonometricTransformation {

		public CustomTransformation2() {
		}
		public Point3D screenToSpace(Point3D screenPoint) {
			return (new Point3D((screenPoint.x + ((screenPoint.y + (screenPoint.z * 16)) * 4)) / 0x50, ((screenPoint.y + (screenPoint.z * 16)) - screenPoint.x) / 40, screenPoint.z));
		}
		public Point3D spaceToScreen(Point3D spacePoint) {
			return (new Point3D((spacePoint.x * 16) - (spacePoint.y * 32), ((spacePoint.x * 16) + (spacePoint.y * 8)) - (spacePoint.z * 16), spacePoint.z));
		}

	}
}
