/*
 * Checks the folder layout and the app config readers. Configuration and per-group files sit under
 * a product folder in the common application data folder, named by the ProductName that the second
 * test reads from the test project's app config. Device files sit under the startup folder and FTP
 * under the personal folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class DirectoryAndConfigTests
    {
        [Fact]
        public void FoldersAndFilesAreLaidOutUnderTheProductFolder()
        {
            var product = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NorroRioProjectARC.Tests");

            // ConfigFile is the Config folder itself, not a file inside it.
            Assert.Equal(Path.Combine(product, "Config"), DirectoryHierarchy.ConfigFile);
            Assert.Equal(Path.Combine(product, "Config", "Summary.xml"), DirectoryHierarchy.GetSummaryInfoFilePath());
            Assert.Equal(Path.Combine(product, "Config", "OperationConfig.xml"), DirectoryHierarchy.GetOperationConfigFilePath());
            Assert.Equal(Path.Combine(product, "Config", "EntryConfig.xml"), DirectoryHierarchy.GetEntryConfigFilePath());
            Assert.Equal(Path.Combine(product, "Config", "Favorite.xml"), DirectoryHierarchy.GetFavoriteFilePath());
            // Trend storage for group n lives in one shared TrendStorage folder with n in the file
            // name, while the other group files live in a Group folder numbered n.
            Assert.Equal(Path.Combine(product, "TrendStorage", "Group2TrendStorage.trendbuf"), DirectoryHierarchy.GetTrendStoragePath(2));
            Assert.Equal(Path.Combine(product, "Group3", "DataMemoryConfig.xml"), DirectoryHierarchy.GetDataMemoryConfigPath(3));
            Assert.Equal(Path.Combine(product, "Group3", "TrendConfig.xml"), DirectoryHierarchy.GetTrendConfigPath(3));
            Assert.Equal(Path.Combine(product, "Group3", "DataViewConfig.xml"), DirectoryHierarchy.GetDataViewConfigPath(3));

            Assert.Equal(Application.StartupPath, DirectoryHierarchy.Startup);
            Assert.Equal(Path.Combine(Application.StartupPath, "Device"), DirectoryHierarchy.DeviceDirectory);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "FTP"), DirectoryHierarchy.DefaultFTPDirectory);
        }

        [Fact]
        public void SettingsComeFromTheAppConfigAndMissingOnesAreNull()
        {
            Assert.Equal("NorroRioProjectARC.Tests", AppConfigUtil.ProductName);
            Assert.Equal("Tests", AppConfigUtil.Title);
            Assert.Equal("ja-JP", AppConfigUtil.Culture);
            // The setting is read as flags, so both Serial and Ethernet are set.
            Assert.Equal(DeviceCommType.Serial | DeviceCommType.Ethernet, AppConfigUtil.SupportedCommunication);
            // Settings absent from the app config come back as null rather than empty text.
            Assert.Null(AppConfigUtil.Company);
            Assert.Null(AppConfigUtil.Copyright);
        }
    }
}
