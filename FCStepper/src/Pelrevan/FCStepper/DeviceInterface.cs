/*
 * Wraps one stepper controller behind the moveable, axis, cyclic-motion and error-manager device
 * interfaces, sending each command through a CommandInterfaceFCStepper.FCStepper instance to the
 * address held in m_controllerAddress. InitializeApplet creates the command object and calls
 * Connect, which opens the instrument, identifies the controller with VE and sets
 * m_CommunicationIsStopped, the flag behind IsOpened that the getters and Update methods check.
 * Get methods query the controller and cache the result in fields; Update methods compare the
 * cache before and after a Get and raise the matching private event only on a change. A background
 * thread started by StartPolling repeats UpdateControllerState and UpdateCurrentPosition every
 * PollingInterval milliseconds until StopPolling or a disconnect. State predicates such as
 * IsMoving read the cached integer status, and status and error messages go to the applet form
 * given through FormInterface, which must be set before any command is sent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using Pelrevan.FCStepper.AppletFormInterface;
using Pelrevan.FCStepper.AppletFormHandler;
using Pelrevan.FCStepper.StandAlone;
using Pelrevan.FCStepper.StandAlone.Properties;
using CommandInterfaceFCStepper;

namespace Pelrevan.FCStepper
{
    /// <summary>
    /// Devide dependant object for communication 
    /// </summary>
    public class DeviceInterface : IMoveableDeviceInterface,
        IAxisDeviceInterface,
        ICyclicMotionDeviceInterface,
        IErrorManagerDeviceInterface
    {
        #region Definements
        /// <summary>
        /// Maximum number of TTL outputs, TTL inputs and controller addresses
        /// </summary>
        public const int MAX_TTL_OUTPUTS = 4;
        /// <summary>
        /// Sizes of the TTL input and output arrays created in the constructor.
        /// </summary>
        public const int MAX_TTL_INPUTS  = 4;
        /// <summary>
        /// Highest controller address Connect tries; when a VE query fails at this address the
        /// candidate address wraps back to 1 instead of going to 5.
        /// </summary>
        public const int NB_MAX_ADDRESS  = 4;
        public enum m_progressCode: int
        {
            queryState = 1,
            queryPosition = 2,
            queryVelocity = 3,
            queryLimit = 4
        }

        /// <summary>
        /// Delays in milliseconds passed to Thread.Sleep; in the code below
        /// TIMEOUT_AFTER_CONFIG_COMMAND follows every RS and PW command and
        /// TIMEOUT_AFTER_CONNECTION follows a successful OpenInstrument.
        /// </summary>
        public const int TIMEOUT_AFTER_RESET      = 5000;
        public const int TIMEOUT_AFTER_CONFIG_COMMAND = 5000;
        public const int TIMEOUT_AFTER_DOWNLOAD   = 5000;
        public const int TIMEOUT_AFTER_CONNECTION = 2000;
        public const int TIMEOUT_DEFAULT          = 1000;

        // CSS status
        public const int ControllerState0A           = 0x0A;
        /// <summary>
        /// With ControllerState0A above, these are the integer forms of the two-digit hexadecimal
        /// status codes; GetControllerStatus parses the TS status text with base 16, so "3C"
        /// becomes 60, which equals ControllerState3C, and the Is... predicates compare
        /// m_controllerState against these values.
        /// </summary>
        public const int ControllerState0B           = 0x0B;
        public const int ControllerState0C           = 0x0C;
        public const int ControllerState0D           = 0x0D;
        public const int ControllerState0E           = 0x0E;
        public const int ControllerState0F           = 0x0F;
        public const int ControllerState10           = 0x10;
        public const int ControllerState11           = 0x11;
        public const int ControllerState14           = 0x14;
        public const int ControllerState1E           = 0x1E;
        public const int ControllerState1F           = 0x1F;
        public const int ControllerState28           = 0x28;
        public const int ControllerState32           = 0x32;
        public const int ControllerState33           = 0x33;
        public const int ControllerState34           = 0x34;
        public const int ControllerState35           = 0x35;
        public const int ControllerState36           = 0x36;
        public const int ControllerState37           = 0x37;
        public const int ControllerState38           = 0x38;
        public const int ControllerState3C           = 0x3C;
        public const int ControllerState3D           = 0x3D;
        public const int ControllerState3F           = 0x3F;
        public const int ControllerState3E           = 0x3E;
        public const int ControllerState46           = 0x46;
        public const int ControllerState47           = 0x47;


        /// <summary>
        /// FCStepper controller states
        /// </summary>
        private const string STATUS_NOT_REF_from_reset      = "0A"; 
        /// <summary>
        /// Each STATUS_ string is the two-character status code whose integer value appears in the
        /// ControllerState constants above, and its STR_ twin below holds the readable text for
        /// that code.
        /// </summary>
        private const string STATUS_NOT_REF_from_homing     = "0B"; 
        private const string STATUS_NOT_REF_from_config     = "0C"; 
        private const string STATUS_NOT_REF_from_disable    = "0D"; 
        private const string STATUS_NOT_REF_from_ready      = "0E"; 
        private const string STATUS_NOT_REF_from_moving     = "0F"; 
        private const string STATUS_NOT_REF_from_error      = "10"; 
        private const string STATUS_NOT_REF_from_jogging    = "11"; 
        private const string STATUS_CONFIGURATION           = "14";
        private const string STATUS_HOMING                  = "1E";
        private const string STATUS_HOMING_SMC_RC           = "1F";
        public const string STATUS_MOVING                   = "28";
        private const string STATUS_READY_from_homing       = "32"; 
        private const string STATUS_READY_from_moving       = "33"; 
        private const string STATUS_READY_from_disable      = "34"; 
        private const string STATUS_READY_from_tracking     = "35"; 
        private const string STATUS_READYT_from_ready       = "36"; 
        private const string STATUS_READYT_from_tracking    = "37"; 
        private const string STATUS_READYT_from_disable     = "38"; 
        private const string STATUS_DISABLE_from_ready      = "3C"; 
        private const string STATUS_DISABLE_from_moving     = "3D"; 
        private const string STATUS_DISABLE_from_tracking   = "3E"; 
        private const string STATUS_DISABLE_from_readyT     = "3F"; 
        private const string STATUS_TRACKING                = "46";
        private const string STATUS_TRACKING_from_tracking  = "47";

        /// <summary>
        /// Readable names paired by suffix with the STATUS_ codes above; STR_STATUS_NOT_DEFINED has
        /// no code of its own.
        /// </summary>
        private const string STR_STATUS_NOT_REF_from_reset      = "Not referenced from reset"; 
        private const string STR_STATUS_NOT_REF_from_homing     = "Not referenced from homing"; 
        private const string STR_STATUS_NOT_REF_from_config     = "Not referenced from config"; 
        private const string STR_STATUS_NOT_REF_from_disable    = "Not referenced from disable"; 
        private const string STR_STATUS_NOT_REF_from_ready      = "Not referenced from ready"; 
        private const string STR_STATUS_NOT_REF_from_moving     = "Not referenced from moving"; 
        private const string STR_STATUS_NOT_REF_from_error      = "Not referenced from error"; 
        private const string STR_STATUS_NOT_REF_from_jogging    = "Not referenced from jogging"; 
        private const string STR_STATUS_CONFIGURATION           = "Configuration";
        private const string STR_STATUS_HOMING                  = "Homing";
        private const string STR_STATUS_HOMING_SMC_RC           = "Homing by SMC-RC";
        private const string STR_STATUS_MOVING                  = "Moving";
        private const string STR_STATUS_READY_from_homing       = "Ready from homing"; 
        private const string STR_STATUS_READY_from_moving       = "Ready from moving"; 
        private const string STR_STATUS_READY_from_disable      = "Ready from disable"; 
        private const string STR_STATUS_READY_from_tracking     = "Ready from tracking"; 
        private const string STR_STATUS_READYT_from_ready       = "Ready T from ready"; 
        private const string STR_STATUS_READYT_from_disable     = "Ready T from disable"; 
        private const string STR_STATUS_READYT_from_tracking    = "Ready T from tracking"; 
        private const string STR_STATUS_DISABLE_from_ready      = "Disable from ready"; 
        private const string STR_STATUS_DISABLE_from_moving     = "Disable from moving"; 
        private const string STR_STATUS_DISABLE_from_readyT     = "Disable from ready T"; 
        private const string STR_STATUS_DISABLE_from_tracking   = "Disable from tracking"; 
        private const string STR_STATUS_NOT_DEFINED             = "Not defined";
        private const string STR_STATUS_TRACKING                = "Tracking mode"; 
        private const string STR_STATUS_TRACKING_from_tracking  = "Tracking mode from tracking";


        #endregion
        
        
        /// <summary>
        /// Interface GUI
        /// </summary>
        private FCStepperApplet m_formInterface;

        /// <summary>
        /// Instrument command interface
        /// </summary>
        private CommandInterfaceFCStepper.FCStepper m_ConexInterface;

        /// <summary>
        /// Gets/Sets if communication with the instrument is stopped 
        /// </summary>
        public bool m_CommunicationIsStopped;

        /// <summary>
        /// Affected axis
        /// </summary>
        private int m_controllerAddress = 1;

        /// <summary>
        /// Affected axis
        /// </summary>
        private int m_newControllerAddress = 1;



        /// <summary>
        /// Current position
        /// </summary>
        private double m_currentPosition = 0;

        /// <summary>
        /// Current velocity
        /// </summary>
        private double m_currentVelocity = 0;

        /// <summary>
        /// Current acceleration
        /// </summary>
        private double m_currentAcceleration = 0;


        /// <summary>
        /// Current output levels
        /// </summary>
        private bool[] m_currentTTLOutputs;

        /// <summary>
        /// Current input levels
        /// </summary>
        private bool[] m_currentTTLInputs;

        /// <summary>
        /// Number of displayed digits
        /// </summary>
        private int m_nbDigits;

        /// <summary>
        /// Current Analog input
        /// </summary>
        private double m_currentAnalogInput = 0;

        /// <summary>
        /// Stage maximum positive velocity
        /// </summary>
        private double m_maxVelocity = 0;

        /// <summary>
        /// Left software end of run
        /// </summary>
        private double m_leftEndOfRun = 0;

        /// <summary>
        /// Right software end of run
        /// </summary>
        private double m_rightEndOfRun = 0;

        /// <summary>
        /// Gets/Sets the state of the axis
        /// </summary>
        private int m_controllerState = 0;

        /// <summary>
        /// Gets/Sets the motion state of the scanner interpreter
        /// </summary>
        private int m_controlLoopState = 0;

        /// <summary>
        /// Gets / sets the current errors
        /// </summary>
        private string m_currentControllerError = string.Empty;

        /// <summary>
        /// Precision format according to the finest encoder resolution
        /// </summary>
        private string m_strPrecisionFormat = "F6";

        /// <summary>
        /// A flag to determine whether position should be restored after a config command
        /// </summary>
        public bool m_bRestoreCurrentParameters = false;


        /// <summary>
        /// Flag used to know if the polling thread is launch or not
        /// </summary>
        private bool m_pollingFlag = false; 

        /// <summary>
        /// Gets/Sets if polling is busy
        /// </summary>
        private bool m_pollingThreadBusy = false;

        /// <summary>
        /// Stage polling thread
        /// </summary>
        private System.Threading.Thread m_threadPolling;


        /// <summary>
        /// Contains the command reference position
        /// </summary>
        private double m_referencePosition = 0;

        /// <summary>
        /// Contains the current controller version
        /// </summary>
        private string m_controllerVersion = string.Empty;

        #region Event handlers from base classes
        /// <summary>
        /// Changed connection event
        /// </summary>
        private event ChangedConnectionHandler m_ConnectionChanged;

        /// <summary>
        /// Changed controler state event
        /// </summary>
        private event ChangedStateHandler m_ControllerStateChanged;

        /// <summary>
        /// Changed velocity event
        /// </summary>
        private event ChangedVelocityHandler m_VelocityChanged;

        /// <summary>
        /// Changed acceleration event
        /// </summary>
        private event ChangedAccelerationHandler m_AccelerationChanged;

        /// <summary>
        /// Changed limite event
        /// </summary>
        private event ChangedLimitHandler m_LimitChanged;

        /// <summary>
        /// Changed position event
        /// </summary>
        private event ChangedPositionHandler m_PositionChanged;

        /// <summary>
        /// Changed analog input event
        /// </summary>
        private event ChangedAnalogInputHandler m_AnalogInputChanged;

        /// <summary>
        /// Changed TTL Input event
        /// </summary>
        private event ChangedTTLInputsHandler m_TTLInputsChanged;

        /// <summary>
        /// Changed TTL Output event
        /// </summary>
        private event ChangedTTLOutputsHandler m_TTLOutputsChanged;

        #endregion

        #region Events Handler for BasicAPI
        /// <summary>
        /// Event occurs on connection change
        /// </summary>
        public event ChangedConnectionHandler ConnectionChanged
        {
            // Each public event forwards subscriptions to its private backing event, and the
            // Update methods raise the backing event directly after checking it for null.
            add
            {
                this.m_ConnectionChanged += value;
            }
            remove
            {
                this.m_ConnectionChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on state change
        /// </summary>
        public event ChangedStateHandler ControllerStateChanged
        {
            add
            {
                this.m_ControllerStateChanged += value;
            }
            remove
            {
                this.m_ControllerStateChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on velocity change
        /// </summary>
        public event ChangedVelocityHandler VelocityChanged
        {
            add
            {
                this.m_VelocityChanged += value;
            }
            remove
            {
                this.m_VelocityChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on acceleration change
        /// </summary>
        public event ChangedAccelerationHandler AccelerationChanged
        {
            add
            {
                this.m_AccelerationChanged += value;
            }
            remove
            {
                this.m_AccelerationChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on limit change
        /// </summary>
        public event ChangedLimitHandler LimitChanged
        {
            add
            {
                this.m_LimitChanged += value;
            }
            remove
            {
                this.m_LimitChanged -= value;
            }
        }


        /// <summary>
        /// Event occurs on position change
        /// </summary>
        public event ChangedPositionHandler PositionChanged
        {
            add
            {
                this.m_PositionChanged += value;
            }
            remove
            {
                this.m_PositionChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on analog input change
        /// </summary>
        public event ChangedAnalogInputHandler AnalogInputChanged
        {
            add
            {
                this.m_AnalogInputChanged += value;
            }
            remove
            {
                this.m_AnalogInputChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on TTL input change
        /// </summary>
        public event ChangedTTLInputsHandler TTLInputsChanged
        {
            add
            {
                this.m_TTLInputsChanged += value;
            }
            remove
            {
                this.m_TTLInputsChanged -= value;
            }
        }

        /// <summary>
        /// Event occurs on TTL ouput change
        /// </summary>
        public event ChangedTTLOutputsHandler TTLOutputsChanged
        {
            add
            {
                this.m_TTLOutputsChanged += value;
            }
            remove
            {
                this.m_TTLOutputsChanged -= value;
            }
        }
        #endregion

        /// <summary>
        /// Gets/Sets if communication with the instrument is stopped 
        /// </summary>
        public bool IsCommunicationStopped
        {
            // Returns the raw flag; IsOpened is its negation.
            get
            {
                return m_CommunicationIsStopped;
            }
            set
            {
                m_CommunicationIsStopped = value;
            }
        }

        /// <summary>
        /// Gets/Sets the affected axis
        /// </summary>
        public int ControllerAddress
        {
            // The address used as the first argument of every controller command; Connect and
            // SetControllerAddress overwrite it on success.
            get
            {
                return m_controllerAddress;
            }
            set
            {
                m_controllerAddress = value;
            }
        }

        /// <summary>
        /// Gets/Sets the affected axis
        /// </summary>
        public int NewControllerAddress
        {
            // Stored only; no command in this class reads this value, SetControllerAddress takes
            // its address as a parameter instead.
            get
            {
                return m_newControllerAddress;
            }
            set
            {
                m_newControllerAddress = value;
            }
        }

        /// <summary>
        /// Gets/Sets the controller version
        /// </summary>
        public string ControllerVersion
        {
            // Filled by Connect and GetControllerVersion from the VE response and read by
            // IsCCVersion and IsPPVersion.
            get
            {
                return m_controllerVersion;
            }
            set
            {
                m_controllerVersion = value;
            }
        }

        /// <summary>
        /// Gets/Sets the reference position of the stage
        /// </summary>
        public double ReferencePosition
        {
            // Offset subtracted from raw TP, SL and SR readings, so positions and limits reported
            // by this class are relative to it; commands sent by MoveAbsolute, SetLeftEndOfRun and
            // SetRightEndOfRun pass their values unchanged.
            get
            {
                return m_referencePosition;
            }
            set
            {
                m_referencePosition = value;
            }
        }

        /// <summary>
        /// Gets/Sets the current position of the stage
        /// </summary>
        public double CurrentPosition
        {
            // Holds the reference-relative position; the setter only changes the cache, nothing is
            // sent to the controller.
            get
            {
                return m_currentPosition;
            }
            set
            {
                m_currentPosition = value;
            }
        }

        /// <summary>
        /// Gets/Sets the state of the axis
        /// </summary>
        public int ControllerState
        {
            // Integer status last parsed from TS, for example 0x28 while moving; setting it
            // changes only the cached value the Is... predicates use.
            get
            {
                return m_controllerState;
            }
            set
            {
                m_controllerState = value;
            }
        }

        /// <summary>
        /// Gets/Sets the motion state of the scanner interpreter
        /// </summary>
        public int ControllerLoopState
        {
            // Stored only; no method in this class reads or writes m_controlLoopState other than
            // this property.
            get
            {
                return m_controlLoopState;
            }
            set
            {
                m_controlLoopState = value;
            }
        }

        /// <summary>
        /// Gets / sets the current errors
        /// </summary>
        public string CurrentControllerError
        {
            // Last non-empty error code returned by TS; an empty code from the controller leaves
            // the previous value in place.
            get
            {
                return m_currentControllerError;
            }
            set
            {
                m_currentControllerError = value;
            }
        }

        /// <summary>
        /// Gets/Sets the current velocity of the stage
        /// </summary>
        public double CurrentVelocity
        {
            // Cache filled by GetVelocity; poll resets it to NaN when polling starts.
            get
            {
                return m_currentVelocity;
            }
            set
            {
                m_currentVelocity = value;
            }
        }

        /// <summary>
        /// Gets/Sets the current software left end of run
        /// </summary>
        public double LeftEndOfRun
        {
            // Reference-relative left limit as last read by GetLeftEndOfRun.
            get
            {
                return m_leftEndOfRun;
            }
            set
            {
                m_leftEndOfRun = value;
            }
        }

        /// <summary>
        /// Gets/Sets the current software rigth end of run
        /// </summary>
        public double RightEndOfRun
        {
            // Reference-relative right limit as last read by GetRightEndOfRun.
            get
            {
                return m_rightEndOfRun;
            }
            set
            {
                m_rightEndOfRun = value;
            }
        }

        /// <summary>
        /// True only while Connect has succeeded and no Disconnect has run since; the getters and
        /// Update methods return cached values without querying when it is false.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return !m_CommunicationIsStopped;
            }
        }

        /// <summary>
        /// Milliseconds slept between poll cycles, also after a failed cycle; it is 0 unless a
        /// caller sets it, in which case the thread polls without pausing.
        /// </summary>
        public int PollingInterval { get; set; }

        /// <summary>
        /// Number of decimals used when positions and parameters are formatted for display.
        /// </summary>
        public int NbDigits
        {
            get
            {
                return m_nbDigits;
            }
            set
            {
                m_nbDigits = value;
                // Builds a standard numeric format string, so NbDigits = 3 gives "F3" and 1.5 is
                // then shown as "1.500"; PositionChanged and GetParam use it.
                m_strPrecisionFormat = "F" + value;
            }
        }

        /// <summary>
        /// Write-only link to the applet; InitializeApplet, Connect, Disconnect and the display
        /// helpers dereference it, so it must be assigned before they run.
        /// </summary>
        public FCStepperApplet FormInterface
        {
            set
            {
                m_formInterface = value;
            }
        }


        /// <summary>
        /// Set by the constructor and not read elsewhere in this class.
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Passed to OpenInstrument by Connect; InitializeApplet sets it from its deviceKey
        /// argument.
        /// </summary>
        public string InstrumentKey { get; set; }

        /// <summary>
        /// Passed as the first argument of every raised change event so listeners can tell axes
        /// apart; it is independent of the controller address.
        /// </summary>
        public int Axis { get; set; }



        /// <summary>
        /// True when the cached version text contains "CC" (case-sensitive); before a successful VE
        /// query the version is empty and the result is false.
        /// </summary>
        public bool IsCCVersion
        {
            get
            {
                if (!string.IsNullOrEmpty(m_controllerVersion))
                {
                    return m_controllerVersion.Contains("CC");
                }
                return false;
            }
        }

        /// <summary>
        /// Gets if the controller version is a PP version
        /// </summary>
        public bool IsPPVersion
        {
            // Same test as IsCCVersion but for the substring "PP"; a version text could in
            // principle contain both.
            get
            {
                if (!string.IsNullOrEmpty(m_controllerVersion))
                {
                    return m_controllerVersion.Contains("PP");
                }
                return false;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="shortName">Short Name</param>
        public DeviceInterface(string shortName)
        {
            // The command object is not created here; InitializeApplet must run before any command
            // is sent.
            this.ShortName = shortName;

            // Both arrays start with every level false and are sized by the MAX_TTL constants.
            m_currentTTLOutputs  = new bool[MAX_TTL_OUTPUTS];
            m_currentTTLInputs   = new bool[MAX_TTL_INPUTS];
        }


        /// <summary>
        /// Open the instrument and check the controller address.
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            // Stays false unless a VE query succeeds, and is the value returned at the end
            // whatever path is taken.
            bool isConnected = false;
            // Marks communication as stopped for the whole attempt, so IsOpened is false and
            // polling or Update calls made meanwhile send nothing.
            m_CommunicationIsStopped = true;

            // Without a command object nothing is opened and the method falls through, leaving the
            // flag stopped and reporting a disconnected state.
            if (m_ConexInterface != null)
            {
                // OpenInstrument returns 0 on success; any other value skips the address check
                // entirely.
                int status = 0;
                int count = 0;
                // The search starts from the current address, 1 by default.
                int address = m_controllerAddress;

                // Open instrument on specified instrument key
                status = m_ConexInterface.OpenInstrument(InstrumentKey);

                // If not error in opening
                if (status == 0)
                {
                    // Wait some time before exit
                    System.Threading.Thread.Sleep(TIMEOUT_AFTER_CONNECTION);

                    // Check if address is correct
                    while (count < 1 && !isConnected)
                    {
                        // The loop runs while count is below 1, so each Connect call makes a
                        // single VE query at the starting address.
                        count++;
                        // Reset on each pass so a previous response never leaks into the version
                        // text.
                        string errString = string.Empty;
                        string response  = string.Empty;
                        // Get Controller Version informations
                        int queryResult = m_ConexInterface.VE(address, out response, out errString);

                        // If VE command failed
                        if (!IsQuerySuccess(queryResult))
                        {
                            // Logs which address failed so the user can see the probe in the
                            // status list.
                            m_formInterface.InsertTextInStatusListBox(string.Format("Address #{0}: {1}", address, Resources.Communication_Initialization_Fail));

                            // Moves the candidate to the next address, wrapping NB_MAX_ADDRESS (4)
                            // back to 1; with count at 1 and address 4 the wrap is taken,
                            // otherwise 2 becomes 3 and so on.
                            if (address == NB_MAX_ADDRESS && count < NB_MAX_ADDRESS)
                                address = 1;
                            else
                                address++;
                        }
                        else
                        {
                            // A successful VE reply proves a controller answers at this address,
                            // so it becomes the address for all later commands.
                            isConnected = true;
                            m_controllerAddress = address;
                            // The untrimmed VE reply is stored here; GetControllerVersion stores a
                            // trimmed copy instead.
                            m_controllerVersion = response;

                            // Shows the address and version as "1) <version>" in the status list.
                            m_formInterface.InsertTextInStatusListBox(string.Format("{0}) {1}", m_controllerAddress.ToString(), m_controllerVersion));
                        }
                    }

                    // Closes the opened instrument when no address answered; Disconnect also fires
                    // the state, position and connection updates before this method fires them
                    // again.
                    if (!isConnected)
                        Disconnect();

                }
            }

            // Communication is marked open only after a controller has answered, so IsOpened
            // becomes true at this point.
            m_CommunicationIsStopped = !isConnected;
            // Update connection indicator
            UpdateConnectionStatus();
            // These run only when IsOpened is true, so after a success they read the first state
            // and position and raise the change events; after a failure they do nothing.
            UpdateControllerState();
            UpdateCurrentPosition();

            // True when a VE reply was received.
            return isConnected;
        }

        /// <summary>
        /// Close the instrument
        /// </summary>
        public void Disconnect()
        {
            // A null command object is tolerated; the flag and display are still updated.
            if (m_ConexInterface != null)
            {
                m_ConexInterface.CloseInstrument();
            }
            // Setting the flag here makes IsOpened false, which ends a running poll loop at its
            // next check.
            m_CommunicationIsStopped = true;
            // Assumes m_formInterface is set; there is no null check here.
            m_formInterface.InsertTextInStatusListBox(Resources.CommunicationIsStopped);

            // With IsOpened now false these two calls do not query the controller, and
            // UpdateConnectionStatus then reports the stopped state to listeners.
            UpdateControllerState();
            UpdateCurrentPosition();
            UpdateConnectionStatus();
        }
        

        /// <summary>
        /// Initialize internal object and interface objects for applet
        /// </summary>
        /// <param name="deviceKey">Device key</param>
        /// <param name="error">Returned error</param>
        /// <returns>Returns true when success => Do not replace with IsQuerySuccess because it is a different story when applet is loaded or controller address is changed</returns>
        public bool InitializeApplet(string deviceKey, out string error)
        {
            // Returned unchanged as false when creating the command object or connecting throws.
            bool success        = false;

            // Resets connection state so a repeated initialization, for example after an address
            // change, starts from a closed state with no version.
            m_CommunicationIsStopped = true;
            // Cleared so IsCCVersion and IsPPVersion report false until Connect reads a new
            // version.
            m_controllerVersion = string.Empty;
            error               = string.Empty;

            try
            {
                // Must be stored before Connect, which opens the instrument under this key.
                this.InstrumentKey = deviceKey;

                // Create object to manage instrument
                m_ConexInterface = new CommandInterfaceFCStepper.FCStepper(m_formInterface.ConexLog);

                // If instrument is defined
                if (m_ConexInterface != null)
                {
                    // The result of Connect is the result of initialization; Connect itself
                    // reports failures in the status list.
                    success = Connect();
                }
            }
            catch (Exception ex)
            {
                // The log may be absent, so it is checked before writing; m_formInterface itself
                // must still be set.
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Exception occured in InitializeApplet. Message = " + ex.Message);

                success = false;
            }

            // error is left empty on every path; failures are reported through the log and the
            // status list instead.
            return success;
        }

        /// <summary>
        /// Start polling
        /// </summary>
        public void StartPolling()
        {
            // m_pollingFlag is set by poll once the new thread runs, and it stays true after a
            // poll loop ends because of a disconnect, so StartPolling starts nothing until
            // StopPolling clears it.
            if (m_pollingFlag == false)
            {
                // A single 50 ms pause gives a cycle in progress time to finish before the busy
                // flag is cleared.
                if (m_pollingThreadBusy == true)
                    System.Threading.Thread.Sleep(50);

                // Cleared because poll returns immediately when it finds the busy flag set at the
                // top of a cycle.
                m_pollingThreadBusy = false;

                // poll matches the ParameterizedThreadStart signature, so Start with no argument
                // passes null for obj.
                m_threadPolling = new Thread(poll);
                // A background thread does not keep the process alive when the application exits.
                m_threadPolling.IsBackground = true;
                m_threadPolling.Start();
            }
        }

        /// <summary>
        /// Stop polling
        /// </summary>
        public void StopPolling()
        {
            try
            {
                // Clearing the flag first lets the loop end on its own at its next condition
                // check.
                m_pollingFlag = false;
                // One 50 ms pause lets an active cycle finish its controller queries before the
                // thread is aborted.
                if (m_pollingThreadBusy == true)
                    System.Threading.Thread.Sleep(50);

                // The thread reference remains after the thread ends, so Abort may be called on a
                // thread that has already finished.
                if (m_threadPolling != null)
                {
                    // Abort raises ThreadAbortException inside poll; its generic catch logs it,
                    // and the exception is raised again at the end of the catch so the thread
                    // still ends.
                    m_threadPolling.Abort();
                    // Waits in 50 ms steps until the thread has left the Running state.
                    while (m_threadPolling.ThreadState == System.Threading.ThreadState.Running)
                        System.Threading.Thread.Sleep(50);

                    // Reset so the next StartPolling and poll do not see a stale busy flag.
                    m_pollingThreadBusy = false;
                }
            }
            catch (Exception ex)
            {
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Exception occured in StopPolling. Message = " + ex.Message);
            }
        }

        public void ClearDeviceBuffer()
        {
        }


        /// <summary>
        /// Stop applet
        /// </summary>
        public void StopApplet()
        {
            try
            {
                // Polling is stopped before the instrument is closed so no poll cycle queries a
                // closed instrument.
                if (m_pollingFlag)
                    StopPolling();

                // Unlike Disconnect, this does not set m_CommunicationIsStopped or raise any
                // event.
                if (m_ConexInterface != null)
                {
                    m_ConexInterface.CloseInstrument();
                }
            }
            catch (NullReferenceException exc)
            {
                // Only a NullReferenceException is caught; other exceptions from StopPolling or
                // CloseInstrument reach the caller.
                displayErrorMessage("NullReferenceException occured in " + MethodBase.GetCurrentMethod().Name + ": ");
                displayErrorMessage(exc.Message);
            }
        }

        /// <summary>
        /// Poll function for polling thread
        /// </summary>
        /// <param name="obj"></param>
        public void poll(object obj)
        {
            // Setting the flag here, on the polling thread, is what StartPolling later checks to
            // avoid starting a second loop.
            m_pollingFlag = true;
            // Resetting the cached state and error makes the first cycle raise
            // ControllerStateChanged whenever the controller reports a non-zero state.
            m_controllerState = 0;
            m_currentControllerError = string.Empty;
            // NaN never compares equal, so the first cycle raises PositionChanged, and while no
            // valid reading arrives the position stays NaN and the event fires again with NaN on
            // every cycle.
            m_currentPosition = double.NaN;
            // Velocity and analog input are also cleared, although the loop below updates only
            // state and position.
            m_currentVelocity = double.NaN;
            m_currentAnalogInput = double.NaN;

            // The loop ends when StopPolling clears the flag or when a disconnect makes IsOpened
            // false.
            while (m_pollingFlag && IsOpened)
            {
                // Finding the busy flag set means a cycle is considered in progress elsewhere, so
                // this thread ends rather than running concurrently.
                if (m_pollingThreadBusy)
                {
                    return;
                }

                try
                {
                    // Marks the cycle as busy so StartPolling and StopPolling can wait briefly for
                    // it.
                    m_pollingThreadBusy = true;

                    // State is read before position so listeners get the motion state first; both
                    // catch their own exceptions and report them.
                    UpdateControllerState();
                    UpdateCurrentPosition();

                    // Cleared before the sleep, so StopPolling does not wait through the whole
                    // interval.
                    m_pollingThreadBusy = false;

                    // With PollingInterval at 0 this yields almost no delay between cycles.
                    Thread.Sleep(PollingInterval);
                }
                catch (Exception exc)
                {
                    // Clears the busy flag so the next cycle does not end the loop at the busy
                    // check.
                    m_pollingThreadBusy = false;

                    // Sleeps before logging so a repeating exception still waits one interval per
                    // cycle.
                    Thread.Sleep(PollingInterval);
                    if (m_formInterface.ConexLog != null)
                        m_formInterface.ConexLog.Error("FCStepper", string.Format("Exception occured in {0}: {1}", MethodBase.GetCurrentMethod().Name, exc.Message));
                }
            }
        }

        /// <summary>
        /// Update controller state and errors if they are changed
        /// </summary>
        public void UpdateControllerState()
        {
            try
            {
                // When communication is stopped the cached state and error are left unchanged and
                // no event is raised.
                if (IsOpened)
                {
                    // Old values are saved so the event fires only when TS returns something
                    // different.
                    string lastControllerError = m_currentControllerError;
                    int lastState = m_controllerState;

                    // GetControllerStatus updates m_controllerState and m_currentControllerError
                    // as side effects; its return value is not needed here.
                    GetControllerStatus();

                    // Update in case there's been something new
                    if ((m_controllerState != lastState || m_currentControllerError != lastControllerError))
                    {
                        // Raised with the axis, the error code and the integer state, for example
                        // (1, "", 0x33) after a move ends.
                        if (m_ControllerStateChanged != null)
                            m_ControllerStateChanged(this.Axis, m_currentControllerError, m_controllerState);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a non-hexadecimal status string rejected by Convert.ToInt32,
                // are shown in the status list and logged instead of stopping the poll loop.
                m_formInterface.InsertTextInStatusListBox("UpdateControllerState: " + ex.Message);
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error("FCStepper", string.Format("Exception occured in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// Update current position if it is changed
        /// </summary>
        public void UpdateCurrentPosition()
        {
            try
            {
                if (IsOpened)
                {
                    // Compared after the query so PositionChanged is raised only on a change in
                    // the reference-relative position.
                    double lastPosition = m_currentPosition;

                    // On a failed query or a double.MinValue reply the cached position is left
                    // unchanged.
                    GetCurrentPosition();

                    // Only display if it is changed
                    if (m_currentPosition != lastPosition)
                    {
                        // The precision format lets listeners show the position with NbDigits
                        // decimals.
                        if (m_PositionChanged != null)
                            m_PositionChanged(this.Axis, m_currentPosition, m_strPrecisionFormat);
                    }

                }
            }
            catch (Exception ex)
            {
                // Same reporting path as UpdateControllerState so poll continues after a failure
                // here.
                m_formInterface.InsertTextInStatusListBox("UpdateCurrentPosition: " + ex.Message);
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error("FCStepper", string.Format("Exception occured in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// Update limits if they are changed
        /// </summary>
        public void UpdateLimits()
        {
            // Unlike the state and position updates there is no try/catch here, so an exception
            // from the limit getters reaches the caller.
            if (IsOpened)
            {
                // Backup
                double lastMin = m_leftEndOfRun;
                double lastMax = m_rightEndOfRun;

                // Both limits are read before comparing so one event carries both values even if
                // only one changed.
                GetLeftEndOfRun();
                GetRightEndOfRun();
                //Update the min and max display
                if ((m_leftEndOfRun != lastMin) || (m_rightEndOfRun != lastMax))
                {
                    // Listeners receive reference-relative limits because the getters subtract
                    // m_referencePosition.
                    if (m_LimitChanged != null)
                        m_LimitChanged(this.Axis, m_leftEndOfRun, m_rightEndOfRun);
                }
            }
        }

        /// <summary>
        /// Update velocity if it is changed
        /// </summary>
        public void UpdateVelocity()
        {
            // Reads VA and raises VelocityChanged only when the value differs from the cache;
            // after poll has reset the cache to NaN the first call always raises it.
            if (IsOpened)
            {
                double lastVelocity = m_currentVelocity;

                // A failed query leaves the cache unchanged, so no event follows.
                this.GetVelocity();

                // Only display if it is changed
                if (m_currentVelocity != lastVelocity)
                {
                    if (m_VelocityChanged != null)
                        m_VelocityChanged(this.Axis, m_currentVelocity);
                }
            }
        }

        /// <summary>
        /// Update acceleration if it is changed
        /// </summary>
        public void UpdateAcceleration()
        {
            // Same change detection as UpdateVelocity, using the AC query.
            if (IsOpened)
            {
                double lastAcceleration = m_currentAcceleration;

                this.GetAcceleration();

                // Only display if it is changed
                if (m_currentAcceleration != lastAcceleration)
                {
                    if (m_AccelerationChanged != null)
                        m_AccelerationChanged(this.Axis, m_currentAcceleration);
                }
            }
        }

        /// <summary>
        /// Update connection status
        /// </summary>
        public void UpdateConnectionStatus()
        {
            // Update the Connected/Disconnected LED on the GUI
            if (m_ConnectionChanged != null)
                m_ConnectionChanged(m_CommunicationIsStopped);
        }
        
        #region Motion command methods - Write/Read methods

        /// <summary>
        /// Send command to instrument
        /// </summary>
        /// <param name="command">Command to send</param>
        /// <param name="response">Controller response</param>
        /// <returns>Returns error code</returns>
        public int WriteCommand(string command, ref string response)
        {
            // Sends a raw command string such as "1VA?"; the caller must include the controller
            // address prefix, as SetParam and GetParam do.
            return m_ConexInterface.WriteToInstrument(command, ref response, 0);
        }

        /// <summary>
        /// Go to configurtion state
        /// </summary>
        /// <returns></returns>
        public bool GoToConfiguration()
        {
            // Starts as Yes and nothing here changes it, so the PW 1 branch below is the one
            // taken.
            DialogResult isOk = DialogResult.Yes;
            string errString = string.Empty;
            // Also returned as true when the controller is already in configuration, in which case
            // no command is sent.
            bool success = true;

            // Go to config
            if (!IsInConfiguration())
            {
                // Display a warning message to user
                m_formInterface.showMessage(Resources.MessageConfigurationEnter);
                // Invalidate lets the message form be repainted before the thread blocks in the
                // sleeps below.
                m_formInterface.Invalidate();

                // Reset
                if (!IsNotReferenced())
                {
                    // Uses the cached state: a controller not in a not-referenced state is reset
                    // with RS first, and a TS read is needed beforehand for the cache to be
                    // current.
                    m_ConexInterface.RS(m_controllerAddress, out errString);
                    // Waits 5000 ms for the reset; together with the PW wait below, entering
                    // configuration can block the caller for about 10 s.
                    System.Threading.Thread.Sleep(TIMEOUT_AFTER_CONFIG_COMMAND);
                    m_bRestoreCurrentParameters = false;
                }

                // With isOk fixed at Yes this branch always runs.
                if (isOk == DialogResult.Yes)
                {
                    // PW 1 is sent without checking its result, so success stays true even if the
                    // controller rejected it.
                    m_ConexInterface.PW_Set(m_controllerAddress, 1, out errString);
                    System.Threading.Thread.Sleep(TIMEOUT_AFTER_CONFIG_COMMAND);
                    m_bRestoreCurrentParameters = false;
                    // The cached state is not refreshed here; callers that depend on
                    // IsInConfiguration afterwards must read the status again first.
                    success = true;
                }
                else
                    success = false;

                // Close message form
                m_formInterface.hideMessage();
                // The message form is hidden whether or not the reset was needed.
                m_formInterface.Invalidate();
            }

            // True in every path of the shown code.
            return success;
        }

        /// <summary>
        /// Exit configuration state
        /// </summary>
        /// <returns></returns>
        public void ExitConfiguration()
        {
            // Errors from PW 0 are written here and not inspected.
            string errString = string.Empty;

            // Exit config
            if (IsInConfiguration())
            {
                // Display a warning message to user
                m_formInterface.showMessage(Resources.MessageConfigurationExit);
                m_formInterface.Invalidate();

                // Leaves configuration with PW 0, then waits 5000 ms; the result code is not
                // checked.
                m_ConexInterface.PW_Set(m_controllerAddress, 0, out errString);
                System.Threading.Thread.Sleep(TIMEOUT_AFTER_CONFIG_COMMAND);

                // Set so other code can know the controller has just left configuration and
                // parameters may need restoring.
                m_bRestoreCurrentParameters = true;

                // Close message form
                m_formInterface.hideMessage();
                m_formInterface.Invalidate();
            }
            // Does nothing when the cached state is not 0x14, so the state must be current before
            // calling.
            return;
        }
        
        /// <summary>
        /// Go to disable state
        /// </summary>
        public void GoToDisableState()
        {
            string errString = string.Empty;

            // Sends MM 0 and ignores the result; the new state shows up only after the next TS
            // read.
            m_ConexInterface.MM_Set(m_controllerAddress, 0, out errString);
        }
        
        /// <summary>
        /// Exit disable state
        /// </summary>
        public void ExitDisableState()
        {
            string errString = string.Empty;

            // Sends MM 1 and ignores the result, reversing GoToDisableState.
            m_ConexInterface.MM_Set(m_controllerAddress, 1, out errString);
        }

        /// <summary>
        /// Returns controller version information
        /// </summary>
        /// <returns></returns>
        public string GetControllerVersion()
        {
            string response = string.Empty;

            try
            {
                string errString = string.Empty;

                // Queries the current address, not the probe address Connect used.
                int queryResult = m_ConexInterface.VE(m_controllerAddress, out response, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                }
                else
                {
                    // An empty reply keeps the previous cached version.
                    if (!string.IsNullOrEmpty(response))
                    {
                        // The cache gets the trimmed text while the method returns the reply
                        // untrimmed.
                        m_controllerVersion = response.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown in a modal message box, which blocks the calling thread
                // until dismissed.
                MessageBox.Show("GetControllerVersion : " + ex.Message);
            }
            // Empty when the query failed or threw.
            return response;
        }
        #endregion


        #region Motion Commands
        /// <summary>
        /// Execute a hardware reference search
        /// </summary>
        public void HomeSearch()
        {
            string errString = string.Empty;

            // OR starts the home search; the call returns once the command is accepted and does
            // not wait for the homing to finish.
            int queryResult = m_ConexInterface.OR(m_controllerAddress, out errString);

            if (IsQuerySuccess(queryResult))
            {
                // Only logged as information, for example "HomeSearch <in progress text>", not
                // shown in the status list.
                displayInfoMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.InProgress);
            }
            else
            {
                // The numeric result code is appended to the error text.
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                m_formInterface.StatusBarText = Resources.Error_In_Command;
            }
        }


        /// <summary>
        /// Stop motion
        /// </summary>
        public void StopMotion()
        {
            string errString = string.Empty;

            // ST stops the motion at the current address.
            int queryResult = m_ConexInterface.ST(m_controllerAddress, out errString);
            if (IsQuerySuccess(queryResult))
            {
                displayInfoMessage(MethodBase.GetCurrentMethod().Name);
            }
            else
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                // Sets the status bar in addition to logging.
                m_formInterface.StatusBarText = Resources.Error_STOP_Motion;
            }
        }

        /// <summary>
        /// Go to absolute target position
        /// </summary>
        /// <param name="targetPosition">Target position</param>
        public void MoveAbsolute(double targetPosition)
        {
            string errString = string.Empty;

            // The target is sent unchanged, without adding m_referencePosition, while the reported
            // position subtracts it.
            int queryResult = m_ConexInterface.PA_Set(m_controllerAddress, targetPosition, out errString);
            // ManageResult logs success as information or shows the error text returned by the
            // interface.
            ManageResult(queryResult, errString, Resources.CMD_PA, Resources.Target_Move_Success, Resources.Error_Target_Move);
        }


        /// <summary>
        /// Go to step target position
        /// </summary>
        /// <param name="step">Target step</param>
        public void MoveRelative(double step)
        {
            string errString = string.Empty;

            // A relative step is independent of the reference offset, so it is sent unchanged.
            int queryResult = m_ConexInterface.PR_Set(m_controllerAddress, step, out errString);
            ManageResult(queryResult, errString, Resources.CMD_PR, Resources.Incremental_Move_Success, Resources.Error_Incremental_Move);
        }

        
        /// <summary>
        /// Get a maximum velocity
        /// </summary>
        /// <returns>Returns the maximum velocity of the stage</returns>
        public double GetMaximumVelocity()
        {
            string errString = string.Empty;
            double resp = 0;

            // Returns the previously cached maximum, 0 at first, when communication is closed or
            // configuration was not entered.
            if (IsOpened)
            {
                // We Need to enter configuremode
                if (GoToConfiguration())
                {
                    // Same VA query as GetVelocity, but made inside configuration state, and the
                    // reply is stored in m_maxVelocity instead of the current velocity.
                    int queryResult = m_ConexInterface.VA_Get(m_controllerAddress, out resp, out errString);

                    if (!IsQuerySuccess(queryResult))
                    {
                        displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                    }
                    else
                    {
                        // double.MinValue is treated as a reply without a value and leaves the
                        // cache unchanged.
                        if (resp != double.MinValue)
                            m_maxVelocity = resp;
                    }
                    // ExitConfiguration checks the cached state, so the state is read first for it
                    // to see 0x14 and send PW 0.
                    UpdateControllerState();
                    ExitConfiguration();
                }
            }

            // Calling this resets the controller if it is referenced and waits about 15 s in total
            // for the configuration round trip.
            return m_maxVelocity;
        }

        /// <summary>
        /// Get a velocity
        /// </summary>
        /// <returns>Returns the velocity of the stage</returns>
        public double GetVelocity()
        {
            string errString = string.Empty;

            if (IsOpened)
            {
                double resp;
                // resp is always assigned because it is an out parameter.
                int queryResult = m_ConexInterface.VA_Get(m_controllerAddress, out resp, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                }
                else
                {
                    // double.MinValue replies are ignored, so the previous velocity is kept.
                    if (resp != double.MinValue)
                        m_currentVelocity = resp;
                }
            }
            // Returns the cache, which may still be NaN after poll reset it and before a
            // successful query.
            return m_currentVelocity;
        }


        /// <summary>
        /// Get a acceleration
        /// </summary>
        /// <returns>Returns the acceleration of the stage</returns>
        public double GetAcceleration()
        {
            string errString = string.Empty;

            if (IsOpened)
            {
                double resp;
                int queryResult = m_ConexInterface.AC_Get(m_controllerAddress, out resp, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " " + Resources.Error_InCommandExecution + queryResult);
                }
                else
                {
                    // The previous acceleration is kept on failure or a double.MinValue reply.
                    if (resp != double.MinValue)
                        m_currentAcceleration = resp;
                }
            }
            return m_currentAcceleration;
        }


        /// <summary>
        /// Converts byte values to bool array.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="nbBits"></param>
        /// <returns></returns>
        private bool[] ConvertByteToBitArray(byte value, int nbBits)
        {
            // The result always has 8 entries; entries at index nbBits and above stay false, and
            // nbBits above 8 throws IndexOutOfRangeException.
            bool[] result = new bool[8];
            int currentValue = value;

            for (int i = 0; i < nbBits; i++)
            {
                // Bits are extracted least significant first, so value 5 with nbBits 4 gives true,
                // false, true, false.
                result[i] = Convert.ToBoolean(currentValue % 2);
                currentValue = currentValue / 2;
            }
            return result;
        }


        /// <summary>
        /// Converts bool array to integer value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="nbBits"></param>
        /// <returns></returns>
        public int ConvertBitArrayToDecimal(bool[] value, int nbBits)
        {
            // Inverse of ConvertByteToBitArray: index 0 is the least significant bit.
            int currentValue = 0;
            for (int i = 0; i < nbBits; i++)
            {
                // For true, false, true with nbBits 3 the sum is 1 + 0 + 4 = 5; value must hold at
                // least nbBits entries.
                currentValue = currentValue + Convert.ToInt32(value[i]) * (int)Math.Pow(2, i);
            }
            return currentValue;
        }


        /// <summary>
        /// The velocity is sent as given; the cache and listeners are not updated until GetVelocity
        /// or UpdateVelocity runs.
        /// </summary>
        public void SetVelocity(double vel)
        {
            string errString;

            // errString is only shown on failure.
            int queryResult = m_ConexInterface.VA_Set(m_controllerAddress, vel, out errString);

            if (!IsQuerySuccess(queryResult))
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
            }

        }

        /// <summary>
        /// Same pattern as SetVelocity, using AC; the cached acceleration is not changed here.
        /// </summary>
        public void SetAcceleration(double acc)
        {
            string errString;

            int queryResult = m_ConexInterface.AC_Set(m_controllerAddress, acc, out errString);

            if (!IsQuerySuccess(queryResult))
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
            }

        }

        /// <summary>
        /// Changes the address stored in the controller itself.
        /// </summary>
        public void SetControllerAddress(int address)
        {
            // Uses the cached state, so GoToConfiguration followed by a status read must come
            // first.
            if (IsInConfiguration())
            {
                string errString;

                // Sent to the current address with the new address as the value.
                int queryResult = m_ConexInterface.SA_Set(m_controllerAddress, address, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                }
                else
                {
                    // Later commands go to the new address only after the controller accepted it.
                    m_controllerAddress = address;
                    m_formInterface.InsertTextInStatusListBox(string.Format("Controller address is {0}", m_controllerAddress));
                }
            }
            else
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + ": Not allowed action. Controller must be in CONFIGURATION state ");
            }
        }
        

        /// <summary>
        /// Return the left limit
        /// </summary>
        /// <returns></returns>
        public double GetLeftEndOfRun()
        {
            if (IsOpened)
            {
                string errString;
                double resp;

                // SL returns the raw left limit.
                int queryResult = m_ConexInterface.SL_Get(m_controllerAddress, out resp, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                }
                else
                {
                    // Converted to the reference frame: with a raw limit of -5 and reference 2 the
                    // cached value is -7.
                    if (resp != double.MinValue)
                        m_leftEndOfRun = resp - m_referencePosition;
                }
            }

            return m_leftEndOfRun;
        }

        /// <summary>
        /// Set the left limit
        /// </summary>
        /// <param name="min">Minimum position</param>
        public void SetLeftEndOfRun(double min)
        {
            string errString;

            // The value is sent without adding m_referencePosition, so with reference 2, setting 5
            // is read back by GetLeftEndOfRun as 3.
            int queryResult = m_ConexInterface.SL_Set(m_controllerAddress, min, out errString);

            if (!IsQuerySuccess(queryResult))
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
            }
        }

        /// <summary>
        /// Return the right limit
        /// </summary>
        /// <returns></returns>
        public double GetRightEndOfRun()
        {
            if (IsOpened)
            {
                string errString;
                double resp;

                int queryResult = m_ConexInterface.SR_Get(m_controllerAddress, out resp, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                }
                else
                {
                    // Same conversion as the left limit: raw 25 with reference 2 gives 23.
                    if (resp != double.MinValue)
                        m_rightEndOfRun = resp - m_referencePosition;
                }
            }

            return m_rightEndOfRun;
        }

        /// <summary>
        /// Set the right limit
        /// </summary>
        /// <param name="max">Maximum position</param>
        public void SetRightEndOfRun(double max)
        {
            string errString;

            // Sent unchanged, like SetLeftEndOfRun.
            int queryResult = m_ConexInterface.SR_Set(m_controllerAddress, max, out errString);

            if (!IsQuerySuccess(queryResult))
            {
                displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
            }
        }

        /// <summary>
        /// Get controller status
        /// </summary>
        /// <returns></returns>
        public int GetControllerStatus()
        {
            // When closed, the cached state is returned without a query.
            if (IsOpened)
            {
                string errString;
                string sErrorCode;
                string status;

                // TS returns the error code and the status as separate strings; a non-empty status
                // is parsed as hexadecimal, so "28" becomes 40, equal to ControllerState28, and
                // empty strings leave the cached values unchanged.
                int queryResult = m_ConexInterface.TS(m_controllerAddress, out sErrorCode, out status, out errString);

                if (!IsQuerySuccess(queryResult))
                {
                    displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                }
                else
                {
                    //Write response
                    if (!string.IsNullOrEmpty(sErrorCode))
                        m_currentControllerError = sErrorCode;

                    // Convert to int
                    if (!string.IsNullOrEmpty(status))

                        m_controllerState = Convert.ToInt32(status, 16);
                }
            }
            // The same value is in m_controllerState, which the Is... predicates read.
            return m_controllerState;
        }

        /// <summary>
        /// Get current position
        /// </summary>
        /// <returns></returns>
        public double GetCurrentPosition()
        {
            try
            {
                string errString = string.Empty;
                double resp = 0;

                if (IsOpened)
                {
                    // TP returns the raw position before the reference offset is removed.
                    int queryResult = m_ConexInterface.TP(m_controllerAddress, out resp, out errString);

                    if (!IsQuerySuccess(queryResult))
                    {
                        displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                    }
                    else
                    {
                        // With raw 12.5 and reference 2.5 the cached position is 10.0; a
                        // double.MinValue reply keeps the previous value.
                        if (resp != double.MinValue)
                            m_currentPosition = resp - m_referencePosition;
                    }
                }
            }
            catch (Exception ex)
            {
                displayErrorMessage("Exception occured in " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            // Exceptions are caught here, so callers always get the cached value, possibly NaN
            // after poll started.
            return m_currentPosition;
        }

        /// <summary>
        /// Returns the ZT reply lines as given by the interface, or an empty list when closed or on
        /// an exception.
        /// </summary>
        public List<string> GetConfigurationParameters()
        {
            List<string> data = new List<string>();
            try
            {
                string errString = string.Empty;

                if (IsOpened)
                {
                    // The out parameter replaces the empty list created above.
                    int queryResult = m_ConexInterface.ZT(m_controllerAddress, out data, out errString);

                    if (!IsQuerySuccess(queryResult))
                    {
                        displayErrorMessage(MethodBase.GetCurrentMethod().Name + " error: " + errString);
                    }
                }
            }
            catch (Exception ex)
            {
                displayErrorMessage("Exception occured in " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            // On a failed query the list returned is whatever ZT put into data.
            return data;
        }

        /// <summary>
        /// Set a configuration parameters
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strNewValue"></param>
        /// <returns></returns>
        public bool SetParam(string command, string strNewValue)
        {
            // The text is read in the current culture, so "2,5" under a comma-decimal culture
            // becomes 2.5; text that does not parse throws FormatException to the caller.
            double NewValue = Convert.ToDouble(strNewValue, NumberFormatInfo.CurrentInfo);

            StringBuilder cmdBuilder = new StringBuilder();

            // Written with invariant formatting, so address 1, command "VA" and value 2.5 produce
            // "1VA2.5" whatever the user culture.
            cmdBuilder.AppendFormat(CultureInfo.InvariantCulture.NumberFormat, "{0}{1}{2}", m_controllerAddress.ToString(), command, NewValue);

            string errString = string.Empty;
            // The response text from WriteToInstrument is placed in errString and shown by
            // ManageResult on failure.
            int errorCode = WriteCommand(cmdBuilder.ToString(), ref errString);

            // Logs the command text on success or shows it with the error text on failure.
            ManageResult(errorCode, errString, cmdBuilder.ToString(), Resources.Configuration, Resources.Error_In_Command);

            // The result comes from a TE query, not from the write, so a write that returned an
            // error can still give true if TE reports no error.
            return CheckErrorInCommand(string.Empty, string.Empty, string.Empty, command);
        }

        /// <summary>
        /// Get a configuration parameters
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strCurrentValue"></param>
        /// <returns></returns>
        public bool GetParam(string command, out string strCurrentValue)
        {
            // Stays empty when the query fails or returns nothing.
            strCurrentValue = "";

            string resp = string.Empty;
            // For address 1 and command "VA", cmd is "1VA" and the query sent is "1VA?".
            string cmd = m_controllerAddress.ToString() + command;
            string cmdGet = cmd + "?";

            // The reply is written into resp, which is later passed to ManageResult as the error
            // text.
            int errCode = WriteCommand(cmdGet, ref resp);
            if ((errCode == 0) && (resp.Length > 0))
            {
                // Finds the first occurrence of the command's last character in the reply; for
                // reply "1VA5.0" this is the "A" at index 2.
                int startIndex = resp.IndexOf(cmd[cmd.Length - 1]);
                // Keeps everything after that character, so "1VA5.0" becomes "5.0".
                resp = resp.Substring(startIndex + 1, resp.Length - startIndex - 1);

                // Double conversion to manage string format with different culture
                double value = Double.Parse(resp, NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                // Parsed as invariant text, then formatted with NbDigits decimals in the user
                // culture, so "5.0" with "F6" gives "5.000000" or "5,000000" depending on culture.
                strCurrentValue = value.ToString(m_strPrecisionFormat, NumberFormatInfo.CurrentInfo);
            }

            // On success the info message is logged; on failure the reply text is shown as the
            // error.
            ManageResult(errCode, resp, cmdGet, Resources.Configuration, Resources.Error_In_Command);

            // Depends only on the write result; a reply that cannot be parsed throws
            // FormatException before this point.
            return IsQuerySuccess(errCode);
        }

        /// <summary>
        /// Execute TE command and return the error code
        /// </summary>
        /// <returns></returns>
        public string ExecuteGetErrorCommand()
        {
            try
            {
                string response;

                string responseErrCode = string.Empty;

                if (IsOpened)
                {
                    // Both the command object and the form are required.
                    if (m_ConexInterface != null && m_formInterface != null)
                    {
                        // Send execution command
                        int errorCode = m_ConexInterface.TE(m_controllerAddress, out responseErrCode, out response);
                        // Query error
                        if (IsQuerySuccess(errorCode))
                        {
                            // Manage error
                            string errString = string.Empty;
                            // A code containing "@" is treated as no error and mapped to an empty
                            // string; any other code is returned as the error.
                            if (!responseErrCode.Contains("@"))
                                errString = responseErrCode;
                            return errString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                displayErrorMessage("Exception occured in " + MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            // Empty on a closed connection, a failed TE query or an exception, which
            // CheckErrorInCommand reads as no error.
            return string.Empty;
        }


        /// <summary>
        /// Check the controller state
        /// </summary>
        /// <returns>Return 0 controller moving, 1 not moving</returns>
        public int checkState()
        {
            // 0 for the moving code 0x28, 1 for every other cached state, including homing and
            // tracking.
            if (IsMoving())
                return 0;
            else
                return 1;
        }


        /// <summary>
        /// Check not referenced state
        /// </summary>
        /// <returns></returns>
        public bool IsNotReferenced()
        {
            // True for the eight not-referenced codes 0x0A to 0x11 in the cached state.
            if (m_controllerState == ControllerState0A ||
                m_controllerState == ControllerState0B ||
                m_controllerState == ControllerState0C ||
                m_controllerState == ControllerState0D ||
                m_controllerState == ControllerState0E ||
                m_controllerState == ControllerState0F ||
                m_controllerState == ControllerState10 ||
                m_controllerState == ControllerState11 ) 
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Check config state
        /// </summary>
        /// <returns></returns>
        public bool IsInConfiguration()
        {
            // True only for 0x14; GoToConfiguration, ExitConfiguration and SetControllerAddress
            // rely on it.
            if (m_controllerState == ControllerState14)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check homing state
        /// </summary>
        /// <returns></returns>
        public bool IsHoming()
        {
            // Homing is 0x1E or 0x1F.
            if (m_controllerState == ControllerState1E ||
                m_controllerState == ControllerState1F)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check moving state
        /// </summary>
        /// <returns></returns>
        public bool IsMoving()
        {
            // Only 0x28 counts as moving.
            if (m_controllerState == ControllerState28)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check tracking state
        /// </summary>
        /// <returns></returns>
        public bool IsTracking()
        {
            // 0x46 and 0x47; IsJogging tests the same two codes.
            if (m_controllerState == ControllerState46 ||
                m_controllerState == ControllerState47)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check ready state
        /// </summary>
        /// <returns></returns>
        public bool IsReady()
        {
            // The four ready codes 0x32 to 0x35.
            if (m_controllerState == ControllerState32 ||
                m_controllerState == ControllerState33 ||
                m_controllerState == ControllerState34 ||
                m_controllerState == ControllerState35)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Check readyT state
        /// </summary>
        /// <returns></returns>
        public bool IsReadyT()
        {
            // The three ready T codes 0x36 to 0x38.
            if (m_controllerState == ControllerState36 ||
                m_controllerState == ControllerState37 ||
                m_controllerState == ControllerState38)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Check jogging state
        /// </summary>
        /// <returns></returns>
        public bool IsJogging()
        {
            // Gives the same result as IsTracking because it checks 0x46 and 0x47.
            if (m_controllerState == ControllerState46 ||
                m_controllerState == ControllerState47)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check disabled state
        /// </summary>
        /// <returns></returns>
        public bool IsDisabled()
        {
            // 0x3C and 0x3D.
            if (m_controllerState == ControllerState3C ||
                m_controllerState == ControllerState3D)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Check disabled state
        /// </summary>
        /// <returns></returns>
        public bool IsDisabledT()
        {
            // 0x3E and 0x3F.
            if (m_controllerState == ControllerState3E ||
                m_controllerState == ControllerState3F)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Locks the applet's instrument access.
        /// </summary>
        public bool LockInstrument()
        {
            // Always returns true without taking any lock; UnlockInstrument below has no body.
            return true;
        }

        /// <summary>
        /// Unlocks the applet's instrument access.
        /// </summary>
        public void UnlockInstrument()
        {
        }
        #endregion

        #region Display status methods
        /// <summary>
        /// Check if an error occured during command execution
        /// </summary>
        /// <returns></returns>
        public bool CheckErrorInCommand(string errMsg, string successMsg, string statusMsg, string command)
        {

            // Issues a TE query, so this costs one more round trip after each command.
            string errString = ExecuteGetErrorCommand();

            // An empty string means no error, as well as a TE query that failed or threw.
            if (errString != string.Empty)
            {
                string strErrorMessage = string.Empty;
                if (errString.Length > 0)
                    strErrorMessage = string.Format("{0} {1}: {2}",Resources.Error_In_Command, command, errString);
                else
                    strErrorMessage = string.Format("{0} {1} ", Resources.Error_In_Command, command);
                displayErrorMessage(strErrorMessage);
                return false;
            }
            else
            {
                // Empty success and status texts, as SetParam passes, skip these outputs.
                if (successMsg != string.Empty)
                    displayInfoMessage(successMsg);
                if (statusMsg != string.Empty)
                    m_formInterface.StatusBarText = statusMsg;
                return true;
            }
        }

        /// <summary>
        /// Error text is shown in the status list and log; success text only goes to the log.
        /// </summary>
        private void ManageResult(int queryResult, string errString, string command, string successMessage, string errorMessage)
        {
            if (!IsQuerySuccess(queryResult))
            {
                // Manage error
                string strErrorMessage = string.Empty;
                // errString must not be null here.
                if (errString.Length > 0)
                    strErrorMessage = string.Format("{0} error: {1}", command, errString);
                else
                    strErrorMessage = string.Format("{0} error ", command);

                displayErrorMessage(strErrorMessage);
            }
            else
            {
                // Manage success
                displayInfoMessage(successMessage);
            }
        }
        /// <summary>
        /// Check is query is successfully executed
        /// </summary>
        /// <param name="queryResult"></param>
        /// <returns></returns>
        private bool IsQuerySuccess(int queryResult)
        {
            // 0 is the only success code the interface returns in this class's checks.
            return (queryResult == 0);
        }

        /// <summary>
        /// Writes to the status list and to the log when present, so users and logs see the same
        /// message.
        /// </summary>
        private void displayErrorMessage(string strMessage)
        {
            // Messages are dropped silently when no form is attached.
            if (m_formInterface != null)
            {
                m_formInterface.InsertTextInStatusListBox(strMessage);

                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, strMessage);
            }
        }


        /// <summary>
        /// m_formInterface must be set; only the log is null-checked here.
        /// </summary>
        private void displayInfoMessage(string strMessage)
        {
            if (m_formInterface.ConexLog != null)
                m_formInterface.ConexLog.Info(m_formInterface.LogSource, strMessage);
        }
        #endregion


        /// <summary>
        /// Returns the controller address
        /// </summary>
        /// <returns></returns>
        public int GetControllerAddress()
        {
            // Same value as the ControllerAddress property.
            return m_controllerAddress;
        }

        /// <summary>
        /// Common function for FCSTEPPER that allows the other FCSTEPPER controllers to get the information of the 
        /// axis stage.
        /// </summary>
        /// <param name="axis">Axis to get information from.</param>
        /// <param name="modelNumber">Model name of stage.</param>
        /// <param name="serialNumber">Serial number of stage.</param>
        /// <param name="errString">Error message from the FCSTEPPER.</param>
        /// <returns>Error code.</returns>
        public int GetAxisInformations(int axis, out string modelNumber, out string serialNumber, out string errString)
        {
            // serialNumber stays empty on every path; ID_Get only fills modelNumber.
            serialNumber = string.Empty;
            errString = string.Empty;
            modelNumber = string.Empty;
            int queryResult = 0;
            try
            {
                // Always available
                queryResult = m_ConexInterface.ID_Get(axis, out modelNumber, out errString);
                // The error is logged but not shown in the status list, and the code is still
                // returned to the caller.
                if (!IsQuerySuccess(queryResult))
                {
                    string strErrorMessage = string.Empty;

                    if (errString.Length > 0)
                        strErrorMessage = string.Format("{0} {1} => {2}", MethodBase.GetCurrentMethod().Name, Resources.Error_InCommandExecution, errString);
                    else
                        strErrorMessage = string.Format("{0} {1} ", MethodBase.GetCurrentMethod().Name, Resources.Error_InCommandExecution);


                    // Skipped when no log is attached.
                    if (m_formInterface.ConexLog != null)
                        m_formInterface.ConexLog.Error(m_formInterface.LogSource, strErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // An exception, for example when the command object was never created, is turned
                // into the FAILURE code with its message in errString.
                queryResult = CommandInterfaceFCStepper.FCStepper.FAILURE;
                errString = ex.Message;
            }
            // 0 on success, the ID_Get code on a failed query, or FAILURE after an exception.
            return queryResult;
        }
    }
}
