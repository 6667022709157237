// Stand-in for UdpKit's packet, Photon Bolt's transport: a byte buffer with a position. What is
// written reads back in the same order once the position is set back to 0; strings are
// length-prefixed UTF-8.
using System.IO;
using System.Text;

namespace UdpKit
{
    public class UdpPacket
    {
        private readonly MemoryStream buffer = new MemoryStream();

        public int Position { get => (int)this.buffer.Position; set => this.buffer.Position = value; }

        public void WriteString(string value) => this.Writer().Write(value);

        public void WriteBool(bool value) => this.Writer().Write(value);

        public void WriteInt(int value) => this.Writer().Write(value);

        public string ReadString() => this.Reader().ReadString();

        public bool ReadBool() => this.Reader().ReadBoolean();

        public int ReadInt() => this.Reader().ReadInt32();

        private BinaryWriter Writer() => new BinaryWriter(this.buffer, Encoding.UTF8, true);

        private BinaryReader Reader() => new BinaryReader(this.buffer, Encoding.UTF8, true);
    }
}
