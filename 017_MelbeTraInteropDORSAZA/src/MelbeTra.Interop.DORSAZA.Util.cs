/*
 * Turns an object into a decimal byte count, a colon and the Base64 text of its binary-formatter
 * serialization, and turns such a string back into an object.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace MelbeTra.Interop.DORSAZA
{
	public class Util
	{
		public static string SerializeBase64(Object o)
		{
			Stream stream = new MemoryStream();
            
			IFormatter formatter = new BinaryFormatter();
			formatter.Serialize(stream, o);
			long size = stream.Length;
            byte[] binary = ((MemoryStream)stream).GetBuffer();
			// The number before the colon is the length of the encoded array.
			return binary.Length + ":" +
				Convert.ToBase64String(binary,0, binary.Length, Base64FormattingOptions.None);
		}

		public static Object DeserializeBase64(string s)
		{

			int colon = s.IndexOf(':');
			int size = Convert.ToInt32(s.Substring(0, colon));
			byte[] binary = Convert.FromBase64String(s.Substring(colon + 1));
		
		    // The stream covers only the first size bytes of the decoded array.
		    Stream stream = new MemoryStream(binary, 0, size);
			IFormatter formatter = new BinaryFormatter();
			Object o = formatter.Deserialize(stream);
			return o;
		}
	}
}
