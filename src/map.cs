/*
 * Opens a map file and reads its header, index header and tag index into memory, deriving the two
 * magic values that turn stored memory addresses into file offsets. The constructor's order
 * matters: the map header gives the index location, the index header gives the tag count, the
 * table offset and SecondaryMapMagic, and only then can the tag entries be read and converted. The
 * parsed index backs the ident and name lookups and the class tree built for a TreeView. The open
 * reader and writer are public, so other classes share them until Close.
 */
using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace BspScanner
{
    public class map
    {
        public enum Map_Type
        {
            Internal,
            Shared
        }

        public FileStream fs;
        public BinaryReader br;
        public BinaryWriter bw;

        public string map_location;
        public Map_Header map_header;
        public Index_Header index_header;
        public Index_Items index_items;
        public int MapMagic;
        public int SecondaryMapMagic;

        public map(string filename)
        {
            this.map_location = filename;
            this.Open(Map_Type.Internal);
            try
            {
                map_header = new Map_Header(ref br, this);
                index_header = new Index_Header(ref br, this);
                index_items = new Index_Items(ref br, this);
            }
            catch
            {
                // A parse failure releases the file before the exception propagates, since the
                // caller never gets an object to close.
                Close();
                throw;
            }
        }

        public void Open(Map_Type type)
        {
            switch (type)
            {
                case Map_Type.Internal:
                    fs = new FileStream(map_location, FileMode.Open);
                    br = new BinaryReader(fs);
                    bw = new BinaryWriter(fs);
                    break;
                case Map_Type.Shared:

                    // Shared opens a fixed install path instead of map_location; both cases open
                    // the file read-write and replace the current streams.
                    fs = new FileStream(@"C:\Program Files\Microsoft Games\Halo 2\maps\shared.map", FileMode.Open);
                    br = new BinaryReader(fs);
                    bw = new BinaryWriter(fs);
                    break;
            }
        }

        public void Close()
        {
            fs.Close();
            br.Close();
            bw.Close();
        }

        public class Map_Header
        {
            public int IndexHeader;
            public int MetaStart;
            public int FileNameOffset;
            public string MapName;
            public string ScenarioName;

            public Map_Header(ref BinaryReader br, map hmap)
            {
                // Byte 16 holds the index header's file offset, followed by the meta start value.
                br.BaseStream.Position = 16;
                IndexHeader = br.ReadInt32();
                MetaStart = br.ReadInt32();

                br.BaseStream.Position = 456;

                char c;
                // Reads characters until a NUL; ScenarioName stays null when the string is empty.
                while ((c = br.ReadChar()) != 0)
                    ScenarioName += c;

                br.BaseStream.Position = 720;
                FileNameOffset = br.ReadInt32();
            }
        }

        public class Index_Header
        {
            public int Constant;
            public int TagsOffset;
            public int TagCount;

            public Index_Header(ref BinaryReader br, map hmap)
            {
                br.BaseStream.Position = hmap.map_header.IndexHeader;
                Constant = br.ReadInt32();
                // Example: an index header at 1000 with a constant of 5000 gives MapMagic 3968.
                hmap.MapMagic = Constant - (hmap.map_header.IndexHeader + 32);
                br.BaseStream.Position += 4;
                // The tag table offset is stored relative to the index header.
                TagsOffset = br.ReadInt32() + hmap.map_header.IndexHeader;
                br.BaseStream.Position += 12;
                TagCount = br.ReadInt32();

                br.BaseStream.Position = TagsOffset + 8;
                // This reads the first tag entry's address field, so the subtraction makes that
                // first tag's file offset come out as IndexHeader plus MetaStart.
                hmap.SecondaryMapMagic = br.ReadInt32() - (hmap.map_header.IndexHeader + hmap.map_header.MetaStart);
            }
        }

        public class Index_Items
        {
            public string[] Class;
            public int[] Ident;
            public int[] Offset;
            public int[] Size;
            public string[] FileName;

            public Index_Items(ref BinaryReader br, map hmap)
            {
                int count = hmap.index_header.TagCount;
                Class = new string[count];
                Ident = new int[count];
                Offset = new int[count];
                Size = new int[count];
                FileName = new string[count];

                // Entries are 16 bytes: class (stored reversed), ident, memory address, size.
                br.BaseStream.Position = hmap.index_header.TagsOffset;
                for (int i = 0; i < count; i++)
                {
                    char[] c = br.ReadChars(4);
                    Array.Reverse(c);
                    Class[i] = new string(c);
                    Ident[i] = br.ReadInt32();
                    // Subtracting SecondaryMapMagic turns the stored address into a file offset.
                    Offset[i] = br.ReadInt32() - hmap.SecondaryMapMagic;
                    Size[i] = br.ReadInt32();
                }

                // One NUL-terminated name a tag, in index order; an empty name stays null.
                br.BaseStream.Position = hmap.map_header.FileNameOffset;
                for (int i = 0; i < count; i++)
                {
                    char c;
                    while ((c = br.ReadChar()) != 0)
                        FileName[i] += c;
                }
            }
        }

        /// <summary>
        /// Linear scan that returns the first tag whose class and name both match, or -1 when none
        /// does.
        /// </summary>
        public int findIndexNumber(string Class, string Name)
        {
            for (int i = 0; i < index_header.TagCount; i++)
                if (Class == index_items.Class[i] && Name == index_items.FileName[i])
                    return i;
            
            return -1;
        }

        /// <summary>
        /// Same first-match search by ident, returning -1 when no tag has it.
        /// </summary>
        public int findIndexNumberByID(int Idt)
        {
            for (int i = 0; i < index_header.TagCount; i++)
                if (Idt == index_items.Ident[i])
                    return i;

            return -1;
        }

        public void PopulateTreeView(TreeView tv)
        {
            // Records classes that already have a top node, so each class gets one node, made in
            // order of first appearance.
            ArrayList added = new ArrayList();
            tv.Nodes.Clear();
            //Populate Classes
            for (int i = 0; i < this.index_header.TagCount; i++)
                if (!added.Contains(this.index_items.Class[i]))
                {
                    added.Add(this.index_items.Class[i]);
                    TreeNode topnode = new TreeNode(this.index_items.Class[i]);
                    for (int j = 0; j < this.index_header.TagCount; j++)
                    {
                        // Unnamed tags are left out, so a class can end up with no children.
                        if ((this.index_items.Class[j] == this.index_items.Class[i]) && (this.index_items.FileName[j] != null))
                        {
                            topnode.Nodes.Add(new TreeNode(this.index_items.FileName[j]));
                        }
                    }
                    tv.Nodes.Add(topnode);
                }
            //Check for empty nodes
            for (int i = tv.Nodes.Count - 1; i >= 0; i--)
            {
                // Walking backward keeps each removal from shifting nodes that are not yet
                // checked.
                if (tv.Nodes[i].Nodes.Count == 0)
                    tv.Nodes.RemoveAt(i);
            }
            // Sorting comes last, after empty classes are gone, so only the nodes that remain are
            // ordered by text.
            tv.Sort();
        }
    }
}
