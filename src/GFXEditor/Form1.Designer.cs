namespace GFXeditor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.gbSprite = new System.Windows.Forms.GroupBox();
            this.labelSprite = new System.Windows.Forms.Label();
            this.nudSprite = new System.Windows.Forms.NumericUpDown();
            this.labelColor = new System.Windows.Forms.Label();
            this.nudColor = new System.Windows.Forms.NumericUpDown();
            this.pbSprite = new System.Windows.Forms.PictureBox();
            this.gbTileSet = new System.Windows.Forms.GroupBox();
            this.labelTileSet = new System.Windows.Forms.Label();
            this.nudTileSet = new System.Windows.Forms.NumericUpDown();
            this.labelPalette = new System.Windows.Forms.Label();
            this.nudPalette = new System.Windows.Forms.NumericUpDown();
            this.panelTileSet = new System.Windows.Forms.Panel();
            this.pbTileSet = new System.Windows.Forms.PictureBox();
            this.menuStrip.SuspendLayout();
            this.gbSprite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSprite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSprite)).BeginInit();
            this.gbTileSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPalette)).BeginInit();
            this.panelTileSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTileSet)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(584, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpen,
            this.tsmiSave,
            this.tsmiSaveAs});
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiFile.Size = new System.Drawing.Size(70, 20);
            this.tsmiFile.Text = "ファイル(&F)";
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.Size = new System.Drawing.Size(180, 22);
            this.tsmiOpen.Text = "開く(&O)...";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Enabled = false;
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(180, 22);
            this.tsmiSave.Text = "上書き保存(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tsmiSaveAs
            // 
            this.tsmiSaveAs.Enabled = false;
            this.tsmiSaveAs.Name = "tsmiSaveAs";
            this.tsmiSaveAs.Size = new System.Drawing.Size(180, 22);
            this.tsmiSaveAs.Text = "名前を付けて保存(&A)...";
            this.tsmiSaveAs.Click += new System.EventHandler(this.tsmiSaveAs_Click);
            // 
            // gbSprite
            // 
            this.gbSprite.Controls.Add(this.labelSprite);
            this.gbSprite.Controls.Add(this.nudSprite);
            this.gbSprite.Controls.Add(this.labelColor);
            this.gbSprite.Controls.Add(this.nudColor);
            this.gbSprite.Controls.Add(this.pbSprite);
            this.gbSprite.Location = new System.Drawing.Point(8, 32);
            this.gbSprite.Name = "gbSprite";
            this.gbSprite.Size = new System.Drawing.Size(272, 320);
            this.gbSprite.TabIndex = 1;
            this.gbSprite.TabStop = false;
            this.gbSprite.Text = "スプライト";
            // 
            // labelSprite
            // 
            this.labelSprite.AutoSize = true;
            this.labelSprite.Location = new System.Drawing.Point(8, 24);
            this.labelSprite.Name = "labelSprite";
            this.labelSprite.Text = "番号";
            // 
            // nudSprite
            // 
            this.nudSprite.Location = new System.Drawing.Point(48, 20);
            this.nudSprite.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudSprite.Name = "nudSprite";
            this.nudSprite.Size = new System.Drawing.Size(64, 20);
            this.nudSprite.TabIndex = 0;
            this.nudSprite.ValueChanged += new System.EventHandler(this.nudSprite_ValueChanged);
            // 
            // labelColor
            // 
            this.labelColor.AutoSize = true;
            this.labelColor.Location = new System.Drawing.Point(136, 24);
            this.labelColor.Name = "labelColor";
            this.labelColor.Text = "色";
            // 
            // nudColor
            // 
            this.nudColor.Location = new System.Drawing.Point(168, 20);
            this.nudColor.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.nudColor.Name = "nudColor";
            this.nudColor.Size = new System.Drawing.Size(48, 20);
            this.nudColor.TabIndex = 1;
            // 
            // pbSprite
            // 
            this.pbSprite.BackColor = System.Drawing.Color.White;
            this.pbSprite.Location = new System.Drawing.Point(8, 52);
            this.pbSprite.Name = "pbSprite";
            this.pbSprite.Size = new System.Drawing.Size(256, 256);
            this.pbSprite.TabIndex = 2;
            this.pbSprite.TabStop = false;
            this.pbSprite.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbSprite_MouseClick);
            // 
            // gbTileSet
            // 
            this.gbTileSet.Controls.Add(this.labelTileSet);
            this.gbTileSet.Controls.Add(this.nudTileSet);
            this.gbTileSet.Controls.Add(this.labelPalette);
            this.gbTileSet.Controls.Add(this.nudPalette);
            this.gbTileSet.Controls.Add(this.panelTileSet);
            this.gbTileSet.Location = new System.Drawing.Point(288, 32);
            this.gbTileSet.Name = "gbTileSet";
            this.gbTileSet.Size = new System.Drawing.Size(288, 320);
            this.gbTileSet.TabIndex = 2;
            this.gbTileSet.TabStop = false;
            this.gbTileSet.Text = "タイルセット";
            // 
            // labelTileSet
            // 
            this.labelTileSet.AutoSize = true;
            this.labelTileSet.Location = new System.Drawing.Point(8, 24);
            this.labelTileSet.Name = "labelTileSet";
            this.labelTileSet.Text = "番号";
            // 
            // nudTileSet
            // 
            this.nudTileSet.Location = new System.Drawing.Point(48, 20);
            this.nudTileSet.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudTileSet.Name = "nudTileSet";
            this.nudTileSet.Size = new System.Drawing.Size(64, 20);
            this.nudTileSet.TabIndex = 0;
            this.nudTileSet.ValueChanged += new System.EventHandler(this.nudTileSet_ValueChanged);
            // 
            // labelPalette
            // 
            this.labelPalette.AutoSize = true;
            this.labelPalette.Location = new System.Drawing.Point(136, 24);
            this.labelPalette.Name = "labelPalette";
            this.labelPalette.Text = "パレット";
            // 
            // nudPalette
            // 
            this.nudPalette.Location = new System.Drawing.Point(192, 20);
            this.nudPalette.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.nudPalette.Name = "nudPalette";
            this.nudPalette.Size = new System.Drawing.Size(48, 20);
            this.nudPalette.TabIndex = 1;
            this.nudPalette.ValueChanged += new System.EventHandler(this.nudTileSet_ValueChanged);
            // 
            // panelTileSet
            // 
            this.panelTileSet.AutoScroll = true;
            this.panelTileSet.Controls.Add(this.pbTileSet);
            this.panelTileSet.Location = new System.Drawing.Point(8, 52);
            this.panelTileSet.Name = "panelTileSet";
            this.panelTileSet.Size = new System.Drawing.Size(274, 256);
            this.panelTileSet.TabIndex = 2;
            // 
            // pbTileSet
            // 
            this.pbTileSet.Location = new System.Drawing.Point(0, 0);
            this.pbTileSet.Name = "pbTileSet";
            this.pbTileSet.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbTileSet.TabIndex = 0;
            this.pbTileSet.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 360);
            this.Controls.Add(this.gbSprite);
            this.Controls.Add(this.gbTileSet);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Form1";
            this.Text = "GFXEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.gbSprite.ResumeLayout(false);
            this.gbSprite.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSprite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSprite)).EndInit();
            this.gbTileSet.ResumeLayout(false);
            this.gbTileSet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTileSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPalette)).EndInit();
            this.panelTileSet.ResumeLayout(false);
            this.panelTileSet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTileSet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpen;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveAs;
        private System.Windows.Forms.GroupBox gbSprite;
        private System.Windows.Forms.Label labelSprite;
        private System.Windows.Forms.NumericUpDown nudSprite;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.NumericUpDown nudColor;
        private System.Windows.Forms.PictureBox pbSprite;
        private System.Windows.Forms.GroupBox gbTileSet;
        private System.Windows.Forms.Label labelTileSet;
        private System.Windows.Forms.NumericUpDown nudTileSet;
        private System.Windows.Forms.Label labelPalette;
        private System.Windows.Forms.NumericUpDown nudPalette;
        private System.Windows.Forms.Panel panelTileSet;
        private System.Windows.Forms.PictureBox pbTileSet;
    }
}
