// Stand-in for the maker's library TsDotNetLib, which can't be had: writes time-stamped lines to a text file.

using System;
using System.IO;

namespace TsDotNetLib
{
    #region Log class

    /// <summary>
    /// Writes time-stamped lines to a text file.
    /// </summary>
    public class Log
    {
        #region Member variables

        private readonly string path;
        private readonly object sync = new object();

        #endregion

        #region Constructors

        public Log(string path)
        {
            this.path = path;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Appends the message as a line, after the time.
        /// </summary>
        public void Write(string message)
        {
            lock (sync)
            {
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }

        #endregion
    }
    #endregion
}
