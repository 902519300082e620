/*
 * Lists the 32-bit values in a tag's meta stream that point inside the tag, and saves the meta
 * with those values rebased. Scan runs from the constructor, so the list is filled before the form
 * shows. The user can then remove entries by hand, and Save Meta writes a 16-byte header, the meta
 * bytes, and each remaining entry rebased onto new_magic.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BspScanner.Tag_Converter
{
    public partial class TagConverter : Form
    {
        public map shared;
        public meta m;
        public int orig_magic;
        public int new_magic;


        public TagConverter(int TagMagic, meta me)
        {
            InitializeComponent();
            m = me;
            orig_magic = TagMagic;
            txtOrigMagic.Text = TagMagic.ToString();
            Scan();
        }

        public void Scan()
        {
            BinaryReader br = new BinaryReader(m.ms);
            br.BaseStream.Position = 0;

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int val = br.ReadInt32();
                // A value counts only when strictly between orig_magic and orig_magic plus the
                // meta size.
                if ((val < (orig_magic + m.Size)) && (val > orig_magic))
                {
                    // Matches whose read ends inside this position range are not listed.
                    if ((br.BaseStream.Position > 273760) && (br.BaseStream.Position < 532692)) continue;
                    // Steps back to the two bytes before the value, and the match is listed only
                    // if they are zero. Example: a value at 100 leaves the position at 104; this
                    // moves it to 98, the read covers 98–99 and ends at 100, which is recorded,
                    // and +4 returns to 104.
                    br.BaseStream.Position -= 6;
                    if (br.ReadInt16() == 0)
                        listBox1.Items.Add("Reflex At " + br.BaseStream.Position + " Trans " + (val - orig_magic));
                    br.BaseStream.Position += 4;
                }
            }
        }

        private void btnSaveMeta_Click(object sender, EventArgs e)
        {
            // The default is used when the box is empty; text that fails to parse shows a message
            // and returns before any save dialog opens.
            new_magic = unchecked((int)0x800AB000);
            // A value in the New Magic box, written like the Original Magic, replaces the usual one.
            if (txtNewMagic.Text != "" && !int.TryParse(txtNewMagic.Text, out new_magic))
            {
                MessageBox.Show("New Magic must be a whole number, written like the Original Magic.");
                return;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                FileStream fs = new FileStream(sfd.FileName, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                try
                {
                    bw.Write(new byte[16]);
                    bw.Write(m.ms.ToArray());
                    bw.BaseStream.Position = 0;
                    // The header holds the total length at byte 0 and a fixed value at byte 12,
                    // leaving bytes 4–11 zero.
                    bw.Write(m.Size + 16);
                    bw.BaseStream.Position += 8;
                    bw.Write(0x73627370);
                    for (int i = 0; i < listBox1.Items.Count; i++)
                    {
                        string[] data = listBox1.Items[i].ToString().Split(' ');
                        bw.BaseStream.Position = int.Parse(data[2]) + 16;
                        // Offsets shift by the 16-byte header; e.g. "Reflex At 40 Trans 200"
                        // writes 216 plus new_magic at position 56.
                        bw.Write(int.Parse(data[4]) + 16 + new_magic);
                    }
                }
                finally
                {
                    // Closing the writer also closes the file, even when a write throws.
                    bw.Close();
                }
            }
        }

        private void btnRFList_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex != -1)
                listBox1.Items.RemoveAt(listBox1.SelectedIndex);
        }
    }
}
