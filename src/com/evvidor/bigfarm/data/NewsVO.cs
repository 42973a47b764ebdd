/*
 * Holds one news entry built from a JSON object. Numeric fields are parsed leniently, the network
 * flags collapse into one network code, and the image path is normalized by fixString. After
 * construction the object is read-only through its getters.
 */
using System;

namespace com.evvidor.bigfarm.data
{
    public class NewsVO
    {
        private uint _dateCreated;
        private uint _dateStart;
        private uint _dateFinish;
        private uint _id;
        private string _state;
        private string _network;
        private string _title;
        private string _subtitle;
        private string _text;
        private string _imageURL;
        private string _npc;
        private bool _test;
        private string _windowClass;
        private uint _windowBackground;
        private uint _windowHeader;
        private uint _windowPodium;

        public NewsVO(JSONObject data)
        {
            // uint.TryParse leaves the field at 0 when the text is not a valid unsigned number,
            // for example negative or too large, so a bad date or id does not throw.
            uint.TryParse(data["date_created"].str, out _dateCreated);
            uint.TryParse(data["date_start"].str, out _dateStart);
            uint.TryParse(data["date_finish"].str, out _dateFinish);
            uint.TryParse(data["id"].str, out _id);
            _state = data["state"].str;
            // Flags are checked in the order vk, ok, fb, dev, and the first equal to "1" wins. If
            // none is set, the network stays empty.
            _network = "";
            if (data["network_vk"].str == "1")
            {
                _network = "vk";
            }
            else if (data["network_ok"].str == "1")
            {
                _network = "ok";
            }
            else if (data["network_fb"].str == "1")
            {
                _network = "fb";
            }
            else if (data["network_dev"].str == "1")
            {
                _network = "dev";
            }
            _title = data["title"].str;
            _subtitle = data["subtitle"].str;
            _text = data["text"].str;
            _imageURL = fixString(data["image_url"].str);
            _npc = data["npc"].str;
            // Only the exact text "1" counts as true.
            _test = data["test"].str == "1";
            _windowClass = data["window_class"].str;
            uint.TryParse(data["window_background"].str, out _windowBackground);
            uint.TryParse(data["window_header"].str, out _windowHeader);
            uint.TryParse(data["window_podium"].str, out _windowPodium);
        }

        /// <summary>
        /// Splits on forward slashes and backslashes, drops empty pieces before the last one, and
        /// rejoins the rest with "/". For example, "img\/news\/a.png" splits into img, empty, news,
        /// empty, a.png and becomes "img/news/a.png". A leading slash is dropped, so "/a" becomes
        /// "a". The input must not be null.
        /// </summary>
        public string fixString(string _brokenString)
        {
            string[] _searchSymbols = new string[] { "/", "\\" };
            string _fixed = "";
            string[] _stringCutted = _brokenString.Split(_searchSymbols, StringSplitOptions.None);
            for (int _i = 0; _i < _stringCutted.Length - 1; ++_i)
                _fixed += !(_stringCutted[_i] != "") ? "" : _stringCutted[_i] + "/";
            if (_stringCutted.Length > 0) _fixed += _stringCutted[_stringCutted.Length - 1];
            return _fixed;
        }

        public uint dateCreated
        {
            get { return _dateCreated; }
        }

        public uint dateStart
        {
            get { return _dateStart; }
        }

        public uint dateFinish
        {
            get { return _dateFinish; }
        }

        public uint id
        {
            get { return _id; }
        }

        public string state
        {
            get { return _state; }
        }

        public string network
        {
            get { return _network; }
        }

        public string title
        {
            get { return _title; }
        }

        public string subtitle
        {
            get { return _subtitle; }
        }

        public string text
        {
            get { return _text; }
        }

        public string imageURL
        {
            get { return _imageURL; }
        }

        public string npc
        {
            get { return _npc; }
        }

        public bool test
        {
            get { return _test; }
        }

        public string windowClass
        {
            get { return _windowClass; }
        }

        public uint windowBackground
        {
            get { return _windowBackground; }
        }

        public uint windowHeader
        {
            get { return _windowHeader; }
        }

        public uint windowPodium
        {
            get { return _windowPodium; }
        }
    }
}
