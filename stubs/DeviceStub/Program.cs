// Stand-in for the devices that Station Monitor talks to, so that it can be run and tested here.
// It is not the real hardware and plays only what the program asks of it:
//  - Ethernet gateways, as the New Station scan and ModbusConnection reach them: Modbus TCP frames
//    over UDP and TCP port 502, read holding registers (3), write single register (6) and write
//    multiple registers (16), each device answering from its own register store;
//  - a weighing terminal over TCP: the commands ID, IV, RS, DP and GN, each ending with CR.
//
// DeviceStub modbus ADDRESS [REG=VALUE ...] [ADDRESS [REG=VALUE ...] ...]
// DeviceStub terminal ADDRESS:PORT ID VERSION SERIAL DECIMALS WEIGHT
// A line typed on the terminal's standard input is its new weight.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStub
{
	class Device
	{
		public IPAddress Address;
		
		public Socket Udp;
		
		public Dictionary<int, ushort> Regs = new Dictionary<int, ushort>();
	}
	
	static class Program
	{
		static double weight;
		
		static void Main(string[] args)
		{
			if (args[0] == "terminal"){
				Terminal(args);
			} else {
				Gateways(args);
			}
		}
		
		static void Start(ThreadStart work)
		{
			Thread th = new Thread(work);
			th.IsBackground = true;
			th.Start();
		}
		
		static void Terminal(string[] args)
		{
			string[] ap = args[1].Split(':');
			TcpListener l = new TcpListener(IPAddress.Parse(ap[0]), int.Parse(ap[1]));
			l.Start();
			weight = double.Parse(args[6], CultureInfo.InvariantCulture);
			Start(delegate {
				string line;
				while ((line = Console.ReadLine()) != null){
					double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out weight);
				}
			});
			while (true){
				Socket c = l.AcceptSocket();
				Start(delegate { Converse(c, args); });
			}
		}
		
		static void Converse(Socket c, string[] args)
		{
			byte[] b = new byte[256];
			StringBuilder cmd = new StringBuilder();
			int n;
			try{
				while ((n = c.Receive(b)) > 0){
					for (int i=0; i<n; i++){
						if (b[i] != '\r'){
							cmd.Append((char)b[i]);
							continue;
						}
						string r = null;
						switch (cmd.ToString().Trim()){
							case "ID": r = "ID:" + args[2]; break;
							case "IV": r = "IV:" + args[3]; break;
							case "RS": r = "RS+" + args[4]; break;
							case "DP": r = "DP+" + args[5]; break;
							case "GN": r = (weight < 0 ? "GN-" : "GN+") + Math.Abs(weight).ToString(CultureInfo.InvariantCulture); break;
						}
						cmd.Length = 0;
						if (r != null){
							c.Send(Encoding.ASCII.GetBytes(r + "\r\n"));
						}
					}
				}
			}catch{}
			c.Close();
		}
		
		static int Number(string s)
		{
			return s.StartsWith("0x") ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s);
		}
		
		static Socket Udp(IPAddress a)
		{
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			s.Bind(new IPEndPoint(a, 502));
			return s;
		}
		
		static void Gateways(string[] args)
		{
			List<Device> all = new List<Device>();
			for (int i=1; i<args.Length; i++){
				string[] kv = args[i].Split('=');
				if (kv.Length > 1){
					all[all.Count - 1].Regs[Number(kv[0])] = (ushort)Number(kv[1]);
				} else {
					all.Add(new Device());
					all[all.Count - 1].Address = IPAddress.Parse(args[i]);
				}
			}
			// A broadcast reaches only the socket bound to any address; every device answers it.
			Socket any = Udp(IPAddress.Any);
			foreach (Device d in all){
				d.Udp = Udp(d.Address);
				TcpListener l = new TcpListener(d.Address, 502);
				l.Start();
				Start(delegate { Listen(d.Udp, new Device[]{d}); });
				Start(delegate {
					while (true){
						Socket c = l.AcceptSocket();
						Start(delegate { Serve(c, d); });
					}
				});
			}
			Listen(any, all.ToArray());
		}
		
		static void Listen(Socket s, Device[] devices)
		{
			byte[] b = new byte[2048];
			while (true){
				EndPoint from = new IPEndPoint(IPAddress.Any, 0);
				int n = s.ReceiveFrom(b, ref from);
				foreach (Device d in devices){
					byte[] r = Answer(d, b, n);
					if (r != null){
						d.Udp.SendTo(r, from);
					}
				}
			}
		}
		
		static void Serve(Socket c, Device d)
		{
			byte[] b = new byte[2048];
			int n;
			try{
				while ((n = c.Receive(b)) > 0){
					byte[] r = Answer(d, b, n);
					if (r != null){
						c.Send(r);
					}
				}
			}catch{}
			c.Close();
		}
		
		/// <summary>
		/// The reply to one request frame: MBAP header as received, then the function's answer,
		/// or exception 1 (illegal function).
		/// </summary>
		static byte[] Answer(Device d, byte[] q, int n)
		{
			if (n < 12){
				return null;
			}
			int fc = q[7], reg = (q[8]<<8) | q[9], cnt = (q[10]<<8) | q[11];
			List<byte> r = new List<byte>();
			for (int i=0; i<8; i++){
				r.Add(q[i]);
			}
			lock (d.Regs){
				if (fc == 3){
					r.Add((byte)(2*cnt));
					for (int i=0; i<cnt; i++){
						ushort v;
						d.Regs.TryGetValue(reg + i, out v);
						r.Add((byte)(v>>8));
						r.Add((byte)v);
					}
				} else if ((fc == 6) || (fc == 16 && n >= 13 + 2*cnt)){
					for (int i=0; i<(fc == 6 ? 1 : cnt); i++){
						d.Regs[reg + i] = (ushort)(fc == 6 ? cnt : (q[13+2*i]<<8) | q[14+2*i]);
					}
					for (int i=8; i<12; i++){
						r.Add(q[i]);
					}
				} else {
					r[7] |= 0x80;
					r.Add(1);
				}
			}
			r[4] = (byte)((r.Count - 6)>>8);
			r[5] = (byte)(r.Count - 6);
			return r.ToArray();
		}
	}
}
