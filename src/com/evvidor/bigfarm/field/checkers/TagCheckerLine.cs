/*
 * Matches an object carrying this tag whose iso origin lies in the inclusive rectangle x1..x2 by
 * y1..y2. Only the origin is tested, not the footprint. A match stops TagCheckers from checking
 * any later rule.
 */
namespace com.evvidor.bigfarm.field.checkers
{
    public class TagCheckerLine:TagChecker
    {
        private readonly int _x1;
        private readonly int _y1;
        private readonly int _x2;
        private readonly int _y2;

        public TagCheckerLine(string tag,int x1,int y1,int x2,int y2):base(tag)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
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
            return  gameFieldObject.isoX >= _x1 && gameFieldObject.isoY >= _y1 && gameFieldObject.isoX <= _x2 && gameFieldObject.isoY <= _y2;
        }

        public override bool ignoreOthers()
        {
            return true;
        }
    }
}
