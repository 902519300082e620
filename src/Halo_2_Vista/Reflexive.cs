/*
 * Scans a whole file four bytes at a time for values lying just above the map's SecondaryMapMagic,
 * and lists each one in a ListBox as a position and a translation. FixReflexives then rewrites
 * every entry still in that ListBox, so entries removed from the list in between are left
 * untouched.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BspScanner.Halo_2_Vista
{
    public class Reflexive
    {
        public FileStream fs;
        public BinaryReader br;
        public BinaryWriter bw;
        public ListBox lb;
        public int OldMagic;
        public uint NewMagic;

        public Reflexive(string filepath, ListBox LB, int oldM, uint newM, map Map)
        {
            this.lb = LB;
            this.OldMagic = oldM;
            this.NewMagic = newM;
            this.fs = new FileStream(filepath, FileMode.Open);
            this.br = new BinaryReader(this.fs);
            this.bw = new BinaryWriter(this.fs);

            for (int i = 0; i < this.fs.Length; i += 4)
            {
                int val = br.ReadInt32();
                // Only values strictly between the magic and the magic plus the file length count;
                // e.g. with magic 1000, the value 1300 at offset 8 gives "Reflex At 8 Trans 300".
                if (val > Map.SecondaryMapMagic && val < (Map.SecondaryMapMagic + this.fs.Length))
                    lb.Items.Add("Reflex At " + i + " Trans " + (val - Map.SecondaryMapMagic));
            }
        }

        public void FixReflexives()
        {
            for (int i = 0; i < lb.Items.Count; i++)
            {
               // Parses each item, which must keep the "Reflex At {pos} Trans {t}" format:
               // field 2 is the position, field 4 the translation.
               string[] info = lb.Items[i].ToString().Split(' ');
                bw.BaseStream.Position = int.Parse(info[2]);
                // Continuing that example with NewMagic 5000, the value 5300 is written over the
                // four bytes at offset 8.
                bw.Write(uint.Parse(info[4])+NewMagic);
            }
        }
    }
}
