/*
 * Plays a short dust puff over the child images. Show takes a snapshot of their starting local
 * positions once and restores them on later runs. It then gives each image a random speed and a
 * direction taken from its local offset. Update runs for eight frames, moving, fading and
 * shrinking every image, then parks the counter at -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
public class DustEffect : EffectFactoryItem
{
    /// <summary>
    /// Frames per run. With 7, visibility goes 7/7, 6/7 ... 0 over eight Update calls, for frames 0
    /// to 7.
    /// </summary>
    public const float frames = 7;
    
    private float _currentFrame;
    
    private struct DustElement
    {
        public Image obj;

        public Vector3 v;

        public float velocity;

        public DustElement(Image img, Vector3 vec, float vel)
        {
            v = vec;
            velocity = vel;
            obj = img;
        }
    }

    private List<DustElement> _elements;

    private Dictionary<Image, Vector3> _savedPositions;
    
    public override void OnCreate(GameObject sourcePrefab, Action<EffectFactoryItem> callback)
    {
        base.OnCreate(sourcePrefab, callback);
        // -1 means idle, so Update does nothing until Show sets it to 0.
        _currentFrame = -1;
        _elements = new List<DustElement>();
    }

    public void Show(float delay = 0)
    {
        if (delay > 0)
        {
            Invoke("Show", delay);
        }
        else 
        {
            Show();
        }
    }
    
    public void Show()
    {
        Image[] imgs = GetComponentsInChildren<Image>();
        if (_savedPositions == null)
        {
            _savedPositions = new Dictionary<Image, Vector3>();
            foreach (Image img in imgs)
            {
                _savedPositions[img] = img.transform.localPosition;
            }
        }
        else
        {
            // Later runs reset position and scale from the first snapshot. The set of child images
            // must match it, because an image missing from the dictionary makes the indexer throw.
            foreach (Image img in imgs)
            {
                img.transform.localPosition = _savedPositions[img];
                img.transform.localScale = new Vector3(1, 1, 1);
            }    
        }
        
        _elements.Clear();
        foreach (Image img in imgs)
        {
            // Speed falls between 0.5 and 2.5. The direction is the normalized local offset, so an
            // image at the local origin gets a zero vector and stays in place.
            _elements.Add(new DustElement(img, img.transform.localPosition.normalized, UnityEngine.Random.value * 2 + .5f ));
            img.color = new Color(1, 1, 1, 1);
        }

        _currentFrame = 0;
    }

    private void Update()
    {
        if (_currentFrame >= 0 && _currentFrame <= frames)
        {
            float visibility = (frames - _currentFrame) / frames;
            foreach (var t in _elements)
            {
                DustElement el = t;
                // Each image moves against its offset in world space and is scaled by visibility
                // over speed, so faster pieces shrink more: speed 2 at frame 0 gives a scale of
                // 0.5.
                el.obj.transform.position -= new Vector3(el.v.x  * el.velocity, el.v.y * el.velocity);
                el.obj.color = new Color(1, 1, 1, visibility);
                el.obj.transform.localScale = new Vector3(visibility / el.velocity, visibility / el.velocity);
            }
            _currentFrame++;
        }
        else
        {
            _currentFrame = -1;
        }
    }
}
}
