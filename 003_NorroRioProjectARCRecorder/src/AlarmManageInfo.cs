/*
 * Holds the state of one alarm slot of one entry: its data index and alarm number, fixed at
 * creation, and whether the alarm is currently raised, which only code in the same assembly can
 * change.
 */
namespace NorroRio.ProjectARC.Recorder
{
    /// <summary>
    /// 1つの登録データの1つのアラームの管理情報
    /// </summary>
    public class AlarmManageInfo
    {
        public AlarmManageInfo(int entryDataIndex, int alarmNumber)
        {
            EntryDataIndex = entryDataIndex;
            AlarmNumber = alarmNumber;
        }

        /// <summary>
        /// 登録データのデータ番号
        /// </summary>
        public int EntryDataIndex { get; private set; }

        /// <summary>
        /// アラーム番号（1～4）
        /// </summary>
        public int AlarmNumber { get; private set; }

        /// <summary>
        /// アラーム発生中かどうか
        /// </summary>
        public bool IsAccrual { get; internal set; }
    }
}
