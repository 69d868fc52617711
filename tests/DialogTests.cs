/*
 * Drives the station list and interval dialogs through their buttons, then checks the per-user
 * configuration file and the shared Stations state. Each modal dialog is handled by an OnDialog
 * callback set up before the click or ShowDialog that opens it, because those calls return only
 * once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace StationMonitor.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// New in the station list; once the scan is over, fill in the new station and click.
		/// </summary>
		static void New(StationEditForm list, string name, string address, string button)
		{
			// The fields are filled only after the dialog's scan completes. The box's selection is
			// cleared before the address is typed, and port 2323 ends up in IPE.
			TestEnv.OnDialog<NewStationForm>(f => TestEnv.Get<NetWorkScan>(f, "Scanner").OnScanComplete += delegate {
				TestEnv.Get<TextBox>(f, "tbStationName").Text = name;
				ComboBox box = TestEnv.Get<ComboBox>(f, "cbxIPv4Address");
				box.SelectedIndex = -1;
				box.Text = address;
				TestEnv.Get<TextBox>(f, "tbTcpPort").Text = "2323";
				TestEnv.Get<Button>(f, button).PerformClick();
			});
			TestEnv.Get<Button>(list, "btNew").PerformClick();
		}
		
		[Fact]
		public void NewStationIsListedAndSavedUnlessAbortedOrCancelled()
		{
			TestEnv.Config(TestEnv.Station("Old", "10.77.0.5"));
			Stations.Known = new Dictionary<string, XmlNode>();
			using (StationEditForm list = new StationEditForm()){
				list.Show();
				New(list, "Scale 9", "10.77.0.9", "btOK");
				string saved = File.ReadAllText(TestEnv.ConfFile());
				// An octet over 255, an IPv6 address and a cancelled dialog are each expected to
				// leave the file and the list as they were after Scale 9.
				New(list, "Bad", "10.77.0.999", "btOK");
				New(list, "Six", "fd00::9", "btOK");
				New(list, "Gone", "10.77.0.8", "btCancel");
				Assert.Equal(saved, File.ReadAllText(TestEnv.ConfFile()));
				Assert.Equal(new[]{"Old", "Scale 9"}, TestEnv.Get<ListBox>(list, "lbxStations").Items.Cast<string>());
				list.Close();
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(File.ReadAllText(TestEnv.ConfFile()));
			XmlNode st = doc.DocumentElement.LastChild;
			Assert.Equal("STATION", st.Name);
			Assert.Equal("<Name>Scale 9</Name><Proto>ASCII</Proto><IPE>10.77.0.9:2323</IPE>", st.InnerXml);
		}
		
		[Fact]
		public void IntervalOkSavesSecondsAndSetsTenths()
		{
			// With no INTERVAL element the dialog shows the default 60. OK with 5 saves seconds
			// and sets Interval to 10 × 5 = 50 tenths. Cancel has no handler, so it changes
			// neither.
			TestEnv.Config("");
			Stations.Interval = 600;
			decimal shown = 0;
			TestEnv.OnDialog<IntervalChangeForm>(f => {
				shown = TestEnv.Get<NumericUpDown>(f, "nudInterval").Value;
				TestEnv.Get<NumericUpDown>(f, "nudInterval").Value = 5;
				TestEnv.Get<Button>(f, "btOK").PerformClick();
			});
			new IntervalChangeForm().ShowDialog();
			Assert.Equal(60, shown);
			Assert.Contains("<INTERVAL>5</INTERVAL>", File.ReadAllText(TestEnv.ConfFile()));
			Assert.Equal(50, Stations.Interval);
			TestEnv.OnDialog<IntervalChangeForm>(f => {
				TestEnv.Get<NumericUpDown>(f, "nudInterval").Value = 7;
				TestEnv.Get<Button>(f, "btCancel").PerformClick();
			});
			new IntervalChangeForm().ShowDialog();
			Assert.Contains("<INTERVAL>5</INTERVAL>", File.ReadAllText(TestEnv.ConfFile()));
			Assert.Equal(50, Stations.Interval);
		}
	}
}
