/*
 * A scan contract: device function, command code, read count, and a check of received bytes that
 * outputs a model string.
 */
using NorroRio.Communication;


namespace NorroRio.ProjectARC
{
    public interface IScanable
    {
        DeviceFunction Function { get; }

        CommandCode ScanCommand { get; }

        int ReadCount { get; }

        bool ValidateScanReceive(byte[] receive, out string model);
    }
}
