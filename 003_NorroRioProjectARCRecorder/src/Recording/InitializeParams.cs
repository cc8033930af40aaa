/*
 * Bundles what a recording run needs to start: the device number, the communication interface, and
 * three intervals for sending commands, reading the device and capturing records. Every value is
 * fixed once the object is constructed.
 */
using System;
using NorroRio.Communication;
 
namespace NorroRio.ProjectARC.Recorder.Recording
{
    /// <summary>
    /// 記録運転初期化パラメータクラス
    /// </summary>
    public class InitializeParams
    {
        /// <summary>
        /// Values are stored exactly as passed, with no checks, so a null commObject or a zero
        /// interval reaches whatever reads these properties.
        /// </summary>
        public InitializeParams(Byte slave, ICommunication commObject, TimeSpan commandInterval, TimeSpan deviceInterval, TimeSpan recordingInterval)
        {
            Slave = slave;
            CommObject = commObject;
            CommandInterval = commandInterval;
            DeviceInterval = deviceInterval;
            RecordingInterval = recordingInterval;
        }
 
        /// <summary>
        /// 装置番号を取得する
        /// </summary>
        public Byte Slave { get; private set; }
 
        /// <summary>
        /// 装置と通信するためのインタフェースを取得する
        /// </summary>
        public ICommunication CommObject { get; private set; }
 
        /// <summary>
        /// 装置へのコマンドの送信間隔を取得する
        /// </summary>
        public TimeSpan CommandInterval { get; private set; }
 
        /// <summary>
        /// 装置からのデータの受信間隔を取得する
        /// </summary>
        public TimeSpan DeviceInterval { get; private set; }
 
        /// <summary>
        /// 記録運転の記録データの取込み間隔を取得する
        /// </summary>
        public TimeSpan RecordingInterval { get; private set; }
    }
}
