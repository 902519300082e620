using System.IO;
using System.Text;

namespace BspScanner.Tests
{
    /// <summary>
    /// Writes a small map in the layout that map reads: the header, the index header, the
    /// 16-byte tag entries, the tags' bytes from IndexHeader + MetaStart, then the names.
    /// </summary>
    public static class TestMap
    {
        public const int IndexHeader = 1024;
        public const int MetaStart = 1024;
        public const int MapMagic = 0x1234;
        public const int SecondaryMapMagic = 0x10000000;
        /// <summary>File offset of the first tag; the rest follow it in order.</summary>
        public const int DataStart = IndexHeader + MetaStart;

        public static string Write(string scenario, params (string Class, int Ident, string Name, byte[] Data)[] tags)
        {
            string path = Path.GetTempFileName();
            using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            {
                bw.BaseStream.Position = 16;
                bw.Write(IndexHeader);
                bw.Write(MetaStart);
                bw.BaseStream.Position = 456;
                bw.Write(Encoding.ASCII.GetBytes(scenario + "\0"));

                bw.BaseStream.Position = IndexHeader;
                bw.Write(MapMagic + IndexHeader + 32);
                bw.Write(0);
                bw.Write(32);
                bw.BaseStream.Position = IndexHeader + 24;
                bw.Write(tags.Length);

                int offset = DataStart;
                for (int i = 0; i < tags.Length; i++)
                {
                    bw.BaseStream.Position = IndexHeader + 32 + i * 16;
                    byte[] c = Encoding.ASCII.GetBytes(tags[i].Class);
                    System.Array.Reverse(c);
                    bw.Write(c);
                    bw.Write(tags[i].Ident);
                    bw.Write(offset + SecondaryMapMagic);
                    bw.Write(tags[i].Data.Length);
                    bw.BaseStream.Position = offset;
                    bw.Write(tags[i].Data);
                    offset += tags[i].Data.Length;
                }

                foreach (var tag in tags)
                    bw.Write(Encoding.ASCII.GetBytes(tag.Name + "\0"));
                bw.BaseStream.Position = 720;
                bw.Write(offset);
            }
            return path;
        }

        /// <summary>
        /// An sbsp tag, to be the first tag of its map, whose pointers are its own address plus an
        /// offset in it: the magic at 16, two reference blocks from 200 (176 bytes apart, count and
        /// pointer at +132), the first with idents a and b, the second with c.
        /// </summary>
        public static byte[] Sbsp(int a, int b, int c)
        {
            int address = DataStart + SecondaryMapMagic;
            byte[] data = new byte[1024];
            using (BinaryWriter bw = new BinaryWriter(new MemoryStream(data)))
            {
                bw.BaseStream.Position = 16;
                bw.Write(address + 572);
                bw.BaseStream.Position = 156;
                bw.Write(2);
                bw.Write(address + 200);
                // A block's pointer less the magic, plus 16, is where its 8-byte references start.
                bw.BaseStream.Position = 332;
                bw.Write(2);
                bw.Write(address + 600 - 16);
                bw.BaseStream.Position = 508;
                bw.Write(1);
                bw.Write(address + 640 - 16);
                bw.BaseStream.Position = 604;
                bw.Write(a);
                bw.BaseStream.Position = 612;
                bw.Write(b);
                bw.BaseStream.Position = 644;
                bw.Write(c);
            }
            return data;
        }
    }
}
