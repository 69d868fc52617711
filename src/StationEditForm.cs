using System;
using System.Windows.Forms;
using System.Xml;

namespace StationMonitor
{
	/// <summary>
	/// Lists the stations of the configuration; New adds one through NewStationForm.
	/// </summary>
	public partial class StationEditForm : System.Windows.Forms.Form
	{
		public StationEditForm()
		{
			InitializeComponent();
			
			foreach (XmlNode n in Configuration.RootNode){
				if (n.Name.ToUpper().Equals("STATION") && n["Name"] != null){
					lbxStations.Items.Add(n["Name"].InnerText);
				}
			}
		}
		
		void btNew_Click(object sender, EventArgs e)
		{
			NewStationForm NSF = new NewStationForm();
			
			if (NSF.ShowDialog() == DialogResult.OK){
				string name = NSF.StationXml["Name"].InnerText;
				
				lbxStations.Items.Add(name);
				
				// Den Scan vum nächste New soll dës Adress net méi ubidden.
				if (!Stations.Known.ContainsKey(name)){
					Stations.Known.Add(name, NSF.StationXml);
				}
			}
			
			NSF.Dispose();
		}
	}
}
