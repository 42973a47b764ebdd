/*
 * Holds five process-wide XML settings in private static fields, each read and written through a
 * matching static property, so a change made anywhere is seen by all code. The setters store what
 * they are given without checks, so prettyIndent accepts a negative number.
 */
using System.Xml.XPath;
using UnityEngine;

namespace UnityEngine
{
    public class XML
    {
        /// <summary>
        /// A compile-time constant that is the same for every XML object.
        /// </summary>
        public const int length = 1;
        private static bool _ignoreComments;
        private static bool _ignoreProcessingInstructions;
        private static bool _ignoreWhitespace;
        private static bool _prettyPrinting;
        private static int _prettyIndent;
        /// <summary>
        /// Every instance shares the static settings below, and the constructor sets no instance
        /// field.
        /// </summary>
        public XML(object value = null)
        {
            
        }

        public static bool ignoreComments
        {
            get
            {
                return _ignoreComments;
            }
            set
            {
                _ignoreComments = value;
                
            }
        }

        public static bool ignoreProcessingInstructions
        {
            get
            {
                return _ignoreProcessingInstructions;
            }
            set
            {
                _ignoreProcessingInstructions = value;

            }
        }

        public static bool ignoreWhitespace
        {
            get
            {
                return _ignoreWhitespace;
            }
            set
            {
                _ignoreWhitespace = value;

            }
        }

        public static bool prettyPrinting
        {
            get
            {
                return _prettyPrinting;
            }
            set
            {
                _prettyPrinting = value;

            }
        }

        public static int prettyIndent
        {
            get
            {
                return _prettyIndent;
            }
            set
            {
                _prettyIndent = value;

            }
        }
    }
}
