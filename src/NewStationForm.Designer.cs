using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace StationMonitor
{
	partial class NewStationForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lbName = new System.Windows.Forms.Label();
			this.tbStationName = new System.Windows.Forms.TextBox();
			this.lbIPv4Address = new System.Windows.Forms.Label();
			this.cbxIPv4Address = new System.Windows.Forms.ComboBox();
			this.lbTcpPort = new System.Windows.Forms.Label();
			this.tbTcpPort = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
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
			this.splitContainer1.Panel1.Controls.Add(this.lbName);
			this.splitContainer1.Panel1.Controls.Add(this.tbStationName);
			this.splitContainer1.Panel1.Controls.Add(this.lbIPv4Address);
			this.splitContainer1.Panel1.Controls.Add(this.cbxIPv4Address);
			this.splitContainer1.Panel1.Controls.Add(this.lbTcpPort);
			this.splitContainer1.Panel1.Controls.Add(this.tbTcpPort);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.btCancel);
			this.splitContainer1.Panel2.Controls.Add(this.btOK);
			this.splitContainer1.Size = new System.Drawing.Size(434, 361);
			this.splitContainer1.SplitterDistance = 314;
			this.splitContainer1.TabIndex = 0;
			// 
			// lbName
			// 
			this.lbName.AutoSize = true;
			this.lbName.Location = new System.Drawing.Point(12, 33);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(71, 13);
			this.lbName.TabIndex = 0;
			this.lbName.Text = "Station Name";
			// 
			// tbStationName
			// 
			this.tbStationName.Location = new System.Drawing.Point(89, 30);
			this.tbStationName.Name = "tbStationName";
			this.tbStationName.Size = new System.Drawing.Size(333, 20);
			this.tbStationName.TabIndex = 1;
			this.tbStationName.Text = "<Name>";
			// 
			// lbIPv4Address
			// 
			this.lbIPv4Address.AutoSize = true;
			this.lbIPv4Address.Location = new System.Drawing.Point(12, 90);
			this.lbIPv4Address.Name = "lbIPv4Address";
			this.lbIPv4Address.Size = new System.Drawing.Size(58, 13);
			this.lbIPv4Address.TabIndex = 2;
			this.lbIPv4Address.Text = "IP Address";
			// 
			// cbxIPv4Address
			// 
			this.cbxIPv4Address.FormattingEnabled = true;
			this.cbxIPv4Address.Location = new System.Drawing.Point(89, 87);
			this.cbxIPv4Address.Name = "cbxIPv4Address";
			this.cbxIPv4Address.Size = new System.Drawing.Size(155, 21);
			this.cbxIPv4Address.TabIndex = 3;
			// 
			// lbTcpPort
			// 
			this.lbTcpPort.AutoSize = true;
			this.lbTcpPort.Location = new System.Drawing.Point(12, 117);
			this.lbTcpPort.Name = "lbTcpPort";
			this.lbTcpPort.Size = new System.Drawing.Size(50, 13);
			this.lbTcpPort.TabIndex = 4;
			this.lbTcpPort.Text = "TCP Port";
			// 
			// tbTcpPort
			// 
			this.tbTcpPort.Location = new System.Drawing.Point(89, 114);
			this.tbTcpPort.Name = "tbTcpPort";
			this.tbTcpPort.Size = new System.Drawing.Size(155, 20);
			this.tbTcpPort.TabIndex = 5;
			this.tbTcpPort.Text = "23";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(252, 8);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 6;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(347, 8);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 0;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// NewStationForm
			// 
			this.AcceptButton = this.btOK;
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(434, 361);
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "NewStationForm";
			this.Text = "Create a new Station";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label lbName;
		protected System.Windows.Forms.TextBox tbStationName;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Label lbIPv4Address;
		private System.Windows.Forms.ComboBox cbxIPv4Address;
		private System.Windows.Forms.Label lbTcpPort;
		private System.Windows.Forms.TextBox tbTcpPort;
	}
}
