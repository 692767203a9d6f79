using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;

using OVReadySDK.Logging;
using OVReadySDK.Properties;

namespace OVReadySDK.Util
{
    /// <summary>
    /// This class contains utility methods which provide generic (T) serialization
    /// capabilities for and from XML documents.
    /// </summary>
    internal class SerializationUtil
    {
        /// <summary>
        /// This method will serialize an object into an xml file, which can then be used
        /// in the future to deserialize from.
        /// Uses UTF-8 encoding
        /// </summary>
        /// <param name="filename">Full or partial path to file which will receive serialized object.</param>
        /// <param name="obj">The object to serialize.</param>
        /// <exception cref="InvalidOperationException">A <see cref="System.Xml.Serialization.XmlSerializer"/> cannot be constructed from type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.Stream"/> is null.</exception>
        public static void SerializeObjectToFile(string filename, object obj)
        {

            // Serialize the object and write it out
            using (StreamWriter output = new StreamWriter(filename, false, Encoding.UTF8))
            {
                // Serialization happens after the file is opened with append false, so a failed
                // serialize still leaves the file truncated.
                string serialized = SerializeObject(obj);
                output.Write(serialized);
            }
        }

        /// <summary>
        /// This method will serialize an object into an xml file, which can then be used
        /// in the future to deserialize from.
        /// Uses UTF-8 encoding
        /// </summary>
        /// <param name="filename">Full or partial path to file which will receive serialized object.</param>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="t">The type to treat obj as when serializing</param>
        /// <exception cref="InvalidOperationException">A <see cref="System.Xml.Serialization.XmlSerializer"/> cannot be constructed from type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.Stream"/> is null.</exception>
        public static void SerializeObjectToFile(string filename, object obj, Type t)
        {

            // Serialize the object and write it out
            using (StreamWriter output = new StreamWriter(filename, false, Encoding.UTF8))
            {
                // Serialization happens after the file is opened with append false, so a failed
                // serialize still leaves the file truncated.
                string serialized = SerializeObject(obj, t);
                output.Write(serialized);
            }
        }

        /// <summary>
        /// This method will deserialize an object given an xml file.
        /// Uses UTF-8 encoding
        /// </summary>
        /// <param name="filename">String representing the path to the file which contains the serialized object to
        /// be deserialized.</param>
        /// <returns>The deserialized object, of type T</returns>
        /// <exception cref="System.InvalidCastException">The serialized object is not of type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.TextReader"/> is null.</exception>
        public static T DeserializeObjectFromFile<T>(string filename)
            where T : class, new()
        {
            // Read in our document
            using (StreamReader input = new StreamReader(filename, Encoding.UTF8))
            {
                // Deserialize the object from the file contents
                return DeserializeObject<T>(input);
            }

        }

        /// <summary>
        /// This method will serialize an object into a string, which can then be used
        /// in the future to deserialize from.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <param name="cls">The type to treat obj as when serializing</param>
        /// <returns>A serialized string representing the object.</returns>
        /// <exception cref="InvalidOperationException">A <see cref="System.Xml.Serialization.XmlSerializer"/> cannot be constructed from type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.Stream"/> is null.</exception>
        public static string SerializeObject(object obj, Type cls)
        {
            // A null object produces an empty string rather than an exception, and
            // DeserializeObject turns an empty string back into null.
            if (obj == null)
            {
                return String.Empty;
            }

            // Make an xml serializer and have that
            // write out our object.
            XmlSerializer serializer;
            // Serializers are cached per type, one instance for each distinct Type.
            serializers_.TryGetValue(cls, out serializer);
            if (serializer == null)
            {
                serializer = new XmlSerializer(cls);
                serializers_[cls] = serializer;
            }

            // The StreamWriter writes a UTF-8 byte order mark, which UTF8ByteArrayToString strips
            // so the string starts with the XML declaration.
            MemoryStream memStream = new MemoryStream();
            using (StreamWriter writer = new StreamWriter(memStream, Encoding.UTF8))
            {
                serializer.Serialize(writer, obj);
            }

            // ToArray still works after the using block has disposed the writer and closed the
            // stream.
            byte[] characters = memStream.ToArray();
            return UTF8ByteArrayToString(characters);
        }

        /// <summary>
        /// This method will serialize an object into a string, which can then be used
        /// in the future to deserialize from.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <returns>A serialized string representing the object.</returns>
        /// <exception cref="InvalidOperationException">A <see cref="System.Xml.Serialization.XmlSerializer"/> cannot be constructed from type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.Stream"/> is null.</exception>
        public static string SerializeObject(object obj)
        {
            // Unlike the overload taking a Type, a null obj throws NullReferenceException here
            // before the null check is reached.
            return SerializeObject(obj, obj.GetType());
        }

        /// <summary>
        /// This method will deserialize an object given a string.
        /// </summary>
        /// <param name="t">The type of the object to deserialize.</param>
        /// <param name="s">The serialized string representing the object to deserialize.</param>
        /// <returns>The Deserialized object, or null if the string is null or empty</returns>
        /// <exception cref="InvalidOperationException">There is an error deserializing the object.</exception>
        public static object DeserializeObject(Type t, string s)
        {            
            // The whole input string is logged at debug level, so large payloads appear in full in
            // the log.
            if(mLog.IsDebugEnabled)
                mLog.Debug(string.Format("Deserializing type {0} from string \n {1}", t, s));

            // Null or empty input returns null without touching the serializer cache.
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }

            XmlSerializer serializer;
            // Shares the per-type serializer cache with the serialize methods.
            serializers_.TryGetValue(t, out serializer);
            if (null == serializer)
            {
                serializer = new XmlSerializer(t);
                serializers_[t] = serializer;
            }

            // We're doing a little bit of trimming here 
            string trimmed = s.Trim();
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // Trimming removes leading whitespace, which would otherwise make an XML declaration
            // invalid.
            XmlReader xmlReader = XmlReader.Create(new StringReader(trimmed), readerSettings);
            object obj = serializer.Deserialize(xmlReader);
            
            return obj;
        }

        /// <summary>
        /// This method will deserialize an object given a TextReader
        /// </summary>
        /// <param name="reader">The reader which will produce a serialized object to be deserialized.</param>
        /// <returns>The Deserialized object, of type T</returns>
        /// <exception cref="System.InvalidCastException">The serialized object is not of type T.</exception>
        /// <exception cref="System.ArgumentNullException">The <see cref="System.IO.TextReader"/> is null.</exception>
        public static T DeserializeObject<T>(TextReader reader)
            where T : class, new()
        {
            // check for valid reader
            if (null == reader)
            {
                // This check covers the TextReader only; a missing file fails earlier when the
                // StreamReader is constructed in DeserializeObjectFromFile.
                throw new ArgumentNullException("reader");
            }

            Type cls = typeof(T);
            XmlSerializer serializer;
            serializers_.TryGetValue(cls, out serializer);
            if (null == serializer)
            {
                serializer = new XmlSerializer(cls);
                serializers_[cls] = serializer;
            }

            // Malformed XML surfaces as InvalidOperationException from Deserialize; the cast below
            // throws InvalidCastException if the root maps to a different type.
            object obj = serializer.Deserialize(reader);
            return (T)obj;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Converts a byte[] (as in UTF-8) that might or might not have a BOM to a System.String
        /// </summary>
        /// <param name="characters">The UTF-8 bytes to convert</param>
        /// <returns>The decoded string without a leading BOM</returns>
        //----------------------------------------------------------------------
        private static string UTF8ByteArrayToString(byte[] characters)
        {
            byte[] bytesToConvert = characters;
            // Length must exceed 3, so an input of exactly the three BOM bytes is decoded as-is
            // instead of becoming empty.
            if (characters.Length > 3 && characters[0] == 0xEF && characters[1] == 0xBB && characters[2] == 0xBF)
            {
                // Example: 10 input bytes with a BOM give 7 bytes copied starting at index 3.
                bytesToConvert = new byte[bytesToConvert.Length - 3];
                Array.Copy(characters, 3, bytesToConvert, 0, bytesToConvert.Length);
               
            }
            UTF8Encoding encoding = new UTF8Encoding();

            String constructedString = encoding.GetString(bytesToConvert);

            return (constructedString);
        }


        /// <summary>
        /// Dictionary is not thread-safe, so concurrent first use of a type from several threads
        /// can race on this cache.
        /// </summary>
        static private readonly Dictionary<Type, XmlSerializer> serializers_ = new Dictionary<Type, XmlSerializer>();
        static private readonly ILog mLog = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
