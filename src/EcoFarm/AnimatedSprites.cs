/*
 * Plays a flip-book animation by loading every sprite from a Resources folder and cycling through
 * them on a SpriteRenderer at a fixed frame time. Setting Path, or calling run, loads the frames.
 * Update then steps through them and wraps back to the first.
 */
using UnityEngine;

namespace EcoFarm
{
    public class AnimatedSprites : MonoBehaviour
    {
        public float frameSeconds = 0.1f;

        public SpriteRenderer _spriteRenderer;
        private string _path;

        public Sprite[] _sprites;

        // текущий кадр
        private int _currentSprite = 0;

        float deltaTime = 0;

        void Start()
        {
            // Reuses an existing SpriteRenderer or adds one, so the component works on a bare
            // GameObject.
            if (gameObject.GetComponent<SpriteRenderer>() == null)
            {
                _spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }
            else
            {
                _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            }
        }

        public void run(string path)
        {
            Path = path;
            _currentSprite = 0;
        }

        public string Path
        {
          get { return _path; }
          set { _path = value; _sprites = Resources.LoadAll<Sprite>("Sprites/animation/" + _path); }
 
        }



        void Update()
        {

            if (_spriteRenderer != null && _sprites != null && _sprites.Length > 0)
            {
                deltaTime +=Time.deltaTime;
                // Leftover time carries over between frames: with frameSeconds at 0.1 and 0.25
                // accumulated, two frames advance and 0.05 remains.
                while (deltaTime >= frameSeconds)
                {
                    deltaTime -= frameSeconds;
                    _currentSprite++;
                    _currentSprite %= _sprites.Length;
                }
                
                _spriteRenderer.sprite = _sprites[_currentSprite];
                
            }
        }
    }
}
