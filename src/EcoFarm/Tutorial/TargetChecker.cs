/*
 * Decides whether a player action on a target may go ahead while a tutorial arrow is active. Each
 * Check overload asks the arrow whether the target matches. On a match it suspends the arrow and
 * allows the action. On a mismatch it defers to CheckWrongActionIsPossible, which rejects the
 * action with a sound when the GUI is blocked by the arrow, and otherwise aborts the current
 * tutorial events and allows it.
 */
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm;

namespace EcoFarm.Tutorial
{
    public class TargetChecker
    {
	    public bool Check(TutorialArrow.TargetTypeEnum targetType)
	    {
		    if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(targetType))
		    {
			    return CheckWrongActionIsPossible();
		    }
		    // A match only suspends the arrow instead of aborting tutorial events, so the handlers
		    // held in TutorialManager's proxies stay subscribed.
		    Game.Facade.UserInterface.TutorialArrow.Suspended = true;
		    return true;
	    }

		public bool Check(TutorialArrow.TargetTypeEnum[] targetsTypes)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(targetsTypes))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}

		public bool Check(GameFieldObject gameFieldObject)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(gameFieldObject))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}

		public bool Check(VehicleVO vehicle, TutorialArrow.TargetTypeEnum targetType)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(vehicle, targetType))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}

		public bool Check(RecipeVO recipe)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(recipe))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}

		public bool Check(TripVO trip, TutorialArrow.TargetTypeEnum targetType)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(trip, targetType))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}
		
		public bool Check(com.evvidor.bigfarm.library.LibraryItem libraryItem, TutorialArrow.TargetTypeEnum targetType)
		{
			if (!Game.Facade.UserInterface.TutorialArrow.IsTargetCorrect(libraryItem, targetType))
			{
				return CheckWrongActionIsPossible();
			}
			Game.Facade.UserInterface.TutorialArrow.Suspended = true;
			return true;
		}
		
		/// <summary>
		/// This runs only for a mismatched target. It returns false only when the arrow blocks the
		/// GUI. Otherwise the action proceeds, but first every tutorial proxy handler is cleared,
		/// the arrow is killed and the vignette is hidden.
		/// </summary>
		private bool CheckWrongActionIsPossible()
		{
			if (BigFarmGUI.instance.blockedByTutorialArrow())
			{
				BigFarmSounds.instance.playWrongAction();
				return false;
			}
			else
			{
				Game.Facade.TutorialManager.AbortCurrentTutorialEvents();
				Game.Facade.UserInterface.HideVignette();
				return true;
			}
		}
    }
}
