// Stand-in for the maker's device communication library (NorroRio.Communication), which is not to be had:
// the scan commands of a device.
namespace NorroRio.Communication
{
    public enum CommandCode
    {
        None = 0,
        Scan = 1,
    }
}
