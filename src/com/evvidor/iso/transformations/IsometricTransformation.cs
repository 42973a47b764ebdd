/*
 * True isometric projection at 30 degrees: screen x is (x - y) cos 30, and screen y is (x + y) sin
 * 30 minus z.
 */
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


using com.evvidor.geom;

namespace com.evvidor.iso.transformations {
	public class IsometricTransformation : IAxonometricTransformation {

		private double cosTheta;
		private double sinTheta;
		
		public IsometricTransformation() {
			cosTheta = UnityEngine.Mathf.Cos(UnityEngine.Mathf.Deg2Rad * 30);
			sinTheta = UnityEngine.Mathf.Sin(UnityEngine.Mathf.Deg2Rad * 30);
		}
		/// <summary>
		/// Because sin 30 is 0.5, dividing screen x by 2 cos 30 and adding screen y and z recovers
		/// x exactly.
		/// </summary>
		public Point3D screenToSpace(Point3D screenPoint) {
			return (new Point3D(((screenPoint.x / (2 * cosTheta)) + screenPoint.y) + screenPoint.z, (screenPoint.y - (screenPoint.x / (2 * cosTheta))) + screenPoint.z, screenPoint.z));
		}
		public Point3D spaceToScreen(Point3D spacePoint) {
			return (new Point3D((spacePoint.x - spacePoint.y) * cosTheta, ((spacePoint.x + spacePoint.y) * sinTheta) - spacePoint.z, spacePoint.z));
		}
	}
}
