/*
 * Default 2:1 isometric projection: screen x is x - y, screen y is (x + y) / 2 - z, and
 * screenToSpace inverts this using the height carried in screen z. Two optional flags rescale
 * values by cos(atan(0.5)), about 0.894, either on the x and y axes or on z alone.
 */
using System;
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


using com.evvidor.geom;

namespace com.evvidor.iso.transformations {
	public class DefaultIsometricTransformation : IAxonometricTransformation {

		private double ratio = 2;
		private double axialProjection = UnityEngine.Mathf.Cos(UnityEngine.Mathf.Atan(0.5f));
		private Boolean bAxonometricAxesProjection;
		private Boolean bMaintainZAxisRatio;
		
		public DefaultIsometricTransformation(Boolean projectValuesToAxonometricAxes = false, Boolean maintainZAxisRatio = false) {
			bAxonometricAxesProjection = projectValuesToAxonometricAxes;
			bMaintainZAxisRatio = maintainZAxisRatio;
		}
		
		public Point3D screenToSpace(Point3D screenPoint) {
			double px = screenPoint.z;
			double py = (screenPoint.y - (screenPoint.x / ratio)) + screenPoint.z;
			double pz = ((screenPoint.x / ratio) + screenPoint.y) + screenPoint.z;
			if( ((!bAxonometricAxesProjection)) && (bMaintainZAxisRatio)) {
				px = (px * axialProjection);
			};
			if(bAxonometricAxesProjection) {
				pz = (pz / axialProjection);
				py = (py / axialProjection);
			};
			// The locals hold swapped axes: px carries z and pz carries x.
			return (new Point3D(pz, py, px));
		}
		public Point3D spaceToScreen(Point3D spacePoint) {
			// With either flag set, the passed point's fields are changed in place before
			// projection, so the caller's object comes back altered.
			if(( (!bAxonometricAxesProjection)) && (bMaintainZAxisRatio)) {
				spacePoint.z = (spacePoint.z / axialProjection);
			}
			if(bAxonometricAxesProjection) {
				spacePoint.x = (spacePoint.x * axialProjection);
				spacePoint.y = (spacePoint.y * axialProjection);
			}
			double px = spacePoint.z;
			double py = ((spacePoint.x + spacePoint.y) / ratio) - spacePoint.z;
			double pz = (spacePoint.x - spacePoint.y);
			return (new Point3D(pz, py, px));
		}

	}
}
