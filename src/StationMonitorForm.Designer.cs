namespace StationMonitor
{
    partial class StationMonitorForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationMonitorForm));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.btExit = new System.Windows.Forms.Button();
      this.lbSamplesValue = new System.Windows.Forms.Label();
      this.lbSamplesText = new System.Windows.Forms.Label();
      this.lbTimeLeftValue = new System.Windows.Forms.Label();
      this.lbTimeLeftText = new System.Windows.Forms.LinkLabel();
      this.btSetup = new System.Windows.Forms.Button();
      this.btLogfile = new System.Windows.Forms.Button();
      this.MainPanel = new System.Windows.Forms.Panel();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.btExit);
      this.splitContainer1.Panel1.Controls.Add(this.lbSamplesValue);
      this.splitContainer1.Panel1.Controls.Add(this.lbSamplesText);
      this.splitContainer1.Panel1.Controls.Add(this.lbTimeLeftValue);
      this.splitContainer1.Panel1.Controls.Add(this.lbTimeLeftText);
      this.splitContainer1.Panel1.Controls.Add(this.btSetup);
      this.splitContainer1.Panel1.Controls.Add(this.btLogfile);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.MainPanel);
      this.splitContainer1.Size = new System.Drawing.Size(813, 522);
      this.splitContainer1.SplitterDistance = 39;
      this.splitContainer1.TabIndex = 0;
      // 
      // btExit
      // 
      this.btExit.Location = new System.Drawing.Point(726, 7);
      this.btExit.Name = "btExit";
      this.btExit.Size = new System.Drawing.Size(75, 23);
      this.btExit.TabIndex = 6;
      this.btExit.Text = "Exit";
      this.btExit.UseVisualStyleBackColor = true;
      this.btExit.Click += new System.EventHandler(this.btExit_Click);
      // 
      // lbSamplesValue
      // 
      this.lbSamplesValue.AutoSize = true;
      this.lbSamplesValue.Location = new System.Drawing.Point(383, 12);
      this.lbSamplesValue.Name = "lbSamplesValue";
      this.lbSamplesValue.Size = new System.Drawing.Size(13, 13);
      this.lbSamplesValue.TabIndex = 5;
      this.lbSamplesValue.Text = "0";
      // 
      // lbSamplesText
      // 
      this.lbSamplesText.AutoSize = true;
      this.lbSamplesText.Location = new System.Drawing.Point(330, 12);
      this.lbSamplesText.Name = "lbSamplesText";
      this.lbSamplesText.Size = new System.Drawing.Size(47, 13);
      this.lbSamplesText.TabIndex = 4;
      this.lbSamplesText.Text = "Samples";
      // 
      // lbTimeLeftValue
      // 
      this.lbTimeLeftValue.AutoSize = true;
      this.lbTimeLeftValue.Location = new System.Drawing.Point(263, 12);
      this.lbTimeLeftValue.Name = "lbTimeLeftValue";
      this.lbTimeLeftValue.Size = new System.Drawing.Size(13, 13);
      this.lbTimeLeftValue.TabIndex = 3;
      this.lbTimeLeftValue.TabStop = true;
      this.lbTimeLeftValue.Text = "0";
      // 
      // lbTimeLeftText
      // 
      this.lbTimeLeftText.AutoSize = true;
      this.lbTimeLeftText.Location = new System.Drawing.Point(180, 12);
      this.lbTimeLeftText.Name = "lbTimeLeftText";
      this.lbTimeLeftText.Size = new System.Drawing.Size(83, 13);
      this.lbTimeLeftText.TabIndex = 2;
      this.lbTimeLeftText.TabStop = true;
      this.lbTimeLeftText.Text = "Time to Sample:";
      this.lbTimeLeftText.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbTimeLeftText_LinkClicked);
      // 
      // btSetup
      // 
      this.btSetup.Location = new System.Drawing.Point(90, 7);
      this.btSetup.Name = "btSetup";
      this.btSetup.Size = new System.Drawing.Size(75, 23);
      this.btSetup.TabIndex = 1;
      this.btSetup.Text = "Setup";
      this.btSetup.UseVisualStyleBackColor = true;
      this.btSetup.Click += new System.EventHandler(this.btSetup_Click);
      // 
      // btLogfile
      // 
      this.btLogfile.Enabled = false;
      this.btLogfile.Location = new System.Drawing.Point(9, 7);
      this.btLogfile.Name = "btLogfile";
      this.btLogfile.Size = new System.Drawing.Size(75, 23);
      this.btLogfile.TabIndex = 0;
      this.btLogfile.Text = "Logfile";
      this.btLogfile.UseVisualStyleBackColor = true;
      this.btLogfile.Click += new System.EventHandler(this.btLogfile_Click);
      // 
      // MainPanel
      // 
      this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.MainPanel.Location = new System.Drawing.Point(0, 0);
      this.MainPanel.Name = "MainPanel";
      this.MainPanel.Size = new System.Drawing.Size(813, 479);
      this.MainPanel.TabIndex = 0;
      this.toolTip1.SetToolTip(this.MainPanel, "All Stations are here");
      // 
      // StationMonitorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(813, 522);
      this.Controls.Add(this.splitContainer1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "StationMonitorForm";
      this.Text = "Station Monitor 1.0";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StationMonitorForm_FormClosing);
      this.Load += new System.EventHandler(this.StationMonitorForm_Load);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btLogfile;
        private System.Windows.Forms.Button btSetup;
        private System.Windows.Forms.LinkLabel lbTimeLeftText;
        private System.Windows.Forms.Label lbTimeLeftValue;
        private System.Windows.Forms.Label lbSamplesValue;
        private System.Windows.Forms.Label lbSamplesText;
    private System.Windows.Forms.Button btExit;
    }
}
