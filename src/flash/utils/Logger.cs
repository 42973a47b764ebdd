/*
 * Provides one shared Logger through Instance, created on first access, and follows the dispose
 * pattern for an output stream it may hold. Dispose() runs the cleanup and keeps the finalizer
 * from running it again, and the finalizer runs it with disposing false.
 */
using UnityEngine;
using System;
using System.IO;

namespace flash.utils
{
    public class Logger : System.IDisposable
    {
        private StreamWriter outputStream;
        private static Logger log;
        private bool disposed = false;
        public string LogFile = "missedFunction.txt";

        /// <summary>
        /// The constructor is public, so Logger objects other than the shared one can also be made.
        /// </summary>
        public Logger()
        {
            
        }

        public static Logger Instance
        {
            get {
                if (log == null)
                {
                    log = new Logger();
                }

                return log;
            }

        } 

        public void LogNotCompleteFunction()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes the second and any later call return at once.
            if (disposed)
                return;

            if (disposing && outputStream != null)
            {
                outputStream.Dispose();
            }

            if (outputStream != null)
            {
                outputStream.Close();
                outputStream = null;
            }

            disposed = true;
        }

        ~Logger()
        {
            Dispose(false);
        }
    }
}
