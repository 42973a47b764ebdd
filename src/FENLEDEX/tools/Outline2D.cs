/*
 * Tints a sprite from a table of named colors and can give it an outline: a child sprite copied
 * from the parent's sprite, scaled up by outlineSize pixels on each side and drawn one sorting
 * order behind. CreateOutline builds that child, and Update keeps it on the parent's position and
 * sorting order every frame. ChangeOutline and ChangeMainColor look up colors by key. FadeOut
 * waits, then lets Update lower the outline's alpha over about 60 frames until Kill removes it and
 * resets the sprite to white. The fadeStop, fOut and fadeCounter fields are shared between
 * FadeOut, Update, Fading and Kill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENLEDEX.tools
{
    public class Outline2D : MonoBehaviour
    {
        /// <summary>
        /// Keys here are the only names ChangeOutline and ChangeMainColor accept. Kill reads
        /// "white", so that entry must stay. "ablack" is black at 30% alpha, and "darkgreen" is
        /// built from 0–255 byte components.
        /// </summary>
        private Dictionary<string, Color> effect = new Dictionary<string, Color>() { 
             {"green", Color.green}, 
             {"red", Color.red}, 
             {"white", Color.white}, 
             {"yellow", Color.yellow}, 
             {"blue", Color.blue}, 
             {"cyan", Color.cyan}, 
             {"darkgreen", ((Color)new Color32(0, 100, 0, 255))}, 
             {"grey", Color.grey},
             {"black", Color.black}, 
             {"ablack", new Color(0.0f, 0.0f, 0.0f, 0.3f)}, 
        };

        /// <summary>
        /// Key last applied to the outline. Kill clears it to an empty string.
        /// </summary>
        public string currentOutline;
        private float delayTime;
        private string delayKey;
        /// <summary>
        /// Set to whatever key ChangeMainColor receives, even one missing from the table.
        /// </summary>
        public string mainColor;
        public void AddColorToLibrary(string key, Color color)
        {
            // Dictionary.Add throws if the key already exists, so this cannot redefine a color.
            effect.Add(key, color);
        }
        public void ChangeOutline(string key)
        {
            // Before CreateOutline there is no outline object to tint, so the call is ignored and
            // currentOutline is left unchanged.
            if (!initialised) return;
            if (!effect.ContainsKey(key)) return;
            outline.GetComponent<SpriteRenderer>().color = effect[key];
            currentOutline = key;
        }

        /// <summary>
        /// The key and delay go into shared fields. If this is called again before the wait ends,
        /// the earlier coroutine also applies the newer key.
        /// </summary>
        public void DelayMainColor(string key, float time)
        {
            delayKey = key;
            delayTime = time;
            StartCoroutine("DelayMC");
        }
        IEnumerator DelayMC()
        {
            yield return new WaitForSeconds(delayTime);
            ChangeMainColor(delayKey);
        }
        /// <summary>
        /// Awake runs after serialized values are loaded, so outlineSize starts at 5 whatever the
        /// Inspector holds.
        /// </summary>
        void Awake()
        {
            fadeCounter = 60;
            outlineSize = 5;
        }

        public void ChangeMainColor(string key)
        {
            mainColor = key;
            if (!effect.ContainsKey(key)) return;
            if (gameObject.GetComponent<SpriteRenderer>() == null) return;
            gameObject.GetComponent<SpriteRenderer>().color = effect[key];
        }
        /// <summary>
        /// Destroys the outline if there is one and resets the main sprite to white. fadeStop is
        /// only set when a SpriteRenderer is present, because of the early return.
        /// </summary>
        public void Kill()
        {
            if (initialised)
            {
                GameObject.Destroy(outline);
                outline = null;
            }
            currentOutline = string.Empty;
            if (gameObject.GetComponent<SpriteRenderer>() == null) return;
            gameObject.GetComponent<SpriteRenderer>().color = effect["white"];
            mainColor = "white";

            fadeStop = true;
        }
        /// <summary>
        /// True while an outline object is held. Unity's null check also reports destroyed objects
        /// as null.
        /// </summary>
        public bool initialised
        {
            get
            {
                if (outline != null) return true; else return false;
            }
        }
        void Update()
        {
            if (initialised)
            {
                outline.transform.position = gameObject.transform.position;
                {
                    // One below the parent's order keeps the enlarged copy behind the sprite, so
                    // only its rim shows.
                    outline.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder - 1;
                }
            }
            // fOut is set by the fadeOut coroutine, so fading advances one step per frame.
            if (fOut)
            {
                Fading(false);
            }
        }

        bool fOut = false;
        bool fIn = false;
        bool fadeStop = false;
        int fadeCounter;
        /// <summary>
        /// Only settings == false does any work. A set fadeStop cancels both fade flags first.
        /// </summary>
        void Fading(bool settings)
        {
            if (fadeStop)
            {
                fOut = false;
                fIn = false;
                return;
            }
            if (!settings)
            {
                fadeCounter--;
                if ((fadeCounter > 1) && (outline != null) && (outline.GetComponent<SpriteRenderer>() != null))
                {
                    Color c = outline.GetComponent<SpriteRenderer>().color;
                    // fadeCounter starts at 60 and drops by 1 each call, so alpha goes 59/60,
                    // 58/60 … down to 2/60. When the counter reaches 1, the else branch runs
                    // instead.
                    outline.GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, (fadeCounter) / 60f);
                }
                else
                {
                    // Ends the fade by removing the outline. Kill also sets fadeStop, so later
                    // calls return at once.
                    fOut = false;
                    fadeStop = true;
                    Kill();
                }
            }
        }

        GameObject outline;
        public double outlineSize;//Radio in pixeles
        public void CreateOutline()
        {
            if (gameObject.GetComponent<SpriteRenderer>() == null) return;

            if (initialised) Kill();
            outline = new GameObject();
            outline.name = ("Outline");
            // Parenting means the outline is destroyed along with this object.
            outline.transform.SetParent(gameObject.transform);
            outline.transform.position = gameObject.transform.position;
            outline.AddComponent<SpriteRenderer>();
            outline.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
            outline.GetComponent<SpriteRenderer>().sortingLayerName = gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
            // With no sprite, the outline object stays in place but is never scaled.
            if (outline.GetComponent<SpriteRenderer>().sprite == null) return;
            float h_x = gameObject.GetComponent<SpriteRenderer>().sprite.texture.width;
            float h_y = gameObject.GetComponent<SpriteRenderer>().sprite.texture.height;
            // Widens by outlineSize pixels on each side relative to the texture size. For example,
            // outlineSize 5 and a texture 100 pixels wide gives an x scale of 1 + 10/100 = 1.1.
            outline.transform.localScale = new Vector3((1 + ((float)(outlineSize * 2) / h_x)), (1 + ((float)(outlineSize * 2) / h_y)), gameObject.transform.localScale.z);
        }

        private float fadeTime;
        /// <summary>
        /// Resets the counter to a full 60 steps. If the object is inactive, no coroutine starts
        /// and nothing fades.
        /// </summary>
        public void FadeOut(float time)
        {
            fadeStop = false;
            fadeTime = time;
            fadeCounter = 60;
            if (gameObject.activeInHierarchy)
                StartCoroutine("fadeOut");
        }
        /// <summary>
        /// After fadeTime seconds this only raises fOut. Update then does the per-frame fading.
        /// </summary>
        IEnumerator fadeOut()
        {
            yield return new WaitForSeconds(fadeTime);
            fOut = true;
        }

    }
}
