/*
 * Tests run the FCStepper command library over the simulated controllers. xUnit makes a new
 * instance per test, so COM1 is opened before each one. WaitWhileIn polls TS every 50 ms until the
 * state leaves a busy code and returns the new state. Home resets an address, homes it and waits.
 * Since the controllers keep their state, tests reset or home before they rely on a state, and
 * TsNamesEachErrorBit puts the limits it changes back.
 */
using System.Collections.Generic;
using System.Threading;
using CommandInterfaceFCStepper;
using Xunit;

/// <summary>
/// The command library over the simulated controllers (COM1, addresses 1 and 2). They keep their
/// state between tests, so every test that shares them joins this collection.
/// </summary>
[Collection("SimulatedControllers")]
public class CommandInterfaceTests
{
	private readonly FCStepper m_api = new FCStepper(null);
	private string m_err;

	public CommandInterfaceTests()
	{
		Assert.Equal(FCStepper.SUCCESS, m_api.OpenInstrument("COM1"));
	}

	private string WaitWhileIn(int address, string busyState)
	{
		string code, state;
		do
		{
			// Sleeps before the first poll, so a state read right after a motion command has at
			// least 50 ms behind it.
			Thread.Sleep(50);
			m_api.TS(address, out code, out state, out m_err);
		} while (state == busyState);
		return state;
	}

	private string Home(int address)
	{
		// The simulated controller accepts OR only while unreferenced, so RS first returns it to
		// 0A whatever an earlier test left.
		m_api.RS(address, out m_err);
		m_api.OR(address, out m_err);
		return WaitWhileIn(address, "1E");
	}

	[Fact]
	public void ListsAndOpensInstruments()
	{
		Assert.Equal(new[] { "COM1" }, m_api.GetDevices());
		Assert.NotEqual(FCStepper.SUCCESS, new FCStepper(null).OpenInstrument("COM7"));
	}

	[Fact]
	public void SendsRawCommandsAndRefusesOtherText()
	{
		string response = "";
		// The bus upper-cases the command, and the VE reply puts a space before the version text,
		// giving "1VE ...".
		Assert.Equal(0, m_api.WriteToInstrument("1ve", ref response, 0));
		Assert.StartsWith("1VE ", response);
		response = "unchanged";
		// XY is no mnemonic, so no reply comes back, the call returns 1 and response is left as it
		// was.
		Assert.Equal(1, m_api.WriteToInstrument("1XY5", ref response, 0));
		Assert.Equal("unchanged", response);
	}

	[Fact]
	public void SetsAndGetsParameters()
	{
		double acceleration;
		Assert.Equal(FCStepper.SUCCESS, m_api.AC_Set(2, 2.5, out m_err));
		Assert.Equal(FCStepper.SUCCESS, m_api.AC_Get(2, out acceleration, out m_err));
		// Exact equality holds because replies are rounded to six places and 2.5 is exact.
		Assert.Equal(2.5, acceleration);
		string disableState;
		Assert.Equal(FCStepper.SUCCESS, m_api.MM_Get(2, out disableState, out m_err));
		Assert.Matches("^[01]$", disableState);
	}

	[Fact]
	public void MotionReachesItsTarget()
	{
		double position;
		Assert.Equal("32", Home(1));
		Assert.Equal(FCStepper.SUCCESS, m_api.PR_Set(1, 0.4, out m_err));
		// After a relative move, state 33 follows the 32 reached by homing.
		Assert.Equal("33", WaitWhileIn(1, "28"));
		m_api.TP(1, out position, out m_err);
		Assert.Equal(0.4, position);
	}

	[Fact]
	public void DecodesStateAndLastError()
	{
		string code, state, error, text;
		m_api.RS(1, out m_err);
		m_api.TS(1, out code, out state, out m_err);
		Assert.Equal("0A", state);
		// The unreferenced state 0A reports no error bits, and the decoded code is then empty.
		Assert.Equal("", code);
		m_api.PA_Set(1, 1, out m_err);
		m_api.TE(1, out error, out m_err);
		// PA is refused in state 0A, which is not a ready state; TE clears the error, so the
		// second read gives "@".
		Assert.Equal("D", error);
		m_api.TE(1, out error, out m_err);
		Assert.Equal("@", error);
		m_api.TB(1, "D", out text, out m_err);
		Assert.Equal("D Command not allowed in this state", text);
	}

	[Fact]
	public void DumpsParameters()
	{
		List<string> parameters;
		Assert.Equal(FCStepper.SUCCESS, m_api.ZT(2, out parameters, out m_err));
		// ZT's reply is one string of CRLF-joined lines, so it arrives as one list entry.
		Assert.Contains("\r\n2VA", Assert.Single(parameters));
	}

	[Fact]
	public void RepliesMustEchoTheCommand()
	{
		string response = "";
		double position;
		// "01" parses as address 1, but the reply "1TP..." does not start with the sent "01TP", so
		// the call returns 1.
		Assert.Equal(1, m_api.WriteToInstrument("01TP", ref response, 0));
		Assert.StartsWith("1TP", response);
		// Address 3 has no controller, so the call fails and the position comes back as
		// double.MinValue.
		Assert.Equal(FCStepper.FAILURE, m_api.TP(3, out position, out m_err));
		Assert.Equal(double.MinValue, position);
	}

	[Fact]
	public void TsNamesEachErrorBit()
	{
		string code, state;
		Assert.Equal("32", Home(2));
		// Homing leaves position 0, so both limits may be set to 0 and position 0 then meets both
		// ends: bits 0x1 | 0x2 = 0003.
		m_api.SL_Set(2, 0, out m_err);
		m_api.SR_Set(2, 0, out m_err);
		m_api.TS(2, out code, out state, out m_err);
		m_api.SL_Set(2, -25, out m_err);
		m_api.SR_Set(2, 25, out m_err);
		Assert.Equal("TS error = 0003 , Left end of run, Right end of run", code);
	}
}
