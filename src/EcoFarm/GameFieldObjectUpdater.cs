/*
 * Calls update on the assigned GameFieldObject once per frame through Unity's Update, and does
 * nothing until one is assigned.
 */
using com.evvidor.bigfarm.field;
using UnityEngine;

namespace EcoFarm
{
    public class GameFieldObjectUpdater : MonoBehaviour
    {
        private GameFieldObject _gameFieldObject;

        public GameFieldObject GameFieldObject
        {
            set { _gameFieldObject = value; }
        }

        private void Update()
        {
            if (_gameFieldObject != null)
            {
                _gameFieldObject.update();
            }
        }
    }
}
