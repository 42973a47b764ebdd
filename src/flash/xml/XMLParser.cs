/*
 * Declares two internal types, each creatable only from inside itself through its private
 * constructor.
 */
namespace flash.xml
{
	using System.Runtime.CompilerServices;
	using UnityEngine;

	internal class XMLParser
	{
		private XMLParser()
		{
		}
		/// <summary>
		/// Returns at once without reading either argument.
		/// </summary>
		public void startParse(string param1, bool param2)
		{
		}
	}

	internal class XMLTag
	{
		private XMLTag()
		{
		}
	}
}
