/*
 * Extension readers for XmlNode attributes. Each returns the given default when the node has no
 * attribute collection or lacks the named attribute; otherwise it converts the attribute's text.
 */
using System.Globalization;
using System.Xml;

namespace EcoFarm.Core {
	public static class XmlUtils {
		public static bool GetBoolean(this XmlNode node, string attribute, bool defaultValue = false) {
			// Only the exact text "1" reads as true; "true" or "0" both give false.
			return node.Attributes == null || node.Attributes[attribute] == null ? defaultValue : node.Attributes[attribute].Value == "1";
		}

		public static string GetString(this XmlNode node, string attribute, string defaultValue = null) {
			// An attribute that is present but empty returns an empty string, not the default.
			return node.Attributes == null || node.Attributes[attribute] == null ? defaultValue : node.Attributes[attribute].Value;
		}

		public static int GetInt(this XmlNode node, string attribute, int defaultValue = 0) {
			// A present attribute that isn't a valid number throws from Parse rather than falling
			// back to the default; float and double parsing use the invariant culture.
			return node.Attributes == null || node.Attributes[attribute] == null ? defaultValue : int.Parse(node.Attributes[attribute].Value);
		}

		public static float GetFloat(this XmlNode node, string attribute, float defaultValue = 0) {
			// With invariant parsing, "1.5" reads as 1.5 even on a device whose culture uses a
			// decimal comma.
			return node.Attributes == null || node.Attributes[attribute] == null ? defaultValue : float.Parse(node.Attributes[attribute].Value, CultureInfo.InvariantCulture);
		}

		public static double GetDouble(this XmlNode node, string attribute, double defaultValue = 0) {
			return node.Attributes == null || node.Attributes[attribute] == null ? defaultValue : double.Parse(node.Attributes[attribute].Value, CultureInfo.InvariantCulture);
		}
	}
}
