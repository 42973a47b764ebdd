// Stand-in for Unity's player (not Unity's code): opens the scene the game expects (a GameObject named
// "Stage" carrying main), runs its frames through the engine stand-in and stands in for the touch screen
// with typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace PlayerStandIn
{
    /// <summary>
    /// The scene and its frames, and the commands: show, click NAME [#N], tap X Y, hold X Y SECONDS,
    /// drag X1 Y1 X2 Y2 [SECONDS], back, wait SECONDS, quit. With a real clock each frame lasts as long as it
    /// takes; otherwise frames of FrameTime follow at once (tests).
    /// </summary>
    public class Player
    {
        public const float FrameTime = 1f / 60f;
        public const float DragTime = 0.2f;

        private readonly TextWriter _output;
        private readonly bool _realClock;
        private DateTime _lastFrame;

        public Player(TextWriter output, bool realClock)
        {
            _output = output;
            _realClock = realClock;
        }

        public bool Quit { get; private set; }

        /// <summary>
        /// Opens the scene: an empty scene with the Stage object and its main.
        /// </summary>
        public void Load()
        {
            Engine.Reset();
            // The scene's main camera, carrying the camera controller the game finds on it (GameGround's bounds).
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<EcoFarm.CameraController>();
            new GameObject("Stage").AddComponent<main>();
            _lastFrame = DateTime.UtcNow;
            Frame();
        }

        /// <summary>
        /// One frame: as long as the clock has run since the last one (at most 0.1 s), or FrameTime.
        /// </summary>
        public void Frame()
        {
            float delta = FrameTime;
            if (_realClock)
            {
                DateTime now = DateTime.UtcNow;
                delta = Math.Min(0.1f, Math.Max(0.001f, (float) (now - _lastFrame).TotalSeconds));
                _lastFrame = now;
            }
            Engine.Step(delta);
            if (Engine.QuitRequested)
                Quit = true;
        }

        /// <summary>
        /// Runs frames for the given seconds of game time.
        /// </summary>
        public void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !Quit)
                Tick();
        }

        /// <summary>
        /// Runs one typed command; false when it is not understood.
        /// </summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            switch (words[0])
            {
                case "show":
                    Show();
                    return true;
                case "click":
                    if (words.Length < 2)
                        break;
                    string name = line.Trim().Substring(words[0].Length).Trim();
                    int number = 1;
                    int mark = name.LastIndexOf(" #", StringComparison.Ordinal);
                    if (mark > 0 && int.TryParse(name.Substring(mark + 2), out number))
                        name = name.Substring(0, mark);
                    Click(name, number);
                    return true;
                case "tap":
                    if (words.Length < 3)
                        break;
                    Tap(Number(words[1]), Number(words[2]));
                    return true;
                case "hold":
                    if (words.Length < 4)
                        break;
                    Hold(Number(words[1]), Number(words[2]), Number(words[3]));
                    return true;
                case "drag":
                    if (words.Length < 5)
                        break;
                    Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), words.Length > 5 ? Number(words[5]) : DragTime);
                    return true;
                case "back":
                    InputDriver.PressKey(KeyCode.Escape);
                    Tick();
                    InputDriver.ReleaseKey(KeyCode.Escape);
                    Tick();
                    return true;
                case "wait":
                    if (words.Length < 2)
                        break;
                    Wait(Number(words[1]));
                    return true;
                case "quit":
                    Quit = true;
                    return true;
            }
            _output.WriteLine("? commands: show | click NAME [#N] | tap X Y | hold X Y SECONDS | drag X1 Y1 X2 Y2 [SECONDS] | back | wait SECONDS | quit");
            return false;
        }

        /// <summary>
        /// The open windows and HUD, from the top (Engine.ActiveFromTheTop): the text of each active Text, and
        /// "[button] NAME" for each thing that takes a press (a Button, a Toggle, a list's row); the second and
        /// later of one name are "NAME #2", "NAME #3", as click takes them.
        /// </summary>
        public void Show()
        {
            var seen = new Dictionary<string, int>();
            foreach (GameObject go in Engine.ActiveFromTheTop())
            {
                if (Pressable(go))
                {
                    seen[go.name] = seen.TryGetValue(go.name, out int count) ? count + 1 : 1;
                    _output.WriteLine("[button] " + go.name + (seen[go.name] > 1 ? " #" + seen[go.name] : ""));
                }
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    _output.WriteLine(text.text);
            }
        }

        /// <summary>
        /// Presses the number-th thing, from the top, that takes a press and whose GameObject name (else text) is
        /// the given name.
        /// </summary>
        public void Click(string name, int number = 1)
        {
            List<GameObject> pressable = Engine.ActiveFromTheTop().Where(Pressable).ToList();
            List<GameObject> named = pressable.Where(go => go.name == name).ToList();
            if (named.Count == 0)
                named = pressable.Where(go => go.GetComponentsInChildren<Text>().Any(t => t.text == name)).ToList();
            if (number < 1 || number > named.Count)
            {
                _output.WriteLine("no active button " + name + (number > 1 ? " #" + number : ""));
                return;
            }
            ExecuteEvents.Execute<IPointerClickHandler>(named[number - 1], new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left },
                (handler, data) => handler.OnPointerClick(data));
            Frame();
        }

        public void Tap(float x, float y)
        {
            InputDriver.Press(new Vector2(x, y));
            Frame();
            InputDriver.Release();
            Frame();
        }

        /// <summary>A finger pressed on the point for the given seconds, then lifted.</summary>
        public void Hold(float x, float y, float seconds)
        {
            InputDriver.Press(new Vector2(x, y));
            Frame();
            Wait(seconds);
            InputDriver.Release();
            Frame();
        }

        /// <summary>A finger pressed, moved to the end point over the given seconds and lifted while still moving.</summary>
        public void Drag(float x1, float y1, float x2, float y2, float seconds = DragTime)
        {
            int steps = Math.Max(1, (int) Math.Round(seconds / FrameTime));
            InputDriver.Press(new Vector2(x1, y1));
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                InputDriver.Move(new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps));
                if (i == steps)
                    InputDriver.Release();
                Tick();
            }
        }

        /// <summary>One frame after FrameTime of the clock (at once on the test clock).</summary>
        private void Tick()
        {
            if (_realClock)
                System.Threading.Thread.Sleep((int) (FrameTime * 1000));
            Frame();
        }

        /// <summary>What takes a press: a click handler that takes no drag (the field's input surface takes both).</summary>
        private static bool Pressable(GameObject go)
        {
            var handler = go.GetComponent<IPointerClickHandler>();
            return handler != null && !(handler is IDragHandler) && (!(handler is Behaviour b) || b.enabled);
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
