/*
 * ParameterRecord holds one device parameter as a raw two-byte value and shows it as a number
 * scaled by DecimalPlace, so raw 1234 with DecimalPlace 2 reads as 12.34. Parse builds a record
 * from an 11-field comma line. Maximum, minimum and DecimalPlace are kept as scaled integers. The
 * Decimal, Maximum, Minimum and Status instances are other records whose ValueChanged this record
 * subscribes to, so a change there updates this record's limits or scaling, or raises a status
 * event. SetData records the written bytes in LastData, and IsEdited compares Data against them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using TeldaVia.Common.Properties;
using System.Linq;

namespace TeldaVia.Common.Parameter
{
    /// <summary>
    /// 參數檔內容
    /// </summary>
    public class ParameterRecord : IParameterRecord, IParameter
    {
        #region == Property Fields ==

        /// <summary>
        /// Each linked instance is another record whose ValueChanged event is subscribed while it
        /// is assigned.
        /// </summary>
        private IParameterRecord _decimalInstance;
        /// <summary>
        /// The limits are stored unscaled: Maximum 12.5 with DecimalPlace 1 stores 125. Changing
        /// DecimalPlace later changes what Maximum and Minimum report without touching these
        /// fields.
        /// </summary>
        private int _maximum;
        private IParameterRecord _maximumInstance;
        private int _minimum;
        private IParameterRecord _minimumInstance;
        private IParameterRecord _statusInstance;

        #endregion // Property Fields

        #region == Common Properties ==

        /// <summary>
        /// 參數編號。
        /// </summary>
        public int ReferenceCode { get; set; }

        /// <summary>
        /// 讀取指令。
        /// </summary>
        public byte? ReadCode { get; set; }

        /// <summary>
        /// 寫入指令。
        /// </summary>
        public byte? WriteCode { get; set; }

        /// <summary>
        /// 值更改狀態
        /// </summary>
        [XmlIgnore]
        public bool IsEdited { get { return !Data.SequenceEqual(LastData); } }

        /// <summary>
        /// 參數項目內容
        /// </summary>
        public byte[] Data { get; protected set; } = new byte[2];

        /// <summary>
        /// 參數項目名稱
        /// </summary>
        [XmlIgnore]
        public virtual string DataName { get { return string.Format("PARAM_{0}", ReferenceCode); } }

        /// <summary>
        /// 是否可以為負值
        /// </summary>
        public bool AllowMinus { get; set; } = true;

        /// <summary>
        /// 預設內容
        /// </summary>
        public byte[] DefaultData { get; set; } = new byte[] { };

        /// <summary>
        /// 內容。
        /// </summary>
        [XmlIgnore]
        public int DigitValue { get { return GetValue(); } set { SetValue(value); } }

        /// <summary>
        /// 內容。
        /// </summary>
        [XmlIgnore]
        public double Value { get { return GetValue(DecimalPlace); } set { SetValue(value, DecimalPlace); } }

        /// <summary>
        /// 上一次的內容。
        /// </summary>
        [XmlIgnore]
        public byte[] LastData { get; private set; } = new byte[] { };
        
        #region = 表頭值-鍵 =

        /// <summary>
        /// 表頭値-鍵
        /// </summary>
        [XmlIgnore]
        public Dictionary<byte[], string> DataMap { get; set; }

        #endregion // 表頭值-鍵

        #endregion // Common Properties

        #region == Validate ==

        #region = 後端驗證 =

        /// <summary>
        /// 是否執行驗證作業。
        /// </summary>
        public bool AllowValidate { get; set; }

        /// <summary>
        /// 小數點位置。
        /// </summary>
        public int DecimalPlace { get; set; }

        /// <summary>
        /// 小數點位置設定參照。
        /// </summary>
        public int? DecimalReference { get; set; }

        /// <summary>
        /// 小數點位置設定參照實體。
        /// </summary>
        [XmlIgnore]
        public IParameterRecord DecimalInstance
        {
            get { return _decimalInstance; }
            set
            {
                // Detaching from the old record first keeps a replaced record from still driving
                // this one. Assigning null only detaches.
                if (_decimalInstance != null) { _decimalInstance.ValueChanged -= DecimalParameter_ValueChanged; }
                _decimalInstance = value;
                if (_decimalInstance != null) { _decimalInstance.ValueChanged += DecimalParameter_ValueChanged; }
            }
        }

        /// <summary>
        /// A sender that is not a ParameterRecord becomes null here, and OnDecimalPlaceChanged then
        /// returns without doing anything.
        /// </summary>
        private void DecimalParameter_ValueChanged(object sender, EventArgs ev)
        {
            OnDecimalPlaceChanged(sender as ParameterRecord);
        }

        /// <summary>
        /// 當小數點設定改變時觸發此事件，由父層實作其改變後的更新 UI 流程（因為子層無法操作到 UI）
        /// </summary>
        public event EventHandler<CSLibrary.EventArgs<IParameterRecord>> DecimalPlaceChanged;

        /// <summary>
        /// 小數點位置變更處理。
        /// </summary>
        protected virtual void OnDecimalPlaceChanged(IParameterRecord record)
        {
            if (record == null) { return; }
            // Handlers run before DecimalPlace is updated, so they still see this record's old
            // scaling.
            DecimalPlaceChanged?.Invoke(this, new CSLibrary.EventArgs<IParameterRecord>(record));
            // The referenced record's raw integer becomes the decimal count.
            DecimalPlace = record.DigitValue;
            // Data is unchanged, but Value now scales differently, so listeners are told. For
            // example, raw 1234 reads as 123.4 before and 12.34 after DecimalPlace goes from 1 to
            // 2.
            OnValueChanged();
        }

        /// <summary>
        /// 參數值上限。
        /// </summary>
        public double Maximum { get { return _maximum / Math.Pow(10, DecimalPlace); } set { _maximum = (int)(value * Math.Pow(10, DecimalPlace)); } }

        /// <summary>
        /// 參數值上限設定參照。
        /// </summary>
        public int? MaximumReference { get; set; }

        /// <summary>
        /// 參數值上限設定參照實體。
        /// </summary>
        [XmlIgnore]
        public IParameterRecord MaximumInstance
        {
            get { return _maximumInstance; }
            set
            {
                if (_maximumInstance != null) { _maximumInstance.ValueChanged -= MaximumParameter_ValueChanged; }
                _maximumInstance = value;
                if (_maximumInstance != null) { _maximumInstance.ValueChanged += MaximumParameter_ValueChanged; }
            }
        }

        private void MaximumParameter_ValueChanged(object sender, EventArgs ev)
        {
            OnMaximumChanged(sender as ParameterRecord);
        }

        /// <summary>
        /// 當Max value改變時觸發此事件，由父層實作其改變後的更新 UI 流程（因為子層無法操作到 UI）
        /// </summary>
        public event EventHandler<CSLibrary.EventArgs<IParameterRecord>> MaximumChanged;

        /// <summary>
        /// 處理當Max value改變事件
        /// </summary>
        protected virtual void OnMaximumChanged(IParameterRecord record)
        {
            if (record == null) { return; }
            MaximumChanged?.Invoke(this, new CSLibrary.EventArgs<IParameterRecord>(record));
            // The referenced record's raw integer is taken as this record's unscaled maximum, so
            // it is read with this record's DecimalPlace.
            _maximum = record.DigitValue;
            // Writing back through the Value setter stores new Data and raises ValueChanged.
            if (AllowRounding) { Value = Value.RoundingMaximum(Maximum); } //更新數值能符合新的參數設定值
        }

        /// <summary>
        /// 參數值下限。
        /// </summary>
        public double Minimum { get { return _minimum / Math.Pow(10, DecimalPlace); } set { _minimum = (int)(value * Math.Pow(10, DecimalPlace)); } }

        /// <summary>
        /// 參數值下限設定參照。
        /// </summary>
        public int? MinimumReference { get; set; }

        /// <summary>
        /// 參數值下限設定參照實體。
        /// </summary>
        [XmlIgnore]
        public IParameterRecord MinimumInstance
        {
            get { return _minimumInstance; }
            set
            {
                if (_minimumInstance != null) { _minimumInstance.ValueChanged -= MinimumParameter_ValueChanged; }
                _minimumInstance = value;
                if (_minimumInstance != null) { _minimumInstance.ValueChanged += MinimumParameter_ValueChanged; }
            }
        }

        private void MinimumParameter_ValueChanged(object sender, EventArgs ev)
        {
            OnMinimumChanged(sender as ParameterRecord);
        }

        /// <summary>
        /// 當Min value改變時觸發此事件，由父層實作其改變後的更新 UI 流程（因為子層無法操作到 UI）
        /// </summary>
        public event EventHandler<CSLibrary.EventArgs<IParameterRecord>> MinimumChanged;

        /// <summary>
        /// 處理當Min value改變事件
        /// </summary>
        protected virtual void OnMinimumChanged(IParameterRecord record)
        {
            if (record == null) { return; }
            MinimumChanged?.Invoke(this, new CSLibrary.EventArgs<IParameterRecord>(record));
            // Like the maximum, the minimum is taken raw and read with this record's DecimalPlace.
            _minimum = record.DigitValue;
            if (AllowRounding) { Value = Value.RoundingMinimum(Minimum); } //更新數值能符合新的參數設定值
        }

        /// <summary>
        /// 狀態決定參照。
        /// </summary>
        public int? StatusReference { get; set; }

        /// <summary>
        /// 狀態決定參照實體。
        /// </summary>
        [XmlIgnore]
        public IParameterRecord StatusInstance
        {
            get { return _statusInstance; }
            set
            {
                if (_statusInstance != null) { _statusInstance.ValueChanged -= StatusParameter_ValueChanged; }
                _statusInstance = value;
                if (_statusInstance != null) { _statusInstance.ValueChanged += StatusParameter_ValueChanged; }
            }
        }

        private void StatusParameter_ValueChanged(object sender, EventArgs ev)
        {
            OnStatusChanged(sender as ParameterRecord);
        }

        /// <summary>
        /// 當Status value改變時觸發此事件，由父層實作其改變後的更新 UI 流程（因為子層無法操作到 UI）
        /// </summary>
        public event EventHandler<CSLibrary.CancelEventArgs<ParameterRecord>> StatusChanged;

        /// <summary>
        /// 當狀態改變。
        /// </summary>
        protected virtual void OnStatusChanged(ParameterRecord record)
        {
            // This handler has no null check, so a sender that is not a ParameterRecord reaches
            // subscribers as a null record.
            StatusChanged?.Invoke(this, new CSLibrary.CancelEventArgs<ParameterRecord>(record));
        }

        #endregion // 後端驗證

        #region = 字串轉換 =

        /// <summary>
        /// 參數轉成字串時使用。
        /// </summary>
        [XmlIgnore]
        public Func<IParameterRecord, string> ToStringConverter { get; set; }

        #endregion // 字串轉換

        /// <summary>
        /// 數值改變事件。
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// 觸發數值改變事件。
        /// </summary>
        protected void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 資料驗證處理事件
        /// </summary>
        public event EventHandler<ValidateEventArgs<object>> Validating;

        /// <summary>
        /// 觸發資料驗證事件。
        /// </summary>
        protected virtual void OnValidating(ValidateEventArgs<object> ev)
        {
            // With AllowValidate false, Validate never sets an error, so every value passes. An
            // attached Validating handler replaces DefaultValidate entirely.
            if (!AllowValidate) { return; }
            if (Validating != null) { Validating(this, ev); }
            else { DefaultValidate(ev); }
        }

        /// <summary>
        /// 是否從量測開關決定四捨六入進位方式
        /// </summary>
        public bool AllowRounding { get; set; } = true;

        #endregion // Validate

        /// <summary>
        /// 初始化Data
        /// </summary>
        public ParameterRecord() { }

        #region == Static Method ==

        /// <summary>
        /// 解析參數內容。
        /// </summary>
        public static ParameterRecord Parse(string line)
        {
            // Any comma splits a field, so the line must hold exactly ten commas to be accepted.
            string[] contents = line.Split(',');
            try
            {
                // A wrong field count returns null. Malformed numbers throw FormatException or
                // OverflowException to the caller. Decimal numbers are read with a dot in any culture.
                return ParseV1(contents);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 參數格式解析處理。
        /// </summary>
        private static ParameterRecord ParseV1(string[] contents)
        {
            // Index 關聯
            //(0)	參數編號	.ReferenceCode
            //(1) 讀取指令  .ReadCode
            //(2) 寫入指令  .WriteCode
            //(3)	預設數值	.DefaultData & .AllowMinus
            //(4)	數值下限參照	.MinimumReference
            //(5)	數值下限	.Minimum & .AllowValidate
            //(6)	數值上限參照	.MaximumReference
            //(7)	數值上限	.Maximum & .AllowValidate
            //(8) [Reference(Point)].DecimalReference
            //(9)	數值小數位數	 .DecimalPlace
            //(10)	[Reference(State)]	 .StatusReference

            if (contents.Length != 11) { return null; }

            // Field order matters below: DecimalPlace must be set before Minimum and Maximum,
            // because their setters scale by it.
            ParameterRecord record = new ParameterRecord();
            record.ReferenceCode = int.Parse(contents[0]);
            // An empty field gives null, meaning the record has no read command.
            record.ReadCode = string.IsNullOrEmpty(contents[1]) ? (byte?)null : byte.Parse(contents[1]);
            record.WriteCode = string.IsNullOrEmpty(contents[2]) ? (byte?)null : byte.Parse(contents[2]);
            record.DecimalReference = string.IsNullOrEmpty(contents[8]) ? (int?)null : int.Parse(contents[8]);
            // An empty decimal field means zero decimal places.
            record.DecimalPlace = String.IsNullOrEmpty(contents[9]) ? 0 : int.Parse(contents[9]);
            // Limits are read only when both limit values are present. Otherwise the limit
            // references stay null even if given, and Minimum and Maximum stay 0.
            record.AllowValidate = (!String.IsNullOrEmpty(contents[5]) && !String.IsNullOrEmpty(contents[7]));
            if (record.AllowValidate)
            {
                record.MinimumReference = string.IsNullOrEmpty(contents[4]) ? (int?)null : int.Parse(contents[4]);
                // The setter scales and truncates: "1.5" with DecimalPlace 1 stores 15.
                record.Minimum = double.Parse(contents[5], CultureInfo.InvariantCulture);
                record.MaximumReference = string.IsNullOrEmpty(contents[6]) ? (int?)null : int.Parse(contents[6]);
                record.Maximum = double.Parse(contents[7], CultureInfo.InvariantCulture);
            }
            record.StatusReference = string.IsNullOrEmpty(contents[10]) ? (int?)null : int.Parse(contents[10]);

            double? defualt = String.IsNullOrEmpty(contents[3]) ? (double?)null : double.Parse(contents[3], CultureInfo.InvariantCulture);
            // AllowMinus is always overwritten here, so the property's default of true never
            // survives parsing. It is true only if the default or a limit is negative, and
            // otherwise Data is read unsigned.
            record.AllowMinus = (defualt.HasValue && defualt.Value < 0) || (record.Maximum < 0) || (record.Minimum < 0);
            if (defualt.HasValue)
            {
                // A negative default is encoded as Int16 and any other as UInt16, after scaling,
                // and the cast truncates. For example, -2.5 with DecimalPlace 1 gives Int16 -25,
                // and 1.25 gives UInt16 12.
                record.DefaultData = ((defualt < 0) ? BitConverter.GetBytes((Int16)(((Double)defualt) * Math.Pow(10, record.DecimalPlace))) : BitConverter.GetBytes((UInt16)(((Double)defualt) * Math.Pow(10, record.DecimalPlace))));
                // Data and DefaultData now refer to the same array. Without a default, Data stays
                // two zero bytes and DefaultData stays empty.
                record.Data = record.DefaultData;
            }
            return record;
        }

        #endregion // Static

        #region == Public Method ==

        #region = Get/Set Data =

        /// <summary>
        /// 還原成預設值。
        /// </summary>
        public void ResetValue()
        {
            // With no default, nothing happens. The event is raised only when the content actually
            // differs, and afterwards Data shares the DefaultData array.
            if (DefaultData.Any() && !Data.SequenceEqual(DefaultData))
            {
                Data = DefaultData;
                OnValueChanged();
            }
        }

        /// <summary>
        /// 清除上次資料。
        /// </summary>
        public void ClearLastData()
        {
            // After clearing, IsEdited reports true for any non-empty Data, and the next SetData
            // always applies because it no longer matches LastData.
            LastData = new byte[] { };
        }

        /// <summary>
        /// 取得數值。
        /// </summary>
        public int GetValue()
        {
            Int32 value = 0;
            // The same two bytes read as negative when signed and as a large positive number when
            // unsigned, so AllowMinus decides the sign.
            if (this.AllowMinus)
                value = Data.ToInt16();
            else
                value = Data.ToUInt16();
            return value;
        }

        /// <summary>
        /// 取得數值。
        /// </summary>
        public double GetValue(Int32 decimalpoint)
        {
            // Example: raw 1234 with decimalpoint 2 gives 1234 / 100 = 12.34.
            return GetValue() / Math.Pow(10, decimalpoint);
        }

        /// <summary>
        /// Converts the unscaled raw integer, without dividing by any decimal places.
        /// </summary>
        public T GetValue<T>() where T : struct
        {
            return GetValue().ConvertTo<T>();
        }

        /// <summary>
        /// Converts the value after it has been scaled by decimalpoint.
        /// </summary>
        public T GetValue<T>(Int32 decimalpoint) where T : struct
        {
            return GetValue(decimalpoint).ConvertTo<T>();
        }

        /// <summary>
        /// 設定數值。
        /// </summary>
        public void SetValue(object value)
        {
            // The value is always stored as Int16, whatever AllowMinus says, and ValueChanged
            // fires even if the bytes are unchanged.
            Data = BitConverter.GetBytes(value.ConvertTo<Int16>());
            OnValueChanged();
        }

        /// <summary>
        /// 設定數值。
        /// </summary>
        public void SetValue(object value, Int32 decimalpoint)
        {
            // The value is scaled up and then truncated: 12.34 with decimalpoint 1 becomes 123.4,
            // stored as 123.
            Data = BitConverter.GetBytes((Int16)(value.ConvertTo<double>() * Math.Pow(10, decimalpoint)));
            OnValueChanged();
        }

        #endregion // Set Data

        #region = Validate =

        /// <summary>
        /// 檢查目前數值。
        /// </summary>
        public void Validate() { Validate(Value); }

        /// <summary>
        /// 檢查提供數值。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public void Validate(object value)
        {
            // The error is set either by a Validating handler or by DefaultValidate, and throwing
            // it here is how rejection reaches the caller.
            ValidateEventArgs<object> e = new ValidateEventArgs<object>(value);
            OnValidating(e);
            if (e.Error != null) { throw e.Error; }
        }

        /// <summary>
        /// 預設數值範圍驗證處理。
        /// </summary>
        protected virtual void DefaultValidate(ValidateEventArgs<object> ev)
        {
            // The unboxing cast requires a boxed double. Validate() passes Value, which is a
            // double, but another boxed type passed to Validate(object) throws
            // InvalidCastException.
            var value = (double)ev.Value;
            // Taking the max and min lets reversed limits still form a range: Minimum 10 and
            // Maximum 0 check against 0 to 10.
            var upper = Math.Max(Minimum, Maximum);
            var lower = Math.Min(Minimum, Maximum);
            if (!value.IsRanged(lower, upper))
            {
                ev.Error = new InvalidOperationException(string.Format(Resources.Message_InputRange, value, lower, upper));
            }
        }

        #endregion // Validate

        #region = Set Data =

        /// <summary>
        /// 依參數編號設定內容。
        /// </summary>
        public void SetParameter(IDictionary<int, IParameter> parameter)
        {
            // A missing key leaves the record untouched and raises no event.
            if (!parameter.ContainsKey(this.ReferenceCode)) { return; }

            var item = parameter[this.ReferenceCode];
            // Goes through SetData, so LastData is updated as well.
            this.SetData(item.Data);
        }

        /// <summary>
        /// 寫入內容
        /// </summary>
        public void SetData(byte[] data)
        {
            // The write applies when the data differs from either Data or LastData. Afterwards
            // both refer to the same array, so IsEdited becomes false. A null array makes
            // SequenceEqual throw ArgumentNullException.
            if (!Data.SequenceEqual(data) || !this.LastData.SequenceEqual(data))
            {
                this.LastData = data;
                this.Data = data;
                OnValueChanged();
            }
        }

        #endregion // Set Data

        #endregion // Method

        #region == System ==

        /// <summary>
        /// 轉換成字串。
        /// </summary>
        public override string ToString()
        {
            // DecimalPlace 2 gives format "F2", so 12.3 prints as "12.30".
            return this.ToString(String.Format("F{0}", this.DecimalPlace));
        }

        /// <summary>
        /// 轉換成字串。
        /// </summary>
        public virtual string ToString(string format)
        {
            // The converter takes precedence, and the format argument is ignored here and in the
            // DataMap branch.
            if (ToStringConverter != null) { return ToStringConverter(this); }
            // Byte-array keys compare by reference in a Dictionary, so the map is scanned by
            // content instead of being looked up. The first key whose bytes equal Data supplies
            // the text.
            if (DataMap != null && DataMap.Any(r => r.Key.SequenceEqual(Data))) { return DataMap.FirstOrDefault(r => r.Key.SequenceEqual(Data)).Value; }
            return Value.ToString(format);
        }

        #endregion // System
    }
}
