/*
 * Checks three licence failures: a missing paid licence file, a licence file whose type differs
 * from the one asked for, and a missing hash file. Each test starts from a state it asserts or
 * makes itself, so licence or hash files in the startup folder would change the outcome.
 */
using System;
using System.IO;
using System.Reflection;
using NorroRio.ProjectARC.License;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    /// <summary>
    /// Licence loading refuses; only wrong files of the tests' own are made, in a temporary folder.
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public void LoadWithoutALicenceFileThrowsForThePaidFileAndKeepsTheLoadedInfo()
        {
            // Both licence files must be absent from the startup folder for the outcome below to
            // hold.
            Assert.False(File.Exists(Path.Combine(DirectoryHierarchy.Startup, "Free.lic")));
            Assert.False(File.Exists(Path.Combine(DirectoryHierarchy.Startup, "Paid.lic")));
            var before = LicenseUtil.Info;

            // The missing Free.lic is passed over; the missing Paid.lic reaches the caller.
            var ex = Assert.Throws<FileNotFoundException>(() => LicenseUtil.Load("C:"));
            Assert.Equal(Path.Combine(DirectoryHierarchy.Startup, "Paid.lic"), ex.FileName);
            Assert.Equal("ライセンスファイルが見つかりません", ex.Message);
            // The loaded licence is the same instance afterwards, so a failed Load replaces
            // nothing.
            Assert.Same(before, LicenseUtil.Info);
        }

        [Fact]
        public void ReadRejectsAFileOfTheOtherType()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                // A paid licence renamed as the free one.
                var path = Path.Combine(folder, "Free.lic");
                // The XML declares Type Paid while Read is asked for Free, so the type check
                // fails.
                File.WriteAllText(path, "<?xml version=\"1.0\"?><LicenseInfo><Type>Paid</Type></LicenseInfo>");

                var ex = Assert.Throws<InvalidOperationException>(() => LicenseInfo.Read(path, LicenseType.Free));
                // Trim keeps the check independent of whitespace around the message.
                Assert.Equal("不正なライセンス形式です。", ex.Message.Trim());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ValidateRejectsAMissingHashFile()
        {
            Assert.False(File.Exists(Path.Combine(DirectoryHierarchy.Startup, "Paid.hash")));
            // LicenseInfo is created through its non-public constructor, and Validate is private
            // and reached by reflection, which wraps its exception.
            var info = (LicenseInfo)Activator.CreateInstance(typeof(LicenseInfo), true);
            info.Type = LicenseType.Paid;
            var validate = typeof(LicenseInfo).GetMethod("Validate", BindingFlags.NonPublic | BindingFlags.Instance);

            var ex = Assert.Throws<TargetInvocationException>(() => validate.Invoke(info, new object[] { LicenseType.Paid, "C:" }));
            Assert.IsType<InvalidOperationException>(ex.InnerException);
            Assert.Equal("ハッシュファイルが存在しないので計算出来ません", ex.InnerException.Message);
        }
    }
}
