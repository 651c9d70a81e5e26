// Stands in for the maker's framework library (BRARETEC, formerly YG): object (de)serialization and compression.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using BRARETEC.Exceptions;
using Newtonsoft.Json;

namespace BRARETEC.Serialization
{
    /// <summary>
    /// Wire formats. Names of older framework versions that mean the same format share a value;
    /// when several are combined the first in the order Binary, Xml, SoapXML, Json, Ascii, Text is used.
    /// </summary>
    [Flags]
    public enum SerializationMode
    {
        /// <summary>.NET binary formatter.</summary>
        Binary = 1,
        BinaryFormatter = Binary,
        Compact = Binary,

        /// <summary>
        /// XML serializer; the type travels as a processing instruction before the root element.
        /// A string (already text, e.g. an XML document or a command line) is sent as UTF-8 text as it is.
        /// </summary>
        Xml = 2,
        XML = Xml,

        /// <summary>SOAP formatter.</summary>
        SoapXML = 4,

        /// <summary>Json.NET; object type names travel as $type.</summary>
        Json = 8,

        /// <summary>Plain ASCII text: a message is a string.</summary>
        StringAscii = 16,
        ASCII = StringAscii,

        /// <summary>Plain UTF-8 text: a message is a string.</summary>
        StringUtf8 = 32,
        String = StringUtf8,
        StringSerialization = StringUtf8,
        Plain = StringUtf8,
        TextSerialized = StringUtf8
    }

    public class Serializer
    {
        private const string TypeInstruction = "clr-type";
        private const string ExtraTypesInstruction = "clr-extra-types";

        private static readonly object XmlWriteLock = new object();

        private static readonly ConcurrentDictionary<string, XmlSerializer> XmlSerializers = new ConcurrentDictionary<string, XmlSerializer>();

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        private readonly OrderedQueue _queue = new OrderedQueue();

        /// <summary>Resolves the types the binary and SOAP formatters read; null reads every type.</summary>
        public SerializationBinder Binder { get; set; }

        public void Serialize(MemoryStream stream, object data, SerializationMode mode)
        {
            switch (Effective(mode))
            {
                case SerializationMode.Binary:
                    new BinaryFormatter().Serialize(stream, data);
                    break;
                case SerializationMode.Xml:
                    SerializeXml(stream, data);
                    break;
                case SerializationMode.SoapXML:
                    new SoapFormatter().Serialize(stream, data);
                    break;
                case SerializationMode.Json:
                    WriteText(stream, JsonConvert.SerializeObject(data, typeof(object), JsonSettings), Encoding.UTF8);
                    break;
                case SerializationMode.StringAscii:
                    WriteText(stream, data?.ToString() ?? string.Empty, Encoding.ASCII);
                    break;
                default:
                    WriteText(stream, data?.ToString() ?? string.Empty, Encoding.UTF8);
                    break;
            }
        }

        public object Deserialize(MemoryStream stream, SerializationMode mode)
        {
            stream.Position = 0;
            switch (Effective(mode))
            {
                case SerializationMode.Binary:
                    return new BinaryFormatter { Binder = Binder }.Deserialize(stream);
                case SerializationMode.Xml:
                    return DeserializeXml(stream);
                case SerializationMode.SoapXML:
                    return new SoapFormatter { Binder = Binder }.Deserialize(stream);
                case SerializationMode.Json:
                    return JsonConvert.DeserializeObject<object>(Encoding.UTF8.GetString(stream.ToArray()), JsonSettings);
                case SerializationMode.StringAscii:
                    return Encoding.ASCII.GetString(stream.ToArray());
                default:
                    return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public IAsyncResult BeginSerialize(MemoryStream stream, object data, SerializationMode mode, object state, AsyncCallback callback)
        {
            return _queue.Enqueue<object>(() =>
            {
                Serialize(stream, data, mode);
                return stream;
            }, callback, state);
        }

        /// <summary>Returns the stream given to BeginSerialize, holding the data.</summary>
        public object EndSerialize(IAsyncResult result)
        {
            try
            {
                return OrderedQueue.End<object>(result);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Serialize");
                return new MemoryStream();
            }
        }

        public IAsyncResult BeginDeserialize(MemoryStream stream, SerializationMode mode, object state, AsyncCallback callback)
        {
            return _queue.Enqueue(() => Deserialize(stream, mode), callback, state);
        }

        /// <summary>The object read; null (reported to the ExceptionHandler) when the data could not be read.</summary>
        public object EndDeserialize(IAsyncResult result)
        {
            try
            {
                return OrderedQueue.End<object>(result);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Deserialize");
                return null;
            }
        }

        /// <summary>Reads an XML document of the given type (extra types are known to the XML serializer).</summary>
        public object DeserializeDataXML(Stream stream, Type type, List<Type> extraTypes, Encoding encoding)
        {
            var serializer = new XmlSerializer(type, (extraTypes ?? new List<Type>()).ToArray());
            using (var reader = new StreamReader(stream, encoding ?? Encoding.UTF8))
            {
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>Writes an object as an XML document of its type (extra types are known to the XML serializer).</summary>
        public void SerializeDataXML(Stream stream, object data, List<Type> extraTypes, Encoding encoding)
        {
            var serializer = new XmlSerializer(data.GetType(), (extraTypes ?? new List<Type>()).ToArray());
            var writer = new StreamWriter(stream, encoding ?? Encoding.UTF8);
            serializer.Serialize(writer, data);
            writer.Flush();
        }

        private static SerializationMode Effective(SerializationMode mode)
        {
            foreach (var m in new[] { SerializationMode.Binary, SerializationMode.Xml, SerializationMode.SoapXML, SerializationMode.Json, SerializationMode.StringAscii, SerializationMode.StringUtf8 })
            {
                if ((mode & m) != 0)
                    return m;
            }
            return SerializationMode.StringUtf8;
        }

        private static void WriteText(MemoryStream stream, string text, Encoding encoding)
        {
            var bytes = encoding.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void SerializeXml(MemoryStream stream, object data)
        {
            if (data is string text)
            {
                WriteText(stream, text, Encoding.UTF8);
                return;
            }
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, CheckCharacters = false, Encoding = new UTF8Encoding(false) };
            // the runtime types of a collection's items travel along as extra types (e.g. a List<object> of packets)
            var extraTypes = data is System.Collections.IEnumerable items
                ? items.Cast<object>().Where(i => i != null).Select(i => i.GetType()).Distinct().ToArray()
                : new Type[0];
            // One object may go out through several connections at once (a layout sent to preview
            // and outputs); a DataTable in it cannot write its schema on two threads at a time.
            lock (XmlWriteLock)
            using (var writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteProcessingInstruction(TypeInstruction, data.GetType().AssemblyQualifiedName);
                if (extraTypes.Length > 0)
                    writer.WriteProcessingInstruction(ExtraTypesInstruction, string.Join("|", extraTypes.Select(t => t.AssemblyQualifiedName)));
                GetXmlSerializer(data.GetType(), extraTypes).Serialize(writer, data);
            }
        }

        private static object DeserializeXml(MemoryStream stream)
        {
            var settings = new XmlReaderSettings { CheckCharacters = false, CloseInput = false };
            using (var reader = XmlReader.Create(stream, settings))
            {
                Type type = null;
                var extraTypes = new Type[0];
                while (SafeRead(reader) && reader.NodeType != XmlNodeType.Element)
                {
                    if (reader.NodeType == XmlNodeType.ProcessingInstruction && reader.Name == TypeInstruction)
                        type = FindType(reader.Value.Trim());
                    if (reader.NodeType == XmlNodeType.ProcessingInstruction && reader.Name == ExtraTypesInstruction)
                        extraTypes = reader.Value.Split('|').Select(n => FindType(n.Trim())).Where(t => t != null).ToArray();
                }
                if (type != null)
                    return GetXmlSerializer(type, extraTypes).Deserialize(reader);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>Serializers with extra types are generated once per type combination (the runtime caches none of them).</summary>
        private static XmlSerializer GetXmlSerializer(Type type, Type[] extraTypes)
        {
            var key = type.AssemblyQualifiedName + "|" + string.Join("|", extraTypes.Select(t => t.AssemblyQualifiedName));
            return XmlSerializers.GetOrAdd(key, k => new XmlSerializer(type, extraTypes));
        }

        private static bool SafeRead(XmlReader reader)
        {
            try
            {
                return reader.Read();
            }
            catch (XmlException)
            {
                return false; // plain text, not an XML document
            }
        }

        private static Type FindType(string name)
        {
            var type = Type.GetType(name);
            if (type != null)
                return type;
            var fullName = name.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }
    }

    /// <summary>
    /// Runs the Begin... work of one instance on the thread pool one after the other, in the order of the calls,
    /// so messages sent back to back leave in that order.
    /// </summary>
    internal class OrderedQueue
    {
        private readonly object _gate = new object();
        private Task _tail = Task.FromResult(0);

        public IAsyncResult Enqueue<T>(Func<T> work, AsyncCallback callback, object state)
        {
            var result = new QueuedResult<T>(state);
            lock (_gate)
            {
                _tail = _tail.ContinueWith(_ =>
                {
                    result.Run(work);
                    callback?.Invoke(result);
                }, TaskScheduler.Default);
            }
            return result;
        }

        public static T End<T>(IAsyncResult result)
        {
            var queued = (QueuedResult<T>)result;
            queued.AsyncWaitHandle.WaitOne();
            if (queued.Error != null)
                throw new InvalidOperationException(queued.Error.Message, queued.Error);
            return queued.Value;
        }

        private class QueuedResult<T> : IAsyncResult
        {
            private readonly ManualResetEvent _done = new ManualResetEvent(false);

            public QueuedResult(object state)
            {
                AsyncState = state;
            }

            public T Value { get; private set; }

            public Exception Error { get; private set; }

            public object AsyncState { get; }

            public WaitHandle AsyncWaitHandle => _done;

            public bool CompletedSynchronously => false;

            public bool IsCompleted { get; private set; }

            public void Run(Func<T> work)
            {
                try
                {
                    Value = work();
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
                IsCompleted = true;
                _done.Set();
            }
        }
    }
}

namespace BRARETEC.Compression
{
    /// <summary>GZip compression of whole messages (both ends must use it).</summary>
    public class Compression
    {
        private readonly BRARETEC.Serialization.OrderedQueue _queue = new BRARETEC.Serialization.OrderedQueue();

        public byte[] Compress(MemoryStream stream)
        {
            var data = stream.ToArray();
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        public byte[] Decompress(MemoryStream stream)
        {
            stream.Position = 0;
            using (var gzip = new GZipStream(stream, CompressionMode.Decompress, true))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }

        public IAsyncResult BeginCompress(MemoryStream stream, AsyncCallback callback)
        {
            return _queue.Enqueue(() => Compress(stream), callback, null);
        }

        public byte[] EndCompress(IAsyncResult result)
        {
            try
            {
                return BRARETEC.Serialization.OrderedQueue.End<byte[]>(result);
            }
            catch (Exception ex)
            {
                BRARETEC.Exceptions.ExceptionHandler.HandleException(ex, "Compress");
                return new byte[0];
            }
        }

        public IAsyncResult BeginDecompress(MemoryStream stream, AsyncCallback callback)
        {
            return _queue.Enqueue(() => Decompress(stream), callback, null);
        }

        public byte[] EndDecompress(IAsyncResult result)
        {
            try
            {
                return BRARETEC.Serialization.OrderedQueue.End<byte[]>(result);
            }
            catch (Exception ex)
            {
                BRARETEC.Exceptions.ExceptionHandler.HandleException(ex, "Decompress");
                return new byte[0];
            }
        }
    }
}
