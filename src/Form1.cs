/*
 * Opens a map file, lists its tags in a tree and lets the picked tag's bytes be viewed, saved to a
 * file, overwritten from a file or handed to a TagConverter window. The Open menu builds a map and
 * fills treeView1. Picking a child node looks up a tag index with findIndexNumber, builds a meta
 * from it and reads that tag's bytes into memory. Extract saves those in-memory bytes. Inject
 * writes a file's bytes back into the map through the tag. h2vMap and selected_meta are the state
 * every handler shares, and the tag buttons do nothing until a tag is picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using BspScanner.Tag_Converter;

namespace BspScanner
{
    public class Form1 : Form
    {
        /// <summary>
        /// The open map, null until the first successful open.
        /// </summary>
        public map h2vMap;
        /// <summary>
        /// The tag picked in the tree; null makes every tag button return at once.
        /// </summary>
        public meta selected_meta;

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openH2VMapToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private TreeView treeView1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private Button btnInjectMeta;
        private Button btnExtractMeta;
        private Label label4;
        private Label lblOffset;
        private TextBox txtName;
        private Label lblIdent;
        private Label lblSize;
        private GroupBox gpbMapInfo;
        private Label lblMapMagic;
        private TabControl tabControl1;
        private Label lblSecMapMagic;
        private Button btnCTH2Xbox;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
        InitializeComponent();
        }

        private void openH2VMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The previous map is closed first, so the same map can be opened again; its picked
                // tag goes with it.
                if (h2vMap != null)
                    h2vMap.Close();
                selected_meta = null;
                h2vMap = new map(ofd.FileName);
                h2vMap.PopulateTreeView(treeView1);

                // Both magic values are shown in hexadecimal.
                lblMapMagic.Text = "Magic: " + h2vMap.MapMagic.ToString("X");
                lblSecMapMagic.Text = "Secondary Magic: " + h2vMap.SecondaryMapMagic.ToString("X");
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only child nodes stand for tags; a top-level node is ignored and leaves the previous
            // pick in place.
            if (e.Node.Parent != null)
            {
                // The lookup uses the parent node's text and the node's own text. If it returns
                // -1, meta skips the index lookups, so Offset and Size stay 0 and nothing is read.
                selected_meta = new meta(h2vMap.findIndexNumber(e.Node.Parent.Text, e.Node.Text), h2vMap);
                // The bytes are copied now, so Extract saves this snapshot; a later inject changes
                // the map but not this copy.
                selected_meta.ReadMetaIntoMemory();

                lblIdent.Text = "Ident: " + selected_meta.Ident.ToString("X");
                lblOffset.Text = "Offset: " + selected_meta.Offset.ToString();
                lblSize.Text = "Size: " + selected_meta.Size.ToString();
                txtName.Text = selected_meta.Name;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("H2v Edit Version 0.1 (Beta)\nAuthor: jdoe");
        }

        private void btnExtractMeta_Click(object sender, EventArgs e)
        {
            if (selected_meta == null) return;
            SaveFileDialog sfd = new SaveFileDialog();
            // The tag's class doubles as the file extension; class "bitm" gives the filter "bitm
            // meta file|*.bitm".
            sfd.Filter = selected_meta.Class + " meta file|*." + selected_meta.Class;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                FileStream fs = new FileStream(sfd.FileName, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                try
                {
                    // ToArray copies the whole buffer whatever the stream's Position is.
                    bw.Write(selected_meta.ms.ToArray());
                }
                finally
                {
                    fs.Close();
                    bw.Close();
                }
            }
        }

        private void btnInjectMeta_Click(object sender, EventArgs e)
        {
            if (selected_meta == null) return;
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                FileStream fs = new FileStream(ofd.FileName, FileMode.Open);
                BinaryReader br = new BinaryReader(fs);
                br.BaseStream.Position = 0;

                // The whole file is read in one call, so its length must fit in an int.
                byte[] meta = br.ReadBytes((int)fs.Length);
                fs.Close();
                br.Close();

                // Bytes go straight to the tag's offset; a file longer than the tag is refused, so
                // the data that follows stays as it is.
                try
                {
                    selected_meta.inject(meta);
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void btnCTH2Xbox_Click(object sender, EventArgs e)
        {
            if (selected_meta == null) return;
            // The converter gets the tag's offset plus the secondary magic, so Offset 0x1000 with
            // secondary magic 0x200 passes 0x1200.
            new TagConverter(selected_meta.Offset + h2vMap.SecondaryMapMagic, selected_meta).Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree on the left and the tab page on the right, and wires every handler
        /// above, so a renamed handler must be renamed here too.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openH2VMapToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.statusStrip1 = new StatusStrip();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.treeView1 = new TreeView();
            this.tabPage1 = new TabPage();
            this.groupBox1 = new GroupBox();
            this.btnInjectMeta = new Button();
            this.btnExtractMeta = new Button();
            this.label4 = new Label();
            this.lblOffset = new Label();
            this.txtName = new TextBox();
            this.lblIdent = new Label();
            this.lblSize = new Label();
            this.gpbMapInfo = new GroupBox();
            this.lblSecMapMagic = new Label();
            this.lblMapMagic = new Label();
            this.tabControl1 = new TabControl();
            this.btnCTH2Xbox = new Button();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gpbMapInfo.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(666, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.openH2VMapToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openH2VMapToolStripMenuItem
            // 
            this.openH2VMapToolStripMenuItem.Name = "openH2VMapToolStripMenuItem";
            this.openH2VMapToolStripMenuItem.Size = new Size(155, 22);
            this.openH2VMapToolStripMenuItem.Text = "Open H2V Map";
            this.openH2VMapToolStripMenuItem.Click += new EventHandler(this.openH2VMapToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new Point(0, 400);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(666, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(100, 16);
            // 
            // treeView1
            // 
            this.treeView1.Location = new Point(12, 27);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(250, 366);
            this.treeView1.TabIndex = 2;
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.gpbMapInfo);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(388, 343);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Map Info";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCTH2Xbox);
            this.groupBox1.Controls.Add(this.btnInjectMeta);
            this.groupBox1.Controls.Add(this.btnExtractMeta);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lblOffset);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.lblIdent);
            this.groupBox1.Controls.Add(this.lblSize);
            this.groupBox1.Location = new Point(3, 147);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(375, 190);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Meta Info";
            // 
            // btnInjectMeta
            // 
            this.btnInjectMeta.Location = new Point(99, 151);
            this.btnInjectMeta.Name = "btnInjectMeta";
            this.btnInjectMeta.Size = new Size(75, 23);
            this.btnInjectMeta.TabIndex = 6;
            this.btnInjectMeta.Text = "Inject Meta";
            this.btnInjectMeta.UseVisualStyleBackColor = true;
            this.btnInjectMeta.Click += new EventHandler(this.btnInjectMeta_Click);
            // 
            // btnExtractMeta
            // 
            this.btnExtractMeta.Location = new Point(9, 151);
            this.btnExtractMeta.Name = "btnExtractMeta";
            this.btnExtractMeta.Size = new Size(75, 23);
            this.btnExtractMeta.TabIndex = 5;
            this.btnExtractMeta.Text = "Extract Meta";
            this.btnExtractMeta.UseVisualStyleBackColor = true;
            this.btnExtractMeta.Click += new EventHandler(this.btnExtractMeta_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(6, 25);
            this.label4.Name = "label4";
            this.label4.Size = new Size(38, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Name:";
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new Point(6, 62);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new Size(38, 13);
            this.lblOffset.TabIndex = 0;
            this.lblOffset.Text = "Offset:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(50, 22);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(319, 20);
            this.txtName.TabIndex = 4;
            // 
            // lblIdent
            // 
            this.lblIdent.AutoSize = true;
            this.lblIdent.Location = new Point(6, 93);
            this.lblIdent.Name = "lblIdent";
            this.lblIdent.Size = new Size(34, 13);
            this.lblIdent.TabIndex = 1;
            this.lblIdent.Text = "Ident:";
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new Point(6, 126);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new Size(30, 13);
            this.lblSize.TabIndex = 2;
            this.lblSize.Text = "Size:";
            // 
            // gpbMapInfo
            // 
            this.gpbMapInfo.Controls.Add(this.lblSecMapMagic);
            this.gpbMapInfo.Controls.Add(this.lblMapMagic);
            this.gpbMapInfo.Location = new Point(3, 12);
            this.gpbMapInfo.Name = "gpbMapInfo";
            this.gpbMapInfo.Size = new Size(369, 129);
            this.gpbMapInfo.TabIndex = 5;
            this.gpbMapInfo.TabStop = false;
            this.gpbMapInfo.Text = "Map Info";
            // 
            // lblSecMapMagic
            // 
            this.lblSecMapMagic.AutoSize = true;
            this.lblSecMapMagic.Location = new Point(6, 54);
            this.lblSecMapMagic.Name = "lblSecMapMagic";
            this.lblSecMapMagic.Size = new Size(93, 13);
            this.lblSecMapMagic.TabIndex = 1;
            this.lblSecMapMagic.Text = "Secondary Magic:";
            // 
            // lblMapMagic
            // 
            this.lblMapMagic.AutoSize = true;
            this.lblMapMagic.Location = new Point(6, 25);
            this.lblMapMagic.Name = "lblMapMagic";
            this.lblMapMagic.Size = new Size(63, 13);
            this.lblMapMagic.TabIndex = 0;
            this.lblMapMagic.Text = "Map Magic:";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new Point(268, 28);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(396, 369);
            this.tabControl1.TabIndex = 3;
            // 
            // btnCTH2Xbox
            // 
            this.btnCTH2Xbox.FlatStyle = FlatStyle.Flat;
            this.btnCTH2Xbox.Location = new Point(194, 151);
            this.btnCTH2Xbox.Name = "btnCTH2Xbox";
            this.btnCTH2Xbox.Size = new Size(175, 23);
            this.btnCTH2Xbox.TabIndex = 7;
            this.btnCTH2Xbox.Text = "Convert To Halo 2 Xbox";
            this.btnCTH2Xbox.UseVisualStyleBackColor = true;
            this.btnCTH2Xbox.Click += new EventHandler(this.btnCTH2Xbox_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(666, 422);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "H2v Edit";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gpbMapInfo.ResumeLayout(false);
            this.gpbMapInfo.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
