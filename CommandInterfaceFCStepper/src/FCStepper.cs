namespace CommandInterfaceFCStepper
{
	using System;
	using System.IO.Ports;
	using System.Globalization;
	using System.Text;
	using System.Resources;
	using System.Reflection;
    using Pelrevan.Communication.VCP;
	using System.Collections.Generic;
    using System.Linq;

	/// <summary>
	/// Command Interface for FC stepper control
	/// </summary>
	public class FCStepper
    {
        #region Constants

        /// <summary>
        /// Query Char "?"
        /// </summary>
        public const string QMark = "?";
        /// <summary>
        /// Return Code Success = 0
        /// </summary>
        public const int SUCCESS = 0;
        /// <summary>
        /// Return Code Failure = -1
        /// </summary>
        public const int FAILURE = -1;
        /// <summary>
        /// AC command
        /// </summary>
        public const string CMD_AC = "AC";
        /// <summary>
        /// BA command
        /// </summary>
        public const string CMD_BA = "BA";
        /// <summary>
        /// BH command
        /// </summary>
        public const string CMD_BH = "BH";
        /// <summary>
        /// FRM command
        /// </summary>
        public const string CMD_FRM = "FRM";
        /// <summary>
        /// FRS command
        /// </summary>
        public const string CMD_FRS = "FRS";
        /// <summary>
        /// HT command
        /// </summary>
        public const string CMD_HT = "HT";
        /// <summary>
        /// ID command
        /// </summary>
        public const string CMD_ID = "ID";
        /// <summary>
        /// JR command
        /// </summary>
        public const string CMD_JR = "JR";
        /// <summary>
        /// KI command
        /// </summary>
        public const string CMD_KI = "KI";
        /// <summary>
        /// KP command
        /// </summary>
        public const string CMD_KP = "KP";
        /// <summary>
        /// MM command
        /// </summary>
        public const string CMD_MM = "MM";
        /// <summary>
        /// OH command
        /// </summary>
        public const string CMD_OH = "OH";
        /// <summary>
        /// OR command
        /// </summary>
        public const string CMD_OR = "OR";
        /// <summary>
        /// OT command
        /// </summary>
        public const string CMD_OT = "OT";
        /// <summary>
        /// PA command
        /// </summary>
        public const string CMD_PA = "PA";
        /// <summary>
        /// PR command
        /// </summary>
        public const string CMD_PR = "PR";
        /// <summary>
        /// PT command
        /// </summary>
        public const string CMD_PT = "PT";
        /// <summary>
        /// PW command
        /// </summary>
        public const string CMD_PW = "PW";
        /// <summary>
        /// RS command
        /// </summary>
        public const string CMD_RS = "RS";
        /// <summary>
        /// SA command
        /// </summary>
        public const string CMD_SA = "SA";
        /// <summary>
        /// SE command
        /// </summary>
        public const string CMD_SE = "SE";
        /// <summary>
        /// SL command
        /// </summary>
        public const string CMD_SL = "SL";
        /// <summary>
        /// SP command
        /// </summary>
        public const string CMD_SP = "SP";
        /// <summary>
        /// SR command
        /// </summary>
        public const string CMD_SR = "SR";
        /// <summary>
        /// ST command
        /// </summary>
        public const string CMD_ST = "ST";
        /// <summary>
        /// TB command
        /// </summary>
        public const string CMD_TB = "TB";
        /// <summary>
        /// TE command
        /// </summary>
        public const string CMD_TE = "TE";
        /// <summary>
        /// TH command
        /// </summary>
        public const string CMD_TH = "TH";
        /// <summary>
        /// TP command
        /// </summary>
        public const string CMD_TP = "TP";
        /// <summary>
        /// TS command
        /// </summary>
        public const string CMD_TS = "TS";
        /// <summary>
        /// VA command
        /// </summary>
        public const string CMD_VA = "VA";
        /// <summary>
        /// VE command
        /// </summary>
        public const string CMD_VE = "VE";
        /// <summary>
        /// ZT command
        /// </summary>
        public const string CMD_ZT = "ZT";
        #endregion Constants

        #region Fields
        /// <summary>
        /// These are one bit each across 16 bits, one per error flag that GetTSError decodes from
        /// the four hex digits. They are grouped in fours, with D at the low nibble and A at the
        /// high nibble.
        /// </summary>
        private const int Error_D1 = 0x1;
        private const int Error_D2 = 0x2;
        private const int Error_D3 = 0x4;
        private const int Error_D4 = 0x8;
        private const int Error_C1 = 0x10;
        private const int Error_C2 = 0x20;
        private const int Error_C3 = 0x40;
        private const int Error_C4 = 0x80;
        private const int Error_B1 = 0x100;
        private const int Error_B2 = 0x200;
        private const int Error_B3 = 0x400;
        private const int Error_B4 = 0x800;
        private const int Error_A1 = 0x1000;
        private const int Error_A2 = 0x2000;
        private const int Error_A3 = 0x4000;
        private const int Error_A4 = 0x8000;

        /// <summary>
        /// Resources manager to handle multiple languages for error messages
        /// </summary>
        private System.Resources.ResourceManager m_resManager;
        /// <summary>
        /// for Log
        /// </summary>
        private string m_logSource = "CommandInterface";
        private Diagnostics.Logging.Applet.Log m_logData = null;
        private string m_getResourceCmdStr = string.Empty;
        private string m_getResourceResponseStr = string.Empty;

        /// <summary>
        /// VCP instance
        /// </summary>
        private VCPWrap m_COM;

        /// <summary>
        /// This rate is passed to every Open call. Changing it after the port is open has no effect
        /// until the port is reopened.
        /// </summary>
        public int VCP_BAUDRATE = 115200;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FCStepper"/> class.
        /// </summary>
        public FCStepper()
        {
            // Resource Manager for error messages
            m_resManager = new ResourceManager("Pelrevan.FCStepper.ResourceFCStepper", typeof(Pelrevan.FCStepper.ResourceFCStepper).Assembly);
            // These two strings are the prefixes used when tracing commands and responses.
            m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
            m_getResourceResponseStr = m_resManager.GetString("Info_end_CMD");

            // The default constructor always logs to this named log, while the other constructor
            // accepts null and then skips all logging.
            m_logData = Diagnostics.Logging.Applet.LogManager.Instance.GetLog("FCStepperCommandInterface.log");
            m_COM = new VCPWrap();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FCStepper"/> class.
        /// </summary>
        /// <param name="logData">Log object can be null</param>
        /// <example>This Sample shows how to initialize the Command Interface Class
        /// <code>
        /// CommandInterfaceFCStepper.FCStepper api;
        /// Diagnostics.Logging.Applet.Log logData;
        /// logData = Diagnostics.Logging.Applet.LogManager.Instance.GetLog("CommandInterfaceFCStepperTest.log");
        /// api = new CommandInterfaceFCStepper.FCStepper(logData);
        /// </code>
        /// </example>
        public FCStepper(Diagnostics.Logging.Applet.Log logData)
        {
            // Resource Manager for error messages
            m_resManager = new ResourceManager("Pelrevan.FCStepper.ResourceFCStepper", typeof(Pelrevan.FCStepper.ResourceFCStepper).Assembly);
            m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
            m_getResourceResponseStr = m_resManager.GetString("Info_end_CMD");

            m_logData = logData;
            m_COM = new VCPWrap();
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// This function opens an Serial port
        /// </summary>
        /// <param name="strDeviceKey">Serial port name</param>
        /// <returns>0 if successful, -1 otherwise</returns>
        /// <example>This Sample shows how to open a serial port
        /// <code>
        /// int open_status;
        /// open_status = OpenInstrument("COM1");
        /// </code>
        /// </example>
        public int OpenInstrument(string strDeviceKey)
        {
            try
            {
                // Exceptions from the port are logged and turned into FAILURE. Otherwise the
                // wrapper's own return code is passed through.
                return m_COM.Open(strDeviceKey, VCP_BAUDRATE);
            }
            catch (Exception ex)
            {
                if (m_logData != null)
                    m_logData.Error(m_logSource, string.Format("Exception in OpenInstrument {0}", ex.ToString()));
            }
            return FAILURE;
        }

        /// <summary>
        /// This function closes an Serial/Usb port.
        /// </summary>
        /// <returns>0 if successful, -1 otherwise</returns>
        /// <example>This Sample shows how to close serial/Usb port
        /// <code>
        /// int close_status;
        /// close_status = CloseInstrument();
        /// </code>
        /// </example>
        public int CloseInstrument()
        {
            try
            {
                // Close exceptions are also logged and mapped to FAILURE.
                return m_COM.Close();
            }
            catch (Exception ex)
            {
                if (m_logData != null)
                    m_logData.Error(m_logSource, string.Format("Exception in CloseInstrument {0}", ex.ToString()));
            }
            return FAILURE;
        }

        /// <summary>
        /// List of USB Controllers and serial ports which can be used to open.
        /// </summary>
        /// <returns>List of devices available.</returns>
        /// <example>This sample shows how to use the property GetDevices.
        /// <code>
        /// listBox1.Items.AddRange(GetDevices());
        /// </code>
        /// </example>
        public string[] GetDevices()
        {
            // The device list comes straight from the static wrapper call and does not depend on
            // whether this instance is open.
            return VCPWrap.GetInstruments();
        }

        #endregion Methods

        #region FCStepper methods
        /// <summary>
        /// This function write command for FCStepper Controller
        /// </summary>
        /// <param name="command">Command given to Instruments</param>
        /// <param name="response">if it is read or query command response returned</param>
        /// <param name="stage">Not used</param>
        /// <returns>0 if successful, 1 otherwise</returns>
        /// <example>This sample shows how to write.
        /// <code>
        /// string cmd = "1ID";
        /// string response = "";
        /// if (WriteToInstrument(cmd, ref response, 0) != 0)
        /// {
        ///     Console.WriteLine("Write/Read operation is failed");
        /// }
        /// </code>
        /// </example>
        public int WriteToInstrument(string command, ref string response, int stage)
        {
            // Upper-casing happens before classification and before sending, so lower-case input
            // reaches the controller in upper case.
            command = command.ToUpper();

            if (IsFCStepperCommand(command))
            {
                StringBuilder responseBuilder = new StringBuilder();
                int iStatus;

                if (IsOnlyWriteCommand(command))
                {
                    iStatus = m_COM.Write(command);

                    // This method signals failure with 1, unlike the -1 (FAILURE) returned by the
                    // typed accessors.
                    if (iStatus != SUCCESS)
                        return 1;
                    else
                        return SUCCESS;
                }
                else
                {
                    iStatus = m_COM.Query(command, ref responseBuilder);

                    // The "?" and everything after it are removed, so the echo check below looks
                    // for "1AC" and not "1AC?".
                    if (command.Contains(QMark))
                    {
                        int iCmdIndex = command.IndexOf(QMark);
                        if (iCmdIndex >= 0)
                            command = command.Substring(0, iCmdIndex);
                    }
                    response = responseBuilder.ToString();
                    // ZT replies are accepted without the echo check. Every other query must
                    // contain the command in its response.
                    if (command.Contains(CMD_ZT))
                        return SUCCESS;
                    else if (response.Contains(command))
                        return SUCCESS;
                    else
                        return 1;
                }
            }
            else
            {
                string errstring = string.Empty;
                // The command failed the mnemonic check and was never sent. Error_004 is logged
                // against it, and response is left unchanged.
                LogResponseError("Error_004", out errstring, command, response);
                return 1;
            }
        }

/// <summary>
/// This method get Acceleration from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Acceleration">Acceleration from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Acceleration.
/// <code>
///   int controllerAddress;
///   double Acceleration;
///   string errstring;
///   int acget_status = AC_Get(controllerAddress, out Acceleration, out errstring);
/// </code>
/// </example>
public int AC_Get(int controllerAddress, out double Acceleration, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	// double.MinValue marks "not read". It stays in place whenever the query or the echo check
	// fails.
	Acceleration = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_AC);
	string queryAcceleration = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryAcceleration, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out Acceleration);
   
	// SUCCESS depends only on errstring. A parse failure inside the decoder does not change it.
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Acceleration to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Acceleration">Parameter to set the Acceleration</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Acceleration.
/// <code>
///   int controllerAddress;
///   double Acceleration;
///   string errstring;
///   int acset_status = AC_Set(controllerAddress, Acceleration, out errstring);
///</code>
/// </example>
public int AC_Set(int controllerAddress, double Acceleration, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	// The invariant number format keeps '.' as the decimal separator, so the controller never
	// receives a ',' produced by the local culture. Example: address 1 with 0.5 sends "1AC0.5".
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_AC, Acceleration);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Backlash from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Backlash">Backlash from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Backlash.
/// <code>
///   int controllerAddress;
///   double Backlash;
///   string errstring;
///   int baget_status = BA_Get(controllerAddress, out Backlash, out errstring);
/// </code>
/// </example>
public int BA_Get(int controllerAddress, out double Backlash, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Backlash = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_BA);
	string queryBacklash = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryBacklash, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out Backlash);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Backlash to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Backlash">Parameter to set the Backlash</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Backlash.
/// <code>
///   int controllerAddress;
///   double Backlash;
///   string errstring;
///   int baset_status = BA_Set(controllerAddress, Backlash, out errstring);
///</code>
/// </example>
public int BA_Set(int controllerAddress, double Backlash, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_BA, Backlash);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Hysteresis from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Hysteresis">Hysteresis from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Hysteresis.
/// <code>
///   int controllerAddress;
///   double Hysteresis;
///   string errstring;
///   int bhget_status = BH_Get(controllerAddress, out Hysteresis, out errstring);
/// </code>
/// </example>
public int BH_Get(int controllerAddress, out double Hysteresis, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Hysteresis = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_BH);
	string queryHysteresis = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryHysteresis, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out Hysteresis);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Hysteresis to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Hysteresis">Parameter to set the Hysteresis</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Hysteresis.
/// <code>
///   int controllerAddress;
///   double Hysteresis;
///   string errstring;
///   int bhset_status = BH_Set(controllerAddress, Hysteresis, out errstring);
///</code>
/// </example>
public int BH_Set(int controllerAddress, double Hysteresis, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_BH, Hysteresis);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Micro Step Per Full Step Factor from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="MicroStepPerFullStepFactor">Micro Step Per Full Step Factor from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Micro Step Per Full Step Factor.
/// <code>
///   int controllerAddress;
///   int MicroStepPerFullStepFactor;
///   string errstring;
///   int frmget_status = FRM_Get(controllerAddress, out MicroStepPerFullStepFactor, out errstring);
/// </code>
/// </example>
public int FRM_Get(int controllerAddress, out int MicroStepPerFullStepFactor, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	MicroStepPerFullStepFactor = int.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_FRM);
	string queryMicroStepPerFullStepFactor = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryMicroStepPerFullStepFactor, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeIntegerFromResponse(commandString, responseString, out MicroStepPerFullStepFactor);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Micro Step Per Full Step Factor to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="MicroStepPerFullStepFactor">Parameter to set the Micro Step Per Full Step Factor</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Micro Step Per Full Step Factor.
/// <code>
///   int controllerAddress;
///   int MicroStepPerFullStepFactor;
///   string errstring;
///   int frmset_status = FRM_Set(controllerAddress, MicroStepPerFullStepFactor, out errstring);
///</code>
/// </example>
public int FRM_Set(int controllerAddress, int MicroStepPerFullStepFactor, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_FRM, MicroStepPerFullStepFactor);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Distance Per Motor Full Step from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="DistancePerMotorFullStep">Distance Per Motor Full Step from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Distance Per Motor Full Step.
/// <code>
///   int controllerAddress;
///   double DistancePerMotorFullStep;
///   string errstring;
///   int frsget_status = FRS_Get(controllerAddress, out DistancePerMotorFullStep, out errstring);
/// </code>
/// </example>
public int FRS_Get(int controllerAddress, out double DistancePerMotorFullStep, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	DistancePerMotorFullStep = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_FRS);
	string queryDistancePerMotorFullStep = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryDistancePerMotorFullStep, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out DistancePerMotorFullStep);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Distance Per Motor Full Step to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="DistancePerMotorFullStep">Parameter to set the Distance Per Motor Full Step</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Distance Per Motor Full Step.
/// <code>
///   int controllerAddress;
///   double DistancePerMotorFullStep;
///   string errstring;
///   int frsset_status = FRS_Set(controllerAddress, DistancePerMotorFullStep, out errstring);
///</code>
/// </example>
public int FRS_Set(int controllerAddress, double DistancePerMotorFullStep, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_FRS, DistancePerMotorFullStep);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Home Type from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeType">Home Type from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Home Type.
/// <code>
///   int controllerAddress;
///   int HomeType;
///   string errstring;
///   int htget_status = HT_Get(controllerAddress, out HomeType, out errstring);
/// </code>
/// </example>
public int HT_Get(int controllerAddress, out int HomeType, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	HomeType = int.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_HT);
	string queryHomeType = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryHomeType, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeIntegerFromResponse(commandString, responseString, out HomeType);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Home Type to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeType">Parameter to set the Home Type</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Home Type.
/// <code>
///   int controllerAddress;
///   int HomeType;
///   string errstring;
///   int htset_status = HT_Set(controllerAddress, HomeType, out errstring);
///</code>
/// </example>
public int HT_Set(int controllerAddress, int HomeType, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_HT, HomeType);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Stage Identifier from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="StageIdentifier">Stage Identifier from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Stage Identifier.
/// <code>
///   int controllerAddress;
///   string StageIdentifier;
///   string errstring;
///   int idget_status = ID_Get(controllerAddress, out StageIdentifier, out errstring);
/// </code>
/// </example>
public int ID_Get(int controllerAddress, out string StageIdentifier, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	StageIdentifier = string.Empty;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_ID);
	string queryStageIdentifier = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryStageIdentifier, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeStringFromResponse(commandString, responseString, out StageIdentifier);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Stage Identifier to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="StageIdentifier">Parameter to set the Stage Identifier</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Stage Identifier.
/// <code>
///   int controllerAddress;
///   string StageIdentifier;
///   string errstring;
///   int idset_status = ID_Set(controllerAddress, StageIdentifier, out errstring);
///</code>
/// </example>
public int ID_Set(int controllerAddress, string StageIdentifier, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_ID, StageIdentifier);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Jerk Time from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="JerkTime">Jerk Time from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Jerk Time.
/// <code>
///   int controllerAddress;
///   double JerkTime;
///   string errstring;
///   int jrget_status = JR_Get(controllerAddress, out JerkTime, out errstring);
/// </code>
/// </example>
public int JR_Get(int controllerAddress, out double JerkTime, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	JerkTime = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_JR);
	string queryJerkTime = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryJerkTime, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out JerkTime);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Jerk Time to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="JerkTime">Parameter to set the Jerk Time</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Jerk Time.
/// <code>
///   int controllerAddress;
///   double JerkTime;
///   string errstring;
///   int jrset_status = JR_Set(controllerAddress, JerkTime, out errstring);
///</code>
/// </example>
public int JR_Set(int controllerAddress, double JerkTime, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_JR, JerkTime);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Integral Gain from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="IntegralGain">Integral Gain from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Integral Gain.
/// <code>
///   int controllerAddress;
///   double IntegralGain;
///   string errstring;
///   int kiget_status = KI_Get(controllerAddress, out IntegralGain, out errstring);
/// </code>
/// </example>
public int KI_Get(int controllerAddress, out double IntegralGain, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	IntegralGain = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_KI);
	string queryIntegralGain = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryIntegralGain, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out IntegralGain);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Integral Gain to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="IntegralGain">Parameter to set the Integral Gain</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Integral Gain.
/// <code>
///   int controllerAddress;
///   double IntegralGain;
///   string errstring;
///   int kiset_status = KI_Set(controllerAddress, IntegralGain, out errstring);
///</code>
/// </example>
public int KI_Set(int controllerAddress, double IntegralGain, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_KI, IntegralGain);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Proportional Gain from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="ProportionalGain">Proportional Gain from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Proportional Gain.
/// <code>
///   int controllerAddress;
///   double ProportionalGain;
///   string errstring;
///   int kpget_status = KP_Get(controllerAddress, out ProportionalGain, out errstring);
/// </code>
/// </example>
public int KP_Get(int controllerAddress, out double ProportionalGain, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	ProportionalGain = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_KP);
	string queryProportionalGain = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryProportionalGain, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out ProportionalGain);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Proportional Gain to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="ProportionalGain">Parameter to set the Proportional Gain</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Proportional Gain.
/// <code>
///   int controllerAddress;
///   double ProportionalGain;
///   string errstring;
///   int kpset_status = KP_Set(controllerAddress, ProportionalGain, out errstring);
///</code>
/// </example>
public int KP_Set(int controllerAddress, double ProportionalGain, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_KP, ProportionalGain);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Disable State from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="DisableState">Disable State from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Disable State.
/// <code>
///   int controllerAddress;
///   string DisableState;
///   string errstring;
///   int mmget_status = MM_Get(controllerAddress, out DisableState, out errstring);
/// </code>
/// </example>
public int MM_Get(int controllerAddress, out string DisableState, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	DisableState = string.Empty;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_MM);
	string queryDisableState = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryDisableState, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeStringFromResponse(commandString, responseString, out DisableState);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Disable State to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="DisableState">Parameter to set the Disable State</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Disable State.
/// <code>
///   int controllerAddress;
///   int DisableState;
///   string errstring;
///   int mmset_status = MM_Set(controllerAddress, DisableState, out errstring);
///</code>
/// </example>
public int MM_Set(int controllerAddress, int DisableState, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_MM, DisableState);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Home Velocity from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeVelocity">Home Velocity from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Home Velocity.
/// <code>
///   int controllerAddress;
///   double HomeVelocity;
///   string errstring;
///   int ohget_status = OH_Get(controllerAddress, out HomeVelocity, out errstring);
/// </code>
/// </example>
public int OH_Get(int controllerAddress, out double HomeVelocity, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	HomeVelocity = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_OH);
	string queryHomeVelocity = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryHomeVelocity, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out HomeVelocity);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Home Velocity to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeVelocity">Parameter to set the Home Velocity</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Home Velocity.
/// <code>
///   int controllerAddress;
///   double HomeVelocity;
///   string errstring;
///   int ohset_status = OH_Set(controllerAddress, HomeVelocity, out errstring);
///</code>
/// </example>
public int OH_Set(int controllerAddress, double HomeVelocity, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_OH, HomeVelocity);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method sends the home search command to the controller.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
public int OR(int controllerAddress, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	// This command carries no value, so the format has two placeholders and only the address and
	// mnemonic are sent.
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}", controllerAddress.ToString(), CMD_OR);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Home Time Out from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeTimeOut">Home Time Out from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Home Time Out.
/// <code>
///   int controllerAddress;
///   double HomeTimeOut;
///   string errstring;
///   int otget_status = OT_Get(controllerAddress, out HomeTimeOut, out errstring);
/// </code>
/// </example>
public int OT_Get(int controllerAddress, out double HomeTimeOut, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	HomeTimeOut = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_OT);
	string queryHomeTimeOut = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryHomeTimeOut, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out HomeTimeOut);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Home Time Out to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="HomeTimeOut">Parameter to set the Home Time Out</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Home Time Out.
/// <code>
///   int controllerAddress;
///   double HomeTimeOut;
///   string errstring;
///   int otset_status = OT_Set(controllerAddress, HomeTimeOut, out errstring);
///</code>
/// </example>
public int OT_Set(int controllerAddress, double HomeTimeOut, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_OT, HomeTimeOut);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Target Position from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="TargetPosition">Target Position from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Target Position.
/// <code>
///   int controllerAddress;
///   double TargetPosition;
///   string errstring;
///   int paget_status = PA_Get(controllerAddress, out TargetPosition, out errstring);
/// </code>
/// </example>
public int PA_Get(int controllerAddress, out double TargetPosition, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	TargetPosition = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PA);
	string queryTargetPosition = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryTargetPosition, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out TargetPosition);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Target Position to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="TargetPosition">Parameter to set the Target Position</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Target Position.
/// <code>
///   int controllerAddress;
///   double TargetPosition;
///   string errstring;
///   int paset_status = PA_Set(controllerAddress, TargetPosition, out errstring);
///</code>
/// </example>
public int PA_Set(int controllerAddress, double TargetPosition, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_PA, TargetPosition);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Unlike the other setters, this one also traces the sent command and its result, even when
	// the write succeeded and errstring is empty.
	if ( m_logData != null)
		m_logData.Trace(m_logSource, m_getResourceCmdStr + commandString + "\n (" + errstring + ")");

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Step from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Step">Step from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Step.
/// <code>
///   int controllerAddress;
///   double Step;
///   string errstring;
///   int prget_status = PR_Get(controllerAddress, out Step, out errstring);
/// </code>
/// </example>
public int PR_Get(int controllerAddress, out double Step, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Step = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PR);
	string queryStep = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryStep, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out Step);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Step to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Step">Parameter to set the Step</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Step.
/// <code>
///   int controllerAddress;
///   double Step;
///   string errstring;
///   int prset_status = PR_Set(controllerAddress, Step, out errstring);
///</code>
/// </example>
public int PR_Set(int controllerAddress, double Step, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_PR, Step);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Motion Time from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="MotionTime">Motion Time from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Motion Time.
/// <code>
///   int controllerAddress;
///   double MotionTime;
///   string errstring;
///   int ptget_status = PT_Get(controllerAddress, out MotionTime, out errstring);
/// </code>
/// </example>
public int PT_Get(int controllerAddress, out double MotionTime, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	MotionTime = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PT);
	string queryMotionTime = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryMotionTime, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out MotionTime);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Motion Time to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="MotionTime">Parameter to set the Motion Time</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Motion Time.
/// <code>
///   int controllerAddress;
///   double MotionTime;
///   string errstring;
///   int ptset_status = PT_Set(controllerAddress, MotionTime, out errstring);
///</code>
/// </example>
public int PT_Set(int controllerAddress, double MotionTime, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_PT, MotionTime);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Configuration Mode from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="ConfigurationMode">Configuration Mode from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Configuration Mode.
/// <code>
///   int controllerAddress;
///   int ConfigurationMode;
///   string errstring;
///   int pwget_status = PW_Get(controllerAddress, out ConfigurationMode, out errstring);
/// </code>
/// </example>
public int PW_Get(int controllerAddress, out int ConfigurationMode, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	ConfigurationMode = int.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_PW);
	string queryConfigurationMode = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryConfigurationMode, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeIntegerFromResponse(commandString, responseString, out ConfigurationMode);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Configuration Mode to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="ConfigurationMode">Parameter to set the Configuration Mode</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Configuration Mode.
/// <code>
///   int controllerAddress;
///   int ConfigurationMode;
///   string errstring;
///   int pwset_status = PW_Set(controllerAddress, ConfigurationMode, out errstring);
///</code>
/// </example>
public int PW_Set(int controllerAddress, int ConfigurationMode, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_PW, ConfigurationMode);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int RS(int controllerAddress, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	// This sends only the address and "RS", with no value.
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}", controllerAddress.ToString(), CMD_RS);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Address from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Address">Address from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Address.
/// <code>
///   int controllerAddress;
///   int Address;
///   string errstring;
///   int saget_status = SA_Get(controllerAddress, out Address, out errstring);
/// </code>
/// </example>
public int SA_Get(int controllerAddress, out int Address, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Address = int.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_SA);
	string queryAddress = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryAddress, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeIntegerFromResponse(commandString, responseString, out Address);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Address to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Address">Parameter to set the Address</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Address.
/// <code>
///   int controllerAddress;
///   int Address;
///   string errstring;
///   int saset_status = SA_Set(controllerAddress, Address, out errstring);
///</code>
/// </example>
public int SA_Set(int controllerAddress, int Address, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_SA, Address);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SE(int controllerAddress, double TargetPosition, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	// The value is formatted with the invariant culture, so the decimal separator is always '.'.
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_SE, TargetPosition);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SL_Get(int controllerAddress, out double LeftLimit, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	LeftLimit = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_SL);
	string queryLeftLimit = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryLeftLimit, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out LeftLimit);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SL_Set(int controllerAddress, double LeftLimit, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_SL, LeftLimit);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SP(int controllerAddress, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}", controllerAddress.ToString(), CMD_SP);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SR_Get(int controllerAddress, out double RightLimit, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	RightLimit = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_SR);
	string queryRightLimit = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryRightLimit, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out RightLimit);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int SR_Set(int controllerAddress, double RightLimit, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_SR, RightLimit);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
public int ST(int controllerAddress, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}", controllerAddress.ToString(), CMD_ST);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method gets short description for the given error code from
/// the controller.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="inCommandError">Controller error code (hex string value)</param>
/// <param name="outCommandError">Command Error String</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Command Error String.
/// <code>
///   int controllerAddress;
///   string inCommandError;
///   string outCommandError;
///   string errstring;
///   int tb_status = TB(controllerAddress, inCommandError, out outCommandError, out errstring);
/// </code>
/// </example>
public int TB(int controllerAddress, string inCommandError, out string outCommandError, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	outCommandError = string.Empty;

	// Only addresses of 1 or higher are sent. A lower address returns FAILURE without any port
	// traffic.
	if (controllerAddress < 1)
	{
		errstring = m_resManager.GetString("Error_004");
		return FAILURE;
	}

	// Prepare the command to write
	string commandString = controllerAddress.ToString() + CMD_TB;
	// The error code is appended directly after "TB" without "?". The echo is still checked
	// against commandString, which does not include the code.
	string queryCommandError = commandString + inCommandError.Trim();
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryCommandError, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeStringFromResponse(commandString, responseString, out outCommandError);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// Get a short description for the last error from the controller
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="LastCommandError">Last Command Error</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Last Command Error.
/// <code>
///   int controllerAddress;
///   string LastCommandError;
///   string errstring;
///   int te_status = TE(controllerAddress, out LastCommandError, out errstring);
/// </code>
/// </example>
public int TE(int controllerAddress, out string LastCommandError, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	LastCommandError = string.Empty;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_TE);
	// This query is sent without "?", matching its place in the query-only list.
	string queryLastCommandError = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryLastCommandError, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeStringFromResponse(commandString, responseString, out LastCommandError);
	else if ( m_logData != null)
		   m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3} ({4})", m_getResourceCmdStr, commandString, m_getResourceResponseStr, responseString, errstring));
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// Get the motor target position in User units
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="SetPointPosition">Set Point Position</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Set Point Position.
/// <code>
///   int controllerAddress;
///   double SetPointPosition;
///   string errstring;
///   int th_status = TH(controllerAddress, out SetPointPosition, out errstring);
/// </code>
/// </example>
public int TH(int controllerAddress, out double SetPointPosition, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	SetPointPosition = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_TH);
	// No "?" is sent here, because TH is in the query-only list.
	string queryTH = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryTH, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
    if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out SetPointPosition);

	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// Get the current motor position in User units
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="CurrentPosition">Current Position</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Current Position.
/// <code>
///   int controllerAddress;
///   double CurrentPosition;
///   string errstring;
///   int tp_status = TP(controllerAddress, out CurrentPosition, out errstring);
/// </code>
/// </example>
public int TP(int controllerAddress, out double CurrentPosition, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	CurrentPosition = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_TP);
	string queryTP = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryTP, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out CurrentPosition);
    else if (m_logData != null)
		m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3} ({4})", m_getResourceCmdStr, commandString, m_getResourceResponseStr, responseString, errstring));

	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// Get controller error/warning and state
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="errorCode">Error Code</param>
/// <param name="controllerState">Controller Error/Warning state</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get controller state.
/// <code>
///   int controllerAddress;
///   string errorCode, controllerState;
///   string errstring;
///   int ts_status = TS(controllerAddress, out errorCode, out controllerState, out errstring);
/// </code>
/// </example>
public int TS(int controllerAddress, out string errorCode, out string controllerState, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	errorCode = string.Empty;
	controllerState = string.Empty;

	// Concatenating an int with a string produces the decimal address, for example "1TS", the same
	// as the ToString form used elsewhere.
	string commandString = controllerAddress + CMD_TS;
	string queryTS = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryTS, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
	{            
		if (m_logData != null)
			m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, commandString, m_getResourceResponseStr, responseString));
		// A response shorter than nine characters is rejected before any field is cut out. Past
		// this check, the code takes the first four characters after the echoed command as the
		// error code and the rest as the state.
		if (responseString.Length < 9)
		{
			errstring = "Bad response format.";
			if (m_logData != null)
				m_logData.Error(m_logSource, string.Format("{0} {1} => {2}", m_getResourceCmdStr, commandString, errstring));
		}
		else
		{
			// CMD_TS[CMD_TS.Length - 1] is 'S'. Everything up to and including the first 'S' is
			// dropped, so only the error digits and the state characters remain.
			int iIndex = responseString.IndexOf(CMD_TS[CMD_TS.Length - 1]);
			if (iIndex >= 0)
				responseString = responseString.Substring(iIndex + 1, responseString.Length - iIndex - 1);

			if (responseString.Length >= 4)
			{
				errorCode = GetTSError(responseString.Substring(0, 4));
			}
			// The state is set only when at least two characters follow the four-character error
			// field. With exactly four or five characters, controllerState stays empty while
			// errorCode is still filled.
			if (responseString.Length >= 6)
				controllerState = responseString.Substring(4, responseString.Length - 4);
		}
	}
	else
	{
		if (m_logData != null)
			m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3} ({4})", m_getResourceCmdStr, commandString, m_getResourceResponseStr, responseString, errstring));
	}

	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Velocity from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Velocity">Velocity from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Velocity.
/// <code>
///   int controllerAddress;
///   double Velocity;
///   string errstring;
///   int vaget_status = VA_Get(controllerAddress, out Velocity, out errstring);
/// </code>
/// </example>
public int VA_Get(int controllerAddress, out double Velocity, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Velocity = double.MinValue;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_VA);
	string queryVelocity = commandString + "?";
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryVelocity, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeDoubleFromResponse(commandString, responseString, out Velocity);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This methods sets the Velocity to the Controller. With this method you have to specify the controller address.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Velocity">Parameter to set the Velocity</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This example shows how to set Velocity.
/// <code>
///   int controllerAddress;
///   double Velocity;
///   string errstring;
///   int vaset_status = VA_Set(controllerAddress, Velocity, out errstring);
///</code>
/// </example>
public int VA_Set(int controllerAddress, double Velocity, out string errstring)
{
	// Initialization
	errstring = string.Empty;

	// Prepare the command to write
	StringBuilder command = new StringBuilder();
	command.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", controllerAddress.ToString(), CMD_VA, Velocity);
	string commandString = command.ToString();

	// Execute the request command
	int iRet = m_COM.Write(commandString);

	// Check Returned Code and response
	errstring = checkReturnCode(commandString, iRet);

	// Return the result the function succefuly or not
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// This method get Controller Version from the controller.
/// With this method you have to give address and get the attribute.
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="ControllerVersion">Controller Version from controller</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to get Controller Version.
/// <code>
///   int controllerAddress;
///   string ControllerVersion;
///   string errstring;
///   int ve_status = VE(controllerAddress, out ControllerVersion, out errstring);
/// </code>
/// </example>
public int VE(int controllerAddress, out string ControllerVersion, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	ControllerVersion = string.Empty;

	// Prepare the command to write
	string commandString = string.Format("{0}{1}", controllerAddress.ToString(), CMD_VE);
	string queryControllerVersion = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(queryControllerVersion, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCodeAndResponse(commandString, iRet, responseString);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
		decodeStringFromResponse(commandString, responseString, out ControllerVersion);
   
	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
/// <summary>
/// For debug purposes only, this method returns a list of all controller parameters
/// Parameter values are returned together with address, mnemonic and axis number
/// </summary>
/// <param name="controllerAddress">Address of the controller</param>
/// <param name="Parameters">List of Parameters</param>
/// <param name="errstring">Error string from the response</param>
/// <returns>0 if successful, -1 otherwise</returns>
/// <example>This Sample shows how to compile controller parameters.
/// <code>
///   int controllerAddress;
///   List&lt;string&gt; Parameters;
///   string errstring;
///   int zt_status = ZT(controllerAddress, out Parameters, out errstring);
/// </code>
/// </example>
public int ZT(int controllerAddress, out List<string> Parameters, out string errstring)
{
	// Initialization
	errstring = string.Empty;
	Parameters = new List<string>();

	// Prepare the command to write
	string commandString = controllerAddress.ToString() + CMD_ZT;
	string query = commandString;
	string responseString = string.Empty;
	StringBuilder response = new StringBuilder();

	// Write the request
	int iRet = m_COM.Query(query, ref response);
	responseString = response.ToString();
	responseString = responseString.Trim();

	// Check return Code and response
	errstring = checkReturnCode(query, iRet);

	// decode response if there is no errors
	if ((iRet == 0) && (string.IsNullOrEmpty(errstring)))
	{
		if (responseString.Length > 0)
		{
			try
			{
				if (m_logData != null)
					m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + responseString);
				// The reply is split on single spaces, so consecutive spaces produce empty entries
				// in the list.
				Parameters.AddRange(responseString.Split(' ').Select(p => p.Trim()));
			}
			catch
			{
				errstring = responseString;
			}
		}
		else
			LogResponseError("Error_005", out errstring, query, responseString);
	}

	return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
}
#endregion FCStepper methods

#region Private methods
private bool IsOnlyWriteCommand(string command)
{
	command = command.ToUpper().Trim();
	// The order of these tests matters because they use substring matching. Any command containing
	// "?" is a query, and then OR, short RS, SE, SP and ST are classed as write-only before the
	// query list is consulted.
	if (command.Contains(QMark))    // command with query char cannot be write command
		return false;
	else if (command.Contains(CMD_OR))// This command sends the motor to its home position based on the current HOME SEARCH TYPE. The operation is asynchronous.
		return true;
	else if (command.Contains(CMD_RS) && command.Length < 5)
		return true;
	else if (command.Contains(CMD_SE))// This command de-energizes the motor. The resulting position error in the system may be very large.
		return true;
	else if (command.Contains(CMD_SP))// This command simulates a binary coded position switch output in user defined units.
		return true;
	else if (command.Contains(CMD_ST))// Abort motion by sending Stop
		return true;
	else if (!command.Contains(QMark))// command without ? is only select commands
	{
		if (IsOnlyQueryCommand(command))
			return false;
		else 
			return true;
	}
	else
		return false;
}
private bool IsOnlyQueryCommand(string command)
{
	command = command.ToUpper().Trim();

	// These mnemonics return data without a "?". WriteToInstrument sends them through Query, not
	// Write.
	if (command.Contains(CMD_PT))
		return true;
	else if (command.Contains(CMD_TB))
		return true;
	else if (command.Contains(CMD_TE))
		return true;
	else if (command.Contains(CMD_TH))
		return true;
	else if (command.Contains(CMD_TP))
		return true;
	else if (command.Contains(CMD_TS))
		return true;
	else if (command.Contains(CMD_VE))
		return true;
	else if (command.Contains(CMD_ZT))
		return true;
	else
		return false;
}
private bool IsFCStepperCommand(string command)
{
	command = command.ToUpper().Trim();

	// The matching uses Contains, not an exact compare, so the address prefix and any value suffix
	// are allowed. A string that contains a mnemonic anywhere is accepted as well.
	if (command.Contains(CMD_AC))
		return true;
	else if (command.Contains(CMD_BA))
		return true;
	else if (command.Contains(CMD_BH))
		return true;
	else if (command.Contains(CMD_FRM))
		return true;
	else if (command.Contains(CMD_FRS))
		return true;
	else if (command.Contains(CMD_HT))
		return true;
	else if (command.Contains(CMD_ID))
		return true;
	else if (command.Contains(CMD_JR))
		return true;
	else if (command.Contains(CMD_KI))
		return true;
	else if (command.Contains(CMD_KP))
		return true;
	else if (command.Contains(CMD_MM))
		return true;
	else if (command.Contains(CMD_OH))
		return true;
	else if (command.Contains(CMD_OR))
		return true;
	else if (command.Contains(CMD_OT))
		return true;
	else if (command.Contains(CMD_PA))
		return true;
	else if (command.Contains(CMD_PR))
		return true;
	else if (command.Contains(CMD_PT))
		return true;
	else if (command.Contains(CMD_PW))
		return true;
	else if (command.Contains(CMD_RS) && command.Length < 5)
		return true;
	else if (command.Contains(CMD_SA))
		return true;
	else if (command.Contains(CMD_SE))
		return true;
	else if (command.Contains(CMD_SL))
		return true;
	else if (command.Contains(CMD_SP))
		return true;
	else if (command.Contains(CMD_SR))
		return true;
	else if (command.Contains(CMD_ST))
		return true;
	else if (command.Contains(CMD_TB))
		return true;
	else if (command.Contains(CMD_TE))
		return true;
	else if (command.Contains(CMD_TH))
		return true;
	else if (command.Contains(CMD_TP))
		return true;
	else if (command.Contains(CMD_TS))
		return true;
	else if (command.Contains(CMD_VA))
		return true;
	else if (command.Contains(CMD_VE))
		return true;
	else if (command.Contains(CMD_ZT))
		return true;
	else
		return false;
}
private string GetTSState(string state)
{
	// These are exact, case-sensitive two-character comparisons. Any other code returns an empty
	// string.
	if (state == "0A") 
        return m_resManager.GetString("ControllerState0A"); 
    else if (state == "0B") 
        return m_resManager.GetString("ControllerState0B"); 
    else if (state == "0C") 
        return m_resManager.GetString("ControllerState0C"); 
    else if (state == "0D") 
        return m_resManager.GetString("ControllerState0D"); 
    else if (state == "0E") 
        return m_resManager.GetString("ControllerState0E"); 
    else if (state == "0F") 
        return m_resManager.GetString("ControllerState0F"); 
    else if (state == "10") 
        return m_resManager.GetString("ControllerState10"); 
    else if (state == "14") 
        return m_resManager.GetString("ControllerState14"); 
    else if (state == "1E") 
        return m_resManager.GetString("ControllerState1E"); 
    else if (state == "28") 
        return m_resManager.GetString("ControllerState28"); 
    else if (state == "32") 
        return m_resManager.GetString("ControllerState32"); 
    else if (state == "33") 
        return m_resManager.GetString("ControllerState33"); 
    else if (state == "34") 
        return m_resManager.GetString("ControllerState34"); 
    else if (state == "3C") 
        return m_resManager.GetString("ControllerState3C"); 
    else if (state == "3D") 
        return m_resManager.GetString("ControllerState3D"); 
    else 
        return "";
}
private string GetTSError(string errorTS)
{
	string strError = string.Empty;

	string strErrorTS = errorTS.ToUpper();
	// This parses the four-character error field as base 16. Example: "0022"
	// yields 0x22, which sets the Error_D2 and Error_C2 bits. Characters that are not hex digits
	// make Convert throw, and nothing in this method catches that.
	int iErrorTS = Convert.ToInt32(strErrorTS, 16);

	// A zero code means no error bits are set, so an empty string is returned.
	if (iErrorTS == 0)
		return strError;

	// Each set bit adds ", " followed by its resource text, which yields "TS error = 0022 , text,
	// text".
	strError = string.Format("TS error = {0} ", strErrorTS);

	if ((iErrorTS & Error_D1) == Error_D1)
		strError += ", " + m_resManager.GetString("ControllerErrorD1");
	if ((iErrorTS & Error_D2) == Error_D2)
		strError += ", " + m_resManager.GetString("ControllerErrorD2");
	if ((iErrorTS & Error_D3) == Error_D3)
		strError += ", " + m_resManager.GetString("ControllerErrorD3");
	if ((iErrorTS & Error_D4) == Error_D4)
		strError += ", " + m_resManager.GetString("ControllerErrorD4");
	if ((iErrorTS & Error_C1) == Error_C1)
		strError += ", " + m_resManager.GetString("ControllerErrorC1");
	if ((iErrorTS & Error_C2) == Error_C2)
		strError += ", " + m_resManager.GetString("ControllerErrorC2");
	if ((iErrorTS & Error_C3) == Error_C3)
		strError += ", " + m_resManager.GetString("ControllerErrorC3");
	if ((iErrorTS & Error_C4) == Error_C4)
		strError += ", " + m_resManager.GetString("ControllerErrorC4");
	if ((iErrorTS & Error_B1) == Error_B1)
		strError += ", " + m_resManager.GetString("ControllerErrorB1");
	if ((iErrorTS & Error_B2) == Error_B2)
		strError += ", " + m_resManager.GetString("ControllerErrorB2");
	if ((iErrorTS & Error_B3) == Error_B3)
		strError += ", " + m_resManager.GetString("ControllerErrorB3");
	if ((iErrorTS & Error_B4) == Error_B4)
		strError += ", " + m_resManager.GetString("ControllerErrorB4");
	if ((iErrorTS & Error_A1) == Error_A1)
		strError += ", " + m_resManager.GetString("ControllerErrorA1");
	if ((iErrorTS & Error_A2) == Error_A2)
		strError += ", " + m_resManager.GetString("ControllerErrorA2");
	if ((iErrorTS & Error_A3) == Error_A3)
		strError += ", " + m_resManager.GetString("ControllerErrorA3");
	if ((iErrorTS & Error_A4) == Error_A4)
		strError += ", " + m_resManager.GetString("ControllerErrorA4");

	return strError;
}
private string checkReturnCode(string command, int returnCode)
{
	// Initialization
	string errstring = string.Empty;
	if (returnCode != SUCCESS)
	{
		errstring = string.Format("{0} command: Communication error {1}", command, returnCode);
		if(m_logData != null)
			m_logData.Error(m_logSource, errstring);
	}
	return errstring;
}
private string checkReturnCodeAndResponse(string commandString, int returnCode, string responseString)
{
	// Initialization
	string errstring = string.Empty;

	if (m_logData != null)
		m_logData.Trace(m_logSource, string.Format("{0} command: error code = {1} => {2}", commandString, returnCode, responseString));

	// An empty response with SUCCESS is still an error (Error_005), because every query caller
	// expects a reply.
	if (returnCode == SUCCESS)
	{
		if (responseString.Length > 0)
		{
			// The reply counts as valid only if it echoes the address-plus-mnemonic string, for
			// example "1AC". A reply from a different address, or without the echo, produces
			// Error_006.
			if (!responseString.Contains(commandString))
			{
				LogResponseError("Error_006", out errstring, commandString, responseString);
			}
		}
		else
		{
			LogResponseError("Error_005", out errstring, commandString, responseString);
		}
	}
	else
	{
		// The transport maps its own return code to text. That text is used only when no response
		// text came back.
		string desc = m_COM.GetErrorDescription(returnCode);
		errstring = string.Format("{0} command: {1} => {2}", commandString, returnCode, desc);
		// When the transport fails but some text did arrive, that raw text replaces the formatted
		// communication error, and it becomes the errstring the caller receives.
		if (responseString.Length > 0)
		{
			if (m_logData != null)
				m_logData.Error(m_logSource, responseString);
			errstring = responseString;
		}
	}
	return errstring;
}
private void decodeStringFromResponse(string command, string response, out string strValue)
{
	strValue = string.Empty;
	try
	{
		if (response.Length > 0)
		{
			if (m_logData != null)
				m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
			// The value starts right after the command's echo. Example: for "1MM" the response
			// "1MM1" leaves "1".
			int iIndex = response.IndexOf(command);
			if (iIndex >= 0)
				response = response.Substring(iIndex + command.Length);
			// Only leading white space is removed. The value is passed on as-is after the split
			// character.
			strValue = response.TrimStart();
		}
	}
	catch (Exception ex)
	{
		if (m_logData != null)
			m_logData.Error(m_logSource, string.Format("Exception in decodeStringFromResponse: Command: {0} Response: {1} Message: {2}", command, response, ex.ToString()));
	}
}
private void decodeDoubleFromResponse(string command, string response, out double dblValue)
{
	// double.MinValue is the fallback when the response is empty or cannot be parsed, so a failed
	// parse is not taken for a real zero reading. The exception is only logged.
	dblValue = double.MinValue;
	try
	{
		if (response.Length > 0)
		{
			if (m_logData != null)
				m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
			int iIndex = response.IndexOf(command[command.Length - 1]);
			if (iIndex >= 0)
				response = response.Substring(iIndex + 1, response.Length - iIndex - 1);
			// NumberStyles.Any with the invariant culture accepts a leading sign, white space, a
			// thousands separator and an exponent. The decimal point must be '.', whatever the
			// machine's culture.
			dblValue = Double.Parse(response, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
		}
	}
	catch (Exception ex)
	{
		if (m_logData != null)
			m_logData.Error(m_logSource, string.Format("Exception in decodeDoubleFromResponse: Command: {0} Response: {1} Message: {2}", command, response, ex.ToString()));
	}
}
private void decodeIntegerFromResponse(string command, string response, out int iValue)
{
	// int.MinValue is the fallback when the response is empty or fails to parse. It is logged, not
	// reported, so the caller still receives SUCCESS.
	iValue = int.MinValue;
	try
	{
		if (response.Length > 0)
		{
			if (m_logData != null)
				m_logData.Trace(m_logSource, string.Format("{0} {1} => {2} {3}", m_getResourceCmdStr, command, m_getResourceResponseStr, response));
			int iIndex = response.IndexOf(command[command.Length - 1]);
			if (iIndex >= 0)
				response = response.Substring(iIndex + 1, response.Length - iIndex - 1);
			iValue = int.Parse(response, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
		}
	}
	catch (Exception ex)
	{
		if (m_logData != null)
			m_logData.Error(m_logSource, string.Format("Exception in decodeIntegerFromResponse: Command: {0} Response: {1} Message: {2}", command, response, ex.ToString()));
	}
}
private int[,] ConvertStringToBitArray(string s)
{
	// Each character becomes eight entries, least significant bit first. Example: 'A' (65) gives
	// 1,0,0,0,0,0,1,0.
	var bits = new int[s.Length, 8];
	for (int i = 0; i < s.Length; i++)
	{
		int val = s[i];
		for (int j = 0; j < 8; j++)
		{
			bits[i, j] = (val % 2);
			val /= 2;
		}
	}
	return bits;
}
private void LogResponseError(string resourceErrorString, out string errorDesc, string command, string response)
{
	errorDesc = m_resManager.GetString(resourceErrorString);
	// Error_002 is looked up but never logged. Every other resource key is also written to the
	// error log.
	if (resourceErrorString != "Error_002")
	{
		if (m_logData != null)
			m_logData.Error(m_logSource, string.Format("{0}: {1} {2} => {3} {4}", errorDesc, m_getResourceCmdStr, command, m_getResourceResponseStr, response));
	}
}
#endregion Private methods

	}
}
