using System;

namespace StationMonitor.Modbus
{
	/// <summary>
	/// Ee Modbus TCP Frame: MBAP Header (Transaktioun, Protokoll 0, Längt, Unit), dann
	/// Funktiounscode an Daten.
	/// </summary>
	public class CModbusFrame
	{
		int transaction;
		
		byte unit;
		
		byte function;
		
		byte[] pdu;
		
		/// <summary>
		/// Set for an exception reply and for a frame too short for its header or whose length
		/// field does not match.
		/// </summary>
		public bool Error;
		
		/// <summary>
		/// The register values of a read reply, each word read big-endian.
		/// </summary>
		public ushort[] Data;
		
		CModbusFrame(int transaction, int unit, byte function, byte[] pdu){
			this.transaction = transaction;
			this.unit = (byte)unit;
			this.function = function;
			this.pdu = pdu;
		}
		
		/// <summary>
		/// Read Holding Registers (3). Unit -1 goes out as 0xFF.
		/// </summary>
		public static CModbusFrame CreateModBusRequest(int transaction, int unit, int reg, short count){
			return new CModbusFrame(transaction, unit, 3, new byte[]{(byte)(reg>>8), (byte)reg, (byte)(count>>8), (byte)count});
		}
		
		/// <summary>
		/// Write Single Register (6).
		/// </summary>
		public static CModbusFrame CreateModbusFrame(int transaction, int unit, int reg, short value){
			return new CModbusFrame(transaction, unit, 6, new byte[]{(byte)(reg>>8), (byte)reg, (byte)(value>>8), (byte)value});
		}
		
		/// <summary>
		/// Write Multiple Registers (16): two registers with the int's words as UValue splits it,
		/// _w0 first.
		/// </summary>
		public static CModbusFrame CreateModbusFrame(int transaction, int unit, int reg, int value){
			UValue uv = new UValue();
			uv._ival = value;
			return new CModbusFrame(transaction, unit, 16, new byte[]{(byte)(reg>>8), (byte)reg, 0, 2, 4,
				(byte)(uv._w0>>8), (byte)uv._w0, (byte)(uv._w1>>8), (byte)uv._w1});
		}
		
		/// <summary>
		/// Parses a received frame.
		/// </summary>
		public static CModbusFrame CreateModbusFrame(byte[] received){
			if (received.Length < 8 || ((received[4]<<8) | received[5]) != received.Length - 6){
				CModbusFrame bad = new CModbusFrame(0, 0, 0, new byte[0]);
				bad.Error = true;
				return bad;
			}
			
			byte[] pdu = new byte[received.Length - 8];
			Array.Copy(received, 8, pdu, 0, pdu.Length);
			
			CModbusFrame frm = new CModbusFrame((received[0]<<8) | received[1], received[6], received[7], pdu);
			frm.Error = (frm.function & 0x80) != 0;
			
			// Eng Liesäntwert fänkt mat der Unzuel vun de Bytes un.
			int start = frm.function == 3 ? 1 : 0;
			
			frm.Data = new ushort[(pdu.Length - start) / 2];
			
			for (int n=0; n<frm.Data.Length; n++){
				frm.Data[n] = (ushort)((pdu[start + 2*n]<<8) | pdu[start + 2*n + 1]);
			}
			
			return frm;
		}
		
		public byte[] ToByteArray(){
			byte[] b = new byte[8 + pdu.Length];
			
			b[0] = (byte)(transaction>>8);
			b[1] = (byte)transaction;
			b[4] = (byte)((pdu.Length + 2)>>8);
			b[5] = (byte)(pdu.Length + 2);
			b[6] = unit;
			b[7] = function;
			
			Array.Copy(pdu, 0, b, 8, pdu.Length);
			
			return b;
		}
	}
}
