/*
 * Holds the list of entry data records as a single configuration object.
 */
using System.Collections.Generic;
using NorroRio.Communication;
using System.Xml.Serialization;
using NorroRio.ProjectARC.Recorder.Properties;

namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 登録データ設定
    /// </summary>
    public class EntryDataConfig
    {
        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public EntryDataConfig()
        {
            // Created here so EntryDatas is never null; because the setter is private, callers
            // fill this list rather than replacing it.
            EntryDatas = new List<EntryDataConfigRecord>();
        }

        /// <summary>
        /// 登録データ情報テーブルを取得する
        /// </summary>
        public List<EntryDataConfigRecord> EntryDatas { get; private set; }
    }
}
