// Stands in for the maker's framework library (BRARETEC, formerly YG): message framing on byte streams.
using System;
using System.Collections.Generic;

namespace BRARETEC.Buffer
{
    /// <summary>
    /// How a byte stream is cut into messages. Several names of older framework versions mean the same framing.
    /// </summary>
    [Flags]
    public enum ByteBufferMode
    {
        /// <summary>A message ends with Signature (a terminator such as '\r').</summary>
        Signature = 0,
        HasSignature = Signature,
        Terminator = Signature,
        ReadOnEnd = Signature,
        Str = Signature,

        /// <summary>A message runs from StartSignature to Signature (device protocols such as 0x01...0x04).</summary>
        StartAndEndSignature = 1,
        HasStartAndEndSignature = StartAndEndSignature,

        /// <summary>
        /// StartSignature, 4-byte length, data, Signature: binary payloads may contain the signature bytes.
        /// </summary>
        Packaged = 2,
        Messages = Packaged,
        UseStaticSignature = Packaged,
        StartAndEnd = Packaged,

        /// <summary>4-byte length, data.</summary>
        BlockLengthHeader = 4,

        /// <summary>Every piece read is one message as it came.</summary>
        Queue = 8,

        /// <summary>Marks text (UTF-8) payloads; does not change the framing.</summary>
        UTF8 = 16
    }

    [Serializable]
    public class ByteBufferSettings
    {
        public ByteBufferSettings()
        {
            Mode = ByteBufferMode.Packaged;
            StartSignature = new byte[] { 0x01 };
            Signature = new byte[] { 0x04 };
            AppendSignature = false;
            CutOffSignature = true;
        }

        public ByteBufferMode Mode { get; set; }

        public byte[] StartSignature { get; set; }

        /// <summary>The end signature (terminator).</summary>
        public byte[] Signature { get; set; }

        /// <summary>Outgoing data gets the signatures (or the length header) added.</summary>
        public bool AppendSignature { get; set; }

        /// <summary>Incoming messages are given without their signatures.</summary>
        public bool CutOffSignature { get; set; }

        public override string ToString()
        {
            return Mode + " " + BitConverter.ToString(StartSignature ?? new byte[0]) + " / " + BitConverter.ToString(Signature ?? new byte[0]);
        }
    }

    /// <summary>
    /// Receive buffer of a connection: bytes read into ReceiveBuffer are handed to Analyze, which keeps
    /// incomplete data for the next read and returns every complete message.
    /// </summary>
    public class ByteBuffer
    {
        private const int DefaultReceiveBufferSize = 8192;
        private const int LengthHeaderSize = 4;

        private byte[] _pending = new byte[0];

        public ByteBuffer(ByteBufferSettings settings)
        {
            Settings = settings ?? new ByteBufferSettings();
            ReceiveBuffer = new byte[DefaultReceiveBufferSize];
        }

        public ByteBufferSettings Settings { get; }

        /// <summary>The array a socket reads into.</summary>
        public byte[] ReceiveBuffer { get; private set; }

        public void CheckAndIncreaseReceiveBufferSize(int size)
        {
            if (ReceiveBuffer.Length < size)
                ReceiveBuffer = new byte[size];
        }

        public static byte[] GetBufferSequence(byte[] buffer, int offset, int count)
        {
            var result = new byte[count];
            System.Buffer.BlockCopy(buffer, offset, result, 0, count);
            return result;
        }

        public bool NeedsSignatureAppending()
        {
            return NeedsSignatureAppending(Settings);
        }

        public static bool NeedsSignatureAppending(ByteBufferSettings settings)
        {
            return settings != null && settings.AppendSignature && (settings.Mode & ByteBufferMode.Queue) == 0;
        }

        public byte[] AppendSignature(byte[] data)
        {
            return AppendSignature(Settings, data);
        }

        /// <summary>Builds the frame of one outgoing message.</summary>
        public static byte[] AppendSignature(ByteBufferSettings settings, byte[] data)
        {
            var start = settings.StartSignature ?? new byte[0];
            var end = settings.Signature ?? new byte[0];
            var parts = new List<byte[]>();
            switch (Framing(settings.Mode))
            {
                case ByteBufferMode.Packaged:
                    parts.Add(start);
                    parts.Add(BitConverter.GetBytes(data.Length));
                    parts.Add(data);
                    parts.Add(end);
                    break;
                case ByteBufferMode.BlockLengthHeader:
                    parts.Add(BitConverter.GetBytes(data.Length));
                    parts.Add(data);
                    break;
                case ByteBufferMode.StartAndEndSignature:
                    parts.Add(start);
                    parts.Add(data);
                    parts.Add(end);
                    break;
                default:
                    parts.Add(data);
                    parts.Add(end);
                    break;
            }
            return Concat(parts);
        }

        /// <summary>
        /// Takes the first bytesReceived bytes of ReceiveBuffer and returns the messages that are complete now.
        /// </summary>
        public IEnumerable<byte[]> Analyze(int bytesReceived)
        {
            var messages = new List<byte[]>();
            if (bytesReceived <= 0)
                return messages;
            var data = new byte[_pending.Length + bytesReceived];
            System.Buffer.BlockCopy(_pending, 0, data, 0, _pending.Length);
            System.Buffer.BlockCopy(ReceiveBuffer, 0, data, _pending.Length, bytesReceived);

            int consumed;
            switch (Framing(Settings.Mode))
            {
                case ByteBufferMode.Queue:
                    messages.Add(data);
                    consumed = data.Length;
                    break;
                case ByteBufferMode.Packaged:
                    consumed = SplitPackaged(data, messages);
                    break;
                case ByteBufferMode.BlockLengthHeader:
                    consumed = SplitLengthHeader(data, messages);
                    break;
                case ByteBufferMode.StartAndEndSignature:
                    consumed = SplitStartAndEnd(data, messages);
                    break;
                default:
                    consumed = SplitEnd(data, messages);
                    break;
            }
            _pending = GetBufferSequence(data, consumed, data.Length - consumed);
            return messages;
        }

        private static ByteBufferMode Framing(ByteBufferMode mode)
        {
            if ((mode & ByteBufferMode.Queue) != 0) return ByteBufferMode.Queue;
            if ((mode & ByteBufferMode.Packaged) != 0) return ByteBufferMode.Packaged;
            if ((mode & ByteBufferMode.BlockLengthHeader) != 0) return ByteBufferMode.BlockLengthHeader;
            if ((mode & ByteBufferMode.StartAndEndSignature) != 0) return ByteBufferMode.StartAndEndSignature;
            return ByteBufferMode.Signature;
        }

        private int SplitEnd(byte[] data, List<byte[]> messages)
        {
            var end = Settings.Signature;
            if (end == null || end.Length == 0)
            {
                messages.Add(data);
                return data.Length;
            }
            int pos = 0;
            int found;
            while ((found = IndexOf(data, end, pos)) >= 0)
            {
                int stop = Settings.CutOffSignature ? found : found + end.Length;
                messages.Add(GetBufferSequence(data, pos, stop - pos));
                pos = found + end.Length;
            }
            return pos;
        }

        private int SplitStartAndEnd(byte[] data, List<byte[]> messages)
        {
            var start = Settings.StartSignature ?? new byte[0];
            var end = Settings.Signature ?? new byte[0];
            if (start.Length == 0)
                return SplitEnd(data, messages);
            int pos = 0;
            while (true)
            {
                int s = IndexOf(data, start, pos);
                if (s < 0)
                    return Math.Max(pos, data.Length - start.Length + 1); // nothing before a start signature is kept
                int e = IndexOf(data, end, s + start.Length);
                if (e < 0)
                    return s;
                if (Settings.CutOffSignature)
                    messages.Add(GetBufferSequence(data, s + start.Length, e - s - start.Length));
                else
                    messages.Add(GetBufferSequence(data, s, e + end.Length - s));
                pos = e + end.Length;
            }
        }

        private int SplitPackaged(byte[] data, List<byte[]> messages)
        {
            var start = Settings.StartSignature ?? new byte[0];
            var end = Settings.Signature ?? new byte[0];
            int pos = 0;
            while (true)
            {
                int s = IndexOf(data, start, pos);
                if (s < 0)
                    return Math.Max(pos, data.Length - start.Length + 1);
                int header = s + start.Length;
                if (data.Length < header + LengthHeaderSize)
                    return s;
                int length = BitConverter.ToInt32(data, header);
                if (length < 0)
                {
                    pos = s + 1; // no frame starts here
                    continue;
                }
                long frameEnd = (long)header + LengthHeaderSize + length + end.Length;
                if (data.Length < frameEnd)
                    return s;
                int endPos = header + LengthHeaderSize + length;
                if (IndexOf(data, end, endPos) != endPos)
                {
                    pos = s + 1; // corrupted frame: search the next start signature
                    continue;
                }
                if (Settings.CutOffSignature)
                    messages.Add(GetBufferSequence(data, header + LengthHeaderSize, length));
                else
                    messages.Add(GetBufferSequence(data, s, (int)frameEnd - s));
                pos = (int)frameEnd;
            }
        }

        private static int SplitLengthHeader(byte[] data, List<byte[]> messages)
        {
            int pos = 0;
            while (data.Length - pos >= LengthHeaderSize)
            {
                int length = BitConverter.ToInt32(data, pos);
                if (length < 0 || data.Length - pos - LengthHeaderSize < length)
                    break;
                messages.Add(GetBufferSequence(data, pos + LengthHeaderSize, length));
                pos += LengthHeaderSize + length;
            }
            return pos;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            if (pattern.Length == 0)
                return from <= data.Length ? from : -1;
            for (int i = Math.Max(0, from); i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        private static byte[] Concat(List<byte[]> parts)
        {
            int total = 0;
            foreach (var p in parts) total += p.Length;
            var result = new byte[total];
            int offset = 0;
            foreach (var p in parts)
            {
                System.Buffer.BlockCopy(p, 0, result, offset, p.Length);
                offset += p.Length;
            }
            return result;
        }
    }
}
