/*
 * Holds a list of summary records and loads or saves it as an XML file through XmlFileSerializer.
 * Reading never throws: a missing file or any exception gives an empty instance. Writing creates
 * the parent folder when needed, deletes any existing file and serializes anew. Any failure is
 * rethrown as FieldAccessException carrying the original message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorroRio.IO;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
    public class SummaryInfo
    {
        public List<SummaryRecord> Records { get; set; }

        #region 標準コンストラクタ

        public SummaryInfo()
        {
            // Starts with an empty list, so a new or fallback instance never has null Records.
            this.Records = new List<SummaryRecord>();
        }

        #endregion 標準コンストラクタ

        #region 外部メソッド

        public static SummaryInfo ReadFile(string filePath)
        {
            var ret = new SummaryInfo();
            try
            {
                if (File.Exists(filePath))
                {
                    ret = XmlFileSerializer.Deserialize<SummaryInfo>(filePath, FileMode.Open, false);
                }
            }
            catch (Exception)
            {
                // Any failure while reading is turned into an empty result, so callers cannot tell
                // a corrupt file from a missing one.
                ret = new SummaryInfo();
            }
            return ret;
        }

        public void WriteFile(string filePath)
        {
            try
            {
                var parentDirectoryPath = Path.GetDirectoryName(filePath);
                // A bare file name has no directory part, so it is written relative to the current
                // directory without creating a folder.
                if (!string.IsNullOrEmpty(parentDirectoryPath) && !Directory.Exists(parentDirectoryPath)) Directory.CreateDirectory(parentDirectoryPath);

                if (File.Exists(filePath)) File.Delete(filePath);
                XmlFileSerializer.Serialize<SummaryInfo>(filePath, this, FileMode.Create, false);
            }
            catch (Exception e) { throw new FieldAccessException(string.Format(Resources.Shared_FailedFileWriteFormat, e.Message)); }
        }

        #endregion 外部メソッド
    }
}
