/*
 * Matches an object carrying this tag whose iso origin is exactly (x, y). A match stops
 * TagCheckers from checking any later rule.
 */
namespace com.evvidor.bigfarm.field.checkers
{
    public class TagCheckerPoint:TagChecker
    {
        private readonly int _x;
        private readonly int _y;
        
        public TagCheckerPoint(string tag, int x, int y):base(tag)
        {
            _x = x;
            _y = y;
        }
        
        public override bool isObjectIn(GameFieldObject gameFieldObject)
        {
            if(gameFieldObject.libraryItem.fieldData.tags == null)
            {
                return false;
            }

            if(gameFieldObject.libraryItem.fieldData.tags.indexOf(tag) < 0)
            {
                return false;
            }
            return gameFieldObject.isoX == _x && gameFieldObject.isoY == _y;
        }
        
        public override bool ignoreOthers()
        {
            return true;
        }
    }
}
