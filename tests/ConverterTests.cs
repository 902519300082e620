/*
 * Drives the tag-converter path: a TestMap file is opened as a map and listed in Form1's tree. Its
 * picked sbsp tag goes to TagConverter through the convert button, which needs h2vMap set, the
 * tree filled and a node selected. The second test runs Reflexive on a raw file, lists pointer
 * words, then rewrites them against a new magic.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BspScanner.Halo_2_Vista;
using BspScanner.Tag_Converter;
using Xunit;

namespace BspScanner.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void ConvertButtonOpensTheConverterWithTheTagsInnerPointersAndRemoveFromListTakesOneOff()
        {
            // The sbsp is the map's first tag, so its address is DataStart plus the secondary
            // magic, which the converter shows as its original magic.
            int address = TestMap.DataStart + TestMap.SecondaryMapMagic;
            byte[] sbsp = TestMap.Sbsp(0x20, 0x99, 0x30);
            // In range, but the 16 bits before it aren't zero: not listed.
            BitConverter.GetBytes(0x00070000).CopyTo(sbsp, 700);
            BitConverter.GetBytes(address + 8).CopyTo(sbsp, 704);
            map h2vMap = new map(TestMap.Write("s", ("sbsp", 0x10, "levels\\a", sbsp)));

            Form1 form = new Form1();
            form.Show();
            TreeView tree = (TreeView)form.Controls.Find("treeView1", true)[0];
            form.h2vMap = h2vMap;
            h2vMap.PopulateTreeView(tree);
            // With no tag picked, Extract Meta and the convert button do nothing.
            ((Button)form.Controls.Find("btnExtractMeta", true)[0]).PerformClick();
            ((Button)form.Controls.Find("btnCTH2Xbox", true)[0]).PerformClick();
            Assert.Empty(Application.OpenForms.OfType<TagConverter>());
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            ((Button)form.Controls.Find("btnCTH2Xbox", true)[0]).PerformClick();

            TagConverter converter = Application.OpenForms.OfType<TagConverter>().Single();
            ListBox list = (ListBox)converter.Controls["listBox1"];
            Assert.Equal(address.ToString(), converter.Controls["txtOrigMagic"].Text);
            // Each entry is a pointer's offset in the tag and that pointer less the tag's address;
            // the block pointers at 336 and 512 hold 600 − 16 = 584 and 640 − 16 = 624.
            Assert.Equal(new[] { "Reflex At 16 Trans 572", "Reflex At 160 Trans 200", "Reflex At 336 Trans 584", "Reflex At 512 Trans 624" },
                list.Items.Cast<string>());

            Button remove = (Button)converter.Controls["btnRFList"];
            list.SelectedIndex = 1;
            remove.PerformClick();
            // With nothing selected, the second click removes nothing.
            list.SelectedIndex = -1;
            remove.PerformClick();
            Assert.Equal(new[] { "Reflex At 16 Trans 572", "Reflex At 336 Trans 584", "Reflex At 512 Trans 624" },
                list.Items.Cast<string>());
            converter.Close();
            form.Close();
            h2vMap.Close();
        }

        [Fact]
        public void ReflexiveListsAFilesPointersAndFixesEachOneTheLastIncluded()
        {
            map h2vMap = new map(TestMap.Write("s", ("bitm", 1, "tex", new byte[4])));
            int magic = TestMap.SecondaryMapMagic;
            string path = Path.GetTempFileName();
            // The words are magic + 8, 5, 0 and magic + 12; 5 and 0 are not listed, while the last
            // word, at offset 12, is.
            File.WriteAllBytes(path, new[] { magic + 8, 5, 0, magic + 12 }.SelectMany(BitConverter.GetBytes).ToArray());

            ListBox lb = new ListBox();
            Reflexive reflexive = new Reflexive(path, lb, 0, 0x800AB000, h2vMap);
            Assert.Equal(new[] { "Reflex At 0 Trans 8", "Reflex At 12 Trans 12" }, lb.Items.Cast<string>());
            // Each listed word becomes the new magic plus its Trans value, giving 0x800AB008 and
            // 0x800AB00C, while 5 and 0 stay as they were.
            reflexive.FixReflexives();
            reflexive.fs.Close();
            h2vMap.Close();

            byte[] file = File.ReadAllBytes(path);
            Assert.Equal(new uint[] { 0x800AB008, 5, 0, 0x800AB00C }, Enumerable.Range(0, 4).Select(i => BitConverter.ToUInt32(file, i * 4)));
        }
    }
}
