/*
 * A layout group that only reports its size to the Unity layout system and never positions its
 * children. Along the main axis the size is the element size times ElementsCount; across it, the
 * size is one element.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
	public class CustomLayoutGroup : LayoutGroup {
		[SerializeField] private Vector3 _elementSize;

		[SerializeField] private bool _horizontal;

		private int _elementsCount;

		public int ElementsCount {
			get { return _elementsCount; }
			set {
				_elementsCount = value;
				// SetDirty asks the layout system to rebuild, so the reported size follows the new
				// count.
				SetDirty();
			}
		}

		public Vector3 ElementSize {
			get { return _elementSize; }
		}

		public override void CalculateLayoutInputVertical() {
			CalcAlongAxis(1, !_horizontal);
		}

		public override void CalculateLayoutInputHorizontal() {
			CalcAlongAxis(0, !_horizontal);
		}


		protected void CalcAlongAxis(int axis, bool isVertical) {
			float combinedPadding = (axis == 0 ? padding.horizontal : padding.vertical);
			float elemSize = axis == 0 ? _elementSize.x : _elementSize.y;
			// Example: horizontal, element width 100, 5 elements. Axis 0 gives false, so the width
			// is 500; axis 1 gives true, so the height is one element.
			bool alongOtherAxis = (isVertical ^ (axis == 1));
			int lineCount = alongOtherAxis ? 1 : _elementsCount;
			float requiredSpace = elemSize * lineCount;
			// Minimum, preferred and flexible sizes all get the same value.
			SetLayoutInputForAxis(requiredSpace, requiredSpace, requiredSpace, axis);
		}

		public override void SetLayoutHorizontal() {
		}

		public override void SetLayoutVertical() {
		}
	}
}
