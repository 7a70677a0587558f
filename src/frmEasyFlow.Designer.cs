namespace EasyFlow
{
    partial class frmEasyFlow
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbOeffnen = new System.Windows.Forms.ToolStripButton();
            this.tsbStartStop = new System.Windows.Forms.ToolStripButton();
            this.tsbSchritt = new System.Windows.Forms.ToolStripButton();
            this.simPanel = new global::sim_panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOeffnen,
            this.tsbStartStop,
            this.tsbSchritt});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1000, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbOeffnen
            // 
            this.tsbOeffnen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbOeffnen.Name = "tsbOeffnen";
            this.tsbOeffnen.Size = new System.Drawing.Size(50, 22);
            this.tsbOeffnen.Text = "Öffnen";
            this.tsbOeffnen.Click += new System.EventHandler(this.tsbOeffnen_Click);
            // 
            // tsbStartStop
            // 
            this.tsbStartStop.Image = global::EasyFlow.Properties.Resources.Button_Forward_icon;
            this.tsbStartStop.Name = "tsbStartStop";
            this.tsbStartStop.Size = new System.Drawing.Size(85, 22);
            this.tsbStartStop.Text = "Start/Stop";
            this.tsbStartStop.Click += new System.EventHandler(this.tsbStartStop_Click);
            // 
            // tsbSchritt
            // 
            this.tsbSchritt.Image = global::EasyFlow.Properties.Resources.Button_Forward_icon1;
            this.tsbSchritt.Name = "tsbSchritt";
            this.tsbSchritt.Size = new System.Drawing.Size(65, 22);
            this.tsbSchritt.Text = "Schritt";
            this.tsbSchritt.Click += new System.EventHandler(this.tsbSchritt_Click);
            // 
            // simPanel
            // 
            this.simPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simPanel.Location = new System.Drawing.Point(0, 25);
            this.simPanel.Name = "simPanel";
            this.simPanel.Size = new System.Drawing.Size(1000, 675);
            this.simPanel.TabIndex = 1;
            this.simPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.simPanel_Paint);
            this.simPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.simPanel_MouseClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Netzdateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            // 
            // frmEasyFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.simPanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmEasyFlow";
            this.Text = "EasyFlow";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbOeffnen;
        private System.Windows.Forms.ToolStripButton tsbStartStop;
        private System.Windows.Forms.ToolStripButton tsbSchritt;
        private global::sim_panel simPanel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
