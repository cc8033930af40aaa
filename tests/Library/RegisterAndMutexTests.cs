/*
 * Checks register naming and the global mutex. A test register list maps symbols and data bytes to
 * registers and parses a name back into a register and an address in that register's number base.
 * The mutex tests run static and instance waits under one unique name, with competing waiters on
 * other threads, and check that waits time out while the mutex is held and succeed once it is
 * released, even after an action throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TeldaVia.Common.Mutex;
using TeldaVia.Common.Register;
using Xunit;

namespace NorroRio.ProjectARC.Tests.Library
{
    public class RegisterAndMutexTests
    {
        /// <summary>A register kind as a device library would declare it.</summary>
        class DeviceRegister : Register
        {
            public DeviceRegister(string symbol, short numberBase, byte data, int count) : base(symbol, 1, numberBase, data, count) { }
        }

        /// <summary>A device's register catalogue.</summary>
        class DeviceRegisterList : IRegisterList
        {
            public string Name { get { return "Test device"; } }
            public string CultureName { get { return "ja-JP"; } }
            public Image Icon { get { return null; } }
            public List<Register> RegisterList { get; } = new List<Register>
            {
                new DeviceRegister("D", 10, 0x20, 2),
                new DeviceRegister("R", 16, 0x21, 0x10),
            };
            /// <summary>
            /// Both indexers return the first match, or null when none matches.
            /// </summary>
            public Register this[byte data] { get { return RegisterList.FirstOrDefault(r => r.RegisterData == data); } }
            public Register this[string symbol] { get { return RegisterList.FirstOrDefault(r => r.Symbol == symbol); } }
            public void Initialize() { RegisterList.ForEach(r => r.Initialize()); }

            /// <summary>
            /// The first character picks the register by symbol and the rest is parsed in that
            /// register's base, so "R000F" becomes register R and address 15.
            /// </summary>
            public Tuple<Register, ushort> FromString(string text)
            {
                var register = this[text.Substring(0, 1)];
                return Tuple.Create(register, Convert.ToUInt16(text.Substring(1), register.BaseNumber));
            }
        }

        [Fact]
        public void RegisterMapNamesAddressesInTheRegistersBase()
        {
            IRegisterList list = new DeviceRegisterList();
            list.Initialize();

            var d = list["D"];
            Assert.Same(d, list[0x20]);
            // Count 2 gives three decimal entries, addresses 0 to 2, each written as the symbol
            // and five digits.
            Assert.Equal(new[] { "D00000", "D00001", "D00002" }, d.AddressMap.Values);
            Assert.Equal("R000F", list[0x21].GetName(15));
            var parsed = list.FromString("R000F");
            Assert.Same(list["R"], parsed.Item1);
            Assert.Equal(15, parsed.Item2);
            Assert.Equal("D", d.ToString());
            Assert.Equal(0x20, d.WriteData);
        }

        [Fact]
        public void AddressesOutsideTheMapFallBack()
        {
            // Address 3 lies outside this two-address register, so GetName gives the bare number
            // while ToString still formats it.
            var decimalRegister = new DeviceRegister("D", 10, 1, 2);
            Assert.Equal("3", decimalRegister.GetName(3));
            Assert.Equal("D00003", decimalRegister.ToString(3));
            // 0x11 lies past the count 0x10, yet base 16 still formats it, and the extra text
            // argument does not change the result.
            Assert.Equal("R0011", new DeviceRegister("R", 16, 2, 0x10).ToString(0x11, "ignored"));

            // Other bases get hex names in the map and nothing outside it.
            var octal = new DeviceRegister("O", 8, 3, 1);
            Assert.Equal("O0001", octal.ToString(1));
            Assert.Equal(string.Empty, octal.ToString(2));
        }

        /// <summary>A mutex belongs to a thread, so other waiters run on a thread of their own.</summary>
        static bool OnOtherThread(Func<bool> wait)
        {
            var result = false;
            var thread = new Thread(() => result = wait());
            thread.Start();
            thread.Join();
            return result;
        }

        [Fact]
        public void GlobalMutexRunsAnActionAndHoldsOtherWaitersOff()
        {
            var connection = "tests-" + Guid.NewGuid().ToString("N");
            var ran = false;
            // The static overload runs the action and reports true.
            Assert.True(GlobalMutex.WaitOne(1000, connection, () => ran = true));
            Assert.True(ran);

            using (var mutex = new GlobalMutex())
            {
                Assert.True(mutex.WaitOne(0));
                mutex.Create(connection);
                // From here this thread holds the mutex, so waits from other threads time out.
                Assert.True(mutex.WaitOne(1000));

                Assert.False(OnOtherThread(() => GlobalMutex.WaitOne(100, connection, () => { })));
                using (var other = new GlobalMutex())
                {
                    // A second object opened on the same name shares the held mutex, so its wait
                    // also times out.
                    other.Open(connection);
                    Assert.False(OnOtherThread(() => other.WaitOne(100)));
                }

                mutex.Release();
                // After Release the untimed static wait on another thread gets the mutex and
                // returns true.
                Assert.True(OnOtherThread(() => GlobalMutex.WaitOne(connection, () => { })));
            }

            // An action that throws still releases the mutex for the next waiter.
            Assert.Throws<InvalidOperationException>(() => GlobalMutex.WaitOne(1000, connection, () => { throw new InvalidOperationException(); }));
            // The 100 ms wait succeeds only if the throwing action left the mutex released, and
            // the untimed overload is checked the same way.
            Assert.True(OnOtherThread(() => GlobalMutex.WaitOne(100, connection, () => { })));
            Assert.Throws<InvalidOperationException>(() => GlobalMutex.WaitOne(connection, () => { throw new InvalidOperationException(); }));
            Assert.True(OnOtherThread(() => GlobalMutex.WaitOne(100, connection, () => { })));
        }
    }
}
