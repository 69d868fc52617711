using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace StationMonitor.Modbus
{
	/// <summary>
	/// Klasse representéiert eng Verbindung zu engem Modbus Partner.
	/// </summary>
	public class ModbusConnection
	{
		public int SubAddr;
		
		Socket s;
		
		IPEndPoint ep;
		
		Boolean run;
		
		Thread th;
		
		AutoResetEvent ModbusEvent;
		
		CModbusFrame LastRequest;
		
		CModbusFrame LastResult;
		
		object ModbusLock;
		
		/// <summary>
		/// Connects synchronously to port 502, so the constructor throws if the device cannot be
		/// reached. The reader thread then stores each reply in LastResult.
		/// </summary>
		public ModbusConnection(IPAddress location)
		{
			s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			ep = new IPEndPoint(location, 502);
			
			s.Connect(ep);
			
			SubAddr = 0;
			ModbusLock = new object();
			
			ModbusEvent = new AutoResetEvent(false);
			th = new Thread(new ThreadStart(Reader));
			th.Start();
		}

		~ModbusConnection(){
			Shutdown();
		}
		
		/// <summary>
		/// Closing the socket first unblocks Receive on the reader thread so Join can return.
		/// </summary>
		public void Shutdown(){
			run = false;
			try{ s.Close(); } catch {}
			if (th != null){
				th.Join();
				th = null;
			}
			if (s != null){
				s.Dispose();
				s = null;
			}
		}
		
		

		
		/// <summary>
		/// Liesen ene Modbus Registerberäich.
		/// </summary>
		public CModbusFrame ReadRegisters(int reg, int count){

			CModbusFrame retVal = null;
			
			
			
			
			// ModbusLock keeps one request outstanding at a time, so LastResult pairs with
			// LastRequest.
			lock(ModbusLock){
				// Registers at 0x3300 and above always go to unit 255; all others go to SubAddr.
				if (reg >= 0x3300){
					LastRequest = CModbusFrame.CreateModBusRequest(0, 255, reg, (short)count);
				} else {
					LastRequest = CModbusFrame.CreateModBusRequest(0, SubAddr, reg, (short)count);
				}
				
				byte[] rmb = LastRequest.ToByteArray();
				
				// A reply that came after an earlier timeout must not answer this request.
				ModbusEvent.Reset();
				s.Send(rmb);
				
				// Reads wait up to 500 ms; the write methods wait only 100 ms.
				if (ModbusEvent.WaitOne(500)){
					retVal = LastResult;
				} else {
					throw new System.TimeoutException();
				}
				
			}
			return retVal;
		}

		
		
		public CModbusFrame WriteSingleRegister(int reg, int value){

			CModbusFrame retVal = null;
			
			lock(ModbusLock){
				if (reg >= 0x3300){
					LastRequest = CModbusFrame.CreateModbusFrame(0, 255, reg, (short)value);
				} else {
					LastRequest = CModbusFrame.CreateModbusFrame(0, SubAddr, reg, (short)value);
				}
				
				byte[] rmb = LastRequest.ToByteArray();
				
				// A reply that came after an earlier timeout must not answer this request.
				ModbusEvent.Reset();
				s.Send(rmb);
				
				if (ModbusEvent.WaitOne(100)){
					retVal = LastResult;
				} else {
					throw new System.TimeoutException();
				}
				
			}
			return retVal;
		}
		
		
		public CModbusFrame WriteRegisters(int reg, int value){

			CModbusFrame retVal = null;
			
			lock(ModbusLock){
				if (reg >= 0x3300){
					LastRequest = CModbusFrame.CreateModbusFrame(0, 255, reg, value);
				} else {
					LastRequest = CModbusFrame.CreateModbusFrame(0, SubAddr, reg, value);
				}
				byte[] rmb = LastRequest.ToByteArray();
				
				// A reply that came after an earlier timeout must not answer this request.
				ModbusEvent.Reset();
				s.Send(rmb);
				
				if (ModbusEvent.WaitOne(100)){
					retVal = LastResult;
				} else {
					throw new System.TimeoutException();
				}
				
			}
			return retVal;
		}
		
		private void Reader(){
			
			byte[] rxb = new byte[2048];
			
			run = true;
			
			while(run){
				try{
					// Each received chunk is parsed as one whole frame. A connection closed by
					// either side, or any other socket error, ends the reader.
					int rlen = s.Receive(rxb);
					
					if (rlen == 0){
						break;
					}
					
					byte[] rxd = new byte[rlen];
					
					Array.Copy(rxb, rxd, rlen);
					
					LastResult = CModbusFrame.CreateModbusFrame(rxd);
					
					// Wakes the request currently waiting in ReadRegisters or a write method.
					ModbusEvent.Set();
					
				}catch{
					break;
				}
			}
		}
		
		
	}
}
