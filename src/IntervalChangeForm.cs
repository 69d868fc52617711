using System;
using System.Windows.Forms;
using System.Xml;

namespace StationMonitor
{
	/// <summary>
	/// Changes INTERVAL, the time between two samples in seconds.
	/// </summary>
	public partial class IntervalChangeForm : System.Windows.Forms.Form
	{
		XmlNode IntervalNode;
		
		public IntervalChangeForm()
		{
			InitializeComponent();
			
			IntervalNode = Configuration.CheckConf("INTERVAL", "60");
			
			nudInterval.Value = int.Parse(IntervalNode.InnerText);
		}
		
		void btOK_Click(object sender, EventArgs e)
		{
			IntervalNode.InnerText = nudInterval.Value.ToString();
			
			Configuration.Save();
			
			// Zéngtel vun enger Sekonn, wéi am Load vum Haaptfenster.
			Stations.Interval = 10 * (int)nudInterval.Value;
			
			DialogResult = DialogResult.OK;
			
			Close();
		}
	}
}
