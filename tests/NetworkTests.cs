/*
 * Checks the New Station scan, ModbusConnection and CModbusFrame parsing against the Modbus
 * gateway stub, and also checks the MAC lookup. Gateways starts three stubbed devices whose
 * registers 0x3000 and 0x3001 hold 1 and an ID word.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using StationMonitor.Modbus;
using Xunit;

namespace StationMonitor.Tests
{
	public class NetworkTests
	{
		/// <summary>
		/// The address box of a New Station dialog once its scan is over.
		/// </summary>
		static ComboBox Scan()
		{
			NewStationForm f = new NewStationForm();
			bool done = false;
			TestEnv.Get<NetWorkScan>(f, "Scanner").OnScanComplete += delegate { done = true; };
			f.Show();
			Assert.True(TestEnv.WaitFor(() => done, 5000));
			return TestEnv.Get<ComboBox>(f, "cbxIPv4Address");
		}
		
		static Stub Gateways()
		{
			return new Stub("modbus", "10.77.0.2", "0x3000=1", "0x3001=0x1014", "10.77.0.3", "0x3000=1", "0x3001=0x1012", "10.77.0.4", "0x3000=1", "0x3001=0x1011");
		}
		
		[Fact]
		public void ScanOffersFamilyDevicesThatAreNoKnownStation()
		{
			TestEnv.Config("");
			Stations.Known = new Dictionary<string, XmlNode>();
			Assert.Equal("192.168.0.100", Scan().Text);
			using (Gateways()){
				Assert.Equal(new[]{"10.77.0.2 ID=1410", "10.77.0.3 ID=1210"}, Scan().Items.Cast<object>().Select(o => o.ToString()));
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(TestEnv.Station("A", "10.77.0.2:23"));
				Stations.Known.Add("A", doc.DocumentElement);
				ComboBox box = Scan();
				DeviceInfo d = Assert.Single(box.Items.Cast<DeviceInfo>());
				Assert.Equal("10.77.0.3", d.IPAddress.ToString());
				Assert.Equal(new ushort[]{1, 0x1012}, d.WriteRead(CModbusFrame.CreateModBusRequest(9, 0, 0x3000, 2)).Data);
			}
		}
		
		[Fact]
		public void ModbusConnectionWritesAndReadsRegisters()
		{
			using (Stub gw = Gateways()){
				ModbusConnection mc = new ModbusConnection(IPAddress.Parse("10.77.0.2"));
				try{
					mc.WriteSingleRegister(0x3010, 0x1234);
					// The int 0x12345678 goes out as two registers with 0x5678 first, so 0x3020
					// reads 0x5678 and 0x3021 reads 0x1234.
					mc.WriteRegisters(0x3020, 0x12345678);
					Assert.Equal(new ushort[]{0x1234}, mc.ReadRegisters(0x3010, 1).Data);
					Assert.Equal(new ushort[]{0x5678, 0x1234}, mc.ReadRegisters(0x3020, 2).Data);
					Assert.Equal(new ushort[]{1, 0x1014}, mc.ReadRegisters(0x3000, 2).Data);
					// A reply that comes after its request timed out answers no later request.
					TestEnv.Run("kill", "-STOP " + gw.Process.Id);
					Assert.Throws<TimeoutException>(() => mc.ReadRegisters(0x3000, 2));
					TestEnv.Run("kill", "-CONT " + gw.Process.Id);
					Thread.Sleep(300);
					// After the paused gateway's late reply to the 0x3000 read arrives, this read
					// must still give 0x1234, not that reply's 1 and 0x1014.
					Assert.Equal(new ushort[]{0x1234}, mc.ReadRegisters(0x3010, 1).Data);
					// Once the gateway has closed the connection, a request times out.
					gw.Dispose();
					Thread.Sleep(300);
					Assert.Throws<TimeoutException>(() => mc.ReadRegisters(0x3000, 2));
				} finally {
					mc.Shutdown();
				}
			}
		}
		
		[Fact]
		public void FrameErrorForExceptionReplyAndTruncatedFrame()
		{
			// Length field 3 matches the 9-byte frame, but function 0x83 has the exception bit.
			// Length field 7 fails against 11 - 6 = 5 bytes, and 4 bytes are under the 8-byte
			// header.
			Assert.True(CModbusFrame.CreateModbusFrame(new byte[]{0, 1, 0, 0, 0, 3, 1, 0x83, 2}).Error);
			Assert.True(CModbusFrame.CreateModbusFrame(new byte[]{0, 1, 0, 0, 0, 7, 1, 3, 4, 0, 1}).Error);
			Assert.True(CModbusFrame.CreateModbusFrame(new byte[]{0, 1, 0, 0}).Error);
		}
		
		[Fact]
		public void MacAddressOfPeerOrZeros()
		{
			Assert.Equal(new byte[]{2, 0, 0, 0, 0x78, 2}, NetworkUtils.GetMacAddress(IPAddress.Parse("10.78.0.2")));
			Assert.Equal(new byte[6], NetworkUtils.GetMacAddress(IPAddress.Parse("10.78.0.9")));
		}
	}
}
