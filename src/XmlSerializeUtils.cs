/*
 * Converts objects to and from text XML with XmlSerializer, and to and from binary form with
 * BinaryFormatter, in memory or through files. Binary reads go through ExpectedTypesBinder, which
 * admits only types reachable from the requested type. Failure handling differs per method: some
 * return null or default, some throw, and the file readers wrap the cause. The ToXMLBytes and
 * XmlData methods produce BinaryFormatter output, not XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LandeNex
{
    /// <summary>
    /// XML Serializer Class
    /// </summary>
    public class XmlSerializeUtils
    {
        /// <summary> Lets the binary formatter make only the types that the expected type's fields can hold </summary>
        private class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Closed set of admitted types, filled once by the constructor.
            /// </summary>
            private readonly HashSet<Type> ovTypes = new HashSet<Type>();

            public ExpectedTypesBinder(Type argType)
            {
                Add(argType);
            }

            /// <summary>
            /// Adds a type, then recurses into its array element type, its generic arguments, and
            /// the declared types of every instance field not marked NonSerialized, along the base
            /// chain. HashSet.Add returns false on a repeat, which ends recursion on
            /// self-referencing types. Only declared field types are collected, so a value whose
            /// runtime type differs from its field's declared type is rejected.
            /// </summary>
            private void Add(Type argType)
            {
                if (argType == null || !ovTypes.Add(argType))
                    return;
                Add(argType.GetElementType());
                foreach (Type lvArgument in argType.GetGenericArguments())
                    Add(lvArgument);
                for (Type lvType = argType; lvType != null; lvType = lvType.BaseType)
                    foreach (FieldInfo lvField in lvType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!lvField.IsNotSerialized)
                            Add(lvField.FieldType);
            }

            public override Type BindToType(string argAssemblyName, string argTypeName)
            {
                // Assembly-qualified lookup; a type that cannot be loaded is treated the same as
                // one outside the set.
                Type lvType = Type.GetType(argTypeName + ", " + argAssemblyName);
                if (lvType == null || !ovTypes.Contains(lvType))
                    throw new SerializationException("Unexpected type " + argTypeName);
                return lvType;
            }
        }

        /// <summary> from </summary>
        /// <typeparam name="T">from string to Object</typeparam> 
        /// <param name="argXml">xml string</param> 
        /// <returns>deserialize object</returns>
        public static T From<T>(string argXml) where T : class, new()
        {
            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            byte[] requestBytes = encoding.GetBytes(argXml);
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(requestBytes, 0, requestBytes.Length);
            memoryStream.Position = 0;

            // DTDs are prohibited and no resolver is set, so no external entities or documents are
            // fetched while reading.
            XmlReader xr = new XmlTextReader(memoryStream) { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit };
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            // Malformed XML or a mismatched root element throws InvalidOperationException from
            // XmlSerializer.
            return (T)serializer.Deserialize(xr);
        }

        /// <summary>  To xml </summary>
        /// <typeparam name="T">from object to string</typeparam> 
        /// <param name="obj">for xml type</param> 
        /// <returns>xml as a string </returns>
        public static string ToXML<T>(T obj)
        {
            try
            {
                System.IO.MemoryStream memoryStream = new MemoryStream();
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

                // UTF8Encoding(false) writes no byte order mark, so the decoded string does not
                // start with a BOM character.
                XmlTextWriter writer = new XmlTextWriter(memoryStream, new System.Text.UTF8Encoding(false));
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                // An empty prefix and namespace pair stops the serializer from adding the xsi and
                // xsd declarations to the root element.
                namespaces.Add("", "");
                serializer.Serialize(writer, obj, namespaces);

                return encoding.GetString(memoryStream.ToArray());
            }
            catch (Exception)
            {
                // Any failure, such as a type XmlSerializer cannot handle, gives null;
                // SerializeXmlStringFile turns that null into an exception.
                return null;
            }
        }

        /// <summary>
        /// StreamReader detects the encoding. A missing file throws a plain Exception naming the
        /// path, not FileNotFoundException.
        /// </summary>
        public static T DeserializeXmlStringFile<T>(string argFileName) where T : class, new()
        {
            if (File.Exists(argFileName))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (TextReader reader = new StreamReader(argFileName))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            else
            {
                throw new Exception("Can't find file " + argFileName);
            }
        }

        public static void SerializeXmlStringFile<T>(T obj, String argFileName)
        {
            string XmlMessage = ToXML<T>(obj);

            if (XmlMessage == null)
            {
                throw new Exception("Can't serialize " + typeof(T).Name + " to " + argFileName);
            }

            try
            {
                // Deletion failures are ignored; the StreamWriter below overwrites the file
                // anyway, or throws if it cannot open it.
                if (File.Exists(argFileName))
                {
                    System.IO.File.Delete(argFileName);
                }
            }
            catch (Exception)
            {
            }

            // StreamWriter's default encoding is UTF-8 without a BOM.
            TextWriter tw = new StreamWriter(argFileName);
            tw.Write(XmlMessage);
            tw.Close();

        }

        /// <summary> to XML bytes</summary>
        /// <typeparam name="T">from object to byte array</typeparam> 
        /// <param name="obj">for xml type</param> 
        /// <returns>xml Bytes</returns>
        public static byte[] ToXMLBytes<T>(T obj)
        {
            // Produces BinaryFormatter output, not XML. It returns null when the graph holds a
            // type not marked serializable, which raises SerializationException; other exceptions
            // propagate.
            using (var stream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                try
                {
                    serializer.Serialize(stream, obj);
                    return stream.ToArray();
                }
                catch (SerializationException)
                {
                    return null;
                }
            }
        }

        public static T FromBytes<T>(byte[] argXml) where T : class, new()
        {
            MemoryStream memoryStream = new MemoryStream();

            try
            {
                memoryStream.Write(argXml, 0, argXml.Length);
                memoryStream.Position = 0;

                // The binder rejects any type in the stream outside the set built from T. That
                // raises SerializationException, which becomes null here.
                var serializer = new BinaryFormatter() { Binder = new ExpectedTypesBinder(typeof(T)) };
                try
                {
                    return (T)serializer.Deserialize(memoryStream);
                }
                catch (SerializationException)
                {
                    return default(T);
                }
            }
            catch (Exception)
            {
                // Covers everything else, such as a null argXml or an InvalidCastException when
                // the result is not a T, and also returns null.
                return default(T);
            }
        }


        public static T DeserializeXmlDataFile<T>(string argFileName) where T : class, new()
        {
            try
            {
                var allBytes = File.ReadAllBytes(argFileName);

                // FromBytes returns null on any failure, so null becomes a SerializationException
                // here, which the catch below wraps.
                return XmlSerializeUtils.FromBytes<T>(allBytes) ?? throw new SerializationException("Can't deserialize " + typeof(T).Name);
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file, leaves as a plain Exception whose
                // message starts "Deserialize File " and whose InnerException holds the cause.
                throw new Exception("Deserialize File " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Serializes fully in memory before writing, so a SerializationException returns false
        /// without touching the file; file write errors propagate.
        /// </summary>
        public static bool SerializeXmlDataFile<T>(String argFileName, T obj)
        {
            using (var stream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                try
                {
                    serializer.Serialize(stream, obj);

                    File.WriteAllBytes(argFileName, stream.ToArray());

                    return true;
                }
                catch (SerializationException)
                {
                    return false;
                }
            }
        }
    }

}
