/*
 * Deep-copies an object by binary-serializing it into a memory stream and deserializing it back,
 * so every type in the object graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace UI
{
    public static class ExtObject
    {
        public static T DeepCopy<T>(this T objectToCopy)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, objectToCopy);
            stream.Position = 0;
            T result = (T)binaryFormatter.Deserialize(stream);
            stream.Close();
            stream.Dispose();
            return result;
        }
    }
}
