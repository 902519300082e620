/*
 * Tests map reading on a TestMap file with four tags: an sbsp, two bitm textures and an unnamed
 * snd!. They check the header magics and scenario name, and the class-grouped tree. They also
 * check how findIndexNumber and meta pick one tag's entry and bytes, that inject writes into the
 * open file, and which sbsp references Bsp resolves.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BspScanner.Halo_2_Vista.Tags;
using Xunit;

namespace BspScanner.Tests
{
    public class MapTests
    {
        static readonly byte[] Texture = { 1, 2, 3, 4, 5, 6, 7, 8 };

        static string WriteMap()
        {
            // Tags follow each other from DataStart in this order, so tex starts at DataStart +
            // 1024, after the sbsp's 1024 bytes, and the snd! bytes follow its 8.
            return TestMap.Write("scenarios\\test",
                ("sbsp", 0x10, "levels\\a", TestMap.Sbsp(0x20, 0x99, 0x30)),
                ("bitm", 0x20, "tex", Texture),
                ("snd!", 0x40, null, new byte[4]),
                ("bitm", 0x30, "alpha", new byte[4]));
        }

        /// <summary>
        /// Renders each class node with its children, as "bitm: alpha, tex".
        /// </summary>
        static string[] Tree(TreeView tv)
        {
            return tv.Nodes.Cast<TreeNode>()
                .Select(n => n.Text + ": " + string.Join(", ", n.Nodes.Cast<TreeNode>().Select(c => c.Text)))
                .ToArray();
        }

        [Fact]
        public void OpenMapReadsItsMagicsAndShowsOnlyItsNamedTagsByClass()
        {
            map h2vMap = new map(WriteMap());
            Assert.Equal(TestMap.MapMagic, h2vMap.MapMagic);
            Assert.Equal(TestMap.SecondaryMapMagic, h2vMap.SecondaryMapMagic);
            Assert.Equal("scenarios\\test", h2vMap.map_header.ScenarioName);

            TreeView tv = new TreeView();
            h2vMap.PopulateTreeView(tv);
            // Classes and names come out sorted, alpha before tex though written after it, and the
            // snd! tag with no name is left out.
            Assert.Equal(new[] { "bitm: alpha, tex", "sbsp: levels\\a" }, Tree(tv));

            map other = new map(TestMap.Write("other", ("scnr", 1, "b", new byte[4])));
            // Filling the same tree again replaces the earlier map's nodes rather than adding to
            // them.
            other.PopulateTreeView(tv);
            Assert.Equal(new[] { "scnr: b" }, Tree(tv));
            h2vMap.Close();
            other.Close();
        }

        [Fact]
        public void PickedTagHoldsItsIndexEntryAndExactlyItsBytes()
        {
            map h2vMap = new map(WriteMap());
            meta selected_meta = new meta(h2vMap.findIndexNumber("bitm", "tex"), h2vMap);
            selected_meta.ReadMetaIntoMemory();
            Assert.Equal(("bitm", "tex", 0x20, TestMap.DataStart + 1024, 8),
                (selected_meta.Class, selected_meta.Name, selected_meta.Ident, selected_meta.Offset, selected_meta.Size));
            Assert.Equal(Texture, selected_meta.ms.ToArray());

            // The name exists, but only under sbsp, so the lookup fails and meta keeps its
            // defaults.
            meta missing = new meta(h2vMap.findIndexNumber("bitm", "levels\\a"), h2vMap);
            Assert.Equal(-1, missing.TagNumber);
            Assert.Equal((null, null, 0, 0, 0), (missing.Class, missing.Name, missing.Ident, missing.Offset, missing.Size));
            h2vMap.Close();
        }

        [Fact]
        public void InjectWritesTheBytesAtTheTagsOffsetInTheMapFile()
        {
            string path = WriteMap();
            map h2vMap = new map(path);
            meta selected_meta = new meta(h2vMap.findIndexNumber("bitm", "tex"), h2vMap);
            // Longer than the tag: refused, so the next tag's bytes stay.
            Assert.Throws<System.ArgumentException>(() => selected_meta.inject(new byte[] { 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 }));
            byte[] injected = { 9, 9, 9, 9, 8, 8, 8, 8 };
            selected_meta.inject(injected);

            // Read while the map is still open: the bytes land in the file at once.
            byte[] file = new byte[12];
            // FileShare.ReadWrite is needed because the map still holds the file open.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Position = TestMap.DataStart + 1024;
                fs.Read(file, 0, 12);
            }
            h2vMap.Close();
            Assert.Equal(injected.Concat(new byte[4]), file);
        }

        [Fact]
        public void BspScanListsEachReferencedTagThatTheIndexHolds()
        {
            map h2vMap = new map(WriteMap());
            Bsp bsp = new Bsp(new meta(h2vMap.findIndexNumber("sbsp", "levels\\a"), h2vMap), h2vMap);
            bsp.scanIds();
            // The sbsp references idents 0x20, 0x99 and 0x30; 0x99 has no index entry, so only tex
            // and alpha are listed, in reference order.
            Assert.Equal(new[] { "[bitm]tex", "[bitm]alpha" }, bsp.ID);
            h2vMap.Close();
        }
    }
}
