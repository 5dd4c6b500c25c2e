// Stand-in for the maker's virtual COM port library Pelrevan.Communication.VCP, which is not part
// of this product. Behind its one instrument key sit simulated controllers (SimulatedController.cs)
// at addresses 1 and 2. 0 is success; every other code is a failure that GetErrorDescription explains.
using System;
using System.Collections.Generic;
using System.Text;

namespace Pelrevan.Communication.VCP
{
	public class VCPWrap
	{
		private const int ERR_UNKNOWN_KEY = 1;
		private const int ERR_NOT_OPEN = 2;
		private const int ERR_NO_REPLY = 3;
		private const int ERR_INTERNAL = 4;

		/// <summary>
		/// The line behind each instrument key. The controllers keep their state while ports open and close.
		/// </summary>
		private static readonly Dictionary<string, ControllerBus> m_buses = new Dictionary<string, ControllerBus>
		{
			{ "COM1", new ControllerBus(1, 2) }
		};

		private ControllerBus m_bus;

		public VCPWrap()
		{
		}

		public static string[] GetInstruments()
		{
			return new List<string>(m_buses.Keys).ToArray();
		}

		public int Open(string key, int baud)
		{
			ControllerBus bus;
			if (key == null || !m_buses.TryGetValue(key, out bus))
				return ERR_UNKNOWN_KEY;
			m_bus = bus;
			return 0;
		}

		public int Close()
		{
			m_bus = null;
			return 0;
		}

		public int Write(string cmd)
		{
			string reply;
			return Send(cmd, out reply);
		}

		public int Query(string cmd, ref StringBuilder reply)
		{
			string line;
			int code = Send(cmd, out line);
			if (reply == null)
				reply = new StringBuilder();
			reply.Length = 0;
			if (code != 0)
				return code;
			if (line == null)
				return ERR_NO_REPLY;
			reply.Append(line);
			return 0;
		}

		public string GetErrorDescription(int code)
		{
			switch (code)
			{
				case 0: return "Success";
				case ERR_UNKNOWN_KEY: return "Unknown instrument key";
				case ERR_NOT_OPEN: return "Instrument not open";
				case ERR_NO_REPLY: return "No reply from the instrument (timeout)";
				case ERR_INTERNAL: return "Communication failure";
				default: return string.Format("Unknown error code {0}", code);
			}
		}

		private int Send(string cmd, out string reply)
		{
			reply = null;
			ControllerBus bus = m_bus;
			if (bus == null)
				return ERR_NOT_OPEN;
			try
			{
				reply = bus.Transfer(cmd ?? string.Empty);
				return 0;
			}
			catch (Exception)
			{
				return ERR_INTERNAL;
			}
		}
	}

	/// <summary>
	/// The controllers sharing one line. One request and its reply happen under one lock.
	/// </summary>
	internal class ControllerBus
	{
		private readonly List<SimulatedController> m_controllers = new List<SimulatedController>();

		public ControllerBus(params int[] addresses)
		{
			foreach (int address in addresses)
				m_controllers.Add(new SimulatedController(this, address));
		}

		public bool IsAddressFree(int address)
		{
			return m_controllers.TrueForAll(c => c.Address != address);
		}

		public string Transfer(string cmd)
		{
			lock (this)
			{
				cmd = cmd.Trim().ToUpperInvariant();
				int i = 0;
				while (i < cmd.Length && char.IsDigit(cmd[i]))
					i++;
				int address;
				if (i == 0 || !int.TryParse(cmd.Substring(0, i), out address))
					return null;
				SimulatedController controller = m_controllers.Find(c => c.Address == address);
				return controller == null ? null : controller.Execute(cmd.Substring(i));
			}
		}
	}
}
