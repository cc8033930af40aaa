/*
 * Pairs a time with a scale value; only the constructor sets them.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class ScriptInfo
    {
        public DateTime Time { get; private set; }
        public float Scale { get; private set; }

        public ScriptInfo(DateTime time, float scale)
        {
            Time = time;
            Scale = scale;
        }
    }
}
