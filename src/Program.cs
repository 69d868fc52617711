/*
 * Holds the dialog that adds a station, and the entry point that runs StationMonitorForm. The
 * constructor starts a network scan that fills the address box. It also builds a STATION element
 * with Name, Proto and empty IPE children in the configuration document, but does not attach it.
 * OK fills IPE as "address:port", copies the typed name, appends the element to the root and
 * saves.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using StationMonitor;

namespace StationMonitor
{
	public partial class NewStationForm : System.Windows.Forms.Form
	{
		private NetWorkScan Scanner;
		
		
		XmlNode stationXml;
	
		public XmlNode StationXml{
			get { return stationXml;}
		}
		
		XmlNode IpAddr;
		
		public NewStationForm()
		{
			InitializeComponent();
			
			Scanner = new NetWorkScan();
			
			Scanner.OnScanComplete += new EventHandler(Scanner_OnScanComplete);
			
			Scanner.ScanForModbusDevices(cbxIPv4Address);
			
			DialogResult = DialogResult.OK;
			
			System.Xml.XmlDocument Doc = Configuration.RootNode.OwnerDocument;
			
			stationXml = Doc.CreateElement("STATION");
			
			System.Xml.XmlNode node = Doc.CreateElement("Name");
			
			
			
			// Name is the form's own Name, "NewStationForm", set by InitializeComponent. The OK
			// handler replaces it with the typed station name.
			node.InnerText = Name;
			
			stationXml.AppendChild(node);
			
			
			node = Doc.CreateElement("Proto");
			
			node.InnerText = "ASCII";
						
			stationXml.AppendChild(node);

	
			IpAddr = Doc.CreateElement("IPE");
			
			stationXml.AppendChild(IpAddr);
			
			
			tbTcpPort.Text = "23";
		
		}
		
		void Scanner_OnScanComplete(object sender, EventArgs e)
		{
			if (cbxIPv4Address.Items.Count > 0){
				cbxIPv4Address.SelectedIndex = 0;
			} else{
				// With no scanned device found, a fixed address is offered as editable text.
				cbxIPv4Address.Text = "192.168.0.100";
			}		
		}
		
		void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		
		void btOK_Click(object sender, EventArgs e)
		{
			System.Net.IPAddress ipa = null;
			
			
			// A scanned device supplies its address directly. Typed text must parse as an IPv4
			// address, as the station's socket is IPv4; anything else ends the dialog with Abort.
			if (cbxIPv4Address.SelectedItem is DeviceInfo){
				
				
				ipa = ((DeviceInfo)cbxIPv4Address.SelectedItem).IPAddress;
			} else{
				try{
					ipa =System.Net.IPAddress.Parse(cbxIPv4Address.Text);
				}catch{}
			}
			
			// On the Abort path the element stays unattached and nothing is saved.
			if (ipa != null && ipa.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork){
				IpAddr.InnerText = ipa.ToString() + ":" + tbTcpPort.Text;
				
				stationXml["Name"].InnerText = tbStationName.Text;
				
				// The element was created from this same document, so it can be appended without
				// importing.
				Configuration.RootNode.AppendChild(stationXml);
				
				Configuration.Save();
				
				DialogResult = DialogResult.OK;
			} else {
				DialogResult = DialogResult.Abort;
			}
			
			Close();
		}
	}
	
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new StationMonitorForm());
		}
	}
}
