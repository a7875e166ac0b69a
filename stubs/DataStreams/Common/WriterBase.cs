// Stands in for DataStreams (DataStreams.Common.WriterBase): the part every writer shares.
using System;

namespace DataStreams.Common
{
    public abstract class WriterBase : IDisposable
    {
        public abstract void Close();

        public void Dispose()
        {
            Close();
        }
    }
}
