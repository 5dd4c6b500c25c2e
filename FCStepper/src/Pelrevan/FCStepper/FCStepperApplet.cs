/*
 * Windows Forms applet that drives a stepper control unit through one DeviceInterface and keeps
 * its settings in a per-instance XML file. The constructor builds default paths and reads the
 * template configuration, then StartApplet takes the caller's Caption and InstrumentKey
 * parameters, lets ConfigureApplication derive caption-specific configuration and log file names,
 * opens communication through InitApplet and hands the device, or null on failure, to every
 * control. Tab changes flow through tabControl_Selected, tabPageSelect and updatePage, which stop
 * or restart polling and leave configuration mode on the device. Memorized positions live in one
 * manager per axis and, with the selected controller address, are written back into the XML grid
 * and saved when the form closes. A background discover thread probes addresses 1 to NB_MAX_AXES
 * and reaches the GUI only through Invoke-marshalled delegates, while the Diagnostics page sends
 * raw commands, single or from a text file, and shows the replies.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using Diagnostics.Logging.Applet;

namespace Pelrevan.FCStepper
{
    /// <summary>
    /// Form that owns all runtime state shared by its handlers: the device interface, the
    /// configuration manager, the per-axis memorized position managers and the discover thread. The
    /// XML setup grid, the log, the status helpers and the configuration path fields it assigns are
    /// not declared here and so come from AppletBaseForm.
    /// </summary>
    public class FCStepperApplet : Pelrevan.FCStepper.AppletToolBox.AppletBaseForm
    {
        #region Constants
        /// <summary>
        /// Also bounds the per-axis manager array, the discover loop (addresses 1 to 4), the
        /// discover progress bar maximum and every "address in 1..4" check in the combo box
        /// handlers.
        /// </summary>
        private const int NB_MAX_AXES = 4;   // Max Number of axes of the instrument
        /// <summary>
        /// Sizes m_strAssName and m_strAssVers; both the Bin folder scan and the About page stop at
        /// this many entries even when the folder holds more DLLs.
        /// </summary>
        private const int MAX_NB_ASSEMBLIES = 20; // Max number of assemblies read from the BIN folder
        private const bool ENABLE_MULTIPLE_APPLET_CONFIGURATION = true;  // Indicates that the applet accepts multiple
                                                                         // instance with different config files
        private const int PAGE_MAIN = 3; // Index of the Main Page
        /// <summary>
        /// Feeds the device interface name, the default applet caption and the configuration file
        /// name, which becomes "&lt;prefix&gt;.FCStepper.Configuration.xml" before any caption
        /// suffix is added.
        /// </summary>
        private const string STR_NAME = "FCStepper"; // Name of the instrument
        #endregion Constants

        #region Delegates
        // called by the thread that discovers the instrument
        private delegate void SetProgressBarCurrentIndex(int index);   // Set the index value of the discovering progress bar
        /// <summary>
        /// Returns int because the discover thread reads the detected item count back through
        /// Control.Invoke, which hands back the delegate's return value as an object.
        /// </summary>
        private delegate int SetComboBox(int index);   // Fill the combo box of the axis
        /// <summary>
        /// Each of these delegate types matches the signature of one Update* method below so that
        /// method can pass itself to Invoke when called off the GUI thread.
        /// </summary>
        private delegate void SetDiscoverButton(string strValue, bool bEnabled);  // Set the state of the discovering button
        private delegate void SetAddButton(bool bEnabled);    // Set the state of the Add button
        private delegate void SetRemoveButton(bool bEnabled); // Set the state of the delete button
        #endregion Delegates

        #region Private Members

        #region Fields
        /// <summary>
        /// Created with the form and never reassigned in this class; every page, combo box and
        /// memorized position manager reaches the instrument through this one object.
        /// </summary>
        private DeviceInterface m_ConexDevice = new DeviceInterface(STR_NAME);    // Control unit device
        /// <summary>
        /// Set from the address combo box as SelectedIndex + 1 (index 0 gives address 1, index 3
        /// gives 4, no selection gives 0) and consumed only by buttonSetAddress_Click.
        /// </summary>
        private int m_newAddress = 1;   // New address once 'SetAdrress' command executed

        private string m_strLogSource = STR_NAME;  // LogSource string name for Log file

        /// <summary>
        /// Number of DLLs found in the Bin folder; it may exceed MAX_NB_ASSEMBLIES, so readers
        /// clamp with both bounds before indexing the name and version arrays.
        /// </summary>
        private int m_nbAssemblies = 0;
        /// <summary>
        /// Remembered so ConfigureApplication can create the log later when EnableLog ran before
        /// the setup grid existed.
        /// </summary>
        private bool m_bLogEnabled = false;
        /// <summary>
        /// Starts as the resource value; ConfigureApplication inserts "_&lt;caption&gt;" before
        /// every dot, so "name.ext" with caption "A" becomes "name_A.ext".
        /// </summary>
        private string m_LogFileName = Pelrevan.FCStepper.StandAlone.Properties.Resources.FCStepper;

        /// <summary>
        /// Default caption; StartApplet replaces it with the Caption parameter, and
        /// ConfigureApplication turns it into the per-instance suffix of the configuration and log
        /// file names.
        /// </summary>
        private string m_strAppletName = string.Format("Pelrevan {0}", STR_NAME);  // Name of the applet
        private string m_strControllerAddress = string.Format("{0}", 1);  // Address of the controller connected

        /// <summary>
        /// Obtained in ReadXMLConfigurationFile; its Config object supplies the polling interval,
        /// controller address, buffer depth and rolling buffers, diagnostics delay and supported
        /// models.
        /// </summary>
        private ConfigurationManager m_configManager = null; // Manager of XML configuration file
        /// <summary>
        /// Each select*Page method records the tab it handled here; the constructor seeds it with
        /// an empty TabPage so it is not null before the first selection.
        /// </summary>
        private TabPage m_lastTabPage;  // Last selected tab
        /// <summary>
        /// Parallel to m_strAssVers: entry i of each describes the same DLL, filled by
        /// GetAssembliesFromBinFolder.
        /// </summary>
        private string[] m_strAssName;  // Name of retrieved DLL located in the app BIN folder
        private string[] m_strAssVers;  // Version of retrieved DLL located in the app BIN folder
        /// <summary>
        /// Parent of the folder holding the executing assembly, so a binary in "&lt;root&gt;\Bin"
        /// gives "&lt;root&gt;"; configuration, script and Bin paths are all built from this root.
        /// </summary>
        private string m_assemblyPath = string.Empty;  // Folder where the application is located

        // Application configuration
        private string m_configurationXMLDefaultPath;  // Default XML configuration file - the application will EXIT if missing
        /// <summary>
        /// Full path of the template that ReadXMLConfigurationFile and ConfigureApplication copy
        /// when the per-instance file does not exist yet.
        /// </summary>
        private string m_configurationXMLDefaultFullPath;

        /// <summary>
        /// At most one discover thread is kept; StartDiscover always stops and clears the previous
        /// one before creating a new thread.
        /// </summary>
        private Thread m_threadDiscover;  // Thread associated to the discover instrument action
        // For thread that discovers the instrument - GUI access
        private SetProgressBarCurrentIndex m_setProgressBarDelegate; // Set the state of the discovering progress bar
        /// <summary>
        /// These delegate fields point back at the Update* methods themselves, so a call from the
        /// discover thread re-enters the same method on the GUI thread, where InvokeRequired is
        /// false.
        /// </summary>
        private SetComboBox m_setDetectedAxisComboBoxDelegate; // Fill the combo box of the axis
        private SetDiscoverButton m_setDiscoverButtonDelegate; // Set the state of the discovering button
        private SetAddButton m_setAddButtonDelegate; // Set the state of the Add button
        private SetRemoveButton m_setRemoveButtonDelegate; // Set the state of the Remove button

        /// <summary>
        /// Index is axis address minus one (address 1 uses element 0); the whole array is rebuilt
        /// each time ReadXMLConfigurationFile runs.
        /// </summary>
        private AppletToolBox.MemorizedPositionManager[] m_memorizedPositionManager = null; // Memorized positions, one manager per axis

        /// <summary>
        /// Its MemorizeCurrentPosition event is wired to OnMemorizeCurrentPosition in
        /// InitializeComponent, like the one on m_main.
        /// </summary>
        private AppletToolBox.TrackingControl m_trackingControl;
        #endregion Fields

        #region Methods
        /// <summary>
        /// FCStepperApplet constructor
        /// </summary>
        public FCStepperApplet()
        {
            // Any exception during construction is only shown in a message box, so the form can
            // still be created with part of this setup skipped.
            try
            {
                // The cross-thread delegates are bound first so they exist before any control or
                // thread can call the Update* methods.
                m_setProgressBarDelegate = new SetProgressBarCurrentIndex(UpdateCurrentprogressBar);
                m_setDetectedAxisComboBoxDelegate = new SetComboBox(UpdateDetectedAxisComboBox);
                m_setRemoveButtonDelegate = new SetRemoveButton(UpdateRemoveButton);
                m_setAddButtonDelegate = new SetAddButton(UpdateAddButton);
                m_setDiscoverButtonDelegate = new SetDiscoverButton(UpdateDiscoverButton);
                LogSource = Pelrevan.FCStepper.StandAlone.Properties.Resources.LogSource;
                // Fixed-size arrays; GetAssembliesFromBinFolder writes at most MAX_NB_ASSEMBLIES
                // entries into them.
                m_strAssName = new string[MAX_NB_ASSEMBLIES];
                m_strAssVers = new string[MAX_NB_ASSEMBLIES];

                // Configuration file paths
                m_assemblyPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).FullName;
                m_configurationPath = "\\Config\\";
                m_configurationXMLFileName = string.Format("Pelrevan.{0}.Configuration.xml", STR_NAME);
                m_configurationXMLPath = m_configurationPath + m_configurationXMLFileName;
                // Snapshot taken before ConfigureApplication adds the caption suffix, so the
                // default path keeps pointing at the template file.
                m_configurationXMLDefaultPath = m_configurationXMLPath;
                m_configurationXMLFullPath = m_assemblyPath + m_configurationXMLPath;
                m_configurationXMLDefaultFullPath = m_assemblyPath + m_configurationXMLDefaultPath;

                // Must run before ReadXMLConfigurationFile, which assigns properties on
                // memorizePositionListBox1, axisComboBox and selectedAxisComboBox created here.
                InitializeComponent();

                // At this point the full path still equals the default path, so this first read
                // loads the template itself; ConfigureApplication reads again from the
                // per-instance copy.
                ReadXMLConfigurationFile();

                // Back-references so the device and the main and parameters controls can call into
                // this form.
                m_ConexDevice.FormInterface = this;
                m_main.FormInterface = this;
                m_parametersPP.FormInterface = this;
                // Placeholder so m_lastTabPage is never null before a page handler runs.
                m_lastTabPage = new TabPage();

                // The About page is the last page
                tabControl.TabPages.Remove(tabPageAbout);
                // Removing then re-adding the About page moves it to the end of the tab
                // collection, after the pages added in InitializeComponent.
                tabControl.TabPages.Add(tabPageAbout);

                // Starts with every page's waiting label hidden.
                tabPageHideWaitingMessage();

                // Status list box delegate inherited from the base form, pointed at the base
                // implementation.
                m_setListBoxDelegate = new AppletToolBox.AppletBaseForm.SetListboxStatusValue(base.UpdateStatusListbox);

                // Only position and limit events are subscribed here; their handlers push the
                // values into the main page's position slider.
                if (m_ConexDevice != null)
                {
                    m_ConexDevice.PositionChanged += new AppletFormHandler.ChangedPositionHandler(m_ConexDevice_PositionChanged);
                    m_ConexDevice.LimitChanged += new AppletFormHandler.ChangedLimitHandler(m_ConexDevice_LimitChanged);
                }
            }
            catch (Exception e)
            {
                // Construction errors are reported with the class name as prefix and then
                // swallowed.
                MessageBox.Show("FCStepperApplet " + e.Message);
            }
        }

        /// <summary>
        /// Switch on/off the log manager
        /// </summary>
        /// <param name="bEnabled"></param>
        public void EnableLog(bool bEnabled)
        {
            // The flag is stored even when the log cannot be created yet, so ConfigureApplication
            // can honour it later.
            m_bLogEnabled = bEnabled;
            // Before StartApplet (no setup grid yet) the log is left to ConfigureApplication, which
            // names it per instance.
            if (bEnabled)
                if (ConexLog == null && m_xmlGridsetup != null) // if the log is not instantiated then instantiate it
                {
                    // By the time m_xmlGridsetup exists, m_LogFileName already carries the caption
                    // suffix, so each instance gets its own log.
                    InitializeLog();
                    ConexLog = LogManager.Instance.GetLog(m_LogFileName);
                    if (ConexLog != null)
                    {
                        ConexLog.Info(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Load_Config);
                        ConexLog.Info(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Log_Initialze);
                    }
                }
        }

        /// <summary>
        /// Accessor, indicates whether the communication with the instrument is opened or not
        /// </summary>
        /// <returns>True if communication is opened, false otherwise</returns>
        public bool IsOpened()
        {
            // Reflects the device interface's own open flag; nothing is cached in the form.
            return m_ConexDevice.IsOpened;
        }

        
        /// <summary>
        /// Accessor. Read the configuration of the selected combo box. Get the selected address.
        /// </summary>
        public ComboBox SelectedAxisComboBox
        {
            // Exposes the Address page's selected-axes combo box to callers outside the form.
            get { return selectedAxisComboBox; }
        }
        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Read the configuration XML file and memorizes the position configuration
        /// </summary>
        /// <param name="index">Axis number</param>
        /// <returns>A string corresponding to all memorized configuration</returns>
        private string GetMemorizedPositionsString(int index)
        {
            // Maps a zero-based axis index to the matching RollingBuffer property, 0 to
            // RollingBuffer1 and 3 to RollingBuffer4; the callers in this file pass 0 to
            // NB_MAX_AXES - 1, and saveMemorizedPositions writes the same attributes by their
            // one-based names.
            string strMemorizedPosition = string.Empty;
            switch (index)
            {
                case 0: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer1; break;
                case 1: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer2; break;
                case 2: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer3; break;
                case 3: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer4; break;
                case 4: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer5; break;
                case 5: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer6; break;
                case 6: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer7; break;
                case 7: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer8; break;
                case 8: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer9; break;
                case 9: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer10; break;
                case 10: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer11; break;
                case 11: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer12; break;
                case 12: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer13; break;
                case 13: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer14; break;
                case 14: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer15; break;
                case 15: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer16; break;
                case 16: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer17; break;
                case 17: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer18; break;
                case 18: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer19; break;
                case 19: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer20; break;
                case 20: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer21; break;
                case 21: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer22; break;
                case 22: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer23; break;
                case 23: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer24; break;
                case 24: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer25; break;
                case 25: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer26; break;
                case 26: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer27; break;
                case 27: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer28; break;
                case 28: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer29; break;
                case 29: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer30; break;
                case 30: strMemorizedPosition = m_configManager.Config.MemorizedPositions.RollingBuffer31; break;
            }
            // Any index without a case leaves the result as the empty string.
            return strMemorizedPosition;
        }

        /// <summary>
        /// Reads the Configuration XML file for this application.
        /// </summary>
        void ReadXMLConfigurationFile()
        {
            // Only directory and IO errors are handled here; others, such as a FormatException
            // from a non-numeric address, go up to the constructor or ConfigureApplication, whose
            // general catch blocks report them.
            try
            {
                m_configManager = ConfigurationManager.GetInstance();
                if (m_configManager != null)
                {
                    // Check if XML config file exist, if not copy the standard file
                    if (!File.Exists(m_configurationXMLFullPath))
                        File.Copy(m_configurationXMLDefaultFullPath, m_configurationXMLFullPath);

                    // Loads the per-instance path, which during construction is still the template
                    // path.
                    m_configManager.loadConfiguration(m_configurationXMLFullPath);

                    if (m_ConexDevice != null)
                    {
                        // PollingInterval
                        m_ConexDevice.PollingInterval = m_configManager.Config.InstrumentInformation.PollingInterval;

                        // Address
                        if (!string.IsNullOrEmpty(m_configManager.Config.SelectedAddress.ControllerAddress))
                        {
                            // Convert.ToInt32 throws on non-numeric text, which this method does
                            // not catch.
                            int nAddress = Convert.ToInt32(m_configManager.Config.SelectedAddress.ControllerAddress);
                            // Out-of-range values fall back to address 1, so "0" or "40" become 1
                            // while "7" is kept even though the combo boxes only use 1 to 4.
                            if (nAddress < 1 || nAddress > 31)
                                nAddress = 1;

                            // Stored on the device before any communication is opened by
                            // InitApplet.
                            m_ConexDevice.ControllerAddress = nAddress;
                        }
                    }

                    // Memorized Positions
                    m_memorizedPositionManager = new AppletToolBox.MemorizedPositionManager[NB_MAX_AXES];
                    // Each pass allocates fresh managers, so the managers created during
                    // construction are replaced when ConfigureApplication reads the per-instance
                    // file.
                    for (int i = 0; i < NB_MAX_AXES; i++)
                    {
                        m_memorizedPositionManager[i] = new AppletToolBox.MemorizedPositionManager(1);
                        if (m_memorizedPositionManager[i] != null)
                        {
                            // Any change in a manager triggers memorizedPositionManager_Changed,
                            // which writes a rolling buffer back into the XML grid.
                            m_memorizedPositionManager[i].Changed += new AppletToolBox.MemorizedPositionManager.ChangedHandler(memorizedPositionManager_Changed);
                            // The load keeps every stored entry; the next AddPosition trims
                            // the list to this buffer depth.
                            m_memorizedPositionManager[i].MaxMemorizePosition = m_configManager.Config.MemorizedPositions.BufferDepth;
                            // Set after MaxMemorizePosition so the buffer depth is already known
                            // when the stored string is parsed.
                            m_memorizedPositionManager[i].ConfigurationString = GetMemorizedPositionsString(i);
                        }
                    }
                    // The list box starts on axis 1; updateMemorizedPositions switches it when
                    // another axis is chosen.
                    memorizePositionListBox1.MemorizedPositionManager = m_memorizedPositionManager[0];

                    // Both axis combo boxes are seeded from the same stored address string,
                    // keeping their item lists aligned from the start.
                    axisComboBox.SelectedAxesString = m_configManager.Config.SelectedAddress.ControllerAddress;
                    selectedAxisComboBox.SelectedAxesString = m_configManager.Config.SelectedAddress.ControllerAddress;
                    
                } // configManager != null
            }
            catch (DirectoryNotFoundException ePath)
            {
                // Errors are logged only when a log already exists; otherwise they are dropped,
                // which is the case during construction before any log is created.
                if (ConexLog != null)
                    ConexLog.Error(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + ePath.Message);
            }
            catch (IOException IOePath)
            {
                if (ConexLog != null)
                    ConexLog.Error(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + IOePath.Message);
            }
        }

        /// <summary>
        /// Configure application specified by its name - Unique instantiation per openning
        /// </summary>
        void ConfigureApplication()
        {
            // Runs on every StartApplet call and must come before InitApplet, because it creates
            // m_xmlGridsetup, which saveSelectedAddress writes into.
            try
            {
                // Configurationn file path
                string strResFile = m_strAppletName;
                // Characters Windows rejects in file names become underscores, so caption "A/B"
                // turns into "A_B".
                char[] illegalChars = { '\\', '/', ':', '*', '?', '<', '>', '|' };
                foreach (char c in illegalChars)
                    strResFile = strResFile.Replace(c, '_'); // replace char not allowed for a file name

                // The caption becomes part of the file name: "Pelrevan.FCStepper.Configuration.xml"
                // with a caption "A/B" becomes "Pelrevan.FCStepper.Configuration_A_B.xml". This
                // lets several instances each keep their own settings.
                m_configurationXMLFileName = m_configurationXMLFileName.Replace(".xml", string.Format("_{0}.xml", strResFile));
                m_configurationXMLPath = m_configurationPath + m_configurationXMLFileName;
                m_configurationXMLFullPath = m_assemblyPath + m_configurationXMLPath;
                // string.Replace changes every dot, so each dot in the log name gets the
                // "_<caption>" suffix in front of it.
                m_LogFileName = m_LogFileName.Replace(".", string.Format("_{0}.", strResFile));

                // Check if XML config file exist, if not copy the standard file
                if (!File.Exists(m_configurationXMLFullPath))
                    File.Copy(m_configurationXMLDefaultFullPath, m_configurationXMLFullPath);

                // The setup grid edits the per-instance file; it is shown later by
                // FillSetupController and is the target of every position and address save.
                m_xmlGridsetup = new XmlViewer.XmlGrid(m_configurationXMLFullPath);

                // Label texts come from resources at run time so they follow the resource culture.
                labelDiagnosticsNote.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.NoteDiagnosticsPage;
                labelAddressInstructions.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageAddressSetting;
                labelAddressNote.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageAddressNote;

                // Second read, now from the per-instance file, replacing the managers and address
                // taken from the template during construction.
                ReadXMLConfigurationFile();
                // Creates the log only if EnableLog asked for it and nothing created one yet; the
                // log name carries the caption suffix set above.
                if (m_bLogEnabled)
                {
                    if (ConexLog == null)
                    {
                        InitializeLog();
                        ConexLog = LogManager.Instance.GetLog(m_LogFileName);
                        if (ConexLog != null)
                        {
                            ConexLog.Info(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Load_Config);
                            ConexLog.Info(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Log_Initialze);
                        }
                    }
                }
            }
            catch (DirectoryNotFoundException eConfig)
            {
                // Path errors are shown in the status list and, when a log exists, logged as well.
                InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + eConfig.Message);
                if (ConexLog != null)
                    ConexLog.Error(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + eConfig.Message);
            }
            catch (IOException IOeConfig)
            {
                InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + IOeConfig.Message);
                if (ConexLog != null)
                    ConexLog.Error(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_Path + IOeConfig.Message);
            }
            catch (Exception e1)
            {
                // Any other failure is shown in a message box and leaves the applet partly
                // configured.
                MessageBox.Show(e1.Message, Pelrevan.FCStepper.StandAlone.Properties.Resources.InitializeFailed);
            }
        }

        /// <summary>
        /// Initialize the DeviceInterface according to user given parameters in applet call - called only at applet startup
        /// </summary>
        /// <param name="deviceKey">Device key name (model name by default)</param>
        /// <param name="dev">Device interface</param>
        /// <returns>True to indicate proper initialization, false otherwise</returns>
        bool InitApplet(string deviceKey, DeviceInterface dev)
        {
            // Initialize Applet
            string result;
            // InitializeApplet reports success as the return value and puts its message in result,
            // which is only displayed on failure.
            bool bResult = dev.InitializeApplet(deviceKey, out result);
            if (!bResult)
            {
                // On failure the device is stopped at once, so IsOpened checks later in
                // StartApplet see a closed device.
                dev.StopApplet();
                if (ConexLog != null)
                    ConexLog.Error(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Communication_Initialization_Fail);
                labelStatusBar.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.InitializeFailed;
                listBoxStatus.Items.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.Communication_Initialization_Fail + ": " + result);
            }
            else
            {
                // On success the device's current address is written into the setup grid, so it is
                // kept on the next save.
                saveSelectedAddress();
                if (ConexLog != null)
                    ConexLog.Info(LogSource, Pelrevan.FCStepper.StandAlone.Properties.Resources.Communication_Initialized);
                labelStatusBar.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.Initialized;
            }

            // StartApplet uses this flag to choose between handing the device to the controls or
            // handing them null.
            return bResult;
        }

        /// <summary>
        /// Update the visible attribute of the tab pages depending on the selected addess
        /// </summary>
        public void UpdateTabVisible(bool hasDevice)
        {
            // Main is inserted at position 1 and Diagnostics at position 2 when they are missing;
            // without a device both pages are removed so only the remaining pages stay reachable.
            int pageIndex = 1;
            if (!hasDevice)
            {
                if (tabControl.TabPages.Contains(tabPageMain)) tabControl.TabPages.Remove(tabPageMain);
                if (tabControl.TabPages.Contains(tabPageDiagnostics)) tabControl.TabPages.Remove(tabPageDiagnostics);
            }
            else
            {
                if (!tabControl.TabPages.Contains(tabPageMain))
                    tabControl.TabPages.Insert(pageIndex, tabPageMain);
                pageIndex++;
                if (!tabControl.TabPages.Contains(tabPageDiagnostics))
                    tabControl.TabPages.Insert(pageIndex, tabPageDiagnostics);
                pageIndex++;
            }
        }

        /// <summary>
        /// Display the updated industrial Instrument
        /// </summary>
        public override void StartApplet(string[] parameterName, string[] parameterValue)
        {
            // Names and values are parallel arrays: the value for a name sits at the same index in
            // parameterValue.
            List<string> nameList = parameterName.ToList<string>();
            List<string> valueList = parameterValue.ToList<String>();
            if (nameList.Contains("Caption"))
                m_strAppletName = valueList[nameList.IndexOf("Caption")];
            this.Text = m_strAppletName;

            // Configure the application (each time)
            ConfigureApplication();

            bool bInit = false;
            string updatedInstrument = string.Empty;
            List<string> instrumentKeyList = new List<string>();

            // Retrieve Instrument Key
            for (int i = 0; i < nameList.Count(); i++)
            {
                // Substring match, so any parameter whose name contains "InstrumentKey" is
                // collected; only the first collected key is used below.
                if (nameList[i].Contains("InstrumentKey"))
                {
                    instrumentKeyList.Add(valueList[i]);
                }
            }

            // Device Interface initialization
            if (m_ConexDevice != null)
            {
                if (instrumentKeyList.Count > 0)
                {
                    bInit = InitApplet(instrumentKeyList[0], m_ConexDevice);
                }
            }

            // Initialize control
            if (bInit)
            {
                // With a working device every control gets it; otherwise each control is
                // initialized with null and false.
                axisComboBox.initializeInterface(m_ConexDevice);
                selectedAxisComboBox.initializeInterface(m_ConexDevice);
                detectedAxisComboBox.initializeInterface(m_ConexDevice);
                m_main.initializeInterface(m_ConexDevice, bInit);
                m_parametersPP.initializeInterface(m_ConexDevice, bInit);
                for (int i = 0; i < NB_MAX_AXES; i++)
                    m_memorizedPositionManager[i].initializeInterface(0, m_ConexDevice);
            }
            else
            {
                axisComboBox.initializeInterface(null);
                selectedAxisComboBox.initializeInterface(null);
                detectedAxisComboBox.initializeInterface(null);
                m_main.initializeInterface(null, false);
                m_parametersPP.initializeInterface(null, false);
                for (int i = 0; i < NB_MAX_AXES; i++)
                    m_memorizedPositionManager[i].initializeInterface(0, null);
            }

            // A closed device disables the diagnostics send buttons and selects the Setup page; an
            // open one enables them according to the command text.
            if (m_ConexDevice != null)
            {
                if (!m_ConexDevice.IsOpened)
                    DisableAllWhenNotCommunicating();
                else
                    EnableBtnFrmDiagnosticTab();
            }

            // Update Tab: Show all tabs except if there is no controller
            UpdateTabVisible(m_main.Device != null);

            // Special process for Parameters         
            if (m_ConexDevice != null && m_ConexDevice.IsOpened)
            {
                // With communication open, axis 1 is selected and the Main page shown; setting
                // SelectedTab raises tabControl_Selected, which runs the Main page update.
                m_ConexDevice.Axis = 1;
                tabControl.SelectedTab = tabPageMain;
            }

            m_lastTabPage = tabControl.SelectedTab;

            // must be the last instruction when all initializations are done
            if (nameList.Contains("Caption"))
                updatedInstrument = valueList[nameList.IndexOf("Caption")];
            else
                updatedInstrument = " ";

            this.Text = updatedInstrument;
        }
        /// <summary>
        /// Stop the applet whatever the state
        /// </summary>
        public void StopApplet()
        {
            // Close raises FormClosing and FormClosed, and FormClosed calls the device's
            // StopApplet again.
            m_ConexDevice.StopApplet();
            Close();
        }
        #endregion Private Methods

        #region Private Event Handlers

        #region Applet Form
        /// <summary>
        /// FCStepperApplet class initialization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FCStepperApplet_Load(object sender, EventArgs e)
        {
            try
            {
                // Adds the setup grid only if ConfigureApplication has already created it, so
                // StartApplet must run before the form loads for the grid to appear.
                FillSetupController();

                FillAboutDataGrid();

                // Reads the first AssemblyDescriptionAttribute of this assembly; a missing
                // attribute throws, and the exception is only logged below.
                textBoxAboutHeader.Text = ((AssemblyDescriptionAttribute)this.GetType().Assembly.GetCustomAttributes(
                                                typeof(AssemblyDescriptionAttribute), false)[0]).Description;
                // Select the right page
                if (!m_ConexDevice.m_CommunicationIsStopped)
                {
                    tabControl.SelectedTab = tabPageMain;
                    selectMainPage();
                }
                else // selected page
                {
                    tabControl.SelectedTab = tabPageSetUp;
                    selectConfigurationPage();
                }
            }
            catch (Exception eLoad)
            {
                // Load failures are logged only when a log exists.
                if (ConexLog != null)
                    ConexLog.Error(LogSource, "FCStepperApplet_Load exception: " + eLoad.Message);
            }
        }

        /// <summary>
        /// Actions to execute programmatically at form closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FCStepperApplet_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The discover thread is stopped first so it no longer calls into the form while
                // closing; then polling stops and the device leaves configuration mode.
                StopDiscover();
                if (m_ConexDevice != null)
                {
                    // stop polling
                    m_ConexDevice.StopPolling();
                    // go to the user configuration
                    m_ConexDevice.ExitConfiguration();
                }

                // Positions and address are written into the grid before SaveXMLConfiguration runs
                // the grid save, so they are included in the saved file.
                SaveInConfiguration();

                SaveXMLConfiguration();
            }
            catch (Exception exception)
            {
                // Any error during closing is shown but does not cancel the close.
                MessageBox.Show(exception.Message);
            }
        }


        /// <summary>
        /// Close the applet - Stop Applet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FCStepperApplet_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Releases the device; any exception here is ignored because the form is already
            // closed.
            try // free allocated resources
            {
                if (m_ConexDevice != null)
                    m_ConexDevice.StopApplet();
            }
            catch (Exception)
            {
            }
        }

        #endregion Applet Form

        #region Main group box

        /// <summary>
        /// Trigerred when the current axis has been changed in list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axisComboBox_SelectedAxisChanged(object sender, EventArgs e)
        {
            // Acts only when an axis is selected, its address differs from the device's current
            // one and communication is open; otherwise the change is ignored.
            if (m_ConexDevice != null)
            {
                // if the address is different from the device interface
                if (axisComboBox.SelectedAxisAddress > 0 && axisComboBox.SelectedAxisAddress != m_ConexDevice.ControllerAddress)
                {
                    if (m_ConexDevice.IsOpened)
                    {
                        // Polling is stopped before the device is switched and only restarts if
                        // tabPageSelect below lands on the Main page, whose update turns polling
                        // back on.
                        tabPageShowWaitingMessage();
                        m_ConexDevice.StopPolling();

                        // Clear what is stacked in the keyboard
                        m_ConexDevice.ClearDeviceBuffer();

                        // Update the state of the front panel and limits
                        m_ConexDevice.UpdateControllerState();

                        // exit configuration, not available in other than controller mode
                        m_ConexDevice.ExitConfiguration();

                        // specify the current address
                        m_ConexDevice.ControllerAddress = axisComboBox.SelectedAxisAddress;

                        // Select the right axis
                        m_ConexDevice.Axis = axisComboBox.SelectedAxisAddress;

                        // Get the firmware version once to allow EW commands
                        m_ConexDevice.GetControllerVersion();

                        // Update the state of the front panel and limits
                        m_ConexDevice.UpdateControllerState();
                        // After switching address the position, limits, acceleration and velocity
                        // are refreshed, so the position and limit events update the slider for
                        // the new axis.
                        m_ConexDevice.UpdateCurrentPosition();
                        m_ConexDevice.UpdateLimits();
                        m_ConexDevice.UpdateAcceleration();
                        m_ConexDevice.UpdateVelocity();

                        // tabPageSelect(false) re-runs the current page's update for the new axis,
                        // then the memorized list switches to that axis's manager.
                        tabPageHideWaitingMessage();
                        tabPageSelect(false);

                        updateMemorizedPositions();
                    }
                }
            }
        }
        
        /// <summary>
        /// Show waiting message
        /// </summary>
        private void tabPageShowWaitingMessage()
        {
            // The waiting text appears only with an axis selected and the Parameters or Main page
            // in front, though showMessage writes it to every page's label.
            if (axisComboBox.SelectedAxisAddress > 0)
            {
                if (tabControl.SelectedTab == tabPageParameters || tabControl.SelectedTab == tabPageMain)
                    showMessage(Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageWaiting);
            }                
        }

        /// <summary>
        /// Hide waiting message
        /// </summary>
        public void tabPageHideWaitingMessage()
        {
            // Kept as a separate entry point that simply hides every page label.
            hideMessage();
        }

        /// <summary>
        /// Set not visible all message in tab pages
        /// </summary>
        public void hideMessage()
        {
            // Each label is repainted at once with Update because the callers go on with blocking
            // device calls on the GUI thread.
            m_labelMainMessage.Visible = false;
            m_labelMainMessage.Update();
            m_labelParametersMessage.Visible = false;
            m_labelParametersMessage.Update();
            m_labelAddressMessage.Visible = false;
            m_labelAddressMessage.Update();
            m_labelDiagnosticMessage.Visible = false;
            m_labelDiagnosticMessage.Update();
            m_labelAboutMessage.Visible = false;
            m_labelAboutMessage.Update();
            m_labelXMLConfigurationMessage.Visible = false;
            m_labelXMLConfigurationMessage.Update();
        }

        /// <summary>
        ///  Set visible all message in tab pages
        /// </summary>
        /// <param name="strMessage"></param>
        public void showMessage(string strMessage)
        {
            // The same text goes to all six page labels, so the message is visible whatever page
            // is in front.
            m_labelMainMessage.Text = strMessage;
            m_labelMainMessage.Visible = true;
            m_labelMainMessage.Update();
            m_labelParametersMessage.Text = strMessage;
            m_labelParametersMessage.Visible = true;
            m_labelParametersMessage.Update();
            m_labelAddressMessage.Text = strMessage;
            m_labelAddressMessage.Visible = true;
            m_labelAddressMessage.Update();
            m_labelDiagnosticMessage.Text = strMessage;
            m_labelDiagnosticMessage.Visible = true;
            m_labelDiagnosticMessage.Update();
            m_labelAboutMessage.Text = strMessage;
            m_labelAboutMessage.Visible = true;
            m_labelAboutMessage.Update();
            m_labelXMLConfigurationMessage.Text = strMessage;
            m_labelXMLConfigurationMessage.Visible = true;
            m_labelXMLConfigurationMessage.Update();
        }

        #endregion Main group box

        #region Tab Control
        /// <summary>
        /// Manage the key press in tabcontroller pages
        /// </summary>
        private void tabControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) sends the command only on the Diagnostics page; this handler is
            // also attached to the command text box's KeyPress in InitializeComponent.
            if (e.KeyChar == (char)13)
            {
                if (tabControl.SelectedTab == tabPageDiagnostics)
                    Send(m_ConexDevice);
            }
        }

        /// <summary>
        /// Catch it when clicked on tabPage inside of panel...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabPageAddress_Click(object sender, EventArgs e)
        {
            // Writes the event arguments' text to the status list.
            InsertTextInStatusListBox("tabPageAddress_Click: " + e.ToString());
        }

        /// <summary>
        /// Trigerred when a tab is selected
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Leaving Main while a cycle runs asks for confirmation: Yes stops motion and updates
            // the new page; No puts Main back, which raises Selected again with Main in front and
            // goes through the else branch.
            if (m_main.IsCycleInProgress() && tabControl.SelectedTab != tabPageMain)
            {
                DialogResult answer = MessageBox.Show(Pelrevan.FCStepper.StandAlone.Properties.Resources.Message_CycleInProgress, "Caution", MessageBoxButtons.YesNo);
                if (answer == DialogResult.Yes)
                {
                    m_main.StopMotion();
                    tabPageSelect(true);
                }
                else
                {
                    tabControl.SelectedTab = tabPageMain;
                    tabControl.Update();
                }
            }
            else
                tabPageSelect(true);
        }

        /// <summary>
        /// Handle everything releated to tab selection
        /// </summary>
        /// <param name="bSelectedTab">Indicate if the applet pages or one of the about/setup/diag pages is selected
        /// True if one of the applet pages is selected
        /// False if one of the about/setup/diag pages is selected
        ///</param>
        private void tabPageSelect(bool bSelectedTab)
        {
            // With no axis selected (address 0) nothing happens, so polling and configuration mode
            // keep their current state.
            if (axisComboBox.SelectedAxisAddress > 0)
            {
                if (tabControl.SelectedTab == tabPageDiagnostics)
                {
                    selectDiagnosticsPage();
                }
                else if (tabControl.SelectedTab == tabPageAddress)
                {
                    selectAddressPage();
                }
                else
                {
                    // Pages not matched below fall back to updatePage(true, false, false): axis
                    // selector shown, polling stopped.
                    if (tabControl.SelectedTab == tabPageParameters)
                    {
                        selectParametersPage(bSelectedTab);
                    }
                    else if (tabControl.SelectedTab == tabPageMain)
                    {
                        selectMainPage();
                    }
                    else if (tabControl.SelectedTab == tabPageSetUp)
                    {
                        selectConfigurationPage();
                    }
                    else if (tabControl.SelectedTab == tabPageAbout)
                    {
                        selectAboutPage();
                    }
                    else
                        updatePage(true, false, false);
                }
            }
        }

        /// <summary>
        /// Handle all update releated to supervision selection page
        /// </summary>
        private void selectMainPage()
        {
            // force detection of screen resolution change
            m_lastTabPage = tabControl.SelectedTab;

            // Main is the only page that restarts polling; every other page handler passes false
            // and leaves polling stopped.
            updatePage(true, true, false);
            if (m_ConexDevice != null)
                m_main.UpdateMotionParameters();
        }

        /// <summary>
        /// Handle all update releated to parameters selection page
        /// </summary>
        private void selectParametersPage(bool bSelectedPage)
        {
            // The bSelectedPage argument is not used in this handler.
            m_lastTabPage = tabControl.SelectedTab;

            updatePage(true, false, false);
            if (m_ConexDevice != null)
            {
                m_parametersPP.Visible = true;
                // The parameters control is passed to itself as the target of the configuration
                // read.
                m_parametersPP.ReadConfigurationParameters(m_parametersPP);
            }

        }

        /// <summary>
        /// Handle all update releated to address selection page
        /// </summary>
        private void selectAddressPage()
        {
            m_lastTabPage = tabControl.SelectedTab;
            // Address, Diagnostics and Setup hide the axis selector and stop polling; none of the
            // callers asks for configuration mode.
            updatePage(false, false, false);
        }

        /// <summary>
        /// Handle all update releated to diagonstic selection page
        /// </summary>
        private void selectDiagnosticsPage()
        {
            m_lastTabPage = tabControl.SelectedTab;

            updatePage(false, false, false);
        }

        /// <summary>
        /// Handle all update releated to instrument configuration selection page
        /// </summary>
        private void selectConfigurationPage()
        {
            m_lastTabPage = tabControl.SelectedTab;

            updatePage(false, false, false);
        }

        /// <summary>
        /// Handle all update releated to about selection page
        /// </summary>
        private void selectAboutPage()
        {
            m_lastTabPage = tabControl.SelectedTab;

            updatePage(true, false, false);

            // The About table is rebuilt every time the page is shown, which also queries the
            // controller version when communication is open.
            FillAboutDataGrid();
        }

        /// <summary>
        /// Update page stuff, stop/start polling, go in user/controller mode
        /// </summary>
        /// <param name="bShowAxis">True to indicate that the axis combo box has to be activated,
        /// False otherwise</param>
        /// <param name="bPolling">True to indicate that we want to restart polling at the end of the function,
        /// False otherwise</param>
        /// <param name="bConfiguration">True to indicate that we want to be in configuration function, false otherwise</param>
        /// <returns>The state of the controller to go into configuration mode</returns>
        private bool updatePage(bool bShowAxis, bool bPolling, bool bConfiguration)
        {
            // bState stays true unless configuration mode is requested and GoToConfiguration
            // fails; with the device closed only the selector visibility changes.
            bool bState = true;

            axisComboBox.Visible = bShowAxis;

            if (m_ConexDevice != null && m_ConexDevice.IsOpened)
            {
                // Polling is stopped before the state query and the mode change and restarted only
                // afterwards, so the device is not polled while it changes mode.
                if (!bPolling)
                    m_ConexDevice.StopPolling();
                // Update the state of the front panel and limits
                m_ConexDevice.UpdateControllerState();

                // set to rigth configuration mode depending on the flag bConfiguration
                if (bConfiguration)
                {
                    bState = m_ConexDevice.GoToConfiguration();
                }
                else // not configuration
                {
                    // Every shown caller passes false for configuration, so entering any page
                    // takes the device out of configuration mode if it was in it.
                    if (m_ConexDevice.IsInConfiguration())
                    {
                        m_ConexDevice.ExitConfiguration();
                    }
                }
                if (bPolling)
                    m_ConexDevice.StartPolling();

            }
            return bState;
        }

        /// <summary>
        /// Update the memorized position
        /// </summary>
        private void updateMemorizedPositions()
        {
            // Axis address 2 selects manager index 1; addresses outside 1 to NB_MAX_AXES leave the
            // list box as it is.
            int axis = axisComboBox.SelectedAxisAddress;
            if (axis > 0 && axis <= NB_MAX_AXES)
            {
                // The list box is reset before it is pointed at the new manager.
                memorizePositionListBox1.Reseted();
                memorizePositionListBox1.MemorizedPositionManager = m_memorizedPositionManager[axis - 1];
            }
        }

        #endregion Tab Control

        #region Instrument Configuration Page

        /// <summary>
        /// Fill dynamically the setup tab with values from configuration XML file
        /// </summary>
        private void FillSetupController()
        {
            // Fill the SetUp Page
            try
            {
                // Fills the Setup panel with the XML grid; without a grid the panel keeps only its
                // message label.
                if (m_xmlGridsetup != null)
                {
                    m_xmlGridsetup.Dock = DockStyle.Fill;
                    panelSetUp.Controls.Add(m_xmlGridsetup);
                }
            }
            catch (ArgumentException eSetup)
            {
                if (ConexLog != null)
                    ConexLog.Error(LogSource, "FillSetupController exception: " + eSetup.Message);
            }
        }

        /// <summary>
        /// Accept new settings and save to configuration file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetupSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Save errors are shown in a message box.
                SaveXMLConfiguration();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Save the configuration parameters in the XML file
        /// </summary>
        private void SaveXMLConfiguration()
        {
            // Requires both the configuration manager and the grid; before ConfigureApplication
            // has run, nothing is saved.
            if (m_configManager != null && m_xmlGridsetup != null)
            {
                m_xmlGridsetup.BtnSave_Click();

                // update memorized position
                for (int i = 0; i < NB_MAX_AXES; i++)
                {
                    // After saving, each manager's depth and buffer string are read back from
                    // m_configManager.Config.
                    m_memorizedPositionManager[i].MaxMemorizePosition = m_configManager.Config.MemorizedPositions.BufferDepth;
                    m_memorizedPositionManager[i].ConfigurationString = GetMemorizedPositionsString(i);
                }

                // action done
                InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Config_Save);
                labelStatusBar.Text = Pelrevan.FCStepper.StandAlone.Properties.Resources.Config_Save;

                // The polling interval is pushed to the device only when it differs from the
                // current value.
                if (m_ConexDevice != null)
                {
                    // PollingInterval
                    if (m_ConexDevice.PollingInterval != m_configManager.Config.InstrumentInformation.PollingInterval)
                        m_ConexDevice.PollingInterval = m_configManager.Config.InstrumentInformation.PollingInterval;
                }
            }
        }

        /// <summary>
        /// Save in configuration
        /// </summary>
        private void SaveInConfiguration()
        {
            try
            {

                // Positions are written before the address; any exception is shown and stops the
                // remaining step.
                saveAllMemorizedPositions();

                saveSelectedAddress();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        #endregion Instrument Configuration Page

        #region Diagnostic Page

        /// <summary>
        /// Handle command textbox edit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxCommand_TextChanged(object sender, EventArgs e)
        {
            // A blank command always disables Send; a non-blank one enables it only while
            // communication is open and otherwise leaves the button as it was.
            if (textBoxCommand.Text.Trim() == string.Empty)
            {
                buttonSend.Enabled = false;
            }
            else
            {
                if (m_ConexDevice != null && m_ConexDevice.IsOpened)
                {
                    buttonSend.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Clear the session history and command area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            // Clears history, command and response views; the device is not touched.
            listBoxCommandHistory.Items.Clear();
            textBoxCommand.Text = string.Empty;
            richTextBoxResponse.Text = string.Empty;
        }

        /// <summary>
        /// Send the command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            Send(m_ConexDevice);
        }

        /// <summary>
        /// Common utility for send command button and retyrn key
        /// </summary>
        /// <param name="dev"></param>
        private void Send(DeviceInterface dev)
        {
            try
            {
                // Callers pass m_ConexDevice as dev; the null and open checks use the field, the
                // calls use the parameter.
                if (m_ConexDevice != null)
                {
                    string toread = string.Empty;

                    if (m_ConexDevice.IsOpened)
                    {
                        // The upper-cased copy is only for matching; the text as typed is what
                        // WriteCommand sends.
                        string strCmd = textBoxCommand.Text.ToUpper();
                        if (strCmd.Contains("OR?"))
                        {
                            // Any command containing "OR?" is answered locally with "Invalid
                            // command" and code -1, so it is shown as an error and never sent.
                            DisplayResponse(dev.ShortName, textBoxCommand.Text, "Invalid command", -1);
                            InsertTextInCommandHistoryListBox(dev.ShortName + ":" + textBoxCommand.Text.Trim());
                            InsertTextInStatusBox("");
                        }
                        else
                        {
                            // Substring checks on the upper-cased text: "RS" counts only without
                            // "FRS", so "1RS" shows the RS message while "1FRS" does not; DoEvents
                            // lets the message paint before the blocking write.
                            if (strCmd.Contains("RS") && !strCmd.Contains("FRS"))
                                InsertTextInStatusBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageCommandRS);
                            else if (strCmd.Contains("PW1"))
                                InsertTextInStatusBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageConfigurationEnter);
                            else if (strCmd.Contains("PW0"))
                                InsertTextInStatusBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.MessageConfigurationExit);
                            System.Windows.Forms.Application.DoEvents();

                            int iResp = dev.WriteCommand(textBoxCommand.Text, ref toread);

                            // The same three command kinds block the GUI thread for 5000 ms after
                            // the write, before the response is shown.
                            if (strCmd.Contains("RS") && !strCmd.Contains("FRS"))
                                System.Threading.Thread.Sleep(5000);
                            else if (strCmd.Contains("PW1"))
                                System.Threading.Thread.Sleep(5000);
                            else if (strCmd.Contains("PW0"))
                                System.Threading.Thread.Sleep(5000);

                            DisplayResponse(dev.ShortName, textBoxCommand.Text, toread, iResp);
                            InsertTextInCommandHistoryListBox(dev.ShortName + ":" + textBoxCommand.Text.Trim());
                            InsertTextInStatusBox("");

                            // Check if there are any error in command
                            dev.CheckErrorInCommand(string.Empty, string.Empty, string.Empty, textBoxCommand.Text);
                        }
                    }
                }

                // The command box is cleared on every path that returns normally, open or closed
                // device, which disables Send through TextChanged.
                textBoxCommand.Text = string.Empty;
            }
            catch (Exception e)
            {
                // Exceptions from the write or display are reported in the status list.
                InsertTextInStatusListBox("Exception occured when sending command to instrument. Message = " + e.Message);
            }
        }

        /// <summary>
        /// Send a command file to the instrument
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSendFileCmdsX_Click(object sender, EventArgs e)
        {
            // File commands go to the device held by the main control rather than to m_ConexDevice
            // directly.
            buttonSendFileCmds(m_main);
        }

        /// <summary>
        /// Send a command file to the instrument
        /// </summary>
        /// <param name="mainControl">Indicate which take the command</param>
        private void buttonSendFileCmds(MainControl mainControl)
        {
            // Send buttons are disabled while the dialog and the file run, then re-enabled
            // according to the current communication state.
            DisableBtnFrmDiagnosticTab();

            // Scripts are looked for in "<root>\Scripts1\", where root is the parent of the
            // binary's folder.
            string assemblyPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).FullName;
            assemblyPath += "\\Scripts1\\";
            openFileDialogSendFileCmd.InitialDirectory = assemblyPath;
            openFileDialogSendFileCmd.Filter = "txt files (*.txt)|*.txt";
            DialogResult rep = openFileDialogSendFileCmd.ShowDialog();
            if (rep == DialogResult.OK)
            {
                // A cancelled dialog sends nothing, but the status text is still set and the
                // buttons re-enabled below.
                ReadCommandFile(openFileDialogSendFileCmd.FileName, mainControl.Device);
                textBoxCommand.Text = string.Empty;
            }

            mainControl.StatusVal = Pelrevan.FCStepper.StandAlone.Properties.Resources.Communicating;
            EnableBtnFrmDiagnosticTab();
        }

        /// <summary>
        /// Send commands in a file and get responses for each one
        /// </summary>
        /// <param name="file"></param>
        private void ReadCommandFile(string file, DeviceInterface dev)
        {
            // Each line is sent as read, blank lines included; with a null device the file is not
            // even opened.
            string command = "";
            StreamReader sr = null;

            try
            {
                if (dev != null)
                {
                    sr = new StreamReader(file);

                    // process the file before sending each command
                    InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Reading_Command_File);
                    while (!sr.EndOfStream)
                    {
                        command = sr.ReadLine();
                        string toread = "";
                        // Replies are displayed line by line as they arrive.
                        int iResp = dev.WriteCommand(command, ref toread);
                        DisplayResponse(dev.ShortName, command, toread, iResp);

                        // Do we have to delay the end of command?
                        // do it, the last command as no delay to apply
                        if (!sr.EndOfStream)
                        {
                            // The pause comes only between commands: three lines with a delay of
                            // 200 give two waits, 400 ms in total, since Thread.Sleep takes
                            // milliseconds.
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(m_configManager.Config.Diagnostics.Delay);
                        }
                    }
                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // File errors are reported in the status list; any other exception propagates to
                // the caller.
                InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_FileOpen + ": " + ex.Message);
            }
            catch (System.IO.IOException ex)
            {
                InsertTextInStatusListBox(Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_FileOpen + ": " + ex.Message);
            }
            finally
            {
                // The reader is closed whether the loop finished or failed.
                if (sr != null)
                    sr.Close();
            }

        }

        /// <summary>
        /// Disable the diagnostic buttons and show the setup page when there is no communication
        /// </summary>
        private void DisableAllWhenNotCommunicating()
        {
            // Selecting the Setup page raises tabControl_Selected like a user click.
            DisableBtnFrmDiagnosticTab();
            tabControl.SelectedTab = tabPageSetUp;
        }

        /// <summary>
        /// Disable the send buttons of the diagnostic page
        /// </summary>
        private void DisableBtnFrmDiagnosticTab()
        {
            buttonSend.Enabled = false;
            buttonSendFileCmdsX.Enabled = false;
        }


        /// <summary>
        /// Enable the send buttons of the diagnostic page depending on the communication state
        /// </summary>
        private void EnableBtnFrmDiagnosticTab()
        {
            if (m_ConexDevice != null)
            {
                // Send also needs non-blank text, while the file button needs only open
                // communication.
                buttonSend.Enabled = m_ConexDevice.IsOpened && !string.IsNullOrEmpty(textBoxCommand.Text.Trim());
                buttonSendFileCmdsX.Enabled = m_ConexDevice.IsOpened;
            }
        }
        /// <summary>
        /// Read the command response and display it in the command response window
        /// </summary>
        /// <param name="devShortName"></param>
        /// <param name="command"></param>
        /// <param name="response"></param>
        /// <param name="successResp"></param>
        private void DisplayResponse(string devShortName, string command, string response, int successResp)
        {
            // display command sent
            richTextBoxResponse.SelectionColor = Color.Blue;
            // SelectionColor is set before each AppendText so the text appended at the end takes
            // that color: blue for the command, green for success, red for failure.
            richTextBoxResponse.AppendText(string.Format("{0}>>{1}\r\n", devShortName, command));

            // A status of 0 means success; with an empty reply the command is echoed with the
            // Send_Command text, followed by a blank line.
            if (successResp == 0)
            {
                if (response != "")
                {
                    richTextBoxResponse.SelectionColor = Color.Green;
                    // display returned response if command executed OK
                    richTextBoxResponse.AppendText(string.Format("{0}<<{1}\r\n", devShortName, response));
                }
                else
                {
                    richTextBoxResponse.SelectionColor = Color.Green;
                    // display returned response if command executed OK
                    richTextBoxResponse.AppendText(string.Format("{0}<<{1} {2}\r\n", devShortName, command, Pelrevan.FCStepper.StandAlone.Properties.Resources.Send_Command));
                    richTextBoxResponse.AppendText("\r\n");
                }
            }
            else
            {
                richTextBoxResponse.SelectionColor = Color.Red;
                // display error message if command did not execute properly
                richTextBoxResponse.AppendText(string.Format("{0}<<{1}\r\n", devShortName, response));
                richTextBoxResponse.AppendText("\r\n");

                // GetCurrentMethod().Name yields "DisplayResponse", so status entries read
                // "<command> DisplayResponse <error text>".
                InsertTextInStatusListBox(command + " " + MethodInfo.GetCurrentMethod().Name + " " + Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_InCommandExecution);
                labelStatusBar.Text = MethodInfo.GetCurrentMethod().Name + " " + Pelrevan.FCStepper.StandAlone.Properties.Resources.Error_InCommandExecution;
            }
        }

        /// <summary>
        /// Scroll the response window to the last line
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void richTextBoxResponse_TextChanged(object sender, EventArgs e)
        {
            // set the current caret position to the end
            richTextBoxResponse.SelectionStart = richTextBoxResponse.Text.Length;
            // scrol it automatically
            richTextBoxResponse.ScrollToCaret();
        }

        /// <summary>
        /// Add a command to the command history list
        /// </summary>
        /// <param name="command"></param>
        private void InsertTextInCommandHistoryListBox(string command)
        {
            // Empty strings are skipped; TopIndex is moved to the last item so the newest command
            // stays visible.
            if (command != string.Empty)
            {
                listBoxCommandHistory.Items.Add(command);
                listBoxCommandHistory.TopIndex = listBoxCommandHistory.Items.Count - 1;
            }
        }

        /// <summary>
        /// Implementation of the command button history
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxCommandHistory_Click(object sender, EventArgs e)
        {
            string toSend;

            if (listBoxCommandHistory.SelectedItem != null)
            {
                // History entries have the form "<short name>:<command>"; the text after the first
                // colon is put back, so "dev:cmd" gives "cmd", and an entry without a colon is
                // restored whole because IndexOf returns -1.
                toSend = listBoxCommandHistory.SelectedItem.ToString();
                // Remove the instrumentkey for diaplay reason
                textBoxCommand.Text = toSend.Substring(1 + toSend.IndexOf(':'));
            }
        }

        #endregion Diagnostic Page

        #region About Page

        /// <summary>
        /// Fills the data grid box for the about tab
        /// </summary>
        private void FillAboutDataGrid()
        {
            // Rebuilds the About table from scratch; only ArgumentNullException is caught here, so
            // other errors reach the caller.
            try
            {
                // clear the rows first before display the new one
                listViewAbout.Items.Clear();

                // Get the informations from applet
                System.Reflection.Assembly assembly = this.GetType().Assembly;
                string assemblyVersion = assembly.GetName().Version.ToString();
                var attribute = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false)[0];
                string copyright = ((System.Reflection.AssemblyCopyrightAttribute)attribute).Copyright;

                var attributeOther = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
                string title = ((AssemblyTitleAttribute)attributeOther).Title;                   
                
                attributeOther = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0];
                string fileVersion = ((AssemblyFileVersionAttribute)attributeOther).Version;
   
                // Refreshes the Bin folder DLL list before the rows are built.
                GetAssembliesFromBinFolder();// Get other assemblies information from BIN Folder

                // Fill in the information on evaluation page

                listViewAbout.View = View.Details;
                listViewAbout.GridLines = true;

                // Get the firmware controller version
                string firmwareController;

                // Add values to rows
                DataTable dt = new DataTable();
                // Rows are gathered in a two-column DataTable, then each row's values become the
                // columns of one ListViewItem.
                dt.Columns.Add("Property");
                dt.Columns.Add("Value");

                DataRowCollection dr = dt.Rows;
  
                dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.Assembly, title);
                dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.AssemblyVersion, assemblyVersion);
                dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.AssemblyFileVersion, fileVersion);
                dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.Copyright, copyright);
                
                // empty row
                dr.Add("", "");

                // Controller version and instrument key rows appear only with open communication;
                // the version row is also skipped when the reply is empty.
                if (m_ConexDevice != null && m_ConexDevice.IsOpened)
                {
                    firmwareController = m_ConexDevice.GetControllerVersion();
                    if (firmwareController != string.Empty)
                        dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.SelectedControllerVersion, firmwareController.Trim());
                    dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.Instrument_Key, m_ConexDevice.InstrumentKey.Trim());
                }
                dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.Supported_Models, m_configManager.Config.Models.InstrumentInfo.InstrumentType);

                // fill the combo axis
                int count = 1;
                // Each axis item must contain ": ", and the text after it becomes the value; the
                // counter stops at NB_MAX_AXES, so items after the fourth add no row.
                foreach (var element in axisComboBox.Items)
                {
                    if (count>0  && count <= NB_MAX_AXES)
                    {
                        dr.Add(Pelrevan.FCStepper.StandAlone.Properties.Resources.AxisNumber + count.ToString(), element.ToString().Split(new string[] { ": " }, StringSplitOptions.None)[1]);
                        count++;
                    }
                }

                // Get others BIN folder assemblies information
                if ((m_nbAssemblies) > 0)
                {
                    // empty row
                    dr.Add("", "");
                    // Clamped by both the found count and the array size, so at most 20 DLL rows
                    // are listed.
                    for (int i = 0; i < m_nbAssemblies && i < MAX_NB_ASSEMBLIES; i++)
                        dr.Add(m_strAssName[i], m_strAssVers[i]);
                }

                // Display in the list view box
                foreach (DataRow row in dt.Rows)
                {
                    var list = Array.ConvertAll(row.ItemArray,
                    delegate(object o) { return o.ToString(); });
                    listViewAbout.Items.Add(new ListViewItem(list));
                }
            }
            catch (ArgumentNullException eArgument)
            {
                InsertTextInStatusListBox(eArgument.Message);
            }
        }

        /// <summary>
        /// Get the Bin folder assemblies
        /// </summary>
        private void GetAssembliesFromBinFolder()
        {
            try
            {
                // The count is reset first so a missing Bin folder leaves the About page with no
                // DLL rows.
                m_nbAssemblies = 0;
                string strAppPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).FullName;
                DirectoryInfo di = new DirectoryInfo(strAppPath + @"\Bin");
                if (di.Exists)
                {
                    // Only DLLs directly in "<root>\Bin" are read, not subfolders.
                    FileSystemInfo[] fileSystemInformation = di.GetFiles("*.dll", SearchOption.TopDirectoryOnly);
                    m_nbAssemblies = fileSystemInformation.Length;
                    if (m_nbAssemblies > 0)
                    {
                        for (int i = 0; i < m_nbAssemblies && i < MAX_NB_ASSEMBLIES; i++)
                        {
                            // ReflectionOnlyLoadFrom reads metadata without running the assembly,
                            // which is enough for name and version.
                            Assembly assem = Assembly.ReflectionOnlyLoadFrom(strAppPath + @"\Bin\" + fileSystemInformation[i].Name);
                            AssemblyName assName = assem.GetName();
                            Version ver = assName.Version;
                            m_strAssName[i] = assName.Name;
                            m_strAssVers[i] = ver.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any scan error is shown in a message box; entries already read stay in the
                // arrays.
                MessageBox.Show("GetAssembliesFromBinFolder: " + ex.Message);
            }
        }

        #endregion About Page

        #endregion Private Event Handlers

        #region Public Methods
        /// <summary>
        /// Get a string translate in the current language, or in English if no localized string available
        /// </summary>
        /// <param name="text">The textual id in resource .resx file</param>
        /// <returns>A string corresponding to language culture or English if the id is not found</returns>
        public override string GetString(string text)
        {
            // Looks the id up with the resource class's Culture setting; the resource manager
            // falls back to neutral resources when no localized entry exists.
            return Pelrevan.FCStepper.StandAlone.Properties.Resources.ResourceManager.GetString(text, Pelrevan.FCStepper.StandAlone.Properties.Resources.Culture);
        }

        /// <summary>
        /// Select the active tab of the applet
        /// </summary>
        public override void SetAppletActiveTab(string appletTab)
        {
            // Matches by substring against the localized page names in order Main, Setup,
            // Diagnostics; any other text selects About.
            if (appletTab.Contains(Pelrevan.FCStepper.StandAlone.Properties.Resources.Main))
                tabControl.SelectTab(tabPageMain);
            else if (appletTab.Contains(Pelrevan.FCStepper.StandAlone.Properties.Resources.Setup))
                tabControl.SelectTab(tabPageSetUp);
            else if (appletTab.Contains(Pelrevan.FCStepper.StandAlone.Properties.Resources.Diagnostics))
                tabControl.SelectTab(tabPageDiagnostics);
            else
                tabControl.SelectTab(tabPageAbout);
        }
        #endregion Public Methods

        #region Motion handling Methods (common to all instruments)

        #region Methods

        /// <summary>
        /// Store the current position in the rolling memory
        /// </summary>
        private void OnMemorizeCurrentPosition()
        {
            // Raised from the memorize button, the main control and the tracking control; only
            // axis addresses 1 to NB_MAX_AXES are stored.
            int axis = axisComboBox.SelectedAxisAddress;
            if (axis>0 && axis <=NB_MAX_AXES)
            {
            // The position is stored under key 0; with no device the dictionary stays empty and is
            // still added.
            Dictionary<int, double> position = new Dictionary<int, double>();
            if (m_ConexDevice != null)
                position.Add(0, m_ConexDevice.CurrentPosition);
            // The manager for axis address n is at index n - 1; the returned entry's name and
            // point text are echoed in the status list.
            AppletToolBox.MemorizedPositionManager.MemorizePosition memorizedPosition = m_memorizedPositionManager[axis - 1].AddPosition(position);
            InsertTextInStatusListBox(string.Format("{0} ({1}) {2}", memorizedPosition.Name, memorizedPosition.PointStr, Pelrevan.FCStepper.StandAlone.Properties.Resources.Position_Save));
            }
        }

        /// <summary>
        /// Manager changed
        /// </summary>
        private void memorizedPositionManager_Changed()
        {
            // Writes the rolling buffer of the axis currently selected in axisComboBox, whichever
            // manager raised the event.
            saveMemorizedPositions(axisComboBox.SelectedAxisAddress);
        }

        /// <summary>
        /// Save memorized position in the XML file
        /// </summary>
        /// <param name="number">Axis number</param>
        private void saveMemorizedPositions(int number)
        {
            // Axis n is written to attribute "RollingBuffer{n}" of the grid's MemorizedPositions
            // node, so axis 2 goes to "RollingBuffer2" from manager index 1.
            if (number > 0 && number <= NB_MAX_AXES)
            {
                string name = string.Format("RollingBuffer{0}", number);
                // Writes only the in-memory grid document; the file changes when
                // SaveXMLConfiguration runs the grid save.
                m_xmlGridsetup.XmlGridDocument.RootNode.XmlNode["MemorizedPositions"].Attributes[name].Value = m_memorizedPositionManager[number - 1].ConfigurationString;
            }
        }

        /// <summary>
        /// Save all memorized posiotions in the XML file
        /// </summary>
        private void saveAllMemorizedPositions()
        {
            // Writes all four buffers in one pass, used when the form closes.
            for (int number = 1; number <= NB_MAX_AXES; number++)
                saveMemorizedPositions(number);
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Position has been changed in the device interface
        /// </summary>
        /// <param name="axis">Indicates the axis changed,don't take it into account for instruments without axis</param>
        /// <param name="newPosition">New position</param>
        /// <param name="strFormat">Format of the position to display</param>
        void m_ConexDevice_PositionChanged(int axis, double newPosition, string strFormat)
        {
            // Positions outside the slider's current range are ignored, so the slider keeps its
            // last value until the limits are updated.
            if (newPosition >= m_main.SlideCurrentPosition.Range.Minimum && newPosition <= m_main.SlideCurrentPosition.Range.Maximum)
                m_main.SlideCurrentPosition.Value = newPosition;
        }

        /// <summary>
        /// Limit changed
        /// </summary>
        /// <param name="axis">Indicates the axis changed,don't take it into account for instruments without axis</param>
        /// <param name="newLeftEndOfRun">Left limit</param>
        /// <param name="newRightEndOfRun">Right limit</param>
        void m_ConexDevice_LimitChanged(int axis, double newLeftEndOfRun, double newRightEndOfRun)
        {
            // this part should go further if when changing the axis the limits are the same
            string str = string.Format("{0}; {1}", newLeftEndOfRun, newRightEndOfRun);
            // Limits are turned into "left; right" text and parsed into a Range, so -12.5 and 12.5
            // give "-12.5; 12.5"; the slider range is replaced only when it differs.
            if (m_main.SlideCurrentPosition.Range != AppletToolBox.Range.Parse(str))
                m_main.SlideCurrentPosition.Range = AppletToolBox.Range.Parse(str);
        }

        /// <summary>
        /// Axis info (AX?) changed, update the selected axisComboBox informations
        /// </summary>
        void m_ConexDevice_AxisInfoChanged()
        {
            // Refreshes the current axis entry in both combo boxes and saves the address.
            ReplaceAxisInformationInSelectedAxisComboBox();
        }

        /// <summary>
        /// Front panel state changed in the device interface
        /// </summary>
        /// <param name="newState">New state of the front panel</param>
        void m_ConexDevice_FrontPanelStateChanged(int newState)
        {
            // Memorize controls are enabled only while the device reports jogging; the newState
            // argument itself is not used.
            if (m_ConexDevice != null && m_ConexDevice.IsJogging())
            {
                memorizePositionListBox1.Enabled = true;
                buttonMemorizeCurrentPosition.Enabled = true;
            }
            else
            {
                memorizePositionListBox1.Enabled = false;
                buttonMemorizeCurrentPosition.Enabled = false;
            }
        }

        /// <summary>
        /// Memorize current position
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonMemorizeCurrentPosition_Click(object sender, EventArgs e)
        {
            // Same path as the memorize events from the main and tracking controls.
            OnMemorizeCurrentPosition();
        }

        #endregion Events

        #endregion Motion handling Methods

        #region Controller Setting - Address Page Methods/Events

        /// <summary>
        /// Called when an item of comboBoxAddress has been selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Address is index + 1; the chosen address is applied only when Set Address is
            // pressed.
            m_newAddress = comboBoxAddress.SelectedIndex + 1;
        }

        /// <summary>
        /// Called when an item of selectedAxisComboBox has been selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectedAxisComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is mirrored into axisComboBox only when both lists have the same length,
            // since only then do their items line up.
            if (m_ConexDevice != null)
            {
                // if the same number of axis in the select box, combo boxes are the same
                if (axisComboBox.Items.Count == selectedAxisComboBox.Items.Count)
                    axisComboBox.SelectedIndex = selectedAxisComboBox.SelectedIndex;

                if (m_ConexDevice.IsOpened)
                {
                    // Reads the firmware version and refreshes the main control's motion limits
                    // for the newly chosen controller.
                    m_ConexDevice.GetControllerVersion();

                    // update some useful limits for instance
                    m_main.UpdateMotionParameters();
                }
            }

        }

        /// <summary>
        /// Choose the detected axis to add or remove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void detectedAxisComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Action of the start detection button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDiscover_Click(object sender, EventArgs e)
        {
            try
            {
                // The detected list is cleared and the bar reset to 0 with a maximum of
                // NB_MAX_AXES before the scan thread starts.
                detectedAxisComboBox.Reset();

                progressBarDiscovering.Minimum = 0;
                progressBarDiscovering.Maximum = NB_MAX_AXES;
                progressBarDiscovering.Step = 1;
                progressBarDiscovering.Value = 0;

                StartDiscover();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Start discover 
        /// </summary>
        public void StartDiscover()
        {
            try
            {
                // StopDiscover clears the field, so a new thread is always created here; as a
                // background thread it does not keep the process alive.
                StopDiscover();
                if (m_threadDiscover == null)
                    m_threadDiscover = new Thread(new ParameterizedThreadStart(StartDiscoverDelegate));
                m_threadDiscover.Priority = ThreadPriority.AboveNormal;
                m_threadDiscover.IsBackground = true;
                m_threadDiscover.Start();
            }
            catch (Exception)
            {
                //means thread aborted
            }

        }

        /// <summary>
        /// Stop discover
        /// </summary>
        public void StopDiscover()
        {
            try
            {
                if (m_threadDiscover != null)
                {
                    // Aborts the thread, then blocks the caller in 100 ms steps until it has ended
                    // before clearing the field.
                    m_threadDiscover.Abort();
                    while (m_threadDiscover.IsAlive)
                        Thread.Sleep(100);
                    m_threadDiscover = null;
                }
            }
            catch (Exception)
            {
                //means thread aborted
            }
        }

        /// <summary>
        /// Method called by the thread running the start detection
        /// </summary>
        /// <param name="obj"></param>
        public void StartDiscoverDelegate(Object obj)
        {
            try
            {
                // Runs on the discover thread; every control it touches is reached through the
                // Update* methods, which marshal to the GUI thread.
                InsertTextInStatusBox(string.Empty);

                UpdateAddButton(false);
                UpdateRemoveButton(false);
                UpdateDiscoverButton("Discover", false);
              
                UpdateCurrentprogressBar(0);

                // find the controllers after
                bool bFoundAll = false;
                // Probes addresses 1 to NB_MAX_AXES and stops early once the detected list holds
                // NB_MAX_AXES items; if each probe adds an item, all four answering end the loop
                // at address 4 without the last pause.
                for (int nAddress = 1; nAddress <= NB_MAX_AXES && !bFoundAll; nAddress++)
                {
                    UpdateCurrentprogressBar(nAddress);
                    InsertTextInStatusBox(string.Format("Check controller address {0}. Please wait ...", nAddress));
                    // Returns the detected list's item count after probing this address; 0 if the
                    // call failed.
                    int nCount = UpdateDetectedAxisComboBox(nAddress);
                    if (nCount == NB_MAX_AXES) // stop when all controllers found
                    {
                        bFoundAll = true;
                        InsertTextInStatusBox(String.Format("Discover successfull", nAddress));
                    }
                    else
                        Thread.Sleep(100);
                }
                // The bar is reset and Discover, Add and Remove enabled again only when the loop
                // completes normally.
                UpdateCurrentprogressBar(0);

                UpdateDiscoverButton("Discover", true);

                UpdateAddButton(true);
                UpdateRemoveButton(true);

                InsertTextInStatusBox(string.Empty);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Update on the GUI the current index of the progress bar for discovering progression
        /// </summary>
        /// <param name="index"></param>
        private void UpdateCurrentprogressBar(int index)
        {
            try // maybe thread aborred
            {
                // Off the GUI thread the call re-enters this method through Invoke; the value must
                // lie within the bar's 0 to NB_MAX_AXES range, and any exception is swallowed.
                if (progressBarDiscovering.InvokeRequired)
                    progressBarDiscovering.Invoke(m_setProgressBarDelegate, new object[] { index });
                else
                {
                    progressBarDiscovering.Value = index;
                }
            }
            catch (Exception)
            {
                // nothing to do maybe the thread has been closed
            }
        }

        /// <summary>
        /// Update on the GUI the detected axis combo box when new instrument founs
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private int UpdateDetectedAxisComboBox(int num)
        {
            int nCount = 0;
            try // maybe thread aborred
            {
                // Invoke returns the delegate's result boxed, hence the cast to int.
                if (detectedAxisComboBox.InvokeRequired)
                    nCount = (int)detectedAxisComboBox.Invoke(m_setDetectedAxisComboBoxDelegate, new object[] { num });
                else
                {
                    detectedAxisComboBox.FillItem(num);
                    nCount = detectedAxisComboBox.Items.Count;
                }
            }
            catch (Exception)
            {
                // nothing to do maybe the thread has been closed
            }
            return nCount;
        }

        /// <summary>
        /// Update on the GUI the label and the state of the discover button
        /// </summary>
        /// <param name="label">Text of the button</param>
        /// <param name="bEnabled">True to enable discover button, false to disable</param>
        private void UpdateDiscoverButton(string label, bool bEnabled)
        {
                // InvokeRequired is read from detectedAxisComboBox while the call goes to
                // buttonDiscover; both are created on the form's thread, and this method has no
                // catch of its own.
                if (detectedAxisComboBox.InvokeRequired)
                    buttonDiscover.Invoke(m_setDiscoverButtonDelegate, new object[] { label, bEnabled });
                else
                {
                    buttonDiscover.Text = label;
                    buttonDiscover.Enabled = bEnabled;
                }
        }

        /// <summary>
        /// Update on the GUI the state of the Add button
        /// </summary>
        /// <param name="bEnabled">True to enable add button, false to disable</param>
        private void UpdateAddButton(bool bEnabled)
        {
                // Same pattern as the other Update* methods, applied to the Add button.
                if (buttonAdd.InvokeRequired)
                    buttonAdd.Invoke(m_setAddButtonDelegate, new object[] { bEnabled });
                else
                    buttonAdd.Enabled = bEnabled;
        }

        /// <summary>
        /// Update on the GUI the state of the Remove button
        /// </summary>
        /// <param name="bEnabled">True to enable remove button, false to disable</param>
        private void UpdateRemoveButton(bool bEnabled)
        {
                // Same pattern, applied to the Delete button.
                if (buttonDelete.InvokeRequired)
                    buttonDelete.Invoke(m_setRemoveButtonDelegate, new object[] { bEnabled });
                else
                    buttonDelete.Enabled = bEnabled;
        }

        /// <summary>
        /// Save the seleceted axes address atfer the add/delete axes and save button and when the communication is opened
        /// </summary>
        private void saveSelectedAddress()
        {
            // Writes the device's current controller address, a single number, into the grid's
            // SelectedAddress node; the grid must exist.
            if (m_ConexDevice != null)
            {
                m_xmlGridsetup.XmlGridDocument.RootNode.XmlNode["SelectedAddress"].Attributes["ControllerAddress"].Value = m_ConexDevice.ControllerAddress.ToString();
            }
        }

        /// <summary>
        /// Replace item in the selected axisComboBox
        /// </summary>
        private void ReplaceAxisInformationInSelectedAxisComboBox()
        {
            // Only items for addresses 1 to NB_MAX_AXES are replaced, in both combo boxes, then
            // the address is saved.
            if (selectedAxisComboBox.Items.Count > 0)
            {
                int currentAddress = selectedAxisComboBox.SelectedAxisAddress;
                if (currentAddress > 0 && currentAddress <= NB_MAX_AXES)
                {
                    selectedAxisComboBox.ReplaceItem(currentAddress);
                    axisComboBox.ReplaceItem(currentAddress);
                    saveSelectedAddress();
                }
            }
        }
        
        /// <summary>
        /// Add the current detected axis to the selected axisComboBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            int selectedItemsCount = selectedAxisComboBox.Items.Count;
            int detectedItemsCount = detectedAxisComboBox.Items.Count;

            // Adds only when something was detected and fewer than NB_MAX_AXES axes are selected.
            if (detectedItemsCount > 0 && selectedItemsCount < NB_MAX_AXES)
            {
                int detectedAddress = detectedAxisComboBox.SelectedAxisAddress;
                if (detectedAddress > 0 && detectedAddress <= NB_MAX_AXES)
                {
                    // The same item goes into both combo boxes so their indexes stay aligned,
                    // which Delete and the selection mirroring rely on.
                    selectedAxisComboBox.AddItem(detectedAddress, detectedAxisComboBox.SelectedAxisDescription);
                    axisComboBox.AddItem(detectedAddress, detectedAxisComboBox.SelectedAxisDescription);
                    saveSelectedAddress();
                }
            }
        }

        /// <summary>
        /// Delete the current selected axis from the combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (selectedAxisComboBox.Items.Count > 0)
            {
                // Works on SelectedIndex, not on an address, and removes the same index from both
                // combo boxes; -1 (no selection) removes nothing.
                int selectedAddress = selectedAxisComboBox.SelectedIndex;
                if (selectedAddress >=0 && selectedAddress <NB_MAX_AXES)
                {
                    selectedAxisComboBox.DeleteItem(selectedAddress);
                    axisComboBox.DeleteItem(selectedAddress);
                    saveSelectedAddress();
                }
            }
        }

        /// <summary>
        /// Change the address of the controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetAddress_Click(object sender, EventArgs e)
        {
            if (m_ConexDevice != null)
            {
                // Bar steps of 20, 30, 50, 70, 90 and 100 only mark progress through the sequence
                // and say nothing about timing.
                progressBarAddressSetting.Value = 0;
                progressBarAddressSetting.Visible = true;
                progressBarAddressSetting.Value = 20;

                // The address is changed only when configuration mode is entered and confirmed by
                // IsInConfiguration after the state update.
                if (m_ConexDevice.GoToConfiguration())
                {
                    progressBarAddressSetting.Value = 30;
                    m_ConexDevice.UpdateControllerState();
                    progressBarAddressSetting.Value = 50;
                    if (m_ConexDevice.IsInConfiguration())
                    {
                        // Get the old address
                        int oldControllerAddress = m_ConexDevice.ControllerAddress;
                        m_ConexDevice.SetControllerAddress(m_newAddress);
                        progressBarAddressSetting.Value = 70;
                        m_ConexDevice.ExitConfiguration();
                        progressBarAddressSetting.Value = 90;
                        m_ConexDevice.UpdateControllerState();
                        // Combo boxes are rebuilt only for new addresses 1 to NB_MAX_AXES; the
                        // description comes from the selected list's entry for the old address, or
                        // stays empty when it is absent.
                        if (m_newAddress > 0 && m_newAddress <= NB_MAX_AXES)
                        {
                            string strDescription = string.Empty;

                            // Find if the controller was already inside of combo box to change the address
                            int nIndex = selectedAxisComboBox.SearchAddress(oldControllerAddress);
                            if (nIndex != -1)
                            {
                                strDescription = selectedAxisComboBox.Items[nIndex].ToString();
                                strDescription = selectedAxisComboBox.GetAxisDescription(strDescription);
                                selectedAxisComboBox.DeleteItem(nIndex);
                            }

                            // Delete old instrument
                            nIndex = detectedAxisComboBox.SearchAddress(oldControllerAddress);
                            if (nIndex != -1)
                                detectedAxisComboBox.DeleteItem(nIndex);

                            nIndex = axisComboBox.SearchAddress(oldControllerAddress);
                            if (nIndex != -1)
                                axisComboBox.DeleteItem(nIndex);

                            // update the combo list
                            selectedAxisComboBox.AddItem(m_newAddress, strDescription);
                            detectedAxisComboBox.AddItem(m_newAddress, strDescription);
                            axisComboBox.AddItem(m_newAddress, strDescription);

                            // select the combo box item
                            nIndex = selectedAxisComboBox.SearchAddress(m_newAddress);
                            if (nIndex != -1)
                                selectedAxisComboBox.SelectedIndex = nIndex;

                            nIndex = detectedAxisComboBox.SearchAddress(m_newAddress);
                            if (nIndex != -1)
                                detectedAxisComboBox.SelectedIndex = nIndex;

                            nIndex = axisComboBox.SearchAddress(m_newAddress);
                            if (nIndex != -1)
                                axisComboBox.SelectedIndex = nIndex;

                            // save in the configuration
                            saveSelectedAddress();
                        }

                        // update the detected axis list
                        UpdateDetectedAxisComboBox(m_newAddress);
                    }
                    progressBarAddressSetting.Value = 100;
                }

                // The bar is hidden on every path, including when configuration mode could not be
                // entered.
                progressBarAddressSetting.Visible = false;

            }
        }

        /// <summary>
        /// Disable address page buttons
        /// </summary>
        private void disableAddressPageButtons()
        {
            // Disables both pool-editing buttons together.
            buttonAdd.Enabled = false;
            buttonDelete.Enabled = false;
        }

        /// <summary>
        /// enable address page buttons
        /// </summary>
        private void enableAddressPageButtons()
        {
            // Enables both pool-editing buttons together.
            buttonAdd.Enabled = true;
            buttonDelete.Enabled = true;
        }

        #endregion Controller Setting - Address Page Methods/Events

        #endregion Private Members

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when disposing managed resources, then lets the
            // base form clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FCStepperApplet));
            this.m_trackingControl = new Pelrevan.FCStepper.AppletToolBox.TrackingControl();
            this.axisComboBox = new Pelrevan.FCStepper.AppletToolBox.AxisComboBox();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.m_labelParametersMessage = new System.Windows.Forms.Label();
            this.m_parametersPP = new Pelrevan.FCStepper.Controls.ParametersPP();
            this.tabPageAddress = new System.Windows.Forms.TabPage();
            this.m_labelAddressMessage = new System.Windows.Forms.Label();
            this.groupBoxControllerAddressSetting = new System.Windows.Forms.GroupBox();
            this.progressBarAddressSetting = new System.Windows.Forms.ProgressBar();
            this.comboBoxAddress = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.labelAddressNote = new System.Windows.Forms.Label();
            this.labelStep = new System.Windows.Forms.Label();
            this.labelAddressInstructions = new System.Windows.Forms.Label();
            this.buttonSetAddress = new System.Windows.Forms.Button();
            this.groupBoxControllerPoolSetting = new System.Windows.Forms.GroupBox();
            this.progressBarDiscovering = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonDiscover = new System.Windows.Forms.Button();
            this.selectedAxisComboBox = new Pelrevan.FCStepper.AppletToolBox.AxisComboBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.detectedAxisComboBox = new Pelrevan.FCStepper.AppletToolBox.AxisComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBoxInit = new System.Windows.Forms.GroupBox();
            this.buttonAction_Jogging = new System.Windows.Forms.Button();
            this.buttonMemorizeCurrentPosition = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxVelocity_Jogging = new System.Windows.Forms.TextBox();
            this.slideVertical1 = new Pelrevan.FCStepper.AppletToolBox.SlideVertical();
            this.btRight = new System.Windows.Forms.Button();
            this.btLeft = new System.Windows.Forms.Button();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.memorizePositionListBox1 = new Pelrevan.FCStepper.AppletToolBox.MemorizePositionListBox();
            this.m_labelMainMessage = new System.Windows.Forms.Label();
            this.m_main = new MainControl();
            this.tabPageDiagnostics = new System.Windows.Forms.TabPage();
            this.m_labelDiagnosticMessage = new System.Windows.Forms.Label();
            this.labelDiagnosticsNote = new System.Windows.Forms.Label();
            this.listBoxCommandHistory = new System.Windows.Forms.ListBox();
            this.richTextBoxResponse = new System.Windows.Forms.RichTextBox();
            this.textBoxCommand = new System.Windows.Forms.TextBox();
            this.labelResponseHistory = new System.Windows.Forms.Label();
            this.labelCmdhistotry = new System.Windows.Forms.Label();
            this.buttonSendFileCmdsX = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonSend = new System.Windows.Forms.Button();
            this.labelResponse = new System.Windows.Forms.Label();
            this.labelCommand = new System.Windows.Forms.Label();
            this.m_labelAboutMessage = new System.Windows.Forms.Label();
            this.m_labelXMLConfigurationMessage = new System.Windows.Forms.Label();
            this.tabPageAbout.SuspendLayout();
            this.tabPageSetUp.SuspendLayout();
            this.panelSetUp.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            this.tabPageAddress.SuspendLayout();
            this.groupBoxControllerAddressSetting.SuspendLayout();
            this.groupBoxControllerPoolSetting.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageDiagnostics.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxStatus
            // 
            resources.ApplyResources(this.listBoxStatus, "listBoxStatus");
            // 
            // labelStatusBar
            // 
            resources.ApplyResources(this.labelStatusBar, "labelStatusBar");
            // 
            // buttonClearListBox
            // 
            resources.ApplyResources(this.buttonClearListBox, "buttonClearListBox");
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.m_labelAboutMessage);
            resources.ApplyResources(this.tabPageAbout, "tabPageAbout");
            this.tabPageAbout.Controls.SetChildIndex(this.textBoxAboutHeader, 0);
            this.tabPageAbout.Controls.SetChildIndex(this.listViewAbout, 0);
            this.tabPageAbout.Controls.SetChildIndex(this.m_labelAboutMessage, 0);
            // 
            // listViewAbout
            // 
            resources.ApplyResources(this.listViewAbout, "listViewAbout");
            // 
            // textBoxAboutHeader
            // 
            resources.ApplyResources(this.textBoxAboutHeader, "textBoxAboutHeader");
            // 
            // tabPageSetUp
            // 
            resources.ApplyResources(this.tabPageSetUp, "tabPageSetUp");
            // 
            // buttonSetupSave
            // 
            resources.ApplyResources(this.buttonSetupSave, "buttonSetupSave");
            this.buttonSetupSave.Click += new System.EventHandler(this.buttonSetupSave_Click);
            // 
            // panelSetUp
            // 
            resources.ApplyResources(this.panelSetUp, "panelSetUp");
            this.panelSetUp.Controls.Add(this.m_labelXMLConfigurationMessage);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageParameters);
            this.tabControl.Controls.Add(this.tabPageAddress);
            this.tabControl.Controls.Add(this.tabPageDiagnostics);
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            this.tabControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tabControl_KeyPress);
            this.textBoxCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tabControl_KeyPress);
            this.tabControl.Controls.SetChildIndex(this.tabPageDiagnostics, 0);
            this.tabControl.Controls.SetChildIndex(this.tabPageAddress, 0);
            this.tabControl.Controls.SetChildIndex(this.tabPageParameters, 0);
            this.tabControl.Controls.SetChildIndex(this.tabPageMain, 0);
            this.tabControl.Controls.SetChildIndex(this.tabPageAbout, 0);
            this.tabControl.Controls.SetChildIndex(this.tabPageSetUp, 0);
            // 
            // m_trackingControl
            // 
            resources.ApplyResources(this.m_trackingControl, "m_trackingControl");
            this.m_trackingControl.Name = "m_trackingControl";
            this.m_trackingControl.MemorizeCurrentPosition += new Pelrevan.FCStepper.AppletFormHandler.VoidHandler(this.OnMemorizeCurrentPosition);
            // 
            // axisComboBox
            // 
            this.axisComboBox.Device = null;
            this.axisComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.axisComboBox, "axisComboBox");
            this.axisComboBox.Name = "axisComboBox";
            this.axisComboBox.SelectedAxesString = "";
            this.axisComboBox.SelectedAxisAddress = 0;
            this.axisComboBox.SelectedAxisChanged += new System.EventHandler(this.axisComboBox_SelectedAxisChanged);
            // 
            // tabPageParameters
            // 
            this.tabPageParameters.Controls.Add(this.m_labelParametersMessage);
            this.tabPageParameters.Controls.Add(this.m_parametersPP);
            resources.ApplyResources(this.tabPageParameters, "tabPageParameters");
            this.tabPageParameters.Name = "tabPageParameters";
            this.tabPageParameters.UseVisualStyleBackColor = true;
            // 
            // m_labelParametersMessage
            // 
            resources.ApplyResources(this.m_labelParametersMessage, "m_labelParametersMessage");
            this.m_labelParametersMessage.Name = "m_labelParametersMessage";
            // 
            // m_parametersPP
            // 
            resources.ApplyResources(this.m_parametersPP, "m_parametersPP");
            this.m_parametersPP.Name = "m_parametersPP";
            // 
            // tabPageAddress
            // 
            this.tabPageAddress.Controls.Add(this.m_labelAddressMessage);
            this.tabPageAddress.Controls.Add(this.groupBoxControllerAddressSetting);
            this.tabPageAddress.Controls.Add(this.groupBoxControllerPoolSetting);
            resources.ApplyResources(this.tabPageAddress, "tabPageAddress");
            this.tabPageAddress.Name = "tabPageAddress";
            this.tabPageAddress.UseVisualStyleBackColor = true;
            // 
            // m_labelAddressMessage
            // 
            resources.ApplyResources(this.m_labelAddressMessage, "m_labelAddressMessage");
            this.m_labelAddressMessage.Name = "m_labelAddressMessage";
            // 
            // groupBoxControllerAddressSetting
            // 
            this.groupBoxControllerAddressSetting.Controls.Add(this.progressBarAddressSetting);
            this.groupBoxControllerAddressSetting.Controls.Add(this.comboBoxAddress);
            this.groupBoxControllerAddressSetting.Controls.Add(this.label3);
            this.groupBoxControllerAddressSetting.Controls.Add(this.labelNote);
            this.groupBoxControllerAddressSetting.Controls.Add(this.labelAddressNote);
            this.groupBoxControllerAddressSetting.Controls.Add(this.labelStep);
            this.groupBoxControllerAddressSetting.Controls.Add(this.labelAddressInstructions);
            this.groupBoxControllerAddressSetting.Controls.Add(this.buttonSetAddress);
            resources.ApplyResources(this.groupBoxControllerAddressSetting, "groupBoxControllerAddressSetting");
            this.groupBoxControllerAddressSetting.Name = "groupBoxControllerAddressSetting";
            this.groupBoxControllerAddressSetting.TabStop = false;
            // 
            // progressBarAddressSetting
            // 
            resources.ApplyResources(this.progressBarAddressSetting, "progressBarAddressSetting");
            this.progressBarAddressSetting.Name = "progressBarAddressSetting";
            // 
            // comboBoxAddress
            // 
            this.comboBoxAddress.FormattingEnabled = true;
            this.comboBoxAddress.Items.AddRange(new object[] {
                resources.GetString("comboBoxAddress.Items"),
                resources.GetString("comboBoxAddress.Items1"),
                resources.GetString("comboBoxAddress.Items2"),
                resources.GetString("comboBoxAddress.Items3")});
            resources.ApplyResources(this.comboBoxAddress, "comboBoxAddress");
            this.comboBoxAddress.Name = "comboBoxAddress";
            this.comboBoxAddress.SelectedIndexChanged += new System.EventHandler(this.comboBoxAddress_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // labelAddressNote
            // 
            resources.ApplyResources(this.labelAddressNote, "labelAddressNote");
            this.labelAddressNote.Name = "labelAddressNote";
            // 
            // labelStep
            // 
            resources.ApplyResources(this.labelStep, "labelStep");
            this.labelStep.Name = "labelStep";
            // 
            // labelAddressInstructions
            // 
            resources.ApplyResources(this.labelAddressInstructions, "labelAddressInstructions");
            this.labelAddressInstructions.Name = "labelAddressInstructions";
            // 
            // buttonSetAddress
            // 
            resources.ApplyResources(this.buttonSetAddress, "buttonSetAddress");
            this.buttonSetAddress.Name = "buttonSetAddress";
            this.buttonSetAddress.UseVisualStyleBackColor = true;
            this.buttonSetAddress.Click += new System.EventHandler(this.buttonSetAddress_Click);
            // 
            // groupBoxControllerPoolSetting
            // 
            this.groupBoxControllerPoolSetting.Controls.Add(this.progressBarDiscovering);
            this.groupBoxControllerPoolSetting.Controls.Add(this.label2);
            this.groupBoxControllerPoolSetting.Controls.Add(this.label1);
            this.groupBoxControllerPoolSetting.Controls.Add(this.buttonDelete);
            this.groupBoxControllerPoolSetting.Controls.Add(this.buttonDiscover);
            this.groupBoxControllerPoolSetting.Controls.Add(this.selectedAxisComboBox);
            this.groupBoxControllerPoolSetting.Controls.Add(this.buttonAdd);
            this.groupBoxControllerPoolSetting.Controls.Add(this.detectedAxisComboBox);
            resources.ApplyResources(this.groupBoxControllerPoolSetting, "groupBoxControllerPoolSetting");
            this.groupBoxControllerPoolSetting.Name = "groupBoxControllerPoolSetting";
            this.groupBoxControllerPoolSetting.TabStop = false;
            // 
            // progressBarDiscovering
            // 
            resources.ApplyResources(this.progressBarDiscovering, "progressBarDiscovering");
            this.progressBarDiscovering.Name = "progressBarDiscovering";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonDiscover
            // 
            resources.ApplyResources(this.buttonDiscover, "buttonDiscover");
            this.buttonDiscover.Name = "buttonDiscover";
            this.buttonDiscover.UseVisualStyleBackColor = true;
            this.buttonDiscover.Click += new System.EventHandler(this.buttonDiscover_Click);
            // 
            // selectedAxisComboBox
            // 
            this.selectedAxisComboBox.Device = null;
            this.selectedAxisComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.selectedAxisComboBox, "selectedAxisComboBox");
            this.selectedAxisComboBox.Name = "selectedAxisComboBox";
            this.selectedAxisComboBox.SelectedAxesString = "";
            this.selectedAxisComboBox.SelectedAxisAddress = 0;
            this.selectedAxisComboBox.SelectedIndexChanged += new System.EventHandler(this.selectedAxisComboBox_SelectedIndexChanged);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // detectedAxisComboBox
            // 
            this.detectedAxisComboBox.Device = null;
            this.detectedAxisComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.detectedAxisComboBox, "detectedAxisComboBox");
            this.detectedAxisComboBox.Name = "detectedAxisComboBox";
            this.detectedAxisComboBox.SelectedAxesString = "";
            this.detectedAxisComboBox.SelectedAxisAddress = 0;
            this.detectedAxisComboBox.SelectedIndexChanged += new System.EventHandler(this.detectedAxisComboBox_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBoxInit
            // 
            resources.ApplyResources(this.groupBoxInit, "groupBoxInit");
            this.groupBoxInit.Name = "groupBoxInit";
            this.groupBoxInit.TabStop = false;
            // 
            // buttonAction_Jogging
            // 
            resources.ApplyResources(this.buttonAction_Jogging, "buttonAction_Jogging");
            this.buttonAction_Jogging.Name = "buttonAction_Jogging";
            // 
            // buttonMemorizeCurrentPosition
            // 
            resources.ApplyResources(this.buttonMemorizeCurrentPosition, "buttonMemorizeCurrentPosition");
            this.buttonMemorizeCurrentPosition.Name = "buttonMemorizeCurrentPosition";
            this.buttonMemorizeCurrentPosition.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textBoxVelocity_Jogging
            // 
            resources.ApplyResources(this.textBoxVelocity_Jogging, "textBoxVelocity_Jogging");
            this.textBoxVelocity_Jogging.Name = "textBoxVelocity_Jogging";
            // 
            // slideVertical1
            // 
            this.slideVertical1.CaptionBackColor = System.Drawing.Color.Empty;
            this.slideVertical1.CursorEnabled = false;
            this.slideVertical1.FillBackColor = System.Drawing.Color.Empty;
            this.slideVertical1.FillColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.slideVertical1, "slideVertical1");
            this.slideVertical1.MaxLimit = 10D;
            this.slideVertical1.Name = "slideVertical1";
            this.slideVertical1.PointerColor = System.Drawing.Color.Empty;
            this.slideVertical1.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            this.slideVertical1.Value = 0D;
            this.slideVertical1.ValueVisible = true;
            // 
            // btRight
            // 
            resources.ApplyResources(this.btRight, "btRight");
            this.btRight.Name = "btRight";
            // 
            // btLeft
            // 
            resources.ApplyResources(this.btLeft, "btLeft");
            this.btLeft.Name = "btLeft";
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.memorizePositionListBox1);
            this.tabPageMain.Controls.Add(this.m_labelMainMessage);
            this.tabPageMain.Controls.Add(this.m_main);
            resources.ApplyResources(this.tabPageMain, "tabPageMain");
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.UseVisualStyleBackColor = true;
            // 
            // memorizePositionListBox1
            // 
            resources.ApplyResources(this.memorizePositionListBox1, "memorizePositionListBox1");
            this.memorizePositionListBox1.Name = "memorizePositionListBox1";
            this.memorizePositionListBox1.SelectedIndex = -1;
            // 
            // m_labelMainMessage
            // 
            resources.ApplyResources(this.m_labelMainMessage, "m_labelMainMessage");
            this.m_labelMainMessage.Name = "m_labelMainMessage";
            // 
            // m_main
            // 
            resources.ApplyResources(this.m_main, "m_main");
            this.m_main.Name = "m_main";
            this.m_main.StatusVal = "";
            this.m_main.MemorizeCurrentPosition += new Pelrevan.FCStepper.AppletFormHandler.VoidHandler(this.OnMemorizeCurrentPosition);
            // 
            // tabPageDiagnostics
            // 
            this.tabPageDiagnostics.Controls.Add(this.m_labelDiagnosticMessage);
            this.tabPageDiagnostics.Controls.Add(this.labelDiagnosticsNote);
            this.tabPageDiagnostics.Controls.Add(this.listBoxCommandHistory);
            this.tabPageDiagnostics.Controls.Add(this.richTextBoxResponse);
            this.tabPageDiagnostics.Controls.Add(this.textBoxCommand);
            this.tabPageDiagnostics.Controls.Add(this.labelResponseHistory);
            this.tabPageDiagnostics.Controls.Add(this.labelCmdhistotry);
            this.tabPageDiagnostics.Controls.Add(this.buttonSendFileCmdsX);
            this.tabPageDiagnostics.Controls.Add(this.buttonClear);
            this.tabPageDiagnostics.Controls.Add(this.buttonSend);
            this.tabPageDiagnostics.Controls.Add(this.labelResponse);
            this.tabPageDiagnostics.Controls.Add(this.labelCommand);
            resources.ApplyResources(this.tabPageDiagnostics, "tabPageDiagnostics");
            this.tabPageDiagnostics.Name = "tabPageDiagnostics";
            // 
            // m_labelDiagnosticMessage
            // 
            resources.ApplyResources(this.m_labelDiagnosticMessage, "m_labelDiagnosticMessage");
            this.m_labelDiagnosticMessage.Name = "m_labelDiagnosticMessage";
            // 
            // labelDiagnosticsNote
            // 
            resources.ApplyResources(this.labelDiagnosticsNote, "labelDiagnosticsNote");
            this.labelDiagnosticsNote.Name = "labelDiagnosticsNote";
            // 
            // listBoxCommandHistory
            // 
            resources.ApplyResources(this.listBoxCommandHistory, "listBoxCommandHistory");
            this.listBoxCommandHistory.FormattingEnabled = true;
            this.listBoxCommandHistory.Name = "listBoxCommandHistory";
            this.listBoxCommandHistory.Click += new System.EventHandler(this.listBoxCommandHistory_Click);
            // 
            // richTextBoxResponse
            // 
            resources.ApplyResources(this.richTextBoxResponse, "richTextBoxResponse");
            this.richTextBoxResponse.BackColor = System.Drawing.Color.White;
            this.richTextBoxResponse.Name = "richTextBoxResponse";
            this.richTextBoxResponse.ReadOnly = true;
            this.richTextBoxResponse.TextChanged += new System.EventHandler(this.richTextBoxResponse_TextChanged);
            // 
            // textBoxCommand
            // 
            resources.ApplyResources(this.textBoxCommand, "textBoxCommand");
            this.textBoxCommand.Name = "textBoxCommand";
            this.textBoxCommand.TextChanged += new System.EventHandler(this.textBoxCommand_TextChanged);
            // 
            // labelResponseHistory
            // 
            resources.ApplyResources(this.labelResponseHistory, "labelResponseHistory");
            this.labelResponseHistory.Name = "labelResponseHistory";
            // 
            // labelCmdhistotry
            // 
            resources.ApplyResources(this.labelCmdhistotry, "labelCmdhistotry");
            this.labelCmdhistotry.Name = "labelCmdhistotry";
            // 
            // buttonSendFileCmdsX
            // 
            resources.ApplyResources(this.buttonSendFileCmdsX, "buttonSendFileCmdsX");
            this.buttonSendFileCmdsX.Name = "buttonSendFileCmdsX";
            this.buttonSendFileCmdsX.UseVisualStyleBackColor = true;
            this.buttonSendFileCmdsX.Click += new System.EventHandler(this.buttonSendFileCmdsX_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonSend
            // 
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // labelResponse
            // 
            resources.ApplyResources(this.labelResponse, "labelResponse");
            this.labelResponse.Name = "labelResponse";
            // 
            // labelCommand
            // 
            resources.ApplyResources(this.labelCommand, "labelCommand");
            this.labelCommand.Name = "labelCommand";
            // 
            // m_labelAboutMessage
            // 
            resources.ApplyResources(this.m_labelAboutMessage, "m_labelAboutMessage");
            this.m_labelAboutMessage.Name = "m_labelAboutMessage";
            // 
            // m_labelXMLConfigurationMessage
            // 
            resources.ApplyResources(this.m_labelXMLConfigurationMessage, "m_labelXMLConfigurationMessage");
            this.m_labelXMLConfigurationMessage.Name = "m_labelXMLConfigurationMessage";
            // 
            // FCStepperApplet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.axisComboBox);
            this.Name = "FCStepperApplet";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FCStepperApplet_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FCStepperApplet_FormClosed);
            this.Load += new System.EventHandler(this.FCStepperApplet_Load);
            this.Controls.SetChildIndex(this.axisComboBox, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            this.Controls.SetChildIndex(this.buttonClearListBox, 0);
            this.Controls.SetChildIndex(this.labelStatusBar, 0);
            this.Controls.SetChildIndex(this.listBoxStatus, 0);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            this.tabPageSetUp.ResumeLayout(false);
            this.panelSetUp.ResumeLayout(false);
            this.panelSetUp.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageParameters.ResumeLayout(false);
            this.tabPageParameters.PerformLayout();
            this.tabPageAddress.ResumeLayout(false);
            this.tabPageAddress.PerformLayout();
            this.groupBoxControllerAddressSetting.ResumeLayout(false);
            this.groupBoxControllerAddressSetting.PerformLayout();
            this.groupBoxControllerPoolSetting.ResumeLayout(false);
            this.groupBoxControllerPoolSetting.PerformLayout();
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabPageDiagnostics.ResumeLayout(false);
            this.tabPageDiagnostics.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabPageParameters;
        private System.Windows.Forms.TabPage tabPageAddress;
        /// <summary>
        /// Hosted on the form itself rather than on a tab page, so it can stay visible across
        /// pages; updatePage shows or hides it per page.
        /// </summary>
        private Pelrevan.FCStepper.AppletToolBox.AxisComboBox axisComboBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBoxInit;
        private System.Windows.Forms.Button buttonMemorizeCurrentPosition;
        private System.Windows.Forms.Button buttonAction_Jogging;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btRight;
        private System.Windows.Forms.Button btLeft;
        private Pelrevan.FCStepper.AppletToolBox.SlideVertical slideVertical1;
        private System.Windows.Forms.TextBox textBoxVelocity_Jogging;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageDiagnostics;
        private System.Windows.Forms.ListBox listBoxCommandHistory;
        private System.Windows.Forms.RichTextBox richTextBoxResponse;
        private System.Windows.Forms.TextBox textBoxCommand;
        private System.Windows.Forms.Label labelCmdhistotry;
        private System.Windows.Forms.Button buttonSendFileCmdsX;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Label labelResponse;
        private System.Windows.Forms.Label labelCommand;
        private System.Windows.Forms.GroupBox groupBoxControllerPoolSetting;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonDiscover;
        /// <summary>
        /// Holds the axes chosen for use; its items are kept index-aligned with axisComboBox by the
        /// Add, Delete and Set Address handlers.
        /// </summary>
        private Pelrevan.FCStepper.AppletToolBox.AxisComboBox selectedAxisComboBox;
        private System.Windows.Forms.Button buttonAdd;
        /// <summary>
        /// Filled by the discover thread through FillItem and used as the source for Add.
        /// </summary>
        private Pelrevan.FCStepper.AppletToolBox.AxisComboBox detectedAxisComboBox;
        private System.Windows.Forms.GroupBox groupBoxControllerAddressSetting;
        private System.Windows.Forms.Button buttonSetAddress;
        private System.Windows.Forms.Label labelDiagnosticsNote;
        /// <summary>
        /// Holds four resource items; its index plus one is the address Set Address writes.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxAddress;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Range is set to 0 to NB_MAX_AXES before each scan.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBarDiscovering;
        private System.Windows.Forms.Label m_labelMainMessage;
        private System.Windows.Forms.Label m_labelParametersMessage;
        private System.Windows.Forms.ProgressBar progressBarAddressSetting;
        private System.Windows.Forms.Label labelAddressInstructions;
        private System.Windows.Forms.Label m_labelAddressMessage;
        private System.Windows.Forms.Label m_labelDiagnosticMessage;
        private System.Windows.Forms.Label m_labelAboutMessage;
        private System.Windows.Forms.Label m_labelXMLConfigurationMessage;
        /// <summary>
        /// Main page control; its Device is what decides whether Main and Diagnostics tabs are
        /// shown.
        /// </summary>
        private MainControl m_main;
        /// <summary>
        /// Shows the memorized positions of one axis at a time, switched by
        /// updateMemorizedPositions.
        /// </summary>
        private Pelrevan.FCStepper.AppletToolBox.MemorizePositionListBox memorizePositionListBox1;
        private Pelrevan.FCStepper.Controls.ParametersPP m_parametersPP;
        private System.Windows.Forms.Label labelResponseHistory;
        private System.Windows.Forms.Label labelAddressNote;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.Label labelStep;

        #endregion Windows Form Designer generated code
    }
}
