/*
 * Shares four bytes among two 16-bit words, a 32-bit int and a float.
 */
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace StationMonitor.Modbus{
	[StructLayout(LayoutKind.Explicit, Size=4)]
	struct UValue{
		[FieldOffset(0)]
		public ushort _w0;
		/// <summary>
		/// Which word holds the int's high half depends on the machine's byte order.
		/// </summary>
		[FieldOffset(2)]
		public ushort _w1;
		[FieldOffset(0)]
		public int _ival;
		[FieldOffset(0)]
		public float _fval;
	}
}
