// Example for the command library CommandInterfaceFCStepper.FCStepper: list the instruments, open
// one, home address 1, move it, read position and state, the parameters and the last error, close.
using System;
using System.Collections.Generic;
using System.Threading;
using CommandInterfaceFCStepper;

namespace CommandInterfaceExample
{
	class Program
	{
		static int Main(string[] args)
		{
			FCStepper api = new FCStepper();
			string err, errorCode, state;
			double position;

			string[] instruments = api.GetDevices();
			Console.WriteLine("Instruments: {0}", string.Join(", ", instruments));
			if (instruments.Length == 0 || api.OpenInstrument(instruments[0]) != FCStepper.SUCCESS)
			{
				Console.WriteLine("Cannot open an instrument");
				return 1;
			}

			string version;
			string disableState;
			api.VE(1, out version, out err);
			api.MM_Get(1, out disableState, out err);
			Console.WriteLine("Address 1: {0}, disable state {1}", version, disableState);

			// Home, then wait until the state leaves 1E (homing)
			api.OR(1, out err);
			do
			{
				Thread.Sleep(100);
				api.TS(1, out errorCode, out state, out err);
			} while (state == "1E");
			api.TP(1, out position, out err);
			Console.WriteLine("After homing: state {0}, position {1}", state, position);

			// Move to 2.5 at the VA velocity, and read the position on the way
			double velocity;
			api.VA_Get(1, out velocity, out err);
			api.PA_Set(1, 2.5, out err);
			do
			{
				Thread.Sleep(200);
				api.TS(1, out errorCode, out state, out err);
				api.TP(1, out position, out err);
				Console.WriteLine("Moving at {0}/s: state {1}, position {2}", velocity, state, position);
			} while (state == "28");

			// The parameters, one "<address><mnemonic><value>" line each
			List<string> parameters;
			api.ZT(1, out parameters, out err);
			Console.WriteLine("Parameters:{0}{1}", Environment.NewLine, string.Join(Environment.NewLine, parameters));

			// A target beyond the right limit is refused; TE tells why and TB describes the code
			string lastError, description;
			api.PA_Set(1, 1000, out err);
			api.TE(1, out lastError, out err);
			api.TB(1, lastError, out description, out err);
			Console.WriteLine("Error after PA1000: {0} ({1})", lastError, description);

			Console.WriteLine("Close: {0}", api.CloseInstrument());
			return 0;
		}
	}
}
