/*
 * Holds one group's number, name and item list, which are stored in the group XML. Its data memory
 * settings live in a separate per-group file that ReadDataMemoryConfig loads and
 * WriteDataMemoryConfig saves.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using NorroRio.IO;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループ設定（グループ名と記録するデータ項目）
    /// </summary>
    public class EntryGroupConfigRecord
    {
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public EntryGroupConfigRecord()
        {
            EntryDatas = new List<EntryDataConfigRecord>();
            // Defaults to a new record, so the settings are not null before ReadDataMemoryConfig
            // runs.
            DataMemoryConfigRecord = new DataMemoryConfigRecord();
        }

        /// <summary>グループ番号</summary>
        public int GroupIndex { get; set; }

        /// <summary>グループ名</summary>
        public string GroupName { get; set; }

        /// <summary>記録するデータ項目</summary>
        public List<EntryDataConfigRecord> EntryDatas { get; private set; }

        /// <summary>データメモリ設定（グループのフォルダの DataMemoryConfig.xml）</summary>
        [XmlIgnore]
        public DataMemoryConfigRecord DataMemoryConfigRecord { get; private set; }

        /// <summary>
        /// データメモリ設定を読み込む。ファイルが無い場合はグループのフォルダ名をファイル名にした既定値。
        /// </summary>
        public void ReadDataMemoryConfig()
        {
            // The path is derived from GroupIndex, so GroupIndex has to be set before this is
            // called.
            var path = DirectoryHierarchy.GetDataMemoryConfigPath(GroupIndex);
            // A missing file is not created here; the default exists only in memory until
            // WriteDataMemoryConfig saves it.
            DataMemoryConfigRecord = File.Exists(path)
                ? XmlFileSerializer.Deserialize<DataMemoryConfigRecord>(path, FileMode.Open)
                : new DataMemoryConfigRecord { FileName = DirectoryHierarchy.GetGroupDirectoryName(GroupIndex) };
        }

        /// <summary>
        /// データメモリ設定を保存する
        /// </summary>
        public void WriteDataMemoryConfig()
        {
            var path = DirectoryHierarchy.GetDataMemoryConfigPath(GroupIndex);
            // The group folder may not exist yet, so it is created before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // FileMode.Create replaces any earlier file.
            XmlFileSerializer.Serialize(path, DataMemoryConfigRecord, FileMode.Create);
        }
    }
}
