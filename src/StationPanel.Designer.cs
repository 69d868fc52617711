using System.Windows.Forms;

namespace StationMonitor
{
    partial class StationPanel
    {
        #region Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
      this.lbWeight = new System.Windows.Forms.Label();
      this.tbWeight = new System.Windows.Forms.TextBox();
      this.lampIndicator1 = new StationMonitor.LampIndicator();
      // 
      // lbWeight
      // 
      this.lbWeight.AutoSize = true;
      this.lbWeight.Location = new System.Drawing.Point(6, 21);
      this.lbWeight.Name = "lbWeight";
      this.lbWeight.Size = new System.Drawing.Size(41, 13);
      this.lbWeight.TabIndex = 0;
      this.lbWeight.Text = "Weight";
      // 
      // tbWeight
      // 
      this.tbWeight.Location = new System.Drawing.Point(53, 18);
      this.tbWeight.Name = "tbWeight";
      this.tbWeight.Size = new System.Drawing.Size(85, 20);
      this.tbWeight.TabIndex = 1;
      this.tbWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // lampIndicator1
      // 
      this.lampIndicator1.Location = new System.Drawing.Point(140, 19);
      this.lampIndicator1.Name = "lampIndicator1";
      this.lampIndicator1.Size = new System.Drawing.Size(17, 17);
      this.lampIndicator1.TabIndex = 2;
      // 
      // StationPanel
      // 
      this.Controls.Add(this.tbWeight);
      this.Controls.Add(this.lbWeight);
      this.Controls.Add(this.lampIndicator1);
      this.Size = new System.Drawing.Size(161, 48);

        }

        #endregion

        private System.Windows.Forms.Label lbWeight;
        private TextBox tbWeight;
        private LampIndicator lampIndicator1;
    }
}
