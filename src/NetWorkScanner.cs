/*
 * Finds Modbus devices by broadcasting a read request over UDP port 502 on every Ethernet adapter
 * that is up, and lists new devices of certain ID families in a combo box. ScanForModbusDevices
 * starts a receiver thread that parses replies into a locked queue. A WinForms timer on the UI
 * thread then drains that queue into DeviceInfo's static sorted set on its first tick. It fills
 * the combo box on the second tick, and on the third it stops the thread, closes the socket and
 * raises OnScanComplete.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Threading;
using System.Text;


namespace StationMonitor
{
	public static class NetworkUtils
	{
		[System.Runtime.InteropServices.DllImport("iphlpapi.dll", ExactSpelling=true)]
        static extern int SendARP(int DestIP, int SrcIP,byte [] pMacAddr, ref int PhyAddrLen);

        public static byte[] GetMacAddress(IPAddress ipAddress)
        {
            // The length is passed in as the buffer size, and the six buffer bytes are returned as
            // they stand.
            int len=6;
            byte[] mac = new byte[6];
            SendARP(BitConverter.ToInt32(ipAddress.GetAddressBytes(), 0), 0, mac, ref len);
            return mac;
        }
	}
	
	
	public class NetWorkScan
	{
		Socket su;
		
		List<ModbusNetworkConn> NetList;
		
		Thread th;
		
		Queue<RxFrame> ScanQueue;
		
		Boolean ThRun = false;
		
		System.Windows.Forms.Timer  UPdateTimer;
		int UPdateTimerCount;
		
		ComboBox requester;


		
		public event EventHandler OnScanComplete;


		/// <summary>
		/// Clearing the box and resetting the tick counter restarts the timer steps. DeviceInfo's
		/// set is static, so devices from earlier scans stay in it.
		/// </summary>
		public void ScanForModbusDevices(ComboBox Requester){
			this.requester = Requester;
			this.requester.Items.Clear();
			UPdateTimerCount = 0;
			
			ScanQueue = new Queue<RxFrame>();
			
			UPdateTimer = new System.Windows.Forms.Timer();
			UPdateTimer.Interval = 250;
			UPdateTimer.Tick += new EventHandler(UPdateTimer_Tick);
			UPdateTimerCount = 0;
			
			NetList = new List<ModbusNetworkConn>();
			
			NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
			
			foreach(NetworkInterface adapter in nics){
				try{
					// Adapters with no IPv4 address or mask make ModbusNetworkConn throw, and the
					// catch skips them.
					if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet && adapter.OperationalStatus == OperationalStatus.Up ){
						try{
							ModbusNetworkConn nconn = new ModbusNetworkConn(adapter);
							NetList.Add(nconn);
						}catch{}
					}
				}catch{}
				
			}

			su = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			su.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
			// The 300 ms timeout makes ReceiveFrom return now and then, so the receive loop can
			// see ThRun cleared and the Join on the third tick can finish.
			su.ReceiveTimeout = 300;
			
			th = new Thread(new ThreadStart(ReadThreadBc));
			th.Start();
			
			
			UPdateTimer.Start();
			
			
			// Each broadcast gets its own transaction number, starting at 1, and asks for 2
			// registers from 0x3000 with unit value -1.
			int ctr = 1;
			foreach(ModbusNetworkConn conn in NetList){
				StationMonitor.Modbus.CModbusFrame frm = Modbus.CModbusFrame.CreateModBusRequest(ctr++, -1, 0x3000, 2);
				
				byte[] cmd = frm.ToByteArray();
				
				IPEndPoint ep = new IPEndPoint(conn.BroadCastAddr, 502);
				
				su.SendTo(cmd, ep);
			}
		}
		
		void UPdateTimer_Tick0(){
			

			RxFrame rf = null;
			// Items are dequeued under the lock but added outside it, so the receiver thread is
			// not held up while DeviceInfo opens sockets.
			do{

				lock (ScanQueue){
					if (ScanQueue.Count>0){
						rf = ScanQueue.Dequeue();
					} else{
						rf = null;
					}
				}
				
				if (rf != null){
					DeviceInfo.Add(rf);
				}
			} while (rf != null);
			
			UPdateTimerCount++;
		}
		
		
		void UPdateTimer_Tick1(){
			DeviceInfo[] DevList = DeviceInfo.GetDevList();
			
			foreach(DeviceInfo d in DevList){
				// Masking the low four bits keeps the family. For example, 0x1413 & 0xFFF0 =
				// 0x1410 matches, but 0x1420 does not.
				if ((d.ID & 0xFFF0)==0x1410 || (d.ID & 0xFFF0)==0x1210){
					
					Boolean AlreadyThere = false;
					
					foreach(KeyValuePair<string, System.Xml.XmlNode> kvp in Stations.Known){
						try{
							// A known station's IPE text is "address:port", and only the part
							// before the colon is compared. Entries with a missing or unparsable
							// IPE are skipped by the catch.
							IPAddress known = IPAddress.Parse(kvp.Value["IPE"].InnerText.Split(':')[0]);
							
							if (known.ToString().Equals(d.IPAddress.ToString())){
								AlreadyThere = true;
							}
						} catch {}
					}
					
					if (!AlreadyThere){
						requester.Items.Add(d);
					}
				}
			}
			
			UPdateTimerCount++;
		}
		
		void UPdateTimer_Tick(object sender, EventArgs e)
		{
			// The ticks fire at about 250, 500 and 750 ms. Replies queued after the first tick are
			// never drained.
			switch (UPdateTimerCount){
				case 0:
					UPdateTimer_Tick0();
					break;
					
				case 1:
					UPdateTimer_Tick1();
					break;
				
				default:
					UPdateTimer.Stop();
					ThRun = false;
					// This runs on the UI thread, which can wait here up to the 300 ms receive
					// timeout.
					th.Join();
					th = null;
					su.Close();
					if (OnScanComplete != null) OnScanComplete(this, new EventArgs());
					break;
			}
		}

		
		
		
		private void ReadThreadBc(){
			EndPoint RemoteEP = new IPEndPoint(IPAddress.Any, 502);
			
			byte[] data = new byte[2048];
			
			ThRun = true;
			
			while (ThRun){
				try{
					// ReceiveFrom overwrites the endpoint, so it is reset on each pass.
					RemoteEP = new IPEndPoint(IPAddress.Any, 502);
					int rlen = su.ReceiveFrom(data, ref RemoteEP);
					
					

					// Only datagrams from source port 502 that parse without Error are queued.
					if (rlen > 0 && ((IPEndPoint)RemoteEP).Port == 502){
						byte[] rxb = new byte[rlen];
						
						Array.Copy(data, rxb, rlen);
						
						StationMonitor.Modbus.CModbusFrame frame = StationMonitor.Modbus.CModbusFrame.CreateModbusFrame(rxb);
						
						if (!frame.Error){
							lock (ScanQueue){
								ScanQueue.Enqueue(new RxFrame(frame, RemoteEP));
							}
						}
					}
				} catch{}
			}
		}
	}
	
	/// <summary>
	/// Each instance opens its own UDP socket for unicast WriteRead to the device on port 502. The
	/// set orders and deduplicates instances by IPv4 address only.
	/// </summary>
	public class DeviceInfo : IComparable, IComparable<DeviceInfo>
	{
		static SortedSet<DeviceInfo> devList;
		
		
		RxFrame rf;
		
		uint IPv4addr;
		
		IPEndPoint ep;
		
		Socket s;
		
		
		public static DeviceInfo[] GetDevList(){
			
			if (devList==null){
				devList = new SortedSet<DeviceInfo>();
			}
			
			int ctr=0;
			
			DeviceInfo[] dv = new DeviceInfo[devList.Count];
			
			foreach (DeviceInfo d in devList  ){
				dv[ctr++] = d;
			}
			
			return dv;
		}
		
		
		public static void Add(RxFrame rf){
			
			if (devList==null){
				devList = new SortedSet<DeviceInfo>();
			}

			DeviceInfo di = new DeviceInfo(rf);
			
			// Contains uses CompareTo, so a second reply from the same address counts as a
			// duplicate. The first entry is kept, and the new entry's socket is closed.
			if (!devList.Contains(di)){
				devList.Add(di);
			} else {
				di.s.Close();
			}
		}

		
		public string MAC;
		public string IV;
		public int RS;
		public bool DevOK = false;
		
		
		DeviceInfo(RxFrame rf){
			this.rf = rf;
			byte[] bta = rf.IPAddress.GetAddressBytes();
			
			this.IPv4addr = (((uint)bta[0])<<24) + (((uint)bta[1])<<16) + (((uint)bta[2])<<8) + bta[3];
			
			s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			s.ReceiveTimeout = 1000;
			ep = new IPEndPoint(rf.IPAddress, 502);
		}

		
		public IPAddress IPAddress{
			get { return rf.IPAddress;}
		}
		
		public int ID{
			get {return rf.ID;}
		}
		
		/// <summary>
		/// Sends one request and waits up to 1000 ms for one datagram. On timeout, ReceiveFrom
		/// throws a SocketException to the caller. Null is returned only for an empty datagram.
		/// </summary>
		public StationMonitor.Modbus.CModbusFrame WriteRead(StationMonitor.Modbus.CModbusFrame request){
			byte[] rxData = new byte[2048];
			EndPoint RemoteEP = ep;
			
			StationMonitor.Modbus.CModbusFrame rxFrame = null;
			
			s.SendTo(request.ToByteArray(), ep);
			
			int rlen = s.ReceiveFrom(rxData, ref RemoteEP);
			
			if (rlen > 0){
				byte[] trm = new byte[rlen];
				Array.Copy(rxData, trm, rlen);
				rxFrame = StationMonitor.Modbus.CModbusFrame.CreateModbusFrame(trm);
			}
			
			return rxFrame;
		}
		
		public override string ToString()
		{
			// Ausgabe der IP Addresse 
			
			StringBuilder sb = new StringBuilder();
			
			sb.Append(this.rf.IPAddress.ToString());
			sb.Append(" ID=");
			sb.Append(this.rf.ID.ToString("X4"));
			
			return sb.ToString();
		}
		
		public int CompareTo(DeviceInfo other){
			return this.IPv4addr.CompareTo(other.IPv4addr);
		}
		
		public int CompareTo(object obj){
			return CompareTo((DeviceInfo)obj);
		}
		
	}
	
	public class RxFrame
	{
		StationMonitor.Modbus.CModbusFrame rxData;
		
		IPEndPoint ep;
		
		public IPAddress IPAddress{
			get { return ep.Address;}
		}
		
		public int ID{
			// Swaps the two bytes of the second data word. For example, 0x1314 gives 0x13 +
			// (0x14<<8) = 0x1413.
			get {return (rxData.Data[1]>>8) + ((rxData.Data[1] & 0xFF)<<8);}
		}
		
		
		public RxFrame(StationMonitor.Modbus.CModbusFrame rxData, EndPoint ep){
			this.rxData = rxData;
			this.ep = (IPEndPoint)ep;
		}
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			sb.Append(this.rxData.ToString());
			
			sb.Append('-');
			
			sb.Append(this.ep.ToString());
			
			return sb.ToString();
		}
		
	}
	
	
	public class ModbusNetworkConn{
		
		NetworkInterface adapter;
		
		IPAddress IPv4Mask;
		
		IPAddress address;

		
		public IPAddress BroadCastAddr{
			get{
				byte[] ip = address.GetAddressBytes();
				byte[] retVal = new byte[ip.Length];
				byte[] mask = IPv4Mask.GetAddressBytes();
				
				for (int x=0; x<ip.Length; x++){
					retVal[x] = (byte)(ip[x] | ~mask[x]);
				}
				
				return new IPAddress(retVal);
			}
		}
		
		public ModbusNetworkConn(NetworkInterface Adapter){
			
			adapter = Adapter;
			
			IPInterfaceProperties ipProp = adapter.GetIPProperties();
			
			// The last IPv4 address in the list wins, and the mask comes from the last one that
			// had a mask.
			foreach(UnicastIPAddressInformation addr in ipProp.UnicastAddresses){
				if ( addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork){
					address = addr.Address;
					if (addr.IPv4Mask != null){
						IPv4Mask = addr.IPv4Mask;
					}
				}
			}
			
			if (address == null || IPv4Mask == null){
				// Throwing here makes the scanner skip the adapter.
				throw new NullReferenceException();
			}
		}
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			
			if (address != null){
				sb.Append(address.ToString());
			}
		
			sb.Append("/");
		
			if (IPv4Mask != null){
				sb.Append(IPv4Mask.ToString());
			}
			
			return sb.ToString();
		}
	}

}
