// Stand-in for a measuring device on a communication line (NorroRio.Communication), which is not to be had here:
// a recorder device with four channels whose readings follow a sine of time, with its own alarms.
using System;
using System.Diagnostics;

namespace NorroRio.Communication
{
    /// <summary>
    /// Answers reads of its registers (16-bit, big-endian):
    /// input registers 1..4 = channel reading × 10^decimal point, 100 = alarm bits (bit n-1 for channel n),
    /// 201..204 = alarm status of the channel (0 none, 1 upper, 2 lower); holding register 1000 = decimal point.
    /// </summary>
    public class SimulatedDevice : ICommunication
    {
        const int ChannelCount = 4;
        const int AlarmBitsNo = 100;
        const int AlarmStatusNo = 200;
        const int DecimalPointNo = 1000;
        const int DecimalPoint = 1;

        /// <summary>The device's own alarm limits.</summary>
        const double UpperAlarm = 90, LowerAlarm = 10;

        readonly Func<double> _seconds;

        public SimulatedDevice(byte slave)
            : this(slave, CreateClock())
        {
        }

        public SimulatedDevice(byte slave, Func<double> seconds)
        {
            Slave = slave;
            _seconds = seconds;
        }

        public byte Slave { get; private set; }

        public byte[] Read(byte slave, DeviceFunction function, int referenceNo)
        {
            if (slave != Slave) return new byte[0];
            if (function == DeviceFunction.ReadHoldingRegisters)
            {
                return referenceNo == DecimalPointNo ? ToBytes(DecimalPoint) : new byte[0];
            }

            var seconds = _seconds();
            if (1 <= referenceNo && referenceNo <= ChannelCount)
            {
                return ToBytes((int)Math.Round(Reading(seconds, referenceNo) * Math.Pow(10, DecimalPoint)));
            }
            if (referenceNo == AlarmBitsNo)
            {
                var bits = 0;
                for (var channel = 1; channel <= ChannelCount; channel++)
                {
                    if (AlarmCode(seconds, channel) != 0) bits |= 1 << (channel - 1);
                }
                return ToBytes(bits);
            }
            if (AlarmStatusNo < referenceNo && referenceNo <= AlarmStatusNo + ChannelCount)
            {
                return ToBytes(AlarmCode(seconds, referenceNo - AlarmStatusNo));
            }
            return new byte[0];
        }

        /// <summary>
        /// Channel n reads 50 + 60·sin(2π(t + 15n)/60): a one-minute period, each channel a quarter later, from -10 to 110.
        /// </summary>
        static double Reading(double seconds, int channel)
        {
            return Math.Round(50 + 60 * Math.Sin(2 * Math.PI * (seconds + 15 * channel) / 60), DecimalPoint);
        }

        static int AlarmCode(double seconds, int channel)
        {
            var reading = Reading(seconds, channel);
            return reading >= UpperAlarm ? 1 : reading <= LowerAlarm ? 2 : 0;
        }

        static byte[] ToBytes(int value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        static Func<double> CreateClock()
        {
            var watch = Stopwatch.StartNew();
            return () => watch.Elapsed.TotalSeconds;
        }
    }
}
