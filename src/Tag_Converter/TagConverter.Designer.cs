namespace BspScanner.Tag_Converter
{
    partial class TagConverter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtOrigMagic = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNewMagic = new System.Windows.Forms.TextBox();
            this.btnRFList = new System.Windows.Forms.Button();
            this.btnSaveMeta = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 33);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(322, 173);
            this.listBox1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Reflexives:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 220);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Original Magic:";
            // 
            // txtOrigMagic
            // 
            this.txtOrigMagic.Enabled = false;
            this.txtOrigMagic.Location = new System.Drawing.Point(95, 217);
            this.txtOrigMagic.Name = "txtOrigMagic";
            this.txtOrigMagic.Size = new System.Drawing.Size(121, 20);
            this.txtOrigMagic.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 251);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "New Magic:";
            // 
            // txtNewMagic
            // 
            this.txtNewMagic.Location = new System.Drawing.Point(95, 248);
            this.txtNewMagic.Name = "txtNewMagic";
            this.txtNewMagic.Size = new System.Drawing.Size(121, 20);
            this.txtNewMagic.TabIndex = 5;
            // 
            // btnRFList
            // 
            this.btnRFList.Location = new System.Drawing.Point(12, 286);
            this.btnRFList.Name = "btnRFList";
            this.btnRFList.Size = new System.Drawing.Size(143, 23);
            this.btnRFList.TabIndex = 6;
            this.btnRFList.Text = "Remove From List";
            this.btnRFList.UseVisualStyleBackColor = true;
            this.btnRFList.Click += new System.EventHandler(this.btnRFList_Click);
            // 
            // btnSaveMeta
            // 
            this.btnSaveMeta.Location = new System.Drawing.Point(195, 286);
            this.btnSaveMeta.Name = "btnSaveMeta";
            this.btnSaveMeta.Size = new System.Drawing.Size(139, 23);
            this.btnSaveMeta.TabIndex = 7;
            this.btnSaveMeta.Text = "Save Meta";
            this.btnSaveMeta.UseVisualStyleBackColor = true;
            this.btnSaveMeta.Click += new System.EventHandler(this.btnSaveMeta_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 315);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(319, 18);
            this.progressBar1.TabIndex = 8;
            // 
            // TagConverter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(343, 339);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnSaveMeta);
            this.Controls.Add(this.btnRFList);
            this.Controls.Add(this.txtNewMagic);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOrigMagic);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.Name = "TagConverter";
            this.Text = "TagConverter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtOrigMagic;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtNewMagic;
        private System.Windows.Forms.Button btnRFList;
        private System.Windows.Forms.Button btnSaveMeta;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
