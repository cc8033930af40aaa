/*
 * Event data that carries one SummaryRecord, fixed when the object is created.
 */
using System;

namespace NorroRio.ProjectARC
{
    public class SummaryEventArgs:EventArgs
    {
        public SummaryRecord Record { get; private set; }

        public SummaryEventArgs(SummaryRecord record)
        {
            Record = record;
        }
    }
}
