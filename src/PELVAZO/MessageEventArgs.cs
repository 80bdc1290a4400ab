/*
 * An immutable event payload that holds a message text and an integer type, with optional start,
 * end and running-time strings. All values are set once by one of two constructors and are read
 * through read-only properties.
 */
using System;

namespace PELVAZO
{
    /// <summary>
    /// 事件参数-信息
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        private string message = string.Empty;
        private int type;
        private string startTime = string.Empty;
        private string endTime = string.Empty;
        private string runningTime = string.Empty;

        public string Message
        {
            get { return message; }
        }
        public int Type
        {
            get { return type; }
        }
        public string StartTime
        {
            get { return startTime; }
        }
        public string EndTime
        {
            get { return endTime; }
        }
        public string RunningTime
        {
            get { return runningTime; }
        }
        /// <summary>
        /// When this shorter constructor is used, the three time strings keep their empty-string
        /// defaults instead of becoming null.
        /// </summary>
        public MessageEventArgs(string message1, int type1)
        {
            message = message1;
            type = type1;
        }
        public MessageEventArgs(string message1, int type1, string startTime1, string endTime1, string runningTime1)
        {
            message = message1;
            type = type1;
            startTime = startTime1;
            endTime = endTime1;
            runningTime = runningTime1;
        }
    }
}
