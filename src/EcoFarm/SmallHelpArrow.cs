/*
 * Keeps the arrow pinned above a target UI object on every frame. The arrow does nothing while it
 * is inactive or has no target.
 */
using UnityEngine;

namespace EcoFarm {
  public class SmallHelpArrow : EffectFactoryItem {
    public Transform _targetObject;

    public SmallHelpArrow() {

    }

    // Update is called once per frame
    void Update() {
      if (!gameObject.activeSelf)
        return;
      if (_targetObject == null)
        return;
      RectTransform rt = _targetObject.GetComponent<RectTransform>();
      float scale = Game.Facade.UserInterface.GetComponent<Canvas>().scaleFactor;
      // Half the rect height is multiplied by the canvas scaleFactor to reach the top edge. For
      // example, a height of 80 at scale 1.5 places the arrow 60 above the target's centre.
      transform.position = new Vector3(_targetObject.position.x, _targetObject.transform.position.y + rt.rect.height / 2 * scale);
    }


  }
}
