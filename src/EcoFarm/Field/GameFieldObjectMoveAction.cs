/*
 * Eases a field object from its current position to a target point over a fixed duration,
 * advancing each frame in onActionUpdate and snapping to the exact target when the action
 * finishes.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.geom;
using UnityEngine;

namespace EcoFarm.Field
{
  public class GameFieldObjectMoveAction : Action
  {
    private readonly GameFieldObject targetObject;

    private readonly Point2D targetPosition;

    private readonly Point2D startPosition;

    private readonly float duration;

    private float time;

    public GameFieldObjectMoveAction(GameFieldObject target, Point2D position, float duration)
    {
      targetObject = target;
      targetPosition = position;
      this.duration = duration;
      // The start y is stored negated, so the y interpolation begins at -target.y.
      startPosition = new Point2D(target.x, -target.y);
      time = 0;
    }

    public override void onActionUpdate()
    {
      base.onActionUpdate();

      time += Time.deltaTime;

      if (time < duration)
      {
        // Ease-out curve f = 1 - (1 - t)²: at half the duration, t = 0.5 gives f = 0.75, so three
        // quarters of the distance is already covered.
        float f = 1.0f - time / duration;
        f *= f;
        f = 1 - f;

        targetObject.x = Mathf.Lerp((float)startPosition.x, (float)targetPosition.x, f);
        targetObject.y = Mathf.Lerp((float)startPosition.y, (float)targetPosition.y, f);
      }
      else
        finishAction();
    }

    /// <summary>
    /// Setting the final position here removes whatever fraction the last update frame left
    /// uncovered.
    /// </summary>
    public override void onActionFinish()
    {
      base.onActionFinish();

      targetObject.x = (float)targetPosition.x;
      targetObject.y = (float)targetPosition.y;
    }
  }
}
