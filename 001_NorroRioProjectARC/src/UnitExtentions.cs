/*
 * Gives each measurement unit a display name and a short numeric code.
 */
using System.ComponentModel;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
    public static class UnitExtentions
    {
        public static string GetDisplayName(this Unit unit)
        {
            switch (unit)
            {
                // 単位は特にリソース化しなくてもいいかと思い、
                // ここでは書いちゃってます。
                case Unit.C_Unit: return Resources.Unit_Cunit;
                case Unit.K_Unit: return "K";
                case Unit.mV_Unit: return "mV";
                case Unit.V_Unit: return "V";
                case Unit.None: return string.Empty;
                // None displays as an empty string; unlisted values throw.
                default: throw new InvalidEnumArgumentException("unit", (int)unit, unit.GetType());
            }
        }

        public static short GetCode(this Unit unit)
        {
            switch (unit)
            {
                case Unit.K_Unit: return 2;
                // Every unit except K returns 0, including None and C.
                default: return 0;
            }
        }
    }
}
