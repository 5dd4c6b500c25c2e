/*
 * Shows a fixed set of read-only parameter rows, each tied to a device command string, and fills
 * them from the device's configuration text. initializeInterface stores the device and, when it is
 * open and communication is reported OK, derives a fixed-point format from its digit count.
 * ReadConfigurationParameters fetches the configuration strings and hands them to
 * GetAllParameters, which walks the control tree recursively and shows, for each row, the number
 * that follows its command. Any exception during a read is caught and logged through the form
 * interface, so FormInterface needs to be set before reading.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormInterface;

namespace Pelrevan.FCStepper.Controls
{
    #region Parameters Pro usercontrol
	/// <summary>
	/// Summary description for ParametersPP.
	/// </summary>
    public class ParametersPP : UserControl
	{
        /// <summary>
        /// FormInterface
        /// </summary>
        private IAppletBaseForm m_formInterface;
        /// <summary>
        /// Set FormInterface
        /// </summary>
        public IAppletBaseForm FormInterface
        {
            // Write-only; the stored interface is used only by the catch block of
            // ReadConfigurationParameters for logging.
            set { m_formInterface = value; }
        }
        /// <summary>
        /// The m_Device
        /// </summary>
        private DeviceInterface m_Device;

        #region Private members
        /// <summary>
        /// The precision format defined accordingly to the device resolution. see NbDigits comment for example
        /// </summary>
        private string m_strPrecisionFormat = "F6";
        /// <summary>
        /// Parameter counter for progress bar
        /// </summary>
        private int m_counterParameter = 0;
        #endregion

		/// <summary>
		/// Designer container released in Dispose; InitializeComponent never assigns it, so it may
		/// stay null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each row's Command (AC, VA, JR, and so on) is the key searched for in the device text;
        /// the order of Controls.Add in InitializeComponent decides the order in which rows are
        /// visited.
        /// </summary>
        private AppletToolBox.ParameterReadOnlyControl paramAC;
        private AppletToolBox.ParameterReadOnlyControl paramVA;
        private AppletToolBox.ParameterReadOnlyControl paramJR;
        private AppletToolBox.ParameterReadOnlyControl paramSL;
        private AppletToolBox.ParameterReadOnlyControl paramSR;
        private AppletToolBox.ParameterReadOnlyControl paramBA;
        private AppletToolBox.ParameterReadOnlyControl paramBH;
        private AppletToolBox.ParameterReadOnlyControl paramFRM;
        private AppletToolBox.ParameterReadOnlyControl paramQIL;
        private AppletToolBox.ParameterReadOnlyControl paramOH;
        private AppletToolBox.ParameterReadOnlyControl paramOT;
        private AppletToolBox.ParameterReadOnlyControl paramKI;
        private AppletToolBox.ParameterReadOnlyControl paramKP;
        private AppletToolBox.ParameterReadOnlyControl paramHT;

        #region Constructor and methods
        /// <summary>
        /// Constructor
        /// </summary>
		public ParametersPP()
		{
			// Rows start with empty current values until ReadConfigurationParameters runs.
			InitializeComponent();
		}

        /// <summary>
        /// Initialize Device object
        /// </summary>
        /// <param name="dev">Device object</param>
        public void initializeInterface(DeviceInterface dev, bool bCommOK)
        {
            // The device is stored even when null or closed, so a later read still proceeds
            // whenever dev is not null.
            m_Device = dev;
            // When the device is missing, closed or communication failed, only the reference is
            // updated and the format keeps its previous value (initially F6); for example NbDigits
            // 3 gives "F3".
            if ((dev == null) || (!dev.IsOpened) || (!bCommOK))
            {
            }
            else
            {
                // A negative number of digits (default value) cannot be managed by the device
                if (m_Device.NbDigits < 0)
                    return;

                // Otherwise set the precision format
                m_strPrecisionFormat = "F" + m_Device.NbDigits.ToString();
            }
        }

        /// <summary>
        /// Read the configuration parameters
        /// </summary>
        /// <param name="parent">parent panel</param>
        public void ReadConfigurationParameters(Control parent)
        {
            try
            {
                if (m_Device != null)
                {
                    // Reset per read so the counter reflects only rows with a non-empty Command
                    // handled in this pass.
                    m_counterParameter = 0;

                    List<string> retString = new List<string>();
                    // Only the first element of the list is ever searched; an empty list makes
                    // that access throw, which lands in the catch below.
                    retString = m_Device.GetConfigurationParameters();

                    GetAllParameters(parent, retString);
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so rows updated before the failure
                // keep their new values and the rest keep their old ones.
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Exception occured in ReadConfigurationParameters. Message = "
                        + ex.Message);
            }
        }
        /// <summary>
        /// Recursive method to get all parameters
        /// </summary>
        /// <param name="parent">parent panel</param>
        /// <param name="listCurrentConfig">string list coming from GetConfigurationParameters command</param>
        private void GetAllParameters(Control parent, List<string> listCurrentConfig)
        {
            if (m_Device != null)
            {
                int idx;
                string strSource;
                AppletToolBox.ParameterReadOnlyControl param;
                double dVal;

                // Parameter rows are handled directly and not descended into; any other control
                // with children is searched recursively with the same list.
                foreach (Control ctrl in parent.Controls)
                {
                    // Is it a parameter control
                    if (ctrl is AppletToolBox.ParameterReadOnlyControl)
                    {
                        // Each row searches the whole first string from its start, so parameters
                        // may come in any order, but the first occurrence of the command text
                        // wins, even inside another name or value.
                        idx = 0;
                        // The strings list returned by the device for the configuration parameters command
                        strSource = listCurrentConfig[0];
                        param = ctrl as AppletToolBox.ParameterReadOnlyControl;
                        // if the parameter command exist
                        if (!string.IsNullOrEmpty(param.Command))
                        {
                            // Found the index of the parameter command in the returned string
                            idx = strSource.IndexOf(param.Command);
                            // if found
                            if (idx != -1)
                            {
                                // Keep the string after the parameter command
                                strSource = strSource.Substring(idx + param.Command.Length);
                                // if the string exist
                                if (!string.IsNullOrEmpty(strSource))
                                {
                                    // Trace for source "AC10.5\nVA200\n" and Command "VA": IndexOf
                                    // gives 7, the rest is "200\n", the newline is at 3,
                                    // Substring(0, 4) is "200\n", and NumberStyles.Any allows the
                                    // trailing whitespace, giving 200. Without a newline the value
                                    // stays 0.0 and the row shows "0". A non-numeric value makes
                                    // Double.Parse throw and ends the whole pass in the caller's
                                    // catch.
                                    dVal = 0.0;
                                    // Found the \n i.e the end of the parameter within the string
                                    idx = strSource.IndexOf('\n');
                                    // if found
                                    if (idx != -1)
                                    {
                                        // keep only the value
                                        strSource = strSource.Substring(0, idx + 1);
                                        // Parse the value with good format
                                        dVal = Double.Parse(strSource, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                    }

                                    // Set the value in the control
                                    param.CurrentValue = dVal.ToString();
                                }
                                else
                                {
                                    // Set value unknown because no value received
                                    param.CurrentValueUnknown();
                                }
                            }
                            else
                            {
                                // Set value unknown because command not found
                                param.CurrentValueUnknown();
                            }

                            // Increase counter for the progress bar
                            m_counterParameter++;

                            // Process all the remaining events
                            Application.DoEvents();

                        }
                    }
                    else
                        if (ctrl.Controls.Count > 0)
                        {
                            // Recursion depth follows the nesting of the panels inside parent.
                            GetAllParameters(ctrl, listCurrentConfig);
                        }
                }
            }
        }
        #endregion

        #region Dispose and InitializeComponent
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the explicit Dispose path releases the designer container; finalizer calls skip
			// managed objects.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			// The base class disposes child controls, including the parameter rows.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.paramKP = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramOT = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramQIL = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramKI = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramHT = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramOH = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramFRM = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramBH = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramBA = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramSR = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramSL = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramJR = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramVA = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.paramAC = new Pelrevan.FCStepper.AppletToolBox.ParameterReadOnlyControl();
            this.SuspendLayout();
            // 
            // paramKP
            // 
            this.paramKP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramKP.Command = "KP";
            this.paramKP.CurrentValue = "";
            this.paramKP.DefaultValue = "";
            this.paramKP.Label = "Proportional gain (KP)";
            this.paramKP.Location = new System.Drawing.Point(7, 338);
            this.paramKP.Name = "paramKP";
            this.paramKP.Size = new System.Drawing.Size(296, 25);
            this.paramKP.TabIndex = 24;
            // 
            // paramOT
            // 
            this.paramOT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramOT.Command = "OT";
            this.paramOT.CurrentValue = "";
            this.paramOT.DefaultValue = "";
            this.paramOT.Label = "Home Timeout (OT)";
            this.paramOT.Location = new System.Drawing.Point(7, 288);
            this.paramOT.Name = "paramOT";
            this.paramOT.Size = new System.Drawing.Size(296, 25);
            this.paramOT.TabIndex = 22;
            // 
            // paramQIL
            // 
            this.paramQIL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramQIL.Command = "QIL";
            this.paramQIL.CurrentValue = "";
            this.paramQIL.DefaultValue = "";
            this.paramQIL.Label = "Motor Peak Curr. Limit (QIL)";
            this.paramQIL.Location = new System.Drawing.Point(7, 213);
            this.paramQIL.Name = "paramQIL";
            this.paramQIL.Size = new System.Drawing.Size(296, 25);
            this.paramQIL.TabIndex = 9;
            // 
            // paramKI
            // 
            this.paramKI.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramKI.Command = "KI";
            this.paramKI.CurrentValue = "";
            this.paramKI.DefaultValue = "";
            this.paramKI.Label = "Integral gain (KI)";
            this.paramKI.Location = new System.Drawing.Point(7, 313);
            this.paramKI.Name = "paramKI";
            this.paramKI.Size = new System.Drawing.Size(296, 25);
            this.paramKI.TabIndex = 23;
            // 
            // paramHT
            // 
            this.paramHT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramHT.Command = "HT";
            this.paramHT.CurrentValue = "";
            this.paramHT.DefaultValue = "";
            this.paramHT.Label = "Home mode (HT)";
            this.paramHT.Location = new System.Drawing.Point(7, 238);
            this.paramHT.Name = "paramHT";
            this.paramHT.Size = new System.Drawing.Size(296, 25);
            this.paramHT.TabIndex = 10;
            // 
            // paramOH
            // 
            this.paramOH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramOH.Command = "OH";
            this.paramOH.CurrentValue = "";
            this.paramOH.DefaultValue = "";
            this.paramOH.Label = "Home Velocity (OH)";
            this.paramOH.Location = new System.Drawing.Point(7, 263);
            this.paramOH.Name = "paramOH";
            this.paramOH.Size = new System.Drawing.Size(296, 25);
            this.paramOH.TabIndex = 21;
            // 
            // paramFRM
            // 
            this.paramFRM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramFRM.Command = "FRM";
            this.paramFRM.CurrentValue = "";
            this.paramFRM.DefaultValue = "";
            this.paramFRM.Label = "Micro step factor (FRM)";
            this.paramFRM.Location = new System.Drawing.Point(7, 188);
            this.paramFRM.Name = "paramFRM";
            this.paramFRM.Size = new System.Drawing.Size(296, 25);
            this.paramFRM.TabIndex = 8;
            // 
            // paramBH
            // 
            this.paramBH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramBH.Command = "BH";
            this.paramBH.CurrentValue = "";
            this.paramBH.DefaultValue = "";
            this.paramBH.Label = "Hysteresis (BH)";
            this.paramBH.Location = new System.Drawing.Point(7, 163);
            this.paramBH.Name = "paramBH";
            this.paramBH.Size = new System.Drawing.Size(296, 25);
            this.paramBH.TabIndex = 7;
            // 
            // paramBA
            // 
            this.paramBA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramBA.Command = "BA";
            this.paramBA.CurrentValue = "";
            this.paramBA.DefaultValue = "";
            this.paramBA.Label = "Backlash (BA)";
            this.paramBA.Location = new System.Drawing.Point(7, 138);
            this.paramBA.Name = "paramBA";
            this.paramBA.Size = new System.Drawing.Size(296, 25);
            this.paramBA.TabIndex = 6;
            // 
            // paramSR
            // 
            this.paramSR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramSR.Command = "SR";
            this.paramSR.CurrentValue = "";
            this.paramSR.DefaultValue = "";
            this.paramSR.Label = "Software Limit + (SR)";
            this.paramSR.Location = new System.Drawing.Point(7, 113);
            this.paramSR.Name = "paramSR";
            this.paramSR.Size = new System.Drawing.Size(296, 25);
            this.paramSR.TabIndex = 5;
            // 
            // paramSL
            // 
            this.paramSL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramSL.Command = "SL";
            this.paramSL.CurrentValue = "";
            this.paramSL.DefaultValue = "";
            this.paramSL.Label = "Software Limit - (SL)";
            this.paramSL.Location = new System.Drawing.Point(7, 88);
            this.paramSL.Name = "paramSL";
            this.paramSL.Size = new System.Drawing.Size(296, 25);
            this.paramSL.TabIndex = 4;
            // 
            // paramJR
            // 
            this.paramJR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramJR.Command = "JR";
            this.paramJR.CurrentValue = "";
            this.paramJR.DefaultValue = "";
            this.paramJR.Label = "Jerk time (JR)";
            this.paramJR.Location = new System.Drawing.Point(7, 63);
            this.paramJR.Name = "paramJR";
            this.paramJR.Size = new System.Drawing.Size(296, 25);
            this.paramJR.TabIndex = 3;
            // 
            // paramVA
            // 
            this.paramVA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramVA.Command = "VA";
            this.paramVA.CurrentValue = "";
            this.paramVA.DefaultValue = "";
            this.paramVA.Label = "Velocity (VA)";
            this.paramVA.Location = new System.Drawing.Point(7, 38);
            this.paramVA.Name = "paramVA";
            this.paramVA.Size = new System.Drawing.Size(296, 25);
            this.paramVA.TabIndex = 2;
            // 
            // paramAC
            // 
            this.paramAC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.paramAC.Command = "AC";
            this.paramAC.CurrentValue = "";
            this.paramAC.DefaultValue = "";
            this.paramAC.Label = "Acceleration (AC)";
            this.paramAC.Location = new System.Drawing.Point(7, 13);
            this.paramAC.Name = "paramAC";
            this.paramAC.Size = new System.Drawing.Size(296, 25);
            this.paramAC.TabIndex = 1;
            // 
            // ParametersPP
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.paramKP);
            this.Controls.Add(this.paramOT);
            this.Controls.Add(this.paramQIL);
            this.Controls.Add(this.paramKI);
            this.Controls.Add(this.paramHT);
            this.Controls.Add(this.paramOH);
            this.Controls.Add(this.paramFRM);
            this.Controls.Add(this.paramBH);
            this.Controls.Add(this.paramBA);
            this.Controls.Add(this.paramSR);
            this.Controls.Add(this.paramSL);
            this.Controls.Add(this.paramJR);
            this.Controls.Add(this.paramVA);
            this.Controls.Add(this.paramAC);
            this.Name = "ParametersPP";
            this.Size = new System.Drawing.Size(551, 378);
            this.ResumeLayout(false);
        } 
		#endregion
        #endregion
    }
	#endregion
}
