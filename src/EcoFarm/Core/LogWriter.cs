/*
 * Mirrors every Unity log message into a text file. The constructor picks a directory, rewriting
 * Android persistent-data paths to a company-named log folder, and creates it. It deletes any
 * existing log file of that name, so each run starts fresh, then subscribes to
 * Application.logMessageReceived. If setup throws, the writer stays uninitialized and Log ignores
 * everything.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;

namespace EcoFarm.Core
{
    public class LogWriter
    {
        private bool _initialized;
        private string _appPath;
        private string _logPath;

        public LogWriter(string company, string fileName)
        {
            Initialize(company, fileName);
        }

        private void Initialize(string company, string fileName)
        {
            if(_initialized)
                return;
            
            try
            {
                CreateDirectory(company, fileName);

                // The anonymous delegate is never stored, so it cannot be unsubscribed and this
                // instance keeps receiving messages.
                Application.logMessageReceived += delegate ( string condition, string trace, LogType type )
                {
                    Log(condition, trace, type);
                };

                // The flag is set only after both the directory setup and the subscription
                // succeed.
                _initialized = true;
            }
            catch(Exception)
            {
                Debug.Log("LogWriter not used because of exception");
            }
        }

        private void CreateDirectory(string company, string fileName)
        {
            _appPath = Application.persistentDataPath;

            // For example, a persistent path under /data/data becomes "/data/data/" + company +
            // "/log". Paths matching none of the three prefixes are used unchanged.
            if (_appPath.Contains("/data/data"))
            {
                _appPath = "/data/data/" + company + "/log";
            }
            else if (_appPath.Contains("/mnt/sdcard"))
            {
                _appPath = "/mnt/sdcard/" + company + "/log";
            }
            else if (_appPath.Contains("/storage/emulated/0/"))
            {
                _appPath = "/storage/emulated/0/" + company + "/log";
            }

            if (Directory.Exists(_appPath))
            {
                Debug.Log("Save directory already exist");
            }
            else
            {
                Directory.CreateDirectory(_appPath);
                Debug.Log("Directory created");
            }

            _logPath = _appPath + "/" + fileName;

            if (File.Exists(_logPath))
            {
                // Deleting the old file means each run's log starts empty.
                File.Delete(_logPath);
            }

            // These messages are logged before the subscription exists, so they never reach the
            // file.
            Debug.Log("Old app path: " + Application.persistentDataPath + "; New app path: " + _appPath + ";");
            Debug.Log("Log file location: " + _logPath);
        }

        public void Log(string log, string callstack, LogType type)
        {
            if(!_initialized)
                return;

            if(String.IsNullOrEmpty(_logPath))
                return;

            // The file is opened in append mode and closed for each message. Writing
            // Environment.NewLine through WriteLine leaves a blank gap between entries.
            var output = new StreamWriter(_logPath, true, Encoding.UTF8);
            output.WriteLine(type + ": " + Time.time + ": " + log);
            output.WriteLine(callstack);
            output.WriteLine(Environment.NewLine);
            output.Close();
        }
    }
}
