// Stand-in for the FC stepper controller, a device this product drives but does not hold. It sits
// behind the VCPWrap stand-in and computes every reply from its own state: a command is
// "<MNEMONIC>[value|?]" after the address, a reply is "<address><MNEMONIC><value>".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Pelrevan.Communication.VCP
{
	internal class SimulatedController
	{
		private const string VERSION = "FCStepper controller simulation 1.0";
		/// <summary>
		/// Time spent searching the home switch on top of the travel to 0, in seconds.
		/// </summary>
		private const double HOME_SEARCH_TIME = 0.25;
		private static readonly string[] Mnemonics = { "FRM", "FRS", "QIL", "AC", "BA", "BH", "HT", "ID", "JR", "KI", "KP", "MM", "OH", "OR", "OT", "PA", "PR", "PT", "PW", "RS", "SA", "SE", "SL", "SP", "SR", "ST", "TB", "TE", "TH", "TP", "TS", "VA", "VE", "ZT" };
		/// <summary>
		/// Parameters written only in the configuration state (14); AC VA SL SR are refused only while homing or moving.
		/// </summary>
		private static readonly string[] ConfigOnly = { "BA", "BH", "FRM", "FRS", "HT", "JR", "KI", "KP", "OH", "OT", "QIL" };
		private static readonly Dictionary<char, string> ErrorTexts = new Dictionary<char, string>
		{
			{ '@', "No error" },
			{ 'A', "Unknown command" },
			{ 'C', "Parameter missing or out of range" },
			{ 'D', "Command not allowed in this state" }
		};
		private static readonly Stopwatch Clock = Stopwatch.StartNew();

		private readonly ControllerBus m_bus;
		/// <summary>
		/// Numeric parameters in the order ZT lists them.
		/// </summary>
		private readonly Dictionary<string, double> m_params = new Dictionary<string, double>
		{
			{ "AC", 10 }, { "BA", 0 }, { "BH", 0 }, { "FRM", 8 }, { "FRS", 0.01 }, { "HT", 0 }, { "JR", 0.05 },
			{ "KI", 0 }, { "KP", 0 }, { "OH", 2 }, { "OT", 30 }, { "QIL", 1 }, { "SL", -25 }, { "SR", 25 }, { "VA", 5 }
		};
		private string m_id = "SIM-STAGE";
		private string m_state = "0A";
		private char m_lastError = '@';
		private double m_position;
		private double m_target;
		private double m_step;
		private double m_motionTime;
		private double m_pendingTarget = double.NaN;
		private double m_from;
		private double m_speed;
		private double m_startTime;
		private double m_minDuration;

		public int Address { get; private set; }

		public SimulatedController(ControllerBus bus, int address)
		{
			m_bus = bus;
			Address = address;
		}

		/// <summary>
		/// Runs one command (the text after the address) and returns the reply line, or null when the command has none.
		/// </summary>
		public string Execute(string command)
		{
			Update();
			string mn = Mnemonics.FirstOrDefault(m => command.StartsWith(m, StringComparison.Ordinal));
			if (mn == null)
				return Fail('A');
			string value = command.Substring(mn.Length).Trim();
			bool query = value == "?";

			switch (mn)
			{
				case "TS":
					return Reply(mn, ErrorBits().ToString("X4") + m_state);
				case "TP":
					return Reply(mn, Num(m_position));
				case "TH":
					return Reply(mn, Num(m_target));
				case "VE":
					return Reply(mn, " " + VERSION);
				case "TE":
					char last = m_lastError;
					m_lastError = '@';
					return Reply(mn, last.ToString());
				case "TB":
					char code = value.Length > 0 ? value[0] : m_lastError;
					return ErrorTexts.ContainsKey(code) ? Reply(mn, code + " " + ErrorTexts[code]) : Fail('C');
				case "ZT":
					return string.Join("\r\n", m_params.Select(p => Reply(p.Key, Num(p.Value)))
						.Concat(new[] { Reply("ID", m_id), Reply("SA", Address.ToString()), Reply("PW", m_state == "14" ? "1" : "0") }));
				case "ID":
					if (query)
						return Reply(mn, m_id);
					if (m_state != "14")
						return Fail('D');
					if (value.Length == 0 || value.Length > 31)
						return Fail('C');
					m_id = value;
					return Ok();
				case "PT":
					if (query)
						return Reply(mn, Num(m_motionTime));
					double distance;
					if (!TryNumber(value, out distance))
						return Fail('C');
					m_motionTime = Math.Abs(distance) / m_params["VA"];
					return Reply(mn, Num(m_motionTime));
			}

			if (query)
			{
				if (m_params.ContainsKey(mn))
					return Reply(mn, Num(m_params[mn]));
				switch (mn)
				{
					case "PA": return Reply(mn, Num(m_target));
					case "PR": return Reply(mn, Num(m_step));
					case "SE": return Reply(mn, Num(m_pendingTarget));
					case "PW": return Reply(mn, m_state == "14" ? "1" : "0");
					case "SA": return Reply(mn, Address.ToString());
					case "MM": return Reply(mn, IsDisabled ? "0" : "1");
				}
				return Fail('C');
			}

			double number;
			bool hasNumber = TryNumber(value, out number);
			switch (mn)
			{
				case "OR":
					if (value.Length > 0)
						return Fail('C');
					if (!IsNotReferenced)
						return Fail('D');
					StartMotion("1E", 0, m_params["OH"], HOME_SEARCH_TIME);
					return Ok();
				case "PA":
				case "PR":
				case "SE":
					if (!hasNumber)
						return Fail('C');
					double target = mn == "PR" ? m_position + number : number;
					if (target < m_params["SL"] || target > m_params["SR"])
						return Fail('C');
					if (mn == "SE")
					{
						m_pendingTarget = target;
						return Ok();
					}
					if (!IsReady)
						return Fail('D');
					if (mn == "PR")
						m_step = number;
					StartMotion("28", target, m_params["VA"], 0);
					return Ok();
				case "SP":
					if (value.Length > 0 || double.IsNaN(m_pendingTarget))
						return Fail('C');
					if (!IsReady)
						return Fail('D');
					StartMotion("28", m_pendingTarget, m_params["VA"], 0);
					m_pendingTarget = double.NaN;
					return Ok();
				case "ST":
					if (value.Length > 0)
						return Fail('C');
					Stop(m_state == "1E" ? "0B" : m_state == "28" ? "33" : m_state);
					return Ok();
				case "RS":
					if (value.Length > 0)
						return Fail('C');
					Stop("0A");
					m_pendingTarget = double.NaN;
					return Ok();
				case "MM":
					if (value == "0" && (IsReady || m_state == "28"))
						Stop(m_state == "28" ? "3D" : "3C");
					else if (value == "1" && IsDisabled)
						m_state = "34";
					else
						return Fail(value == "0" || value == "1" ? 'D' : 'C');
					return Ok();
				case "PW":
					if (value == "1" && IsNotReferenced)
						m_state = "14";
					else if (value == "0" && m_state == "14")
						m_state = "0C";
					else
						return Fail(value == "0" || value == "1" ? 'D' : 'C');
					return Ok();
				case "SA":
					if (m_state != "14")
						return Fail('D');
					int address;
					if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out address) || address < 1 || address > 31
						|| (address != Address && !m_bus.IsAddressFree(address)))
						return Fail('C');
					Address = address;
					return Ok();
			}

			// Plain parameters
			if (!hasNumber || !IsValid(mn, number))
				return Fail('C');
			if (ConfigOnly.Contains(mn) ? m_state != "14" : (m_state == "1E" || m_state == "28"))
				return Fail('D');
			m_params[mn] = number;
			return Ok();
		}

		private bool IsNotReferenced
		{
			get { int s = Convert.ToInt32(m_state, 16); return s >= 0x0A && s <= 0x11; }
		}

		private bool IsReady
		{
			get { return m_state == "32" || m_state == "33" || m_state == "34"; }
		}

		private bool IsDisabled
		{
			get { return m_state == "3C" || m_state == "3D"; }
		}

		private bool IsValid(string mn, double value)
		{
			switch (mn)
			{
				case "BA": case "BH": case "KI": case "KP": return value >= 0;
				case "FRM": return value >= 1 && value == Math.Floor(value);
				case "HT": return value >= 0 && value <= 4 && value == Math.Floor(value);
				case "SL": return value <= 0 && value <= m_position;
				case "SR": return value >= 0 && value >= m_position;
				default: return value > 0;
			}
		}

		/// <summary>
		/// Bit D1 (0x1) at the left end of run, D2 (0x2) at the right end of run.
		/// </summary>
		private int ErrorBits()
		{
			if (IsNotReferenced || m_state == "14")
				return 0;
			return (m_position <= m_params["SL"] ? 0x1 : 0) | (m_position >= m_params["SR"] ? 0x2 : 0);
		}

		private void StartMotion(string state, double target, double speed, double minDuration)
		{
			m_state = state;
			m_from = m_position;
			m_target = target;
			m_speed = speed;
			m_minDuration = minDuration;
			m_startTime = Clock.Elapsed.TotalSeconds;
		}

		/// <summary>
		/// Brings position and state up to the present time.
		/// </summary>
		private void Update()
		{
			if (m_state != "28" && m_state != "1E")
				return;
			double elapsed = Clock.Elapsed.TotalSeconds - m_startTime;
			double distance = Math.Abs(m_target - m_from);
			double travelled = m_speed * elapsed;
			if (travelled >= distance && elapsed >= m_minDuration)
			{
				m_position = m_target;
				m_state = m_state == "28" ? "33" : "32";
			}
			else
				m_position = m_from + Math.Sign(m_target - m_from) * Math.Min(travelled, distance);
		}

		private void Stop(string state)
		{
			m_target = m_position;
			m_state = state;
		}

		private string Ok()
		{
			m_lastError = '@';
			return null;
		}

		private string Fail(char error)
		{
			m_lastError = error;
			return null;
		}

		private string Reply(string mn, string value)
		{
			return Address + mn + value;
		}

		private static string Num(double value)
		{
			return Math.Round(value, 6).ToString(CultureInfo.InvariantCulture);
		}

		private static bool TryNumber(string value, out double number)
		{
			return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}
	}
}
