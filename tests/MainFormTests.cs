/*
 * Runs the main window against the configuration file and, where needed, a terminal stub, then
 * checks the defaults, panels, connection lamps and log file. The tests wait on background effects
 * with WaitFor, which keeps the UI's messages running, and they read private fields by reflection.
 * Dispose closes every open form after each test, so station reader threads from one test do not
 * outlive it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace StationMonitor.Tests
{
	public class MainFormTests : IDisposable
	{
		/// <summary>
		/// Closing shuts the stations' reader threads down, also after a failed test.
		/// </summary>
		public void Dispose()
		{
			// The forms are copied first because closing one changes Application.OpenForms during
			// the loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()){
				f.Close();
			}
		}
		
		static Color Lamp(StationPanel p)
		{
			return TestEnv.Get<Color>(TestEnv.Get<LampIndicator>(p, "lampIndicator1"), "_color");
		}
		
		[Fact]
		public void LoadWritesDefaultsAndShowsOnePanelPerDistinctStation()
		{
			// Two stations named A give a single A panel. The defaults LOGDIR, RELAYPORT and
			// INTERVAL are expected to be written, with 60 seconds held as an Interval of 600
			// tenths.
			TestEnv.Config(TestEnv.Station("A", "127.0.0.1:9") + TestEnv.Station("B", "127.0.0.1:9") + TestEnv.Station("A", "127.0.0.2:9"));
			using (StationMonitorForm f = new StationMonitorForm()){
				f.Show();
				string conf = File.ReadAllText(TestEnv.ConfFile());
				Assert.Contains("<LOGDIR>" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "</LOGDIR>", conf);
				Assert.Contains("<RELAYPORT>25997</RELAYPORT>", conf);
				Assert.Contains("<INTERVAL>60</INTERVAL>", conf);
				Assert.Equal(600, Stations.Interval);
				Assert.Equal(new[]{"A", "B"}, TestEnv.Get<Panel>(f, "MainPanel").Controls.OfType<StationPanel>().Select(p => p.Text));
				Assert.True(TestEnv.Get<Button>(f, "btLogfile").Enabled);
				f.Close();
			}
			TestEnv.Config("");
			using (StationMonitorForm f = new StationMonitorForm()){
				f.Show();
				Assert.False(TestEnv.Get<Button>(f, "btLogfile").Enabled);
				f.Close();
			}
		}
		
		[Fact]
		public void PanelShowsTerminalWeightAndLampUntilTerminalStops()
		{
			TestEnv.Config(TestEnv.Station("Scale", "10.77.0.2"));
			// The stub answers ID, IV and RS for the tooltip, DP 3 for the decimals and GN for the
			// weight, so 12.5 shows as 12.500. The station's IPE has no port, and the stub listens
			// on 23.
			using (Stub t = new Stub("terminal", "10.77.0.2:23", "T1", "V7", "S9", "3", "12.5"))
			using (StationMonitorForm f = new StationMonitorForm()){
				f.Show();
				StationPanel p = Stations.StationPanels[0];
				Assert.True(TestEnv.WaitFor(() => p.WeightStr == "12.500", 10000));
				Assert.Equal(Color.LimeGreen, Lamp(p));
				Assert.Equal("Scale\r ID=T1\r IV=V7\r SN=S9", Stations.MainToolTip.GetToolTip(p));
				t.Process.StandardInput.WriteLine("-7");
				Assert.True(TestEnv.WaitFor(() => p.WeightStr == "-7.000", 5000));
				// A reset connection turns the lamp red, and the station connects anew.
				TestEnv.Run("ss", "-K src 10.77.0.2 sport = :23");
				Assert.True(TestEnv.WaitFor(() => Lamp(p) == Color.Red, 5000));
				Assert.True(TestEnv.WaitFor(() => Lamp(p) == Color.LimeGreen, 5000));
				// The reader thread is taken before the kill, so the check is on the thread that
				// was running when the stub died.
				Thread reader = TestEnv.Get<Thread>(p.ActiveStation, "rth");
				t.Process.Kill();
				Assert.True(TestEnv.WaitFor(() => !reader.IsAlive, 500));
				Assert.True(TestEnv.WaitFor(() => Lamp(p) == Color.Red, 5000));
				f.Close();
			}
		}
		
		[Fact]
		public void LogfileGetsOneRowPerIntervalWithEachStationsWeight()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
			TestEnv.Config("<LOGDIR>" + dir + "</LOGDIR><INTERVAL>1</INTERVAL>" + TestEnv.Station("On", "10.77.0.2") + TestEnv.Station("Off", "10.77.0.3:2323"));
			using (new Stub("terminal", "10.77.0.2:23", "T1", "V7", "S9", "2", "3.5"))
			using (StationMonitorForm f = new StationMonitorForm()){
				f.Show();
				Assert.True(TestEnv.WaitFor(() => Stations.StationPanels[0].WeightStr == "3.50", 10000));
				// Whatever modal dialog the log button opens is accepted through its AcceptButton.
				TestEnv.OnDialog<Form>(d => d.AcceptButton.PerformClick());
				TestEnv.Get<Button>(f, "btLogfile").PerformClick();
				Func<string[]> rows = () => Directory.GetFiles(dir).SelectMany(File.ReadAllLines).ToArray();
				Assert.True(TestEnv.WaitFor(() => rows().Length >= 2, 10000));
				// A sample due after midnight starts no new file before midnight; the new day does.
				FileInfo first = Stations.Logfile;
				// Moving NextTime past midnight alone must not switch the file within 1.5 s;
				// moving LastDay back to yesterday must.
				TestEnv.Set(f, "NextTime", DateTime.Today.AddDays(1).AddSeconds(1));
				Assert.False(TestEnv.WaitFor(() => Stations.Logfile != first, 1500));
				TestEnv.Set(f, "LastDay", DateTime.Today.AddDays(-1));
				Assert.True(TestEnv.WaitFor(() => Stations.Logfile != first, 1500));
				f.Close();
				string file = Path.GetFileName(Directory.GetFiles(dir).Single());
				Assert.Matches(@"^St_\d{8}_\d{6}_\d{3}\.csv$", file);
				Assert.Equal(rows().Length.ToString(), TestEnv.Get<Label>(f, "lbSamplesValue").Text);
				string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				foreach (string row in rows()){
					string[] col = row.Split(new[]{sep}, StringSplitOptions.None);
					Assert.Equal(4, col.Length);
					Assert.Matches(@"^\d\d-\d\d-\d{4}$", col[0]);
					Assert.Matches(@"^\d\d:\d\d:\d\d$", col[1]);
					Assert.Equal("3.50", col[2]);
					Assert.Equal("", col[3]);
				}
			}
		}
	}
}
