/*
 * Describes the device's four measurement channels as parameter objects that are built once, when
 * the static fields initialise. Each channel reads a signed 16-bit input register and divides it
 * by ten to the power of the decimal-point holding register. Each channel also carries one alarm:
 * its bit comes from a register shared by all channels, and its kind comes from a per-channel
 * status register. Find and FindAlarm both search the same channel array by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRio.Communication;

namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// 装置のパラメータ一覧
    /// </summary>
    /// <remarks>
    /// 4チャンネルの計測値（入力レジスタ1～4、小数点位置は保持レジスタ1000）と、
    /// チャンネルごとの装置アラーム（発生ビットは入力レジスタ100、内容は入力レジスタ201～204）
    /// </remarks>
    public static class DeviceParameters
    {
        #region プロパティ

        /// <summary>
        /// 計測値パラメータ一覧を取得する
        /// </summary>
        public static IEnumerable<ParameterInfo> Parameters
        {
            // Hands out the array itself, so its order is channel 1 to 4.
            get { return _parameters; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 名前から計測値パラメータを取得する（無ければnull）
        /// </summary>
        public static ParameterInfo Find(string name)
        {
            // Names are "CH1" to "CH4"; DecimalPoint is not in the list, so Find("DecimalPoint")
            // gives null.
            return _parameters.FirstOrDefault(item => item.Name == name);
        }

        /// <summary>
        /// 名前から装置アラームパラメータを取得する（無ければnull）
        /// </summary>
        public static AlarmParameterInfo FindAlarm(string name)
        {
            // Alarms are searched across all channels' alarm lists, so names such as "CH2 Alarm"
            // are found here and not by Find.
            return _parameters.SelectMany(item => item.SupportedAlarms).FirstOrDefault(item => item.Name == name);
        }

        /// <summary>
        /// 1チャンネル分のパラメータを作成する
        /// </summary>
        private static ParameterInfo CreateChannel(int channel)
        {
            // Status register is 200 plus the channel, e.g. CH3 reads 203; 1 gives DeviceH, 2
            // gives DeviceL, and any other value, including empty data (read as 0), gives Unknown.
            var status = new AlarmStatusParameterInfo("CH" + channel + " AlarmStatus", 200 + channel, DeviceFunction.ReadInputRegisters,
                data => ToInt16(data) == 1 ? AlarmInfo.DeviceH : ToInt16(data) == 2 ? AlarmInfo.DeviceL : AlarmInfo.Unknown);
            // All channels share register 100 and take bit channel-1, e.g. a register value of 5
            // sets the alarm for CH1 and CH3 only.
            var alarm = new AlarmParameterInfo("CH" + channel + " Alarm", 100, DeviceFunction.ReadInputRegisters, status,
                data => (ToInt16(data) >> (channel - 1) & 1) == 1);

            // primaryDatas must already hold DecimalPoint, or the indexer throws. For example, raw
            // 1234 with decimal point 2 gives 12.34. Empty data gives null. Values above 100 are
            // Overrange and values below 0 are Underrange.
            return new ParameterInfo("CH" + channel, channel, DeviceFunction.ReadInputRegisters, typeof(double),
                new[] { alarm }, new[] { DecimalPoint },
                (data, primaryDatas) => data.Length == 0 ? (object)null : ToInt16(data) / Math.Pow(10, (int)primaryDatas[DecimalPoint]),
                (value, primaryDatas) => (double)value > ScaleMax ? DataStatus.Overrange : (double)value < ScaleMin ? DataStatus.Underrange : DataStatus.Normal);
        }

        /// <summary>
        /// 受信データ（ビッグエンディアン16ビット）を整数にする（データ無しは0）
        /// </summary>
        private static short ToInt16(Byte[] data)
        {
            // Casting to short keeps the sign, e.g. bytes 0xFF 0x38 give -200; non-empty data must
            // hold at least two bytes.
            return data.Length == 0 ? (short)0 : (short)(data[0] << 8 | data[1]);
        }

        #endregion

        #region フィールド

        /// <summary>
        /// 計測範囲
        /// </summary>
        private const double ScaleMin = 0, ScaleMax = 100;

        /// <summary>
        /// 小数点位置（計測値のプライマリパラメータ）
        /// </summary>
        private static readonly ParameterInfo DecimalPoint = new ParameterInfo("DecimalPoint", 1000, DeviceFunction.ReadHoldingRegisters, typeof(int),
            (data, primaryDatas) => (int)ToInt16(data));

        /// <summary>
        /// Must stay below DecimalPoint: static fields initialise in textual order, and
        /// CreateChannel puts DecimalPoint into each channel's primary list, which would be null if
        /// this ran first.
        /// </summary>
        private static readonly ParameterInfo[] _parameters = Enumerable.Range(1, 4).Select(CreateChannel).ToArray();

        #endregion
    }
}
