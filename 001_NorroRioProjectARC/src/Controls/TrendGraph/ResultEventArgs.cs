/*
 * Event data that carries one FocusResult, set when the object is created.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class ResultEventArgs : EventArgs
    {
        public FocusResult Result { get; private set; }

        public ResultEventArgs(FocusResult result)
        {
            Result = result;
        }
    }
}
