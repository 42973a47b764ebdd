/*
 * Projects space onto a diamond grid sized by one cell's pixel width and height, with the half
 * sizes cached at construction.
 */
using System.Runtime;

using flash.net;
using flash.utils;
using flash.events;
using flash.xml;


using com.evvidor.geom;

namespace com.evvidor.iso.transformations {
	public class CustomTransformation : IAxonometricTransformation {

		private double _cellWidth;
		private double _cellHeight;
		private double _halfCellWidth;
		private double _halfCellHeight;
		
		public CustomTransformation(double cellWidth, double cellHeight) {
			_cellWidth = cellWidth;
			_cellHeight = cellHeight;
			_halfCellWidth = (_cellWidth / 2);
			_halfCellHeight = (_cellHeight / 2);
		}
		
		/// <summary>
		/// This is the exact inverse of spaceToScreen when the height is given in z: with 64 by 32
		/// cells, screen (32, 16, 0) returns to space (1, 0, 0).
		/// </summary>
		public Point3D screenToSpace(Point3D screenPoint) {
			return (new Point3D(((screenPoint.x / _cellWidth) + (screenPoint.y / _cellHeight)) + screenPoint.z, ((screenPoint.y / _cellHeight) - (screenPoint.x / _cellWidth)) + screenPoint.z, screenPoint.z));
		}
		public Point3D spaceToScreen(Point3D spacePoint) {
			return (new Point3D((spacePoint.x - spacePoint.y) * _halfCellWidth, ((spacePoint.x + spacePoint.y) * _halfCellHeight) - (spacePoint.z * _cellHeight), spacePoint.z));
		}

	}
}
