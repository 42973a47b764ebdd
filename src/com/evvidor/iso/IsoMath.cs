/*
 * Routes screen-to-space and space-to-screen conversions through one static, replaceable
 * transformation, which starts as a DefaultIsometricTransformation with both flags off. Both
 * conversion methods overwrite the passed point in place unless createNew is true. GroundPixelSize
 * uses them to measure the screen footprint of a ground rectangle.
 */
using System;
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


using com.evvidor.geom;
using com.evvidor.iso.transformations;

namespace com.evvidor.iso {
	public class IsoMath {

		public static IAxonometricTransformation transformationObject {
			// Assigning null restores a default transformation instead of leaving the field null.
			set {
				if(value != null) {
					transformationObj = value;
				} else {
					transformationObj = new DefaultIsometricTransformation();
				};
			}
			get {
				return (transformationObj);
			}
		}
		
		public IsoMath() {
		}
		public static Point3D screenToIso(Point3D screenPt, Boolean createNew = false) {
			Point3D result = transformationObject.screenToSpace(screenPt);
			if (createNew)
			{
				return (result);
			}
			screenPt.x = result.x;
			screenPt.y = result.y;
			screenPt.z = result.z;
			return (screenPt);
		}
		public static Point3D isoToScreen(Point3D isoPt, Boolean createNew = false) {
			Point3D result = transformationObject.spaceToScreen(isoPt);
			if (createNew){
				return (result);
			}
			isoPt.x = result.x;
			isoPt.y = result.y;
			isoPt.z = result.z;
			return (isoPt);
		}
		/// <summary>
		/// Projects the four ground corners at z = 0 and spans left.x to right.x and top.y to
		/// bottom.y. With the default transformation, a 10 by 10 area gives x from -10 to 10 and y
		/// from 0 to 10, so the result is 20 by 10.
		/// </summary>
		public static UnityEngine.Vector2 GroundPixelSize(int isoWidth, int isoHeight) {
			Point3D isoZero = new Point3D(0, 0, 0);
			Point3D top = isoToScreen(new Point3D(0, 0, 0), false);
			Point3D right = isoToScreen(new Point3D(isoWidth, 0, 0), false);
			Point3D bottom = isoToScreen(new Point3D(isoWidth, isoHeight, 0), false);
			Point3D left = isoToScreen(new Point3D(0, isoHeight, 0), false);
			flash.geom.Rectangle Bounds = new flash.geom.Rectangle(0, 0, 0, 0);
			Bounds.left = (float)left.x;
			Bounds.right = (float)right.x;
			Bounds.top = (float)top.y;
			Bounds.bottom = (float)bottom.y;
			return new UnityEngine.Vector2( (float)Bounds.width, (float)Bounds.height);
		}

		private static IAxonometricTransformation transformationObj = new DefaultIsometricTransformation(false, false);

	}
}
