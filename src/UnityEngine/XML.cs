using System.Xml.XPath;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Flash-named XML type placed in the UnityEngine namespace.
    /// </summary>
    public class XML
    {
        /// <summary>
        /// This is a constant, so every instance reports a length of 1.
        /// </summary>
        public const int length = 1;
        public XML(object value = null)
        {
            
        }

        public static bool ignoreComments
        {
            get
            {
                return ignoreComments;
            }
            set
            {
                
            }
        }

        public static bool ignoreProcessingInstructions
        {
            get
            {
                return ignoreProcessingInstructions;
            }
            set
            {

            }
        }

        public static bool ignoreWhitespace
        {
            get
            {
                return ignoreWhitespace;
            }
            set
            {

            }
        }

        public static bool prettyPrinting
        {
            get
            {
                return prettyPrinting;
            }
            set
            {

            }
        }

        public static int prettyIndent
        {
            get
            {
                return prettyIndent;
            }
            set
            {

            }
        }
    }
}
