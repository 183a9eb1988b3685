using System.IO;
using System.Runtime.Serialization;

namespace Daldaren.Serialization
{
    /// <summary>
    /// Serialize the object to a memory stream and then read the object
    /// back from the stream.
    /// </summary>
    public class DeepCloner
    {
        private static IFormatter formatter;
        private static MemoryStream stream;
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Serialize the object to a memory stream and then read the object
        /// back from the stream, to perform a full deep clone.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object MakeDeepClone(object obj)
        {
            // A null input gives a null clone rather than passing null to the formatter.
            if (obj == null)
            {
                return null;
            }

            lock (syncRoot)
            {
                // Lazily create the stream and formatter
                if (stream == null || formatter == null)
                {
                    stream = new MemoryStream();
                    formatter = new MMDLFormatter(null);
                }

                // The stream and formatter are shared by every call. Rewinding means each clone
                // overwrites from the start, and only the graph just written is read back.
                stream.Position = 0;
                formatter.Serialize(stream, obj);
                // Rewind to read back exactly the bytes written above.
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
