using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StationMonitor.Tests
{
	static class TestEnv
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		
		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, Any).GetValue(o);
		}
		
		public static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, Any).SetValue(o, value);
		}
		
		/// <summary>
		/// Runs a command such as kill or ss and waits for it.
		/// </summary>
		public static void Run(string command, string args)
		{
			Process.Start(command, args).WaitForExit();
		}
		
		public static string ConfFile()
		{
			return ((FileInfo)typeof(Configuration).GetField("LocalConf", Any).GetValue(null)).FullName;
		}
		
		/// <summary>
		/// Writes a per-user file with these elements, read anew at the next RootNode.
		/// </summary>
		public static void Config(string body)
		{
			string root = Configuration.RootNode.Name;
			File.WriteAllText(ConfFile(), "<" + root + ">" + body + "</" + root + ">");
			typeof(Configuration).GetField("Doc", Any).SetValue(null, null);
		}
		
		public static string Station(string name, string ipe)
		{
			return "<STATION><Name>" + name + "</Name><Proto>ASCII</Proto><IPE>" + ipe + "</IPE></STATION>";
		}
		
		/// <summary>
		/// Runs the UI's messages until the condition holds or the time is up.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!condition()){
				if (DateTime.Now > end){
					return false;
				}
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}
		
		/// <summary>
		/// Acts on the next shown dialog of type T, from within its modal loop.
		/// </summary>
		public static void OnDialog<T>(Action<T> act) where T : Form
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate {
				foreach (Form f in Application.OpenForms){
					if (f is T && f.Modal){
						t.Dispose();
						act((T)f);
						return;
					}
				}
			};
			t.Start();
		}
		
	}
	
	/// <summary>
	/// The device stand-in, running until disposed.
	/// </summary>
	sealed class Stub : IDisposable
	{
		public readonly Process Process;
		
		/// <summary>
		/// Starts it and waits until its first device takes connections.
		/// </summary>
		public Stub(params string[] args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStub.exe") + " " + string.Join(" ", args));
			psi.UseShellExecute = false;
			psi.RedirectStandardInput = true;
			Process = Process.Start(psi);
			string[] ep = (args[1] + ":502").Split(':');
			Assert.True(TestEnv.WaitFor(delegate {
				try{
					new TcpClient(ep[0], int.Parse(ep[1])).Close();
					return true;
				}catch{
					return false;
				}
			}, 10000));
		}
		
		public void Dispose()
		{
			if (!Process.HasExited){
				Process.Kill();
			}
			Process.WaitForExit();
		}
	}
}
