/*
 * Deep-copies an object by serializing it with BinaryFormatter into memory and deserializing the
 * result, so the copy shares no references with the source.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


#region ObjectCopier
public static class ObjectCopier {
    public static T Clone<T>(T source)
    {
        // A type not marked serializable only gets a log message, and the copy is still attempted.
        if (!typeof(T).IsSerializable)
        {
            Debug.Log("The type must be serializable.");
        }
        
        // Don't serialize a null object, simply return the default for that object
        if (object.ReferenceEquals(source, null))
        {
            return default(T);
        }

        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
			return (T)formatter.Deserialize(stream);
        }
    }
}
#endregion
