/*
 * An exception type that keeps its own message text and a numeric error id; its static helpers and
 * getStackTrace do nothing or return empty strings.
 */
using System;

namespace UnityEngine
{
    public class Error : System.Exception
    {
        public Error(string message = "", int id = 0)
        {
            // The text goes only into the public message field and is not passed to the base
            // Exception constructor.
            this.message = message;
            this._errorID = id;
        }

        public string message;

        public static string getErrorMessage(int param1)
        {
            return string.Empty;
        }

        public static void throwError(string type, uint index, params object[] rest)
        {

        }

        public string getStackTrace()
        {
            return string.Empty;
        }

        public string name;
        int _errorID = 0;

        public int errorID
        {
            get
            {
                return _errorID;
            }
        }




        public static int length = 1;
    }
}
