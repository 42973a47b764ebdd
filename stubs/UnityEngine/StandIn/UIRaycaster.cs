// Stand-in for Unity's engine (not Unity's code): what the pointer is over. Candidates are the active
// objects below an enabled Canvas that show an enabled Graphic other than a Text (the prefabs' labels let
// the pointer through), or (prefabs' invisible hit areas are not here) carry an enabled event handler. An
// object is hit when its rectangle holds the point; the topmost is the one drawn last, the later in the
// hierarchy.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    internal static class UIRaycaster
    {
        /// <summary>The objects under a screen point, topmost first.</summary>
        public static List<GameObject> Raycast(Vector2 screenPoint)
        {
            var hits = new List<GameObject>();
            foreach (var root in Engine.Roots()) Walk(root.transform, false, screenPoint, hits);
            hits.Reverse();
            return hits;
        }

        private static void Walk(Transform t, bool inCanvas, Vector2 screenPoint, List<GameObject> hits)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            var c = go.GetComponent<Canvas>();
            if (c != null && c.enabled)
            {
                if (!inCanvas) c.PlaceOnScreen();
                inCanvas = true;
            }
            if (inCanvas && IsTarget(go))
            {
                var rt = (RectTransform)t;
                var local = rt.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
                if (rt.rect.Contains(new Vector2(local.x, local.y))) hits.Add(go);
            }
            foreach (var child in t.children.ToArray()) Walk(child, inCanvas, screenPoint, hits);
        }

        private static bool IsTarget(GameObject go)
        {
            foreach (var comp in go.components)
            {
                if (comp.destroyed || !(comp is Behaviour b) || !b.enabled) continue;
                if ((comp is UI.Graphic && !(comp is UI.Text)) || comp is IEventSystemHandler) return true;
            }
            return false;
        }
    }
}
