using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace Welvatro.Data
{
    /// <summary>
    /// Reads and writes the program's XML files. The writer sorts members by name and writes no
    /// time stamps, so the same content always gives the same bytes.
    /// </summary>
    public static class XmlFile
    {
        /// <summary>
        /// Null for a missing or unreadable file.
        /// </summary>
        public static T Read<T>(string path) where T : class
        {
            if (!File.Exists(path))
                return null;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                    return Read<T>(stream);
            }
            catch (IOException)
            {
                return null;
            }
        }

        public static T Read<T>(Stream stream) where T : class
        {
            try
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
            catch (SerializationException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public static void Write<T>(string path, T content, bool indent)
        {
            using (FileStream stream = File.Create(path))
                Write(stream, content, indent);
        }

        public static void Write<T>(Stream stream, T content, bool indent)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = indent }))
                new DataContractSerializer(typeof(T)).WriteObject(writer, content);
        }
    }
}
