/*
 * Carries the status before and after a DataMemoryStatus change to event handlers; both values are
 * set once in the constructor.
 */
using System;
 
namespace NorroRio.ProjectARC.Recorder
{
    public class DataMemoryStatusChangedEventArgs : EventArgs
    {
        public DataMemoryStatus OldStatus { get; private set; }
 
        public DataMemoryStatus NewStatus { get; private set; }
 
        public DataMemoryStatusChangedEventArgs(DataMemoryStatus oldStatus, DataMemoryStatus newStatus)
        {
            OldStatus = oldStatus;
            NewStatus = newStatus;
        }
    }
}
