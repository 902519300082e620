/*
 * Holds one tag's index entry, copied from the map's index_items arrays, and moves that tag's
 * bytes between the map file and memory. ReadMetaIntoMemory and inject both seek the map's shared
 * reader or writer to Offset, so the map must still be open. Open gives an instance its own file
 * stream with a reader and a writer on it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime;

namespace BspScanner
{
    public class meta
    {
        /// <summary>
        /// Supplies the br and bw streams used for reading and injecting.
        /// </summary>
        map Map;

        public FileStream fs;
        public BinaryReader br;
        public BinaryWriter bw;
        /// <summary>
        /// Holds the tag's bytes after ReadMetaIntoMemory and is null before it.
        /// </summary>
        public MemoryStream ms;
        public int TagNumber;
        public string Class;
        public string Name;
        public int Offset;
        public int Size;
        public int Ident;

        public meta(int num, map h2vMap)
        {
            Map = h2vMap;
            TagNumber = num;
            // An index of -1 skips the lookups, so Class and Name stay null and the numbers stay
            // 0.
            if (TagNumber != -1)
            {
                Class = h2vMap.index_items.Class[TagNumber];
                Name = h2vMap.index_items.FileName[TagNumber];
                Offset = h2vMap.index_items.Offset[TagNumber];
                Size = h2vMap.index_items.Size[TagNumber];
                Ident = h2vMap.index_items.Ident[TagNumber];
            }
        }
        public void ReadMetaIntoMemory()
        {
            Map.br.BaseStream.Position = Offset;
            // ReadBytes returns fewer than Size bytes if the file ends first.
            ms = new MemoryStream(Map.br.ReadBytes(Size));
        }

        public void inject(byte[] meta)
        {
            // Shorter data is allowed. With Size 100, a 60-byte file overwrites only the first 60
            // bytes and the other 40 keep their old contents.
            if (meta.Length > Size)
                throw new ArgumentException("The meta is " + meta.Length + " bytes, more than the tag's " + Size + "; nothing was injected.");
            Map.bw.BaseStream.Position = Offset;
            Map.bw.Write(meta);
            // Flushing puts the bytes in the file now and not at some later write.
            Map.bw.Flush();
        }

        /// <summary>
        /// Type 1 opens an existing file and Type 2 creates or truncates one. Any other value
        /// leaves the stream fields as they were.
        /// </summary>
        public void Open(string loc, int Type)
        {
            switch (Type)
            {
                case 1:
                    fs = new FileStream(loc, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    br = new BinaryReader(fs);
                    bw = new BinaryWriter(fs);
                    break;
                case 2:
                    fs = new FileStream(loc, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    br = new BinaryReader(fs);
                    bw = new BinaryWriter(fs);
                    break;
                default:
                    break;
            }
        }
    }
}
