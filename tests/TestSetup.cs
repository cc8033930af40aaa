using System;
using System.Reflection;
using NorroRio.ProjectARC.License;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorroRio.ProjectARC.Tests
{
    /// <summary>
    /// Puts a licence into LicenseUtil as a loaded licence file would (tests begin behind the check).
    /// </summary>
    internal static class TestLicense
    {
        public static LicenseInfo Set(LicenseType type)
        {
            var info = (LicenseInfo)Activator.CreateInstance(typeof(LicenseInfo), true);
            info.Type = type;
            typeof(LicenseUtil).GetField("_license", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, info);
            return info;
        }
    }
}
