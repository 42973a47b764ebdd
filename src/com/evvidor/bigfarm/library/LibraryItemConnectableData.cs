/*
 * Describes the images for a piece that joins to its neighbours, one url per shape (single,
 * centre, horizontal, vertical, corners, dead ends and straight ends), and the set of item ids it
 * counts as siblings. parseFromXMLNode copies each url attribute that is present and splits the
 * siblings attribute into that set. The getters fill gaps through fallbacks. Vertical, the four
 * corners and the left and right dead ends fall back to horizontal, while the top and bottom dead
 * ends fall back to vertical and so, through it, to horizontal. The straight, single and centre
 * urls have no fallback.
 */
using flash.utils;
using System.Xml;
using UnityEngine;

namespace com.evvidor.bigfarm.library
{
    public class LibraryItemConnectableData
    {
        public LibraryItemConnectableData()
        {
            // The dictionary serves as a set keyed by sibling item id, and every value stored in
            // it is true.
            this._siblings = new Dictionary(false);
            return;
        }

        /// <summary>
        /// An id counts as a sibling only if it was listed in the siblings attribute and matches
        /// the stored key exactly.
        /// </summary>
        public bool isSibling(string libraryItemId)
        {
            return this._siblings.args.ContainsKey(libraryItemId);
        }
        public LibraryItemConnectableData parseFromXMLNode(XmlNode node)
        {
            // An absent attribute leaves the field as it was, so parsing a second node keeps any
            // url the first node set.
            if (node.Attributes["url_single"] != null)
            {
                this._url_single = node.Attributes["url_single"].Value;
            }
            if (node.Attributes["url_center"] != null)
            {
                this._url_center = node.Attributes["url_center"].Value;
            }
            if (node.Attributes["url_h"] != null)
            {
                this._url_h = node.Attributes["url_h"].Value;
            }
            if (node.Attributes["url_v"] != null)
            {
                this._url_v = node.Attributes["url_v"].Value;
            }
            if (node.Attributes["url_corner_top"] != null)
            {
                this._url_corner_top = node.Attributes["url_corner_top"].Value;
            }
            if (node.Attributes["url_corner_right"] != null)
            {
                this._url_corner_right = node.Attributes["url_corner_right"].Value;
            }
            if (node.Attributes["url_corner_bottom"] != null)
            {
                this._url_corner_bottom = node.Attributes["url_corner_bottom"].Value;
            }
            if (node.Attributes["url_corner_left"] != null)
            {
                this._url_corner_left = node.Attributes["url_corner_left"].Value;
            }
            if (node.Attributes["url_impasse_top"] != null)
            {
                this._url_impasse_top = node.Attributes["url_impasse_top"].Value;
            }
            if (node.Attributes["url_impasse_right"] != null)
            {
                this._url_impasse_right = node.Attributes["url_impasse_right"].Value;
            }
            if (node.Attributes["url_impasse_bottom"] != null)
            {
                this._url_impasse_bottom = node.Attributes["url_impasse_bottom"].Value;
            }
            if (node.Attributes["url_impasse_left"] != null)
            {
                this._url_impasse_left = node.Attributes["url_impasse_left"].Value;
            }
            if (node.Attributes["url_straight_top"] != null)
            {
                this._url_straight_top = node.Attributes["url_straight_top"].Value;
            }
            if (node.Attributes["url_straight_right"] != null)
            {
                this._url_straight_right = node.Attributes["url_straight_right"].Value;
            }
            if (node.Attributes["url_straight_bottom"] != null)
            {
                this._url_straight_bottom = node.Attributes["url_straight_bottom"].Value;
            }
            if (node.Attributes["url_straight_left"] != null)
            {
                this._url_straight_left = node.Attributes["url_straight_left"].Value;
            }
            if (node.Attributes["siblings"] != null)
            {
                // Ids are split on commas. An id listed twice simply sets the same key again.
                Array siblingIds = Array.Split(node.Attributes["siblings"].Value, ",", new object[0]);
                foreach (string siblingId in siblingIds.args)
                {
                    this._siblings.args[siblingId] = true;
                }
            }
            return this;
        }
        public string url_h
        {
            get { return this._url_h; }
        }
        public string url_v
        {
            // If only url_h="h.png" was given, url_v returns "h.png".
            get { return this._url_v == null ? this.url_h : this._url_v; }
        }
        public string url_corner_top
        {
            get { return this._url_corner_top == null ? this.url_h : this._url_corner_top; }
        }
        public string url_corner_right
        {
            get { return this._url_corner_right == null ? this.url_h : this._url_corner_right; }
        }
        public string url_corner_bottom
        {
            get { return this._url_corner_bottom == null ? this.url_h : this._url_corner_bottom; }
        }
        public string url_corner_left
        {
            get { return this._url_corner_left == null ? this.url_h : this._url_corner_left; }
        }
        public string url_impasse_top
        {
            // Goes through url_v rather than the field, so with neither vertical nor this
            // attribute set it still ends at url_h.
            get { return this._url_impasse_top == null ? this.url_v : this._url_impasse_top; }
        }
        public string url_impasse_right
        {
            get { return this._url_impasse_right == null ? this.url_h : this._url_impasse_right; }
        }
        public string url_impasse_bottom
        {
            get { return this._url_impasse_bottom == null ? this.url_v : this._url_impasse_bottom; }
        }
        public string url_impasse_left
        {
            get { return this._url_impasse_left == null ? this.url_h : this._url_impasse_left; }
        }
        public string url_straight_top
        {
            // The straight end pieces return null when their attribute was absent.
            get { return this._url_straight_top; }
        }
        public string url_straight_right
        {
            get { return this._url_straight_right; }
        }
        public string url_straight_bottom
        {
            get { return this._url_straight_bottom; }
        }
        public string url_straight_left
        {
            get { return this._url_straight_left; }
        }
        public string url_single { get { return this._url_single; } }
        public string url_center { get { return this._url_center; } }

        private string _url_single;
        private string _url_center;
        private string _url_h;
        private string _url_v;
        private string _url_corner_top;
        private string _url_corner_right;
        private string _url_corner_bottom;
        private string _url_corner_left;
        private string _url_impasse_top;
        private string _url_impasse_right;
        private string _url_impasse_bottom;
        private string _url_impasse_left;
        private string _url_straight_top;
        private string _url_straight_right;
        private string _url_straight_bottom;
        private string _url_straight_left;
        private Dictionary _siblings;
    }
}
