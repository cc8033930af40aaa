using System;
using System.Windows.Forms;
using System.IO;

namespace NorroRio.ProjectARC
{
    /// <summary>
    /// アプリケーションで使用するディレクトリ構成を管理します
    /// </summary>
    public static class DirectoryHierarchy
    {
        /// <summary>
        /// UseAbsolutePath
        /// この値により絶対パス取得・相対パス取得を切り替えることが出来ます。
        /// </summary>
        public static bool UseAbsolutePath { get; set; }

        /// <summary>
        /// DirectoryHierarchy
        /// </summary>
        static DirectoryHierarchy()
        {
            // Absolute paths are the default until a caller switches this.
            UseAbsolutePath = true;
        }

        #region フォルダ階層定義

        /// <summary>
        /// Config File folder
        /// </summary>
        private const string ConfigFileFolder = "Config";

        /// <summary>
        /// FTPFolder
        /// </summary>
        private const string FTPFolder = "FTP";

        /// <summary>
        /// OperationConfig File
        /// </summary>
        private const string OperationConfigFile = "OperationConfig.xml";

        /// <summary>
        /// EntryConfig File
        /// </summary>
        private const string EntryConfigFile = "EntryConfig.xml";

        /// <summary>
        /// Summary File
        /// </summary>
        private const string SummaryInfoFile = "Summary.xml";

        /// <summary>
        /// Device File
        /// </summary>
        private const string DeviceFolder = "Device";

        /// <summary>
        /// Group File Format
        /// </summary>
        private const string GroupFolderFormat = "Group{0}";
        /// <summary>
        /// トレンド保存フォルダ名
        /// </summary>
        private const string TrendStorageFolder = "TrendStorage";

        /// <summary>
        /// DataMemoryConfig File folder
        /// </summary>
        private const string DataMemoryConfigFile = "DataMemoryConfig.xml";

        /// <summary>
        /// TrendConfig File folder
        /// </summary>
        private const string TrendConfigFile = "TrendConfig.xml";

        /// <summary>
        /// DataViewConfig File folder
        /// </summary>
        private const string DataViewConfigFile = "DataViewConfig.xml";

        /// <summary>
        /// Favorite File
        /// </summary>
        private const string FavoriteConfigFile = "Favorite.xml";

        #endregion フォルダ階層定義

        #region プロパティ

        /// <summary>
        /// アプリケーションが起動したフォルダが取得できます。
        /// </summary>
        public static string Startup
        {
            // The application folder, as opposed to the per-machine data folder used for
            // configuration.
            get { return Application.StartupPath; }
        }

        /// <summary>
        /// 共通アプリケーションが保存されているフォルダが取得できます。
        /// </summary>
        public static string ProgramDataDirectory
        {
            // The Create option makes the common application data folder if it is missing, so
            // callers get a usable path even on a fresh machine.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create); }
        }

        /// <summary>
        /// データ表示ロガーデバイスファイルが格納されているフォルダが取得できます。
        /// </summary>
        public static string DeviceDirectory
        {
            // Device files are read from beside the executable, not from the per-machine data
            // folder.
            get { return Path.Combine(Application.StartupPath, DeviceFolder); }
        }

        /// <summary>
        /// ドキュメントフォルダが取得できます。
        /// </summary>
        public static string MyDocumentsDirectory
        {
            // Create option: the per-user documents folder is made if it does not exist yet.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create); }
        }

        /// <summary>
        /// 既定のFTPフォルダを取得します。
        /// </summary>
        public static string DefaultFTPDirectory
        {
            // The FTP default lives under the user's documents, so it differs per user while the
            // config folders are shared by all users of the machine.
            get { return Path.Combine(MyDocumentsDirectory, FTPFolder); }
        }

        /// <summary>
        /// 設定ファイルが保存されているフォルダを取得します。
        /// </summary>
        public static string ConfigFile
        {
            // Only the path is built; the product subfolder and Config folder are not created
            // here.
            get { return Path.Combine(ProgramDataDirectory, AppConfigUtil.ProductName, ConfigFileFolder); }
        }

        /// <summary>
        /// トレンド記録領域保存場所
        /// </summary>
        public static string TrendStorageDirectory
        {
            // Trend buffers sit beside Config under the same product folder, one file per group.
            get { return Path.Combine(ProgramDataDirectory, AppConfigUtil.ProductName, TrendStorageFolder); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 各指定されたグループから、各グループのトレンド記録領域のファイルパスを返却します。
        /// </summary>
        /// <param name="groupNumber">
        /// グループ番号
        /// </param>
        /// <returns>
        /// トレンド記録ファイルまでのパス
        /// </returns>
        public static string GetTrendStoragePath(int groupNumber)
        {
            // Group 2 gives "Group2TrendStorage.trendbuf"; the number is formatted as given, so
            // negative or zero values produce a file name too.
            return Path.Combine(TrendStorageDirectory, string.Format("Group{0}TrendStorage.trendbuf", groupNumber));
        }

        /// <summary>
        /// グループ番号から該当するグループ用フォルダ名を返却します。
        /// </summary>
        /// <param name="groupNumber">
        /// グループ番号
        /// </param>
        /// <returns>
        /// グループ用フォルダ名
        /// </returns>
        public static string GetGroupDirectoryName(int groupNumber)
        {
            // Group 3 gives the folder name "Group3".
            return string.Format(GroupFolderFormat, groupNumber);
        }

        /// <summary>
        /// 指定したグループ番号の設定ファイルが保存されているフォルダのパスを取得します。
        /// </summary>
        /// <param name="groupNumber">グループ番号</param>
        /// <returns>指定したグループ番号の設定ファイルが保存されているフォルダのパス</returns>
        public static string GetConfigDirectory(int groupNumber)
        {
            // Each group gets its own folder beside Config under the product folder, such as
            // ...\Group3.
            return Path.Combine(ProgramDataDirectory, AppConfigUtil.ProductName, GetGroupDirectoryName(groupNumber));
        }

        /// <summary>
        /// 指定したグループ番号のデータメモリの設定ファイルのパスを取得します。
        /// </summary>
        /// <param name="groupNumber">グループ番号</param>
        /// <returns>指定したグループ番号のデータメモリの設定ファイルのパス</returns>
        public static string GetDataMemoryConfigPath(int groupNumber)
        {
            // Group settings are stored in their group folder, not in the shared Config folder.
            return Path.Combine(DirectoryHierarchy.GetConfigDirectory(groupNumber), DataMemoryConfigFile);
        }

        /// <summary>
        /// 指定したグループのトレンドの構成ファイルのパスを取得します。
        /// </summary>
        /// <param name="groupNumber">グループ番号</param>
        /// <returns>指定したグループのトレンドの構成ファイルのパス</returns>
        public static string GetTrendConfigPath(int groupNumber)
        {
            return Path.Combine(DirectoryHierarchy.GetConfigDirectory(groupNumber), TrendConfigFile);
        }

        /// <summary>
        /// 指定したグループ番号のデータビュー構成ファイルのパスを取得します。
        /// </summary>
        /// <param name="groupNumber">グループ番号</param>
        /// <returns>指定したグループ番号のデータビュー構成ファイルのパス</returns>
        public static string GetDataViewConfigPath(int groupNumber)
        {
            return Path.Combine(DirectoryHierarchy.GetConfigDirectory(groupNumber), DataViewConfigFile);
        }

        /// <summary>
        /// 現在リストアップされている操作可能なデータパターン情報を取得します。
        /// </summary>
        /// <returns>現在時点で操作可能なデータパターン情報のパス</returns>
        public static string GetOperationConfigFilePath()
        {
            // The shared files below sit in the common Config folder and are not tied to a group.
            return Path.Combine(ConfigFile, OperationConfigFile);
        }

        /// <summary>
        /// 現在登録されているデータパターン情報を取得します。
        /// </summary>
        /// <returns>現在登録されているデータパターン情報のパス</returns>
        public static string GetEntryConfigFilePath()
        {
            return Path.Combine(ConfigFile, EntryConfigFile);
        }

        /// <summary>
        /// サマリ情報を取得します。
        /// </summary>
        /// <returns>サマリ情報のパス</returns>
        public static string GetSummaryInfoFilePath()
        {
            return Path.Combine(ConfigFile, SummaryInfoFile);
        }

        /// <summary>
        /// お気に入り情報を取得します
        /// </summary>
        /// <returns>お気に入り情報のパス</returns>
        public static string GetFavoriteFilePath()
        {
            return Path.Combine(ConfigFile, FavoriteConfigFile);
        }
        #endregion
    }
}
