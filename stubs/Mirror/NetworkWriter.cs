// Stand-in for the Mirror networking library (Mirror): NetworkWriter/NetworkReader, the byte serialization the
// messages use (strings, bools, floats, packed ints, byte arrays). Small working replacement, not Mirror.
using System.IO;
using System.Text;

namespace Mirror
{
    /// <summary>
    /// Writes values into a growing memory buffer, which ToArray hands to NetworkConnection.Send as
    /// a frame payload. NetworkReader must read the values back in the same order, and it throws
    /// EndOfStreamException when the payload is too short.
    /// </summary>
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter w;

        public NetworkWriter() { w = new BinaryWriter(stream); }

        // null is written as size 0, anything else as size + 1
        public void Write(string value) { WriteBytesAndSize(value == null ? null : Encoding.UTF8.GetBytes(value)); }
        public void Write(bool value) { w.Write(value); }
        public void Write(float value) { w.Write(value); }

        public void WriteBytesAndSize(byte[] buffer)
        {
            if (buffer == null) { WritePackedUInt32(0); return; }
            WritePackedUInt32((uint)buffer.Length + 1);
            w.Write(buffer);
        }

        // zigzag, then 7 bits a byte
        public void WritePackedInt32(int value) { WritePackedUInt32((uint)((value << 1) ^ (value >> 31))); }
        void WritePackedUInt32(uint value)
        {
            while (value >= 0x80) { w.Write((byte)(value | 0x80)); value >>= 7; }
            w.Write((byte)value);
        }

        public byte[] ToArray() { w.Flush(); return stream.ToArray(); }
    }

    public class NetworkReader
    {
        readonly BinaryReader r;

        public NetworkReader(byte[] buffer) { r = new BinaryReader(new MemoryStream(buffer)); }

        public string ReadString()
        {
            byte[] b = ReadBytesAndSize();
            return b == null ? null : Encoding.UTF8.GetString(b);
        }
        public bool ReadBoolean() { return r.ReadBoolean(); }
        public float ReadSingle() { return r.ReadSingle(); }

        public byte[] ReadBytesAndSize()
        {
            uint size = ReadPackedUInt32();
            if (size == 0) return null;
            byte[] b = r.ReadBytes((int)size - 1);
            if (b.Length != size - 1) throw new EndOfStreamException("ReadBytesAndSize: not enough data");
            return b;
        }

        public int ReadPackedInt32()
        {
            uint v = ReadPackedUInt32();
            return (int)(v >> 1) ^ -(int)(v & 1);
        }
        uint ReadPackedUInt32()
        {
            uint v = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = r.ReadByte();
                v |= (uint)(b & 0x7F) << shift;
                if (b < 0x80) return v;
            }
        }
    }
}
