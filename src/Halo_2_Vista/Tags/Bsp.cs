/*
 * Reads a bsp tag's own magic from its header, then walks a two-level block list inside the tag to
 * collect the tags it references as "[class]name" strings. It uses the map's reader, so its seeks
 * and the map's share one stream position.
 */
using System.Collections.Generic;
using System.IO;

namespace BspScanner.Halo_2_Vista.Tags
{
    public class Bsp
    {
        public BinaryReader br;
        public map hmap;
        public meta hbsp;
        public int BspMagic;

        public List<string> ID;

        public Bsp(meta bsp, map Map)
        {
            //Open Map/Sbsp Stream
            br = Map.br;
            hmap = Map;
            hbsp = bsp;

            //Find Magic
            Map.br.BaseStream.Position = bsp.Offset+16;
            // The int at tag offset 16, less 572, is subtracted from every pointer in the tag;
            // e.g. a stored 2000 gives 1428.
            BspMagic = Map.br.ReadInt32() - 572;
        }

        public void scanIds()
        {
            ID = new List<string>();

            //Go to Bitmap Loc
            br.BaseStream.Position = (hbsp.Offset + 156);
            int Count = hmap.br.ReadInt32();
            int Offset = hmap.br.ReadInt32() - BspMagic;

            for (int i = 0; i < Count; i++)
            {
                // Outer elements are 176 bytes apart, and each holds an inner count and pointer at
                // byte 132.
                br.BaseStream.Position = (hbsp.Offset + Offset) + (i * 176) +132;
                int count = hmap.br.ReadInt32();
                int offset = hmap.br.ReadInt32() - BspMagic+16;
                for (int j = 0; j < count; j++)
                {
                    // Inner elements are 8 bytes apart with an ident at byte 4; idents absent from
                    // the index give -1 and are skipped.
                    br.BaseStream.Position = (hbsp.Offset + offset)+(j*8)+4;
                    int x = hmap.findIndexNumberByID(br.ReadInt32());
                    if(x!=-1)
                    {
                        ID.Add("["+hmap.index_items.Class[x]+"]"+hmap.index_items.FileName[x]);
                    }
                }
            }
        }
    }
}
