/*
 * Reads the group configuration from its XML file, or from an embedded default when the file is
 * absent. It trims the group list to the licence limit and loads each remaining group's data
 * memory settings. GetEntryDataConfig then merges the items of all groups into one list with one
 * item per data number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NorroRio.IO;
using NorroRio.ProjectARC.License;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// グループ構成（Config/EntryConfig.xml）
    /// </summary>
    public class EntryGroupConfig
    {
        /// <summary>
        /// 初回起動時に使う既定の構成（実行ファイルに埋め込み）
        /// </summary>
        private const string DefaultConfigResourceName = "DefaultEntryConfig.xml";

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public EntryGroupConfig()
        {
            Groups = new List<EntryGroupConfigRecord>();
        }

        /// <summary>グループ一覧</summary>
        public List<EntryGroupConfigRecord> Groups { get; private set; }

        /// <summary>
        /// 構成を読み込む。ファイルが無い場合は既定の構成。グループ数はライセンスの上限まで、
        /// 各グループのデータメモリ設定も読み込む。
        /// </summary>
        public static EntryGroupConfig Load()
        {
            var path = DirectoryHierarchy.GetEntryConfigFilePath();
            EntryGroupConfig config;
            if (File.Exists(path))
            {
                config = XmlFileSerializer.Deserialize<EntryGroupConfig>(path, FileMode.Open);
            }
            else
            {
                // GetManifestResourceStream returns null when no resource has this name, so the
                // name has to match the embedded resource.
                using (var stream = typeof(EntryGroupConfig).Assembly.GetManifestResourceStream(DefaultConfigResourceName))
                {
                    config = (EntryGroupConfig)new XmlSerializer(typeof(EntryGroupConfig)).Deserialize(stream);
                }
            }

            int limit = LicenseUtil.Info.Recorder.GroupsLimit;
            // Groups past the limit are removed from the end, so the first groups in file order
            // are kept; 12 groups with a limit of 10 keep the first 10.
            if (config.Groups.Count > limit)
            {
                config.Groups.RemoveRange(limit, config.Groups.Count - limit);
            }
            // Runs only for the kept groups, each reading the settings file for its own
            // GroupIndex.
            config.Groups.ForEach(r => r.ReadDataMemoryConfig());
            return config;
        }

        /// <summary>
        /// 全グループのデータ項目（DataIndex の重複なし）を取得する
        /// </summary>
        public EntryDataConfig GetEntryDataConfig()
        {
            var result = new EntryDataConfig();
            // When several groups record the same DataIndex, the first occurrence in group order
            // wins, and its name, unit and alarms are the ones used.
            result.EntryDatas.AddRange(Groups.SelectMany(r => r.EntryDatas).GroupBy(r => r.DataIndex).Select(r => r.First()));
            return result;
        }
    }
}
