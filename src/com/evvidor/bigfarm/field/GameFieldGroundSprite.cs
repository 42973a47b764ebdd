/*
 * Sprite paired with one game field object, whose own mouseEnabled flag decides the sprite's
 * mouseEnabled value.
 */
namespace com.evvidor.bigfarm.field
{
    using flash.display;

    public class GameFieldGroundSprite : FSprite
    {
        public GameFieldGroundSprite(GameFieldObject gameFieldObject)
        {
            _gameFieldObject = gameFieldObject;
        }

        public GameFieldObject gameFieldObject
        {
            get { return _gameFieldObject; }
        }

        public override bool mouseEnabled
        {
            // Checked for null first, so a sprite built with no object reports false.
            get { return gameFieldObject != null && _gameFieldObject.mouseEnabled; }
        }

        private GameFieldObject _gameFieldObject;
    }
}
