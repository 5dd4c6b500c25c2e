/*
 * A Windows Forms launcher that finds instruments, lets the user check one and opens an FCStepper
 * applet for it. The constructor loads an INI file into m_iniConfigFile and reads the saved
 * instrument key and a Log flag from it. Discover fills the checked list and re-checks the saved
 * key if it is found. Launch requires exactly one checked item, writes it back to the INI, starts
 * the applet and hides this form. Closing either this form or the applet ends the process through
 * Environment.Exit.
 */
#region
using Pelrevan.FCStepper.StandAlone.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
#endregion

namespace LaunchAppletEXE {
  public class LaunchApplet : Form {

    #region private Variables
    //-------------------------------------------------------
    private const int NB_PARAMETERS = 2;
    /// <summary>
    /// Sizes both m_selectedDevices and the launch-time selection array, so only the first checked
    /// item is stored; further checked items are counted but dropped.
    /// </summary>
    private const int NB_DEVICES = 1;
    private const int MAX_COM_PORTS = 100;
    //-------------------------------------------------------
    // Ini File Setting
    private const string INI_FILE_NAME = "Pelrevan.FCStepper.Configuration.ini";
    private const string SECTION_NAME = "FCStepper Applet";
    //-------------------------------------------------------
    // keys
    private const string KEY_SELECTED_COM = "InstrumentKey";
    private const string KEY_LOG = "Log";
    private const string KEY_COM_LIST = "COMNameList";
    private const string KEY_ID_LIST = "COMIdentifiantList";
    //-------------------------------------------------------
    //-------------------------------------------------------
    // Global variables
    private string[] m_paramName;
    private string[] m_paramValue;
    /// <summary>
    /// Index of the saved key in the discovered list, or -1 when it is absent; set on each
    /// Discover.
    /// </summary>
    private int m_index_FCStepper = -1;
    /// <summary>
    /// Holds the key read from the INI at startup; launching saves a new key to the file but does
    /// not update this array.
    /// </summary>
    private string[] m_selectedDevices;
    private string[] m_COMNameList;
    private string[] m_COMIdList;
    /// <summary>
    /// Passed to the applet only after it reports an open connection.
    /// </summary>
    private bool m_logEnabled = false;
    private string m_IniLine;

    //-------------------------------------------------------
    //Assembly path
    private string m_strAssemblyPath;
    //-------------------------------------------------------
    //INI path
    private Pelrevan.FCStepper.IniFile m_iniConfigFile = null;
    /// <summary>
    /// Joined with m_strAssemblyPath and INI_FILE_NAME to give the full path used for both Load and
    /// Save.
    /// </summary>
    private string m_configurationINIPath = string.Empty;
    private string m_configurationINIFullPath = string.Empty;
    //-------------------------------------------------------
    #endregion

    #region Constructors

    public LaunchApplet() {

      // Must run first, since the controls it creates are used by every handler below.
      InitializeComponent();

      // Unset parameters hold empty strings rather than null.
      m_paramName = new string[NB_PARAMETERS];
      m_paramValue = new string[NB_PARAMETERS];
      for (int i = 0; i < NB_PARAMETERS; i++) {
        m_paramName[i] = string.Empty;
        m_paramValue[i] = string.Empty;
      }

      // If any step throws, the message is shown and the rest is skipped, so m_selectedDevices can
      // stay null and m_logEnabled stays false.
      try {

        m_iniConfigFile = new Pelrevan.FCStepper.IniFile();
        // Config lives beside the executable's folder, not inside it: an exe in <root>\bin reads
        // <root>\Config\Pelrevan.FCStepper.Configuration.ini.
        m_strAssemblyPath = Directory.GetParent(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location)).FullName;
        m_configurationINIPath = @"\Config\";
        m_configurationINIFullPath = m_strAssemblyPath + m_configurationINIPath + INI_FILE_NAME;

        // Read the new configuration
        ReadInitializationFile();

        //load selected devices table, extracted from configuration ini file 
        m_selectedDevices = new string[NB_DEVICES];

        //load selected COM , extracted from configuration ini file 
        m_selectedDevices[0] = m_iniConfigFile.GetKeyValue(SECTION_NAME, KEY_SELECTED_COM);

        //load "LOG" value extracted from configuration ini file 
        m_IniLine = m_iniConfigFile.GetKeyValue(SECTION_NAME, KEY_LOG);

        //decode & load enable Log function
        m_logEnabled = decode_Log_Key(m_IniLine);
      }
      catch (Exception e1) {
        System.Windows.Forms.MessageBox.Show(e1.Message);
      }

    }
    #endregion

    #region function Definitions

    //----------------------------------------------------------------------
    // Functions used to update the instrument list
    delegate void LabelViewUpdate(System.String[] instrumentList);

    /// <summary>
    /// Marshals to the UI thread when called off it. The two paths differ: UpdateInstruments skips
    /// null or empty names, while Updatelabel adds and counts every entry.
    /// </summary>
    private void Loadlabel(System.String[] instrumentList) {

      if (labelInstrumentsNumber.InvokeRequired) {
        LabelViewUpdate de = new LabelViewUpdate(Updatelabel);
        labelInstrumentsNumber.Invoke(de, new object[] { instrumentList });
      }
      else {
        UpdateInstruments(instrumentList);
      }

    }

    /// <summary>
    /// Appends without clearing; the caller clears first. Example: {"COM3", "", "COM5"} adds two
    /// items and sets the label to "2".
    /// </summary>
    private void UpdateInstruments(System.String[] instrumentList) {
      int index = 0;

      foreach (string LookUpString in instrumentList) {
        if (!String.IsNullOrEmpty(LookUpString)) {
          DiscoveredInstrumentList.Items.Add(LookUpString);
          index++;
        }
      }
      labelInstrumentsNumber.Text = Convert.ToString(index);
    }

    private void Updatelabel(System.String[] instrumentList) {
      int index = 0;

      foreach (string LookUpString in instrumentList) {
        DiscoveredInstrumentList.Items.Add(LookUpString);
        index++;
      }
      labelInstrumentsNumber.Text = Convert.ToString(index);
    }


    private void buttonlaunch_Click(object sender, EventArgs e) {
      try {
        int numberOfSelectedDevices = 0;
        string[] selectedDeviceFromList = new string[NB_DEVICES];

        // Example: three checked items give a count of 3 with only the first stored, which leads
        // to the multiple-selection message.
        for (int i = 0; i <= DiscoveredInstrumentList.Items.Count - 1; i++) {
          if (DiscoveredInstrumentList.GetItemCheckState(i) == CheckState.Checked) {
            if (numberOfSelectedDevices < NB_DEVICES)
              selectedDeviceFromList[numberOfSelectedDevices] = DiscoveredInstrumentList.Items[i].ToString();
            numberOfSelectedDevices++;
          }

        }
        //Test if there are some instruments available
        if (DiscoveredInstrumentList.Items.Count > 0) {
          // Make sure at least one instrument is selected
          if (numberOfSelectedDevices == 0) {
            MessageBox.Show(Resources.Error_SelectInstrument, Resources.Title);
            return;
          }

          else if (numberOfSelectedDevices == 1) {
            Pelrevan.FCStepper.FCStepperApplet applet = new Pelrevan.FCStepper.FCStepperApplet();

            if (applet != null) {
              //Prepare starting the Applet and launch the Applet ... catch the applet closing event  
              applet.FormClosing += new FormClosingEventHandler(cs_FormClosing);
              m_paramName[0] = KEY_SELECTED_COM;
              m_paramValue[0] = selectedDeviceFromList[0];

              // Update config file to remember selected instrument key
              m_iniConfigFile.AddSection(SECTION_NAME).AddKey(KEY_SELECTED_COM).Value = m_paramValue[0];
              // A second parameter named "Caption" carries the same key value.
              m_paramName[1] = "Caption";
              m_paramValue[1] = m_paramValue[0];
              
              // Sets the same key again, then writes the file to m_configurationINIFullPath before
              // the applet is started.
              SaveNewConfiguration(SECTION_NAME, KEY_SELECTED_COM, m_paramValue[0]);

              labelNote.Text = "Communication opening. Please wait ...";
              labelNote.Visible = true;
              // Lets the note label paint before StartApplet runs on the UI thread.
              Application.DoEvents();

              applet.StartApplet(m_paramName, m_paramValue);
              bool isOpened = applet.IsOpened();
              if (isOpened) {
                applet.EnableLog(m_logEnabled);

                applet.Show();
                // Hidden rather than closed, because closing this form raises
                // LaunchApplet_FormClosing, which exits the process and would take the applet with
                // it.
                this.Hide();
              }
              else {
                MessageBox.Show(Resources.Error_NoCommunication);
                this.Close();
                System.Environment.Exit(0);
            }
          }
          }
          else {
            MessageBox.Show(Resources.Error_MultipleInstrumentSelected, Resources.Title);
          }
        }
        else {
          MessageBox.Show(Resources.Error_NoDevices, Resources.Title);
        }

      }
      catch (ArgumentOutOfRangeException) {
        MessageBox.Show(Resources.Error_EmptyInstrumentList, Resources.Title);
        return;
      }
      catch (SystemException e1) {
        MessageBox.Show(Resources.Error_AppletLaunch + e1.Message, Resources.Title);
      }

    }
    //-------------------------------------------------------
    private void cs_FormClosing(object sender, FormClosingEventArgs e) {
      try {
      }
      catch (Exception) {
      }
      this.Close();
      System.Environment.Exit(0);
    }
    //-------------------------------------------------------
    private void buttonDiscover_Click(object sender, EventArgs e) {

      try {
        //--------------------------------------------------------------   
        // Discover again the devices
        DiscoveredInstrumentList.Items.Clear();
        // Queries the VCP layer for instrument names and fills the list through Loadlabel.
        Loadlabel(Pelrevan.Communication.VCP.VCPWrap.GetInstruments());

        // If the key saved at startup is still present, it is re-checked, so a plain Discover then
        // Launch reuses the last choice.
        m_index_FCStepper = DiscoveredInstrumentList.Items.IndexOf(m_selectedDevices[0]);
        if(m_index_FCStepper != -1)
          // Select the Instrument which was previously selected using the list box.
          DiscoveredInstrumentList.SetItemChecked(m_index_FCStepper, true);

      }
      catch (Exception e1) {
        System.Windows.Forms.MessageBox.Show(e1.Message);
      }
      //--------------------------------------------------------------   
    }
    //-------------------------------------------------------
    /// <summary>
    /// Decode ini file Log key to start log or not
    /// </summary>
    /// <param name="LogKey">non zero --> start log ; zero or empty --> don't start</param>
    private bool decode_Log_Key(string LogKey) {

      bool logEnabled = false;

      if (!string.IsNullOrEmpty(LogKey)) {
        int value = Convert.ToInt32(LogKey);
        if (value != 0) {
          logEnabled = true;
        }
      }
      return logEnabled;
    }
    //-------------------------------------------------------
    private void LaunchApplet_FormClosing(object sender, FormClosingEventArgs e) {
      try {
        System.Environment.Exit(0);
      }
      catch (Exception) {
      }

    }
    //-------------------------------------------------------
    #endregion

    #region IniFile Definitions
    // .INI management 
    //////////////////////////////////////////////  
    private void ReadInitializationFile() {
      // Open the INI file.
      m_iniConfigFile.Load(m_configurationINIFullPath);

    }
    //-------------------------------------------------------
    private void SaveNewConfiguration(string sectionName, string keyName, string strValue) {
      //Assembly key
      m_iniConfigFile.SetKeyValue(sectionName, keyName, strValue);

      // Save the .INI file
      m_iniConfigFile.Save(m_configurationINIFullPath);
    }
    //-------------------------------------------------------
    private void DeleteSection(string sectionName) {
      // Delete a section
      m_iniConfigFile.RemoveSection(sectionName);
    }
    //-------------------------------------------------------
    #endregion

    #region Windows Form Designer generated code

    private System.Windows.Forms.Label labelInsDiscovered;
    private System.Windows.Forms.Label labelInstrumentsNumber;
    /// <summary>
    /// CheckOnClick is set below, so one click toggles an item's check state.
    /// </summary>
    private System.Windows.Forms.CheckedListBox DiscoveredInstrumentList;
    private System.Windows.Forms.Label labelNote;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Disposes the designer's component container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The two buttons are locals, reachable only through Controls and their Click handlers. Their
    /// handlers are wired here, as is the form's closing handler.
    /// </summary>
    private void InitializeComponent() {
      System.Windows.Forms.Button buttonDiscover;
      System.Windows.Forms.Button buttonlaunch;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaunchApplet));
      this.labelInsDiscovered = new System.Windows.Forms.Label();
      this.labelInstrumentsNumber = new System.Windows.Forms.Label();
      buttonDiscover = new System.Windows.Forms.Button();
      buttonlaunch = new System.Windows.Forms.Button();
      this.DiscoveredInstrumentList = new System.Windows.Forms.CheckedListBox();
      this.labelNote = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // buttonDiscover
      // 
      buttonDiscover.Location = new System.Drawing.Point(287, 11);
      buttonDiscover.Margin = new System.Windows.Forms.Padding(4);
      buttonDiscover.Name = "buttonDiscover";
      buttonDiscover.Size = new System.Drawing.Size(115, 28);
      buttonDiscover.TabIndex = 2;
      buttonDiscover.Text = "Discover";
      buttonDiscover.UseVisualStyleBackColor = true;
      buttonDiscover.Click += new System.EventHandler(this.buttonDiscover_Click);
      // 
      // buttonlaunch
      // 
      buttonlaunch.Location = new System.Drawing.Point(287, 260);
      buttonlaunch.Margin = new System.Windows.Forms.Padding(4);
      buttonlaunch.Name = "buttonlaunch";
      buttonlaunch.Size = new System.Drawing.Size(115, 28);
      buttonlaunch.TabIndex = 41;
      buttonlaunch.Text = "Launch Applet";
      buttonlaunch.UseVisualStyleBackColor = true;
      buttonlaunch.Click += new System.EventHandler(this.buttonlaunch_Click);
      // 
      // labelInsDiscovered
      // 
      this.labelInsDiscovered.AutoSize = true;
      this.labelInsDiscovered.Location = new System.Drawing.Point(16, 23);
      this.labelInsDiscovered.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labelInsDiscovered.Name = "labelInsDiscovered";
      this.labelInsDiscovered.Size = new System.Drawing.Size(168, 17);
      this.labelInsDiscovered.TabIndex = 0;
      this.labelInsDiscovered.Text = "Instruments Discovered : ";
      // 
      // labelInstrumentsNumber
      // 
      this.labelInstrumentsNumber.AutoSize = true;
      this.labelInstrumentsNumber.Location = new System.Drawing.Point(183, 23);
      this.labelInstrumentsNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.labelInstrumentsNumber.Name = "labelInstrumentsNumber";
      this.labelInstrumentsNumber.Size = new System.Drawing.Size(0, 17);
      this.labelInstrumentsNumber.TabIndex = 1;
      // 
      // DiscoveredInstrumentList
      // 
      this.DiscoveredInstrumentList.CheckOnClick = true;
      this.DiscoveredInstrumentList.FormattingEnabled = true;
      this.DiscoveredInstrumentList.Location = new System.Drawing.Point(20, 58);
      this.DiscoveredInstrumentList.Margin = new System.Windows.Forms.Padding(4);
      this.DiscoveredInstrumentList.Name = "DiscoveredInstrumentList";
      this.DiscoveredInstrumentList.Size = new System.Drawing.Size(380, 174);
      this.DiscoveredInstrumentList.TabIndex = 42;
      // 
      // labelNote
      // 
      this.labelNote.AutoSize = true;
      this.labelNote.Location = new System.Drawing.Point(17, 245);
      this.labelNote.Name = "labelNote";
      this.labelNote.Size = new System.Drawing.Size(38, 17);
      this.labelNote.TabIndex = 43;
      this.labelNote.Text = "Note";
      this.labelNote.Visible = false;
      // 
      // LaunchApplet
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(423, 294);
      this.Controls.Add(this.labelNote);
      this.Controls.Add(this.DiscoveredInstrumentList);
      this.Controls.Add(buttonlaunch);
      this.Controls.Add(buttonDiscover);
      this.Controls.Add(this.labelInstrumentsNumber);
      this.Controls.Add(this.labelInsDiscovered);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LaunchApplet";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Map Applet";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LaunchApplet_FormClosing);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

  }
}
