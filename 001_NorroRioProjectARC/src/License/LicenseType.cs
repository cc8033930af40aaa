/*
 * License kinds: Free is 0, Paid is 1.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC.License
{
    public enum LicenseType
    {
        Free,
        Paid
    }
}
