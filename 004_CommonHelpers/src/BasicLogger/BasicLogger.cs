/*
 * Appends one line per call to a text file: the given path, or the log directory combined with the
 * log name when that path is null or empty.
 */
namespace CommonHelpers.BasicLogger
{
    using System;
    using System.IO;
 
    public interface ILogger
    {
        void AddLog(string message, string filePath);
    }

    public class BasicLogger : ILogger
    {
        protected string _logName;
        protected string _logPath;

        public BasicLogger(string logName, string logPath)
        {
            _logName = logName;
            _logPath = logPath;
        }

       public void AddLog(string message, string filePath)
        {
            string logFilePath = filePath; 
            
            if (string.IsNullOrEmpty(filePath)) 
            {
                logFilePath = Path.Combine(_logPath, _logName); 
            }

            // The timestamp is the local time in the default format of the current culture,
            // followed by four spaces and then the message.
            string messageone = string.Format("{0}    {1}", DateTime.Now, message);

            File.AppendAllLines(logFilePath, new string[] {messageone });
        }

    }



}
