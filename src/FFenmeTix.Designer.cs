namespace QUAVENOR
{
    partial class FFenmeTix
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FFenmeTix));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menüToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beendenToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.butEXIT = new System.Windows.Forms.Button();
            this.butTest = new System.Windows.Forms.Button();
            this.timColor = new System.Windows.Forms.Timer(this.components);
            this.pBoxKey = new System.Windows.Forms.PictureBox();
            this.PBoxKard = new System.Windows.Forms.PictureBox();
            this.LTS = new System.Windows.Forms.Label();
            this.LORASI = new System.Windows.Forms.Label();
            this.TBProg = new System.Windows.Forms.TextBox();
            this.PBWork = new System.Windows.Forms.ProgressBar();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PBoxKard)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menüToolStripMenuItem,
            this.menueToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(584, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // menüToolStripMenuItem
            // 
            this.menüToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.beendenToolStripMenuItem});
            this.menüToolStripMenuItem.Name = "menüToolStripMenuItem";
            this.menüToolStripMenuItem.Size = new System.Drawing.Size(22, 20);
            this.menüToolStripMenuItem.Text = " ";
            // 
            // beendenToolStripMenuItem
            // 
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.beendenToolStripMenuItem.Text = "Beenden";
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // menueToolStripMenuItem
            // 
            this.menueToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.beendenToolStripMenuItem1});
            this.menueToolStripMenuItem.Name = "menueToolStripMenuItem";
            this.menueToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.menueToolStripMenuItem.Text = "Menue";
            this.menueToolStripMenuItem.Click += new System.EventHandler(this.menueToolStripMenuItem_Click);
            // 
            // beendenToolStripMenuItem1
            // 
            this.beendenToolStripMenuItem1.Name = "beendenToolStripMenuItem1";
            this.beendenToolStripMenuItem1.Size = new System.Drawing.Size(120, 22);
            this.beendenToolStripMenuItem1.Text = "Beenden";
            this.beendenToolStripMenuItem1.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // butEXIT
            // 
            this.butEXIT.Location = new System.Drawing.Point(493, 417);
            this.butEXIT.Name = "butEXIT";
            this.butEXIT.Size = new System.Drawing.Size(75, 23);
            this.butEXIT.TabIndex = 1;
            this.butEXIT.Text = "Beenden";
            this.butEXIT.UseVisualStyleBackColor = true;
            this.butEXIT.Click += new System.EventHandler(this.butEXIT_Click);
            // 
            // butTest
            // 
            this.butTest.Location = new System.Drawing.Point(451, 417);
            this.butTest.Name = "butTest";
            this.butTest.Size = new System.Drawing.Size(36, 23);
            this.butTest.TabIndex = 2;
            this.butTest.Text = "T";
            this.butTest.UseVisualStyleBackColor = true;
            this.butTest.Click += new System.EventHandler(this.butTest_Click);
            // 
            // timColor
            // 
            this.timColor.Interval = 200;
            this.timColor.Tick += new System.EventHandler(this.timColor_Tick);
            // 
            // pBoxKey
            // 
            this.pBoxKey.Image = ((System.Drawing.Image)(resources.GetObject("pBoxKey.Image")));
            this.pBoxKey.Location = new System.Drawing.Point(518, 148);
            this.pBoxKey.Name = "pBoxKey";
            this.pBoxKey.Size = new System.Drawing.Size(50, 50);
            this.pBoxKey.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pBoxKey.TabIndex = 47;
            this.pBoxKey.TabStop = false;
            // 
            // PBoxKard
            // 
            this.PBoxKard.Enabled = false;
            this.PBoxKard.Image = ((System.Drawing.Image)(resources.GetObject("PBoxKard.Image")));
            this.PBoxKard.Location = new System.Drawing.Point(19, 146);
            this.PBoxKard.Name = "PBoxKard";
            this.PBoxKard.Size = new System.Drawing.Size(50, 50);
            this.PBoxKard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PBoxKard.TabIndex = 46;
            this.PBoxKard.TabStop = false;
            // 
            // LTS
            // 
            this.LTS.Font = new System.Drawing.Font("Franklin Gothic Heavy", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LTS.Location = new System.Drawing.Point(75, 146);
            this.LTS.Name = "LTS";
            this.LTS.Size = new System.Drawing.Size(434, 52);
            this.LTS.TabIndex = 45;
            this.LTS.Text = "Tachostation MIDI";
            this.LTS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LORASI
            // 
            this.LORASI.BackColor = System.Drawing.SystemColors.Control;
            this.LORASI.Font = new System.Drawing.Font("Bauhaus 93", 72F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LORASI.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.LORASI.Location = new System.Drawing.Point(12, 27);
            this.LORASI.Name = "LORASI";
            this.LORASI.Size = new System.Drawing.Size(560, 120);
            this.LORASI.TabIndex = 44;
            this.LORASI.Text = "QUAVENOR";
            this.LORASI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBProg
            // 
            this.TBProg.BackColor = System.Drawing.SystemColors.Info;
            this.TBProg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBProg.Location = new System.Drawing.Point(14, 227);
            this.TBProg.Multiline = true;
            this.TBProg.Name = "TBProg";
            this.TBProg.ReadOnly = true;
            this.TBProg.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TBProg.Size = new System.Drawing.Size(554, 184);
            this.TBProg.TabIndex = 49;
            // 
            // PBWork
            // 
            this.PBWork.BackColor = System.Drawing.SystemColors.Control;
            this.PBWork.ForeColor = System.Drawing.Color.SpringGreen;
            this.PBWork.Location = new System.Drawing.Point(17, 202);
            this.PBWork.Name = "PBWork";
            this.PBWork.Size = new System.Drawing.Size(552, 23);
            this.PBWork.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.PBWork.TabIndex = 48;
            this.PBWork.Tag = "0";
            // 
            // FFenmeTix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 461);
            this.Controls.Add(this.TBProg);
            this.Controls.Add(this.PBWork);
            this.Controls.Add(this.pBoxKey);
            this.Controls.Add(this.PBoxKard);
            this.Controls.Add(this.LTS);
            this.Controls.Add(this.LORASI);
            this.Controls.Add(this.butTest);
            this.Controls.Add(this.butEXIT);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FFenmeTix";
            this.Text = "QUAVENOR Tachostation MIDI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FFenmeTix_FormClosing);
            this.Load += new System.EventHandler(this.FFenmeTix_Load);
            this.Shown += new System.EventHandler(this.FFenmeTix_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PBoxKard)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Button butEXIT;
        private System.Windows.Forms.Button butTest;
        private System.Windows.Forms.ToolStripMenuItem menüToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.Timer timColor;
        private System.Windows.Forms.ToolStripMenuItem menueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem1;
        private System.Windows.Forms.PictureBox pBoxKey;
        private System.Windows.Forms.PictureBox PBoxKard;
        private System.Windows.Forms.Label LTS;
        private System.Windows.Forms.Label LORASI;
        private System.Windows.Forms.TextBox TBProg;
        private System.Windows.Forms.ProgressBar PBWork;
    }
}
