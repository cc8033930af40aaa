/*
 * Stores license settings as an XML file, with a binary hash file in the same directory, and
 * checks one against the other. Each license type maps to a fixed file name in the
 * DirectoryHierarchy.Startup directory. Saving serializes the settings and writes a SHA-256 over a
 * type-specific prefix, the setting values, a drive's volume serial number and a type-specific
 * suffix. Reading deserializes the file and rejects a type mismatch. Validation recomputes the
 * hash for the same drive and compares it byte for byte. ReadOrNull turns any failure into null.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Management;
using NorroRio.IO;
using Resources = NorroRio.ProjectARC.Properties.Resources;
using System.Xml.Serialization;

namespace NorroRio.ProjectARC.License {
    public static class LicenseTypeExtensions {
        /// <summary>
        /// Each type maps to its own file name, and undefined enum values throw, so every path
        /// built from a type passes this check.
        /// </summary>
        public static string GetFileName(this LicenseType type) {
            switch(type) {
                case LicenseType.Free:
                    return "Free.lic";
                case LicenseType.Paid:
                    return "Paid.lic";
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        /// <summary>
        /// The prefix and suffix differ per type, so the same settings hash differently as Free and
        /// as Paid.
        /// </summary>
        internal static string GetHashPrefix(this LicenseType type) {
            switch(type) {
                case LicenseType.Free:
                    return "<FREE_HASH_PREFIX_PLACEHOLDER>";
                case LicenseType.Paid:
                    return "<PAID_HASH_PREFIX_PLACEHOLDER>";
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

        internal static string GetHashSuffix(this LicenseType type) {
            switch (type) {
                case LicenseType.Free:
                    return "<FREE_HASH_SUFFIX_PLACEHOLDER>";
                case LicenseType.Paid:
                    return "<PAID_HASH_SUFFIX_PLACEHOLDER>";
                default:
                    throw new InvalidEnumArgumentException("type", (int)type, type.GetType());
            }
        }

    }

    public class LicenseInfo {
        [XmlIgnore]
        static string Directory { 
            get {
                return DirectoryHierarchy.Startup;
            }
        }

        /// <summary>
        /// Excluded from XML serialization; derived from Type on every read.
        /// </summary>
        [XmlIgnore]
        public string FilePath {
            get {
                return LicenseInfo.GetFilePath(this.Type);
            }
        }

        public LicenseType Type { get; set; }

        public OperationInfo Operation { get; set; }

        public RecorderInfo Recorder { get; set; }

        public AnalysisInfo Analysis { get; set; }

        /// <summary>
        /// A new instance is a Free license with default sub-settings.
        /// </summary>
        internal LicenseInfo() {
            this.Type = LicenseType.Free;
            this.Operation = new OperationInfo();
            this.Recorder = new RecorderInfo();
            this.Analysis = new AnalysisInfo();
        }

        private static string GetFilePath(LicenseType type) {
            return Path.Combine(LicenseInfo.Directory, LicenseTypeExtensions.GetFileName(type));
        }

        /// <summary>
        /// Swaps the extension for .hash in the same directory; for example, App\Paid.lic gives
        /// App\Paid.hash.
        /// </summary>
        private static string GetHashFilePath(string filePath) {
            var directory = Path.GetDirectoryName(filePath);
            var fileName = Path.GetFileNameWithoutExtension(filePath) + ".hash";

            return Path.Combine(directory, fileName);
        }

        /// <summary>
        /// Creates a hash from the combination of license info
        /// </summary>
        /// <returns>SHA-256 hash.</returns>
        private byte[] CreateHash(string drivePath) {
            // Saving and validating must use the same order of prefix, settings string, drive
            // serial and suffix, or stored hashes stop matching. The settings are joined with no
            // separators through default ToString, so changing any listed value, or this list
            // itself, invalidates existing hash files.
            using (var stream = new MemoryStream()) {
                stream.Seek(0, SeekOrigin.Begin);

                var prefix = LicenseTypeExtensions.GetHashPrefix(this.Type);
                var outputPrefix = Encoding.UTF8.GetBytes(prefix);
                stream.Write(outputPrefix, 0, outputPrefix.Length);

                var seed = 
                    this.Type.ToString() +
                    this.Operation.EnabledDeviceStatus.ToString() +
                    this.Operation.EnabledAutoDownloadFtp.ToString() +
                    this.Recorder.TrendSamples.ToString() +
                    this.Recorder.MemorySamples.ToString() +
                    this.Analysis.EnabledExtraction.ToString() +
                    this.Analysis.EnabledMessage.ToString() +
                    this.Analysis.EnabledPrint.ToString() +
                    this.Analysis.EnabledReport.ToString() +
                    this.Analysis.EnabledScriptImage.ToString();
                var output = Encoding.UTF8.GetBytes(seed);
                stream.Write(output, 0, output.Length);

                // Binding the hash to the volume serial makes a license copied to another volume
                // fail validation.
                var drive = Encoding.UTF8.GetBytes(GetHardDiskNumber(drivePath));
                stream.Write(drive, 0, drive.Length);

                var suffix = LicenseTypeExtensions.GetHashSuffix(this.Type);
                var outputSuffix = Encoding.UTF8.GetBytes(suffix);
                stream.Write(outputSuffix, 0, outputSuffix.Length);

                // Rewinds so that ComputeHash reads the whole buffer; it reads from the current
                // position, which is the end after the writes.
                stream.Seek(0, SeekOrigin.Begin);
                using (var sha = new SHA256Managed()) {
                    var hash = sha.ComputeHash(stream);
                    return hash;
                }
            }
        }

        private void SaveHashFile(string filePath, string drivePath) {
            var hashPath = LicenseInfo.GetHashFilePath(filePath);

            // The hash file is left hidden after each save, and a hidden file cannot be recreated
            // with FileMode.Create, so its attributes are cleared first.
            if (File.Exists(hashPath)) {
                File.SetAttributes(hashPath, FileAttributes.Normal);
            }

            using (var stream = new FileStream(hashPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None)) {
                try {
                    var hash = this.CreateHash(drivePath);
                    stream.Write(hash, 0, hash.Length);
                }
                finally {
                    // The file is closed and then marked hidden, even if computing the hash
                    // throws.
                    stream.Close();
                    File.SetAttributes(hashPath, FileAttributes.Hidden);
                }
            }
        }

        /// <summary>
        /// Returns the hash for the current settings and drive without writing anything.
        /// </summary>
        public byte[] GetHashFile(string drivePath) {
            return CreateHash(drivePath);
        }

        internal void Save(string drivePath) {
            Save(Directory, drivePath);
        }

        /// <summary>
        /// Writes the XML first and then its hash. Validate and Read(type) look only in the default
        /// directory, whatever directory is passed here.
        /// </summary>
        internal void Save(string directory, string drivePath) {
            var filePath = Path.Combine(directory, LicenseTypeExtensions.GetFileName(this.Type));
            XmlFileSerializer.Serialize(filePath, this, FileMode.Create);

            this.SaveHashFile(filePath, drivePath);
        }

        /// <summary>
        /// Rewrites only the hash for the current settings and leaves the XML file untouched.
        /// </summary>
        public void SaveHash(string drivePath) {
            this.SaveHash(Directory, drivePath);
        }

        public void SaveHash(string directory, string drivePath) {
            var filePath = Path.Combine(directory, LicenseTypeExtensions.GetFileName(this.Type));
            this.SaveHashFile(filePath, drivePath);
        }

        /// <summary>
        /// Any exception, whether a missing file, a wrong type, a missing or mismatching hash or a
        /// failed drive query, yields null, so callers cannot tell the causes apart.
        /// </summary>
        internal static LicenseInfo ReadOrNull(LicenseType type, string drivePath) {
            try {
                var info = LicenseInfo.Read(type);
                info.Validate(type, drivePath);
                return info;
            }
            catch{
                return null;
            }
        }

        public static LicenseInfo Read(LicenseType type) {
            return LicenseInfo.Read(GetFilePath(type), type);
        }

        /// <summary>
        /// Checks existence and type only; the hash is checked separately by Validate.
        /// </summary>
        public static LicenseInfo Read(string filePath, LicenseType type) {
            if (!File.Exists(filePath)) {
                throw new FileNotFoundException(Resources.LicenseInfo_Read_LicenseFileNotFound, filePath);
            }

            var licenseInfo = XmlFileSerializer.Deserialize<LicenseInfo>(filePath, FileMode.Open);
            if (licenseInfo.Type != type) {
                throw new InvalidOperationException(Resources.LicenseInfo_Read_InvalidLicenseType);
            }

            return licenseInfo;
        }


        /// <summary>
        /// Always compares against the hash file for the given type in the default directory,
        /// regardless of where this instance was read from.
        /// </summary>
        internal void Validate(LicenseType type, string drivePath) {
            var licensePath = LicenseInfo.GetFilePath(type);
            var hashPath = LicenseInfo.GetHashFilePath(licensePath);
            if (!File.Exists(hashPath)) {
                throw new InvalidOperationException(Resources.LicenseInfo_Read_HashFileNotFound);
            }

            var expected = LicenseInfo.ReadHashFile(hashPath);

            // validate
            var actual = this.CreateHash(drivePath);
            // Compares whole byte sequences, so a truncated or padded hash file fails as well.
            if (!expected.SequenceEqual(actual)) {
                throw new InvalidOperationException(Resources.LicenseInfo_Read_InvalidHash);
            }
        }

        private static byte[] ReadHashFile(string hashPath) {
            using(var stream = new FileStream(hashPath, FileMode.Open, FileAccess.Read)){
                try {
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    return buffer;
                }
                finally {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Queries WMI for the Win32_LogicalDisk whose DeviceID equals drivePath, such as "C:", and
        /// returns its VolumeSerialNumber as text.
        /// </summary>
        private string GetHardDiskNumber(string drivePath) {
            ManagementObject mo = new ManagementObject(string.Format("Win32_LogicalDisk=\"{0}\"", drivePath));
            return mo.Properties["VolumeSerialNumber"].Value.ToString();
        }
    }
}
