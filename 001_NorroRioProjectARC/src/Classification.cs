/*
 * Ten categories with fixed values 0 through 9, from OS first to AutoCollection last.
 */
using System;
using System.Collections.Generic;

namespace NorroRio.ProjectARC
{
    public enum Classification
    {
        OS = 0,
        Application = 1,
        Record = 2,
        Communicate = 3,
        Alarm = 4,
        Trend = 5,
        List = 6,
        Memory = 7,
        Summary = 8,
        AutoCollection = 9
    }
}
