/*
 * Swaps field objects to a hidden material and animates that material's _Progress value between 0
 * and 1 at _concealSpeed per second. For example, 0.1 takes ten seconds for a full fade. The
 * component turns itself on only while progress still has to move toward its target, so Update
 * runs only during a fade. When the concealed list empties, LateUpdate snaps progress to 0 and
 * clears the concealed flag. Because the one material is shared, every concealed object shows the
 * same progress.
 */
using com.evvidor.bigfarm.field;
using System.Collections.Generic;
using UnityEngine;

namespace EcoFarm
{
    public class ObjectConcealer : MonoBehaviour
    {
        [SerializeField]
        Material _normalMaterial;

        [SerializeField]
        Material _hiddenMaterial;

        [SerializeField]
        float _concealSpeed = 0.1f;

        List<GameFieldObject> _concealedObjects;

        float _progress;
        bool _concealed;

        void Awake()
        {
            _concealedObjects = new List<GameFieldObject>();
            _concealed = false;
            Progress = 0f;
            UpdateEnabledState();
        }

        /// <summary>
        /// Adding the first object restarts the fade from 0, so objects do not appear already half
        /// hidden.
        /// </summary>
        public void ConcealObject(GameFieldObject gameFieldObject)
        {
            if (_concealedObjects.Count == 0)
                Progress = 0f;
            _concealedObjects.Add(gameFieldObject);
            SetGameFieldObjectMaterial(gameFieldObject, _hiddenMaterial);
            Concealed = true;
        }

        public void ConcealObjects(List<GameFieldObject> gameFieldObjects)
        {
            foreach (var gfo in gameFieldObjects)
            {
                // Items with the library id "dirt" are always left visible.
                if (gfo.libraryItem.id == "dirt")
                    continue;
                ConcealObject(gfo);
            }
        }

        /// <summary>
        /// Restores only the material; the concealed flag and progress are reset in LateUpdate once
        /// the list is empty.
        /// </summary>
        public void RevealObject(GameFieldObject gameFieldObject)
        {
            _concealedObjects.Remove(gameFieldObject);
            SetGameFieldObjectMaterial(gameFieldObject, _normalMaterial);
        }

        public void RevealAll()
        {
            foreach (var gameFieldObject in _concealedObjects)
            {
                SetGameFieldObjectMaterial(gameFieldObject, _normalMaterial);
            }
            _concealedObjects.Clear();
        }

        void SetGameFieldObjectMaterial(GameFieldObject gameFieldObject, Material material)
        {
            gameFieldObject.Material = material; 
        }

        /// <summary>
        /// Clamps to 0..1, pushes the value to the shader and re-evaluates whether Update still
        /// needs to run.
        /// </summary>
        float Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = Mathf.Clamp01(value);
                _hiddenMaterial.SetFloat("_Progress", _progress);
                UpdateEnabledState();
            }
        }

        bool Concealed 
        {
            set
            { 
                if (_concealed != value)
                {
                    _concealed = value;
                    UpdateEnabledState();
                }    
            }
        }

        /// <summary>
        /// On while concealing below 1, or revealing above 0; off once the target end is reached.
        /// </summary>
        void UpdateEnabledState()
        {
            enabled = _concealed && _progress < 1f || !_concealed && _progress > 0f;
        }

        void Update()
        {
            // Moves up while concealed and down otherwise, scaled by frame time.
            Progress += (!_concealed ? -1f : 1f) * _concealSpeed * Time.deltaTime;
        }

        void LateUpdate()
        {
            if (_concealedObjects.Count == 0)
            {
                Progress = 0f;
                Concealed = false;
            }
        }
    }
}
