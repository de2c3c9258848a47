/*
 * Writes an ISerializable object to a file with BinaryFormatter and reads one back. Reads are
 * limited by a binder to types from this assembly that implement ISerializable. Both methods open
 * the file themselves and close it in a finally block whose own failures are swallowed.
 * OptionsData.Load and Save elsewhere go through these two methods.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace KinectArtillery.Main.Helper
{
    /// <summary>
    /// Binary serialization helper class.
    /// </summary>
    public class SerializationHelper
    {
        /// <summary>
        /// Only allows types of this program's own assembly to be deserialized.
        /// </summary>
        private sealed class OwnTypesBinder : SerializationBinder
        {
            /// <summary>
            /// The formatter calls this for each type named in the stream, and a thrown
            /// SerializationException stops the whole deserialization. The assembly check compares
            /// simple names only, so the version and culture parts of the name are ignored.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly ownAssembly = typeof(SerializationHelper).Assembly;

                if (assemblyName == null || new AssemblyName(assemblyName).Name != ownAssembly.GetName().Name)
                {
                    throw new SerializationException("Type not allowed.");
                }

                Type type = ownAssembly.GetType(typeName);

                // A type that exists in this assembly but does not implement ISerializable is
                // rejected as well.
                if (type == null || !typeof(ISerializable).IsAssignableFrom(type))
                {
                    throw new SerializationException("Type not allowed.");
                }

                return type;
            }
        }

        /// <summary>
        /// Serializes an ISerializable object and stores it under the given filename.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="objectToSerialize"></param>
        public static bool SerializeObject(string filename, ISerializable objectToSerialize)
        {
            Stream stream = null;

            try
            {
                // FileMode.Create truncates an existing file, so a failed Serialize can leave a
                // partial or empty file behind.
                stream = File.Open(filename, FileMode.Create);
                BinaryFormatter bFormatter = new BinaryFormatter();

                bFormatter.Serialize(stream, objectToSerialize);

                return true;
            }
            catch (IOException e)
            {
                // Only IOException is caught here. Outside debug it makes the method return false,
                // while any other exception reaches the caller.
                if (Constants.DEBUG)
                {
                    throw e;
                }
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                    // pass
                }
            }

            return false;
        }

        /// <summary>
        /// Deserializes an ISerializable object from the given filename
        /// and returns it.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static ISerializable DeserializeObject(string filename)
        {
            Stream stream = null;

            try
            {
                // FileMode.Open throws if the file does not exist, and the catch rethrows it, so
                // callers such as OptionsData.Load must handle the failure.
                stream = File.Open(filename, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Binder = new OwnTypesBinder();

                return (ISerializable)bFormatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                    // pass
                }
            }
        }
    }
}
