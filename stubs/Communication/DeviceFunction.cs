// Stand-in for the maker's device communication library (NorroRio.Communication), which is not to be had:
// the kinds of read a device answers.
namespace NorroRio.Communication
{
    public enum DeviceFunction
    {
        ReadHoldingRegisters = 3,
        ReadInputRegisters = 4,
    }
}
