/*
 * Plays sounds through Unity audio behind a Flash-style API. Sound turns a URLRequest into a
 * Resources path and creates a USound, a component with its own GameObject and AudioSource; play
 * queues a new SoundChannel in that USound's _channel list and starts the clip. USound.FixedUpdate
 * later, once the clip is no longer loading and the source has stopped, dispatches a soundComplete
 * event to every queued channel and empties the list, so _channel is the state the two classes
 * share.
 */
using UnityEngine;
using flash.media;
using flash.net;
using flash.display;
using flash.events;
using flash.geom;
using System.Collections.Generic;
using System;

namespace flash.media
{
    // Custom Built class
    public class USound:MonoBehaviour
    {
        /// <summary>
        /// The new GameObject is named after url and parented under a scene object found by name,
        /// which must exist or Find returns null and the transform access throws. Mute follows
        /// main.soundState only at creation.
        /// </summary>
        public static USound create (string url)
        {
            GameObject soundObject = new GameObject();
            soundObject.name = url;
            soundObject.transform.parent = GameObject.Find("BigFarmSounds").transform;
            soundObject.AddComponent<USound>();
            USound created = soundObject.GetComponent<USound>();
            soundObject.AddComponent<AudioSource>();
            created.source = soundObject.GetComponent<AudioSource>();
            created.source.mute = !main.soundState;
            created.clip = Resources.Load<AudioClip>(url);
            // Resources.Load returns null when no clip matches the path, and the caller then gets
            // null instead of a USound.
            if (created.clip == null)
            {
                return null;
            }
            created.clip.LoadAudioData();
            return created;
        }

        AudioClip clip;

        AudioSource source;

        public Vector<SoundChannel> _channel = new Vector<SoundChannel>(new SoundChannel[] { });

        void FixedUpdate ()
        {
            // Waits while the clip data is still loading, so a source that has not begun playing
            // is not taken as finished.
            if (clip != null && clip.loadState == AudioDataLoadState.Loading)
            {
                return;
            }
            bool playing = source.isPlaying;
            if (playing)
            {
                return;
            }
            // All queued channels share one AudioSource, so two play calls before it stops both
            // get soundComplete when the single playback ends.
            foreach (SoundChannel channel in this._channel.args)
            {
                channel.dispatchEvent(new FEvent("soundComplete", false, false));
            }
            this._channel.erase(0, this._channel.length);
        }

        public void playOnce ()
        {
            // AudioSource.Play restarts the clip from the beginning if it is already playing.
            source.clip = clip;
            source.Play();
        }

        public void close ()
        {
            Destroy(gameObject);
            Destroy(this);
        }
    }

    // Standart functions
    public class Sound:EventDispatcher
    {
        public double length;
        public bool isBuffering;
        public uint bytesLoaded;
        public int bytesTotal;
        public string url = string.Empty;
        public bool isURLInaccessible = true;
        public Sound(URLRequest stream = null, SoundLoaderContext context = null):base(null)
        {
            this.load(stream, context);
        }

        private USound sound;

        public void load(URLRequest stream, SoundLoaderContext context = null)
        {
            SoundLoaderContext loaderContext = this._buildLoaderContext(context);
            this._load(stream, loaderContext.checkPolicyFile, loaderContext.bufferTime);
        }

        private SoundLoaderContext _buildLoaderContext(SoundLoaderContext context)
        {
            if (context == null)
            {
                context = new SoundLoaderContext(1000, false);
            }
            return context;
        }

        private void _load(URLRequest request, bool checkPolicyFile, double bufferTime)
        {
            if (request == null)
            {
                return;
            }
            url = request.url;
            // Strips everything from the first dot, so "click.mp3" becomes "click", while a dot at
            // index 0 is kept. A name with no slash or backslash goes under Audio/sounds/, giving
            // "Audio/sounds/click", while "sfx/click.mp3" stays "sfx/click".
            if (url.IndexOf(".") > 0)
            {
                url = url.Remove(url.IndexOf("."));
            }
            if (url.IndexOf("\\") == -1 && url.IndexOf("/") == -1)
            {
                url = "Audio/sounds/" + url;
            }
            sound = USound.create(url);
            return;
        }

        public SoundChannel play(double param1 = 0, int param2 = 0, SoundTransform param3 = null)
        {
            // Returns null when loading found no clip; the three parameters are not read.
            if (sound != null)
            {
                SoundChannel channel = new SoundChannel();
                sound._channel.push(channel);
                sound.playOnce();
                return channel;
            }
            return null;
        }

        public void close()
        {
            if (sound != null)
            {
                sound.close();
            }
            // Clearing the reference makes later play calls return null.
            sound = null;
        }
    }

    // Standart functions
    public class SoundChannel:EventDispatcher
    {
        public SoundTransform soundTransform;
        public SoundChannel():base(null)
        {
            this.soundTransform = new SoundTransform(1);
        }

        public void stop()
        {
        }
    }

    public class SoundLoaderContext
    {
        public bool checkPolicyFile;

        public double bufferTime = 1000;

        public SoundLoaderContext(double bufferTime = 1000, bool checkPolicyFile = false)
        {
            this.checkPolicyFile = checkPolicyFile;
            this.bufferTime = bufferTime;
        }
    }
    public class SoundTransform
    {
        public SoundTransform(double vol = 1, double panning = 0)
        {
            this.volume = vol;
            this.pan = panning;
        }

        public double volume;

        public double pan
        {
            get
            {
                // Reads pan back from leftToLeft when both cross terms are 0 and returns 0
                // otherwise; with pan 0.5 the setter stores sqrt(0.5) ≈ 0.7071 and sqrt(1.5) ≈
                // 1.2247, and the getter gives 1 - 0.5 = 0.5.
                return this.leftToRight == 0 && this.rightToLeft == 0 ? 1 - this.leftToLeft * this.leftToLeft : 0;
            }
            set
            {
                // Values outside -1 to 1 put a negative number under the square root, and
                // Mathf.Sqrt returns NaN for that.
                this.leftToLeft = Mathf.Sqrt((float)(1 - value));
                this.leftToRight = 0;
                this.rightToRight = Mathf.Sqrt((float)(1 + value));
                this.rightToLeft = 0;
                    
            }
        }

        public double leftToLeft;

        public double leftToRight;

        public double rightToRight;

        public double rightToLeft;
    }

    public class StageVideo:EventDispatcher
    {
        public StageVideo():base(null)
        {
        }

        public void attachNetStream(NetStream param1)
        {
        }

        public Rectangle viewPort { get; set; }

        public Point pan { get; set; }

        public Point zoom { get; set; }

        public int depth { get; set; }

        /// <summary>
        /// videoWidth, videoHeight and colorSpaces have no setter and are never assigned, so they
        /// read 0, 0 and null.
        /// </summary>
        public int videoWidth { get; }

        public int videoHeight { get; }

        public List<string> colorSpaces { get; }
    }
}
