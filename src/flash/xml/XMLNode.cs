namespace flash.xml
{
	using System.Runtime.CompilerServices;
	using UnityEngine;

	/// <summary>
	/// The XMLNode class is used to represent a single node in an XML document. The XMLNode
	/// has methods and properties for using the DOM (Document Object Model) to navigate, insert, and delete nodes.
	/// </summary>

	public class XMLNode
	{
		public uint nodeType;
		public XMLNode previousSibling;
		public XMLNode nextSibling;
		public XMLNode parentNode;
		public XMLNode firstChild;
		public XMLNode lastChild;

		/// <summary>
		/// Leaves nodeType at 0, which matches no XMLNodeType value, so toString gives an empty
		/// string.
		/// </summary>
		public XMLNode() { }

		/// <summary>
		/// Returns an Array of the child nodes of a XMLNode.
		/// </summary>
		public Array childNodes
		{
			// Built once from the sibling chain on first read, then kept in step by removeNode,
			// insertBefore and appendChild. The returned Array is that cache itself, so editing it
			// directly leaves it out of step with the links.
			get
			{
				XMLNode child = null;
				if (this._childNodes == null)
				{
					this._childNodes = new Array();
					child = this.firstChild;
					while (child != null)
					{
						this._childNodes.push(child);
						child = child.nextSibling;
					}
				}
				return this._childNodes;
			}
		}
		private Array _childNodes;
		public string nodeName;
		public string nodeValue;
		public _attributes attributes = default(_attributes);
		/// <summary>
		/// The XMLNode class is used to represent a node in an XML object tree.
		/// You can use XMLNode methods and properties for navigating and changing the tree structure,
		/// as well as accessor methods for determining the type, name, and value of a node.
		/// </summary>
		/// <param name="type">Node type</param>
		/// <param name="value">Node value</param>
		public XMLNode(uint type, string value)
		{
			this.init(type, value);
		}

		private void init(uint type, string value)
		{
			this.nodeType = type;
			// Element nodes keep value as nodeName; every other type keeps it as nodeValue.
			if (type == XMLNodeType.ELEMENT_NODE)
			{
				this.nodeName = value;
				return;
			}
			this.nodeValue = value;
		}

		/// <summary>
		/// Returns a Boolean value which specifies whether the given node has child nodes.
		/// </summary>
		/// <returns>True if the node has children, False if it doesn't</returns>
		public bool hasChildNodes()
		{
			return this.firstChild != null;
		}

		/// <summary>
		/// Returns a duplicate copy of the specified XMLNode instance.
		/// If the deep parameter is set to true, the entire XML object tree will be copied. If set to false, only the instance is copied.
		/// The instance does not belong to any XML object tree.
		/// In other words, the cloned node does not have a parent node,
		/// and the nextSibling and previousSibling properties are null.
		/// The cloned node is of the same node type (nodeType) and has the same nodeValue or nodeName as the original node.
		/// </summary>
		/// <param name="deep">Clone deep</param>
		/// <returns>XMLNode</returns>
		public XMLNode cloneNode(bool deep)
		{
			XMLNode node1 = null;
			string string1 = null;
			// Only the type and the name or value carry over; attributes keep their defaults and
			// all links start null.
			if (this.nodeType == XMLNodeType.ELEMENT_NODE)
			{
				string1 = this.nodeName;
			}
			else
			{
				string1 = this.nodeValue;
			}
			XMLNode node2 = new XMLNode(this.nodeType, string1);
			if (deep)
			{
				node1 = this.firstChild;
				while (node1 != null)
				{
					// Each clone is a fresh node with no parent, so appendChild attaches it
					// without detaching anything.
					node2.appendChild(node1.cloneNode(true));
					node1 = node1.nextSibling;
				}
			}
			return node2;
		}

		/// <summary>
		/// Removes the specified XMLNode instance from its parent.
		/// </summary>
		public void removeNode()
		{
			int index = 0;
			if (this.parentNode == null)
			{
				return;
			}
			if (this.previousSibling == null)
			{
				this.parentNode.firstChild = this.nextSibling;
			}
			else
			{
				this.previousSibling.nextSibling = this.nextSibling;
			}
			if (this.nextSibling == null)
			{
				this.parentNode.lastChild = this.previousSibling;
			}
			else
			{
				this.nextSibling.previousSibling = this.previousSibling;
			}
			// The parent's cached childNodes, if already built, must drop this node too, or it
			// would still list a detached child.
			if (this.parentNode._childNodes != null)
			{
				index = 0;
				while (index < this.parentNode._childNodes.length)
				{
					if (this.parentNode._childNodes.getObjectFromIndex(index) == this)
					{
						this.parentNode._childNodes.splice(index, 1);
						break;
					}
					index++;
				}
			}
			// Cleared last because the steps above still read these links.
			this.parentNode = null;
			this.previousSibling = null;
			this.nextSibling = null;
		}

		/// <summary>
		/// Inserts a new child node into the XML object tree before an existing child node.
		/// </summary>
		/// <param name="node">The node to be inserted.</param>
		/// <param name="before">The node before which node is to be inserted. </param>
		public void insertBefore(XMLNode node, XMLNode before)
		{
			int index = 0;
			// Detach first so node is not left linked into its old parent as well.
			node.removeNode();
			if (before.previousSibling == null)
			{
				this.firstChild = node;
			}
			else
			{
				before.previousSibling.nextSibling = node;
			}
			// Reads before.previousSibling before the next lines overwrite it. lastChild never
			// changes here, since node always lands ahead of before, which must already be a child
			// of this node.
			node.previousSibling = before.previousSibling;
			node.nextSibling = before;
			before.previousSibling = node;
			node.parentNode = this;
			if (this._childNodes != null)
			{
				index = 0;
				while (index < this._childNodes.length)
				{
					if (this._childNodes.getObjectFromIndex(index) == before)
					{
						this._childNodes.splice(index, 0, new object[] { node });
						break;
					}
					index++;
				}
			}
		}

		/// <summary>
		/// Appends the specified node to the XMLNode object's childNodes array.
		/// This method operates directly on the node referenced by the childNodes array;
		/// it does not append a copy of the node.
		/// If the node to be appended already exists in another tree structure,
		/// appending the node to the new location will remove it from its current location.
		/// </summary>
		/// <param name="node">The node will be moved at the end of childNodes.</param>
		public void appendChild(XMLNode node)
		{
			// A node already under this parent returns at once and keeps its current place rather
			// than moving to the end.
			if (node.parentNode == this)
			{
				return;
			}
			node.removeNode();
			if (this.lastChild == null)
			{
				this.firstChild = node;
			}
			else
			{
				this.lastChild.nextSibling = node;
			}
			// Uses the old lastChild, so this must run before lastChild is reassigned.
			node.previousSibling = this.lastChild;
			node.nextSibling = null;
			node.parentNode = this;
			this.lastChild = node;
			if (this._childNodes != null)
			{
				this._childNodes.push(node);
			}
		}

		/// <summary>
		/// Returns a string containing the XML textual representation of the node and all of its descendants.
		/// </summary>
		/// <returns>Node as string</returns>
		public virtual string toString()
		{
			XMLNode prev = null;
			string s = string.Empty;
			// Only element nodes produce text; text, comment and other nodes give an empty string,
			// and attributes are never written. An element "a" with no children gives "<a />";
			// with one childless child "b" it gives "<a><b /></a>".
			if (this.nodeType == XMLNodeType.ELEMENT_NODE)
			{
				if (this.nodeName != null)
				{
					s += "<" + this.nodeName;
				}
				// A null nodeName writes neither tag, so only the children's markup appears.
				var buff2 = ((this.nodeName != null) ? (this.hasChildNodes() ? ">" : " />") : string.Empty);
				s += buff2;
				var buff3 = this;
				if (buff3.hasChildNodes())
				{
					prev = this.firstChild;
					while (prev != null)
					{
						s += prev.toString();
						prev = prev.nextSibling;
					}
					if (this.nodeName != null)
					{
						s += "</" + this.nodeName + ">";
					}
				}
			}
			return s;
		}

		/// <summary>
		/// A struct, so reading node.attributes into a local gives a copy, and changes to that
		/// local do not reach the node.
		/// </summary>
		public struct _attributes
		{
			public string id;
			public string task;
			public int order;
			public int value;
			public string name;
			public string icon;
			public string todo;
			public string reward;
			public string rewardItems;
			public string disable;
			public string time;
			public string cnt;
			public string fuel;
			public string disabled;
			public string temporary;
			public string item;
			public string idx;
			public string ingredient1;
			public string ingredient1_cnt;
			public string product1;
			public string product1_cnt;
			public string duration;
			public string product2;
			public string product2_cnt;
			public string product3;
			public string product3_cnt;
			public string ingredient2;
			public string ingredient2_cnt;
			public string min;
			public string max;
			public string rand;
			public string type;
			public string buildingTime;
			public string generationTime;
			public string withoutRoad;
			public string urlNW;
			public string urlNE;
			public string urlSE;
			public string urlSW;
			public string engine;
			public string url_single;
			public string url_center;
			public string url_v;
			public string url_h;
			public string url_corner_top;
			public string url_corner_bottom;
			public string url_corner_right;
			public string url_corner_left;
			public string url_impasse_top;
			public string url_impasse_right;
			public string url_impasse_bottom;
			public string url_impasse_left;
			public string url_straight_top;
			public string url_straight_right;
			public string url_straight_left;
			public string url_straight_bottom;
			public string siblings;
			public string growTime;
			public string witherTime;
			public string url;
			public string garageCapacity;
			public string population;
			public string electricity;
			public string modWarehouse;
			public string modWarehouse2;
			public string modGovernment;
			public string modCommerce;
			public string modGarage;
			public string modTerminal;
			public string modSchool;
			public string modPort;
			public string modTaxi;
			public string modFire;
			public string modPolice;
			public string modAmbulance;
			public string modEcology;
			public string modBeauty;
			public string target;
			public string url1;
			public string url2;
			public string url3;
			public string urls1;
			public string urls2;
			public string urls3;
			public string urls4;
			public string urlz1;
			public string urlz2;
			public string urlc1;
			public string urlc2;
			public string urlc3;
			public string urlc4;
			public string urlt1;
			public string urlt2;
			public string urlt3;
			public string urlt4;
			public string serialPurchase;
			public string minLevel;
			public string tabSpecial;
			public string tabTransport;
			public string tabProduction;
			public string tabHouses;
			public string tabFarm;
			public string tabCommerce;
			public string tabElectricity;
			public string tabMunicipal;
			public string tabDecor;
			public string tabMisc;
			public string new_till;
			public string hidden;
			public string hidden_before_mission;
			public string use_mode;
		}
		/// <summary>
		/// Returns the namespace of the specified prefix for this XML object as a string,
		/// as resolved by the parent node. Returns null at the root of the tree.
		/// </summary>
		/// <param name="prefix">The prefix you want to test for a namespace.</param>
		public string getNamespaceForPrefix(string prefix)
		{
			// Each node defers to its parent, so the lookup climbs to the root, which returns
			// null.
			if (this.parentNode != null)
			{
				return this.parentNode.getNamespaceForPrefix(prefix);
			}
			return null;
		}

		/// <summary>
		/// Returns the prefix of the specified namespace for this XML object as a string,
		/// as resolved by the parent node. Returns null at the root of the tree.
		/// </summary>
		/// <param name="ns">The namespace you want to test for a prefix.</param>
		public string getPrefixForNamespace(string ns)
		{
			if (this.parentNode != null)
			{
				return this.parentNode.getPrefixForNamespace(ns);
			}
			return null;
		}

		/// <summary>
		/// Returns the local part of the fully qualified name for this XML object as a string.
		/// </summary>
		public string localName
		{
			get
			{
				if (this.nodeName == null)
				{
					return null;
				}
				// The name is split at its first space, not a colon: "ns item" gives localName
				// "item" and prefix "ns", while "item" gives "item" and an empty prefix.
				var index = this.nodeName.IndexOf(" ");
				if (index != -1)
				{
					return this.nodeName.Substring(index + 1);
				}
				return this.nodeName;
			}
		}

		/// <summary>
		/// Gets the namespace prefix property.
		/// </summary>
		public string prefix
		{
			get
			{
				if (this.nodeName == null)
				{
					return null;
				}
				var num = this.nodeName.IndexOf(" ");
				if (num != -1)
				{
					return this.nodeName.Substring(0, num);
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the namespace of this node's prefix for an XML node.
		/// </summary>
		public string namespaceURI
		{
			get
			{
				if (this.nodeName == null)
				{
					return null;
				}
				var prefix0 = this.prefix.ToString();
				return this.getNamespaceForPrefix(prefix0);
			}
		}
	}

	/// <summary>
	/// Class defining XML node types.
	/// </summary>
	public class XMLNodeType
	{
		public static uint ELEMENT_NODE = 1;
		public static uint TEXT_NODE = 3;
		public static uint CDATA_NODE = 4;
		public static uint PROCESSING_INSTRUCTION_NODE = 7;
		public static uint COMMENT_NODE = 8;
		public static uint DOCUMENT_TYPE_NODE = 10;
		public static uint XML_DECLARATION = 13;
	}

}
