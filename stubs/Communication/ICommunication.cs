// Stand-in for the maker's device communication library (NorroRio.Communication), which is not to be had:
// the line to a device, through which one parameter at a time is read.
namespace NorroRio.Communication
{
    public interface ICommunication
    {
        /// <summary>
        /// Reads one parameter of a device and returns the bytes it answers; empty when the device has no such parameter.
        /// </summary>
        byte[] Read(byte slave, DeviceFunction function, int referenceNo);
    }
}
