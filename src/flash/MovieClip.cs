/*
 * Two display classes. MovieClip shows either a Unity animation or one of a list of child sprites
 * used as frames. ParticleCloud is a MovieClip drawn with one fixed sprite and no box collider.
 * For animation, the animation setter stores the clip and makes sure a SpriteRenderer and an
 * Animator exist, and play swaps the clip into an override controller before starting it. For
 * frames, addSpriteToClips hides and appends each sprite, and gotoAndStop hides the last one shown
 * and shows the chosen one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace flash
{
    namespace display
    {

        public class MovieClip : FSprite
        {
            public MovieClip()
            {

                spriteClips = new List<FSprite>();

            }

            List<FSprite> spriteClips;
            AnimationClip _animation;
            public AnimationClip animation
            {
                get { return _animation; }
                // Setting animation needs target to exist already; the components are added only
                // when missing, so setting it twice does not stack them.
                set
                {
                    if (target.GetComponent<SpriteRenderer>() == null)
                    {
                        target.AddComponent<SpriteRenderer>();
                    }

                    if (target.GetComponent<Animator>() == null)
                    {
                        target.AddComponent<Animator>();
                    }
                    _animation = value;
                    target.GetComponent<SpriteRenderer>().sortingLayerName = "Hud";
                }

            }
            AnimatorOverrideController overrideController;

            void ReplaceClip(AnimationClip overrideClip)
            {
                // The override controller is made once per clip object from the controller at
                // Sprites/SampleController, and later play calls reuse it.
                if (overrideController == null)
                {
                    overrideController = new AnimatorOverrideController();
                    overrideController.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Sprites/SampleController");
                }
                // Only the clip under the "default" key is replaced, so each play shows whatever
                // clip animation holds at that moment.
                overrideController["default"] = overrideClip;
                target.GetComponent<Animator>().runtimeAnimatorController = overrideController;
            }
            public void play()
            {
                ReplaceClip(animation);
                // play must follow setting animation, since the setter is what adds the Animator
                // that this line fetches.
                target.GetComponent<Animator>().Play("animation");
            }
            /// <summary>
            /// Reads layer 0 and returns true while the state's length is greater than its
            /// normalized time; for example, length 2 and normalizedTime 1.5 give true. Without a
            /// target or an Animator it returns false.
            /// </summary>
            public bool playRealtime
            {
                get
                {
                    if (target == null)
                    {
                        return false;
                    }
                    Animator anim = target.GetComponent<Animator>();
                    if (target != null && anim != null)
                    {
                        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                        return info.length > anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// Frames are numbered in the order they are added, so the first sprite added is frame
            /// 1 in gotoAndStop.
            /// </summary>
            public void addSpriteToClips(FSprite _spriteClip)
            {
                _spriteClip.visible = false;
                spriteClips.Add(_spriteClip);
                addChild(_spriteClip);
            }

            public int spritesCount
            {
                get
                {
                    return spriteClips.Count;
                }
            }
            FSprite lastClip;
            /// <summary>
            /// An int in frame is read as a one-based frame number. Any other value, param2
            /// included, leaves the index at the frame count.
            /// </summary>
            public virtual void gotoAndStop(System.Object frame, string param2 = null)
            {

                int frameNum = spriteClips.Count;

                if (frame is int)
                {
                    // Frame 1 gives index 0, and frame 0 gives -1, which the clamp below moves to
                    // 0.
                    frameNum = int.Parse(frame.ToString()) - 1;
                }


                if (lastClip != null)
                {
                    lastClip.visible = false;
                }

                if (frameNum < 0)
                {
                    frameNum = 0;
                }
                // An index at or past the end falls back to spriteClips[1] (the only frame when there
                // is one), and to nothing when the list is empty. With 3 frames, gotoAndStop(7) shows index 1.
                lastClip = (frameNum >= spriteClips.Count) ? ((spriteClips.Count > 0) ? spriteClips[Mathf.Min(1, spriteClips.Count - 1)] : null) : spriteClips[frameNum];
                if (lastClip != null)
                {
                    lastClip.visible = true;
                }

            }
        }


        public class ParticleCloud : MovieClip
        {
            public ParticleCloud()
            {
                sprite = Resources.Load<Sprite>("Sprites/ParticleCloud");
                if (target.gameObject.GetComponent<BoxCollider2D>() != null)
                {
                    GameObject.Destroy(target.gameObject.GetComponent<BoxCollider2D>());
                }
            }
            /// <summary>
            /// The x setter writes only the X of localPosition, keeping Y and Z, and it stores _x
            /// even when there is no target yet.
            /// </summary>
            public override double x { get { return base.x;} set { _x = value; if (target != null) target.transform.localPosition = new Vector3((float)_x, target.transform.localPosition.y, target.transform.localPosition.z); } }
            public override double y { get { return base.y; } set { _y = value; if (target != null) target.transform.localPosition = new Vector3(target.transform.localPosition.x, (float)_y, target.transform.localPosition.z); } }
        }

    }



}
