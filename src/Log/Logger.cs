/*
 * Writes timestamped lines to a text file through one StreamWriter. The constructor only stores
 * the path, so OpenLog must run before any WriteLogger call, because every write uses the writer
 * OpenLog creates. CloseLog closes the writer and then runs the dispose pattern, which disposes
 * the writer and an empty SafeFileHandle once.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace EVLEVAN.DataBoss.Log
{
    class Logger : IDisposable
    {
        internal string logPath;
        private StreamWriter swLog;

        private bool isAlwaysFlush;
        private bool _disposed = false;
        private SafeHandle _safeHandle = new SafeFileHandle(IntPtr.Zero, true);

        internal Logger(String pathIn)
        {
            logPath = pathIn;
        }
        internal void OpenLog(bool bAlwaysFlush, bool isAppend)
        {
            // With isAppend false, an existing file at logPath is overwritten; with true, new
            // lines go after its content.
            swLog = new StreamWriter(logPath, isAppend);
            swLog.AutoFlush = bAlwaysFlush;
            isAlwaysFlush = bAlwaysFlush;
        }


        //Record the string we passed and return it.
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string WriteLogger(String msgIn)
        {
            // The format string receives the current time as argument 0 and the message as
            // argument 1.
            String timestamp = String.Format(Utilities.GetString(0), DateTime.Now, msgIn);
            swLog.WriteLine(timestamp);
            if (isAlwaysFlush) swLog.Flush();
            // Returns the original message, not the timestamped line.
            return msgIn;
        }

        internal void WriteLogger()
        {
            swLog.WriteLine();
        }

        internal void CloseLog()
        {
            swLog.Close();
            swLog.Dispose();
            Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetDateTime()
        {
            return string.Format(Utilities.GetString(3), DateTime.Now);
        }

        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes every call after the first do nothing, for example CloseLog
            // and then Dispose.
            if (!_disposed)
            {
                if (disposing)
                {
                    swLog?.Dispose();
                    _safeHandle?.Dispose();
                }
                _disposed = true;
            }
        }
    }
}
