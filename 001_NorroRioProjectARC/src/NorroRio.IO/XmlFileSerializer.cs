/*
 * Reads and writes objects of type T as XML files with XmlSerializer. The stream is opened with
 * the caller's FileMode, and the stream and writer are disposed when the call ends, even when it
 * throws.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace NorroRio.IO
{
    /// <summary>
    /// オブジェクトと XML ファイルの相互変換
    /// </summary>
    public static class XmlFileSerializer
    {
        /// <summary>
        /// オブジェクトを XML ファイルに書き込む。
        /// </summary>
        /// <param name="indent">インデントして書き込む場合は true</param>
        public static void Serialize<T>(string filePath, T obj, FileMode mode, bool indent = true)
        {
            // The caller's FileMode decides whether the file must already exist or is created;
            // Create starts from an empty file.
            using (var stream = new FileStream(filePath, mode, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = indent }))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }

        /// <summary>
        /// XML ファイルからオブジェクトを読み込む。
        /// </summary>
        /// <param name="shared">他のプロセスの書き込みを許して読む場合は true</param>
        public static T Deserialize<T>(string filePath, FileMode mode, bool shared = true)
        {
            // With shared true, other processes may still read and write the file during
            // deserialization; otherwise they may only read it.
            using (var stream = new FileStream(filePath, mode, FileAccess.Read, shared ? FileShare.ReadWrite : FileShare.Read))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
