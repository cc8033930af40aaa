/*
 * Holds one recorded reading: a double value, the status that decides how it is shown, and four
 * alarm states. Instances are immutable and are made only through the two factory methods. Create
 * builds a full reading. GetInstance builds a placeholder with NaN and empty alarms for a given
 * status, which DataMapManager uses for NoData.
 */
namespace NorroRio.ProjectARC.Recorder.Recording
{
    public class DataEntry
    {
        public double Data { get; private set; }

        public AlarmStatus Alarm1 { get; private set; }

        public AlarmStatus Alarm2 { get; private set; }

        public AlarmStatus Alarm3 { get; private set; }

        public AlarmStatus Alarm4 { get; private set; }

        public DataStatus Status { get; private set; }

        /// <summary>
        /// Only the value is checked, not Status. An entry from Create with a real number counts as
        /// normal even if its status is not Normal.
        /// </summary>
        public bool IsNormal { get { return !double.IsNaN(this.Data); } }

        static DataEntry()
        {
        }

        private DataEntry(DataStatus status)
            : this(double.NaN, status, AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty, AlarmStatus.Empty)
        {
        }

        private DataEntry(double data, DataStatus status, AlarmStatus alarm1, AlarmStatus alarm2, AlarmStatus alarm3, AlarmStatus alarm4)
        {
            this.Data = data;
            this.Status = status;
            this.Alarm1 = alarm1;
            this.Alarm2 = alarm2;
            this.Alarm3 = alarm3;
            this.Alarm4 = alarm4;
        }

        public static DataEntry Create(double data, DataStatus status, AlarmStatus alarm1, AlarmStatus alarm2, AlarmStatus alarm3, AlarmStatus alarm4)
        {
            return new DataEntry(data, status, alarm1, alarm2, alarm3, alarm4);
        }

        public static DataEntry GetInstance(DataStatus status)
        {
            return new DataEntry(status);
        }

        public override string ToString()
        {
            // An empty format string leaves the choice of number formatting to the status's
            // ToDisplay.
            return this.ToString(string.Empty);
        }

        public string ToString(string format)
        {
            // The status decides how the value is shown, so a non-Normal status can print something
            // other than the number.
            return this.Status.ToDisplay(this.Data, format);
        }

        public string ToString(DataFormat format)
        {
            // The DataFormat is turned into a format string first, so both overloads share the
            // same status-driven display path.
            return this.ToString(format.GetFormat());
        }
    }
}
