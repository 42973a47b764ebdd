/*
 * Shows an NPC picture whose sprite is looked up by key in the shared SpritesList.
 */
using UnityEngine;
using UnityEngine.UI;
using EcoFarm.Core;

namespace EcoFarm
{
    public class NpcImage : MonoBehaviour
    {
        [SerializeField]
        Image _image;

        public void SetNpcLocal(string npc)
        {
            _image.sprite = Singleton<SpritesList>.Instance.GetNpcSprite(npc);
        }

        /// <summary>
        /// Also keeps the sprite's aspect ratio and turns the Image on.
        /// </summary>
        public void SetNpc(string npc)
        {
           
            SetNpcLocal(npc);

            _image.preserveAspect = true;

            _image.enabled = true;
        }
        /// <summary>
        /// Returns true unconditionally, since the sprite is assigned synchronously.
        /// </summary>
        public bool IsLoaded
        {
            get { return true; }
        }
    }
}
