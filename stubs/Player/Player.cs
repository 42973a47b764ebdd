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
    /// The scene and its frames, and the commands: show, click NAME, tap X Y, drag X1 Y1 X2 Y2, wait SECONDS,
    /// quit. With a real clock each frame lasts as long as it takes; otherwise frames of FrameTime follow at
    /// once (tests).
    /// </summary>
    public class Player
    {
        public const float FrameTime = 1f / 60f;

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
            {
                if (_realClock)
                    System.Threading.Thread.Sleep((int) (FrameTime * 1000));
                Frame();
            }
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
                    Click(line.Trim().Substring(words[0].Length).Trim());
                    return true;
                case "tap":
                    if (words.Length < 3)
                        break;
                    Tap(Number(words[1]), Number(words[2]));
                    return true;
                case "drag":
                    if (words.Length < 5)
                        break;
                    Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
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
            _output.WriteLine("? commands: show | click NAME | tap X Y | drag X1 Y1 X2 Y2 | wait SECONDS | quit");
            return false;
        }

        /// <summary>
        /// The open windows and HUD: the text of each active Text and the name of each active Button.
        /// </summary>
        public void Show()
        {
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled)
                    _output.WriteLine("[button] " + go.name);
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    _output.WriteLine(text.text);
            }
        }

        /// <summary>
        /// Presses the active Button whose GameObject name or text is the given name.
        /// </summary>
        public void Click(string name)
        {
            Button button = ActiveButtons().FirstOrDefault(b => b.gameObject.name == name)
                            ?? ActiveButtons().FirstOrDefault(b => b.GetComponentsInChildren<Text>().Any(t => t.text == name));
            if (button == null)
            {
                _output.WriteLine("no active button " + name);
                return;
            }
            ExecuteEvents.Execute<IPointerClickHandler>(button.gameObject, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left },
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

        public void Drag(float x1, float y1, float x2, float y2)
        {
            const int steps = 10;
            InputDriver.Press(new Vector2(x1, y1));
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                InputDriver.Move(new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps));
                Frame();
            }
            InputDriver.Release();
            Frame();
        }

        private static IEnumerable<Button> ActiveButtons()
        {
            return Engine.AllGameObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Button>()).Where(b => b != null && b.enabled);
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
