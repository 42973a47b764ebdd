/*
 * Holds where a catalogue item sits on the game field, read from the attributes of its fieldData
 * node. Size and snap start at 1, and the current value is passed to GetInt as its fallback
 * argument. The properties repack these ints as Unity vectors and the layer number as a
 * GameFieldLayer.
 */
using System.Xml;
using EcoFarm.Core;
using UnityEngine;
using EcoFarm.Field;

namespace com.evvidor.bigfarm.library
{
    /// <summary>
    /// How a catalogue item sits on the field: &lt;fieldData sizeX sizeY offsetX offsetY layer
    /// fillMode snapX snapY tags&gt;.
    /// </summary>
    public class LibraryItemFieldData
    {
        public int sizeX = 1;
        public int sizeY = 1;
        public double offsetX;
        public double offsetY;
        public int layer;
        public int fillMode;
        public int snapX = 1;
        public int snapY = 1;
        public Array tags;

        public LibraryItemFieldData()
        {
        }

        public Vector3Int Size
        {
            // Only x and y carry the size; z is always 0.
            get { return new Vector3Int(sizeX, sizeY, 0); }
        }

        public Vector2Int Snap
        {
            get { return new Vector2Int(snapX, snapY); }
        }

        public GameFieldLayer Layer
        {
            // A plain cast: a number with no matching GameFieldLayer member still converts.
            get { return (GameFieldLayer)layer; }
        }

        public LibraryItemFieldData parseFromXMLNode(XmlNode node)
        {
            sizeX = node.GetInt("sizeX", sizeX);
            sizeY = node.GetInt("sizeY", sizeY);
            if (node.Attributes["offsetX"] != null)
                offsetX = double.Parse(node.Attributes["offsetX"].Value, System.Globalization.CultureInfo.InvariantCulture);
            if (node.Attributes["offsetY"] != null)
                offsetY = double.Parse(node.Attributes["offsetY"].Value, System.Globalization.CultureInfo.InvariantCulture);
            layer = node.GetInt("layer");
            fillMode = node.GetInt("fillMode");
            snapX = node.GetInt("snapX", snapX);
            snapY = node.GetInt("snapY", snapY);
            if (node.GetString("tags") != null)
                tags = Array.Split(node.GetString("tags"), ",", new object[0]);
            return this;
        }
    }
}
