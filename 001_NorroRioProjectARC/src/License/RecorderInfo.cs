/*
 * Holds the recording limits in effect: the data and group counts, the data per group, the sample
 * counts and the interval limit. A new instance starts with the Free values. Every property has a
 * public setter, so other code can put the Paid values in place. Paid leaves the sample counts
 * null, and GetRegisterTrendSamples then falls back to Paid.DefaultTrendSampleValue.
 */
namespace NorroRio.ProjectARC.License
{
    /// <summary>
    /// 記録に関係する情報を記録します。
    /// </summary>
    public class RecorderInfo
    {
        internal RecorderInfo()
        {

            // The constructor is internal, so only this assembly creates instances, and each one
            // starts from the Free limits.
            this.DatasLimit = Free.DefaultDatasLimit;
            this.GroupsLimit = Free.DefaultGroupsLimit;
            this.GroupDatas = Free.DefaultGroupDatas;
            this.TrendSamples = Free.DefaultTrendSamples;
            this.MemorySamples = Free.DefaultMemorySamples;
            this.TrendIntervalLimit = Free.TrendIntervalLimit;
        }


        /// <summary>
        /// <para>記録できるデータ数の上限を取得します。</para>
        /// <para>有料版と無料版ではこの値が異なります。</para>
        /// </summary>
        public int DatasLimit
        {
            get;
            set;
        }

        /// <summary>
        /// <para>記録できるグループの上限を取得します。</para>
        /// <para>有料版と無料版ではこの値が異なります。</para>
        /// </summary>
        public int GroupsLimit
        {
            get;
            set;
        }
        
        /// <summary>
        /// <para>グループに含むデータ数の上限を取得します。</para>
        /// </summary>
        public int GroupDatas
        {
            get;
            set;
        }

        /// <summary>
        /// <para>トレンド記録サンプル数を取得します。</para>
        /// <para>有料版と無料版ではこの値が異なります。</para>
        /// </summary>
        public short? TrendSamples
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable like TrendSamples, but no member here substitutes a value when it is null.
        /// </summary>
        public short? MemorySamples
        {
            get;
            set;
        }

        public int TrendIntervalLimit
        {
            get;
            set;
        }

        /// <summary>
        /// Free allows 1 group where Paid allows 10. Both allow 100 data and 50 data per group.
        /// Free's interval limit is 10 against Paid's 3600.
        /// </summary>
        public static class Free
        {
            /// <summary>
            /// データ数の上限。
            /// </summary>
            public const int DefaultDatasLimit = 100;

            /// <summary>
            /// グループ数の上限。
            /// </summary>
            public const int DefaultGroupsLimit = 1;

            /// <summary>
            /// グループに含む最大データ数
            /// </summary>
            public const int DefaultGroupDatas = 50;

            /// <summary>
            /// トレンド記録サンプル数
            /// </summary>
            public static readonly short? DefaultTrendSamples = 21600;
            
            /// <summary>
            /// 記録設定サンプル数
            /// </summary>
            public static readonly short? DefaultMemorySamples = 21600;

            /// <summary>
            /// サンプリング間隔の下限値(秒)
            /// </summary>
            public const int TrendIntervalLimit = 10;
        }

        public static class Paid
        {
            /// <summary>
            /// データ数の上限。
            /// </summary>
            public const int DefaultDatasLimit = 100;

            /// <summary>
            /// グループ数の上限。
            /// </summary>
            public const int DefaultGroupsLimit = 10;

            /// <summary>
            /// グループに含む最大データ数
            /// </summary>
            public const int DefaultGroupDatas = 50;

            /// <summary>
            /// サンプリング間隔の下限値(秒)
            /// </summary>
            public const int TrendIntervalLimit = 3600;

            /// <summary>
            /// These are static readonly rather than const because a nullable short cannot be a
            /// constant. Null here makes GetRegisterTrendSamples use DefaultTrendSampleValue.
            /// </summary>
            public static readonly short? DefaultTrendSamples = default(short?);
            public static readonly short? DefaultMemorySamples = default(short?);
            public const short DefaultTrendSampleValue = 5400;
        }

        public int GetRegisterTrendSamples()
        {
            // With the Free value the result is 21600; with TrendSamples set to null it is 5400.
            return this.TrendSamples ?? RecorderInfo.Paid.DefaultTrendSampleValue;
        }
    }
}
