/*
 * Keeps one license for the process, set by Load. The free license is read and validated first,
 * and the paid one is tried only when that step throws FileNotFoundException. Info returns null
 * until Load has set it.
 */
namespace NorroRio.ProjectARC.License
{
    /// <summary>
    /// ライセンスの情報取得ユーティリティ
    /// </summary>
    public static class LicenseUtil
    {
        /// <summary>
        /// ライセンス情報
        /// </summary>
        static LicenseInfo _license;

        /// <summary>
        /// ライセンス情報を取得する
        /// </summary>
        public static LicenseInfo Info { get { return _license; } }

        /// <summary>
        /// ライセンス情報を読み込む。
        /// </summary>
        /// <param name="drivePath">検索ドライブ</param>
        public static void Load(string drivePath)
        {
            try
            {
                // フリーライセンスを先に調べる。
                _license = LicenseInfo.Read(LicenseType.Free);
                // A FileNotFoundException from Validate also leads to the paid path, not only one
                // from Read.
                _license.Validate(LicenseType.Free, drivePath);
                return; // フリーが読み込められた場合は終了。
            }
            catch (System.IO.FileNotFoundException)
            {
                // フリーが無い場合
            }

            // フリーが無い場合はペイドを調べる。
            _license = LicenseInfo.Read(LicenseType.Paid);
            // A failure in Validate propagates, with _license already replaced by the paid license
            // read above.
            _license.Validate(LicenseType.Paid, drivePath);
        }
    }
}
