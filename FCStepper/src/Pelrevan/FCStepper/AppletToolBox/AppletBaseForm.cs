/*
 * Provides the shared window of the applets: a tab control with Setup and About pages, a status
 * list with a vertical clear button, and a status bar label, all placed at fixed pixel positions
 * in InitializeComponent. Derived forms fill the pages, supply their own strings through GetString
 * and start through StartApplet. Status lines and status bar text can come from any thread: the
 * two update methods post themselves back to the form's thread through the delegates created in
 * the constructor, and drop the text while the form is being torn down.
 */
using System;
using System.Windows.Forms;
using Diagnostics.Logging.Applet;
using Pelrevan.FCStepper.AppletFormInterface;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Base of the applet forms: tab control with the About and Setup pages, status list, status
    /// bar, log and configuration file paths. The derived forms add their pages and lay out these
    /// controls.
    /// </summary>
    public class AppletBaseForm : Form, IAppletBaseForm
    {
        #region Delegates
        /// <summary>
        /// Adds a line to the status list from another thread
        /// </summary>
        protected delegate void SetListboxStatusValue(string text);
        private delegate void SetStatusBarValue(string text);
        #endregion Delegates

        #region Fields
        protected string m_configurationPath;           // Configuration folder, relative to the application root
        protected string m_configurationXMLFileName;    // XML configuration file name
        protected string m_configurationXMLPath;        // Folder + file name
        protected string m_configurationXMLFullPath;    // Full path of the XML configuration file
        protected XmlViewer.XmlGrid m_xmlGridsetup;     // Grid of the Setup page
        protected SetListboxStatusValue m_setListBoxDelegate;
        private SetStatusBarValue m_setStatusBarDelegate;
        private Log m_log;
        private string m_logSource = string.Empty;

        protected TabControl tabControl;
        protected TabPage tabPageAbout;
        protected ListView listViewAbout;
        protected TextBox textBoxAboutHeader;
        protected TabPage tabPageSetUp;
        protected Panel panelSetUp;
        protected Button buttonSetupSave;
        protected ListBox listBoxStatus;
        protected Label labelStatusBar;
        protected Button buttonClearListBox;
        protected OpenFileDialog openFileDialogSendFileCmd;
        private System.ComponentModel.IContainer components = null;
        #endregion Fields

        public AppletBaseForm()
        {
            InitializeComponent();
            // The delegates wrap the same methods that use them, so a call passed to BeginInvoke
            // re-enters the method on the UI thread, where InvokeRequired is false and the control
            // is updated directly.
            m_setListBoxDelegate = new SetListboxStatusValue(UpdateStatusListbox);
            m_setStatusBarDelegate = new SetStatusBarValue(InsertTextInStatusBox);
        }

        #region IAppletBaseForm
        /// <summary>
        /// Log of the applet, null while logging is off
        /// </summary>
        public Log ConexLog
        {
            get { return m_log; }
            set { m_log = value; }
        }

        /// <summary>
        /// Source name written in the log lines
        /// </summary>
        public string LogSource
        {
            get { return m_logSource; }
            set { m_logSource = value; }
        }

        /// <summary>
        /// Text of the status bar, settable from any thread
        /// </summary>
        public string StatusBarText
        {
            set { InsertTextInStatusBox(value); }
        }

        /// <summary>
        /// Text of the string table for an id; the applet gives its own table
        /// </summary>
        public virtual string GetString(string text)
        {
            // Without an override the id comes back unchanged, so GetString("Error") yields
            // "Error".
            return text;
        }

        /// <summary>
        /// Add a line to the status list
        /// </summary>
        public void InsertTextInStatusListBox(string text)
        {
            UpdateStatusListbox(text);
        }

        /// <summary>
        /// Add a line to the status list and show it; from another thread the line is posted to the
        /// form's thread
        /// </summary>
        public void UpdateStatusListbox(string text)
        {
            // BeginInvoke throws InvalidOperationException when the control has no window handle,
            // as while the form is closing, and the text is then discarded.
            try
            {
                // BeginInvoke queues the call and returns at once, so the calling thread does not
                // wait for the list to update.
                if (listBoxStatus.InvokeRequired)
                    listBoxStatus.BeginInvoke(m_setListBoxDelegate, new object[] { text });
                else
                {
                    listBoxStatus.Items.Add(text);
                    // Scrolling to the last index keeps the newest line visible; after the Add the
                    // count is at least one, so the index is never negative.
                    listBoxStatus.TopIndex = listBoxStatus.Items.Count - 1;
                }
            }
            catch (InvalidOperationException)
            {
                // the form is closing
            }
        }
        #endregion IAppletBaseForm

        /// <summary>
        /// Show a text in the status bar; from another thread the text is posted to the form's thread
        /// </summary>
        public void InsertTextInStatusBox(string text)
        {
            try
            {
                if (labelStatusBar.InvokeRequired)
                    labelStatusBar.BeginInvoke(m_setStatusBarDelegate, new object[] { text });
                else
                    labelStatusBar.Text = text;
            }
            catch (InvalidOperationException)
            {
                // the form is closing
            }
        }

        /// <summary>
        /// Prepare the log: the previous log is dropped, the applet then asks LogManager.Instance
        /// for the log of its file
        /// </summary>
        public void InitializeLog()
        {
            // Only clears the reference; ConexLog reads null until a new log is assigned.
            m_log = null;
        }

        /// <summary>
        /// Start the applet with its parameters (name/value pairs)
        /// </summary>
        public virtual void StartApplet(string[] parameterName, string[] parameterValue)
        {
        }

        /// <summary>
        /// Select the page named appletTab
        /// </summary>
        public virtual void SetAppletActiveTab(string appletTab)
        {
            // Every page is compared, so if two pages share the caption the last one is selected;
            // a caption that matches no page leaves the selection unchanged.
            foreach (TabPage page in tabControl.TabPages)
                if (page.Text == appletTab)
                    tabControl.SelectedTab = page;
        }

        private void buttonClearListBox_Click(object sender, EventArgs e)
        {
            listBoxStatus.Items.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container holds the file dialog added in InitializeComponent, so disposing
                // it disposes the dialog as well.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setup is added before About, so it is page 0 and, with SelectedIndex 0, the page shown
        /// when the form opens; AutoScaleMode None keeps every control at the pixel size given
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.listViewAbout = new System.Windows.Forms.ListView();
            this.textBoxAboutHeader = new System.Windows.Forms.TextBox();
            this.tabPageSetUp = new System.Windows.Forms.TabPage();
            this.panelSetUp = new System.Windows.Forms.Panel();
            this.buttonSetupSave = new System.Windows.Forms.Button();
            this.listBoxStatus = new System.Windows.Forms.ListBox();
            this.labelStatusBar = new System.Windows.Forms.Label();
            this.buttonClearListBox = new System.Windows.Forms.Button();
            this.openFileDialogSendFileCmd = new System.Windows.Forms.OpenFileDialog();
            this.components.Add(this.openFileDialogSendFileCmd);
            this.tabControl.SuspendLayout();
            this.tabPageAbout.SuspendLayout();
            this.tabPageSetUp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSetUp);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Location = new System.Drawing.Point(11, 9);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(522, 413);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.listViewAbout);
            this.tabPageAbout.Controls.Add(this.textBoxAboutHeader);
            this.tabPageAbout.Location = new System.Drawing.Point(4, 25);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Size = new System.Drawing.Size(514, 384);
            this.tabPageAbout.TabIndex = 1;
            this.tabPageAbout.Text = "About";
            this.tabPageAbout.UseVisualStyleBackColor = true;
            // 
            // textBoxAboutHeader
            // 
            this.textBoxAboutHeader.Location = new System.Drawing.Point(3, 3);
            this.textBoxAboutHeader.Multiline = true;
            this.textBoxAboutHeader.Name = "textBoxAboutHeader";
            this.textBoxAboutHeader.ReadOnly = true;
            this.textBoxAboutHeader.Size = new System.Drawing.Size(491, 63);
            this.textBoxAboutHeader.TabIndex = 0;
            // 
            // listViewAbout
            // 
            this.listViewAbout.Columns.Add("Property", 200);
            this.listViewAbout.Columns.Add("Value", 270);
            this.listViewAbout.FullRowSelect = true;
            this.listViewAbout.GridLines = true;
            this.listViewAbout.Location = new System.Drawing.Point(3, 70);
            this.listViewAbout.Name = "listViewAbout";
            this.listViewAbout.Size = new System.Drawing.Size(491, 310);
            this.listViewAbout.TabIndex = 1;
            this.listViewAbout.UseCompatibleStateImageBehavior = false;
            this.listViewAbout.View = System.Windows.Forms.View.Details;
            // 
            // tabPageSetUp
            // 
            this.tabPageSetUp.Controls.Add(this.panelSetUp);
            this.tabPageSetUp.Controls.Add(this.buttonSetupSave);
            this.tabPageSetUp.Location = new System.Drawing.Point(4, 25);
            this.tabPageSetUp.Name = "tabPageSetUp";
            this.tabPageSetUp.Size = new System.Drawing.Size(514, 384);
            this.tabPageSetUp.TabIndex = 0;
            this.tabPageSetUp.Text = "Setup";
            this.tabPageSetUp.UseVisualStyleBackColor = true;
            // 
            // panelSetUp
            // 
            this.panelSetUp.Location = new System.Drawing.Point(3, 3);
            this.panelSetUp.Name = "panelSetUp";
            this.panelSetUp.Size = new System.Drawing.Size(508, 347);
            this.panelSetUp.TabIndex = 0;
            // 
            // buttonSetupSave
            // 
            this.buttonSetupSave.Location = new System.Drawing.Point(422, 356);
            this.buttonSetupSave.Name = "buttonSetupSave";
            this.buttonSetupSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSetupSave.TabIndex = 1;
            this.buttonSetupSave.Text = "Save";
            this.buttonSetupSave.UseVisualStyleBackColor = true;
            // 
            // listBoxStatus
            // 
            this.listBoxStatus.FormattingEnabled = true;
            this.listBoxStatus.HorizontalScrollbar = true;
            this.listBoxStatus.Location = new System.Drawing.Point(11, 426);
            this.listBoxStatus.Name = "listBoxStatus";
            this.listBoxStatus.Size = new System.Drawing.Size(496, 98);
            this.listBoxStatus.TabIndex = 1;
            // 
            // labelStatusBar
            // 
            this.labelStatusBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatusBar.Location = new System.Drawing.Point(11, 529);
            this.labelStatusBar.Name = "labelStatusBar";
            this.labelStatusBar.Size = new System.Drawing.Size(520, 23);
            this.labelStatusBar.TabIndex = 3;
            this.labelStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonClearListBox
            // 
            this.buttonClearListBox.Location = new System.Drawing.Point(510, 428);
            this.buttonClearListBox.Name = "buttonClearListBox";
            this.buttonClearListBox.Size = new System.Drawing.Size(21, 96);
            this.buttonClearListBox.TabIndex = 2;
            this.buttonClearListBox.Text = "C\r\nL\r\nE\r\nA\r\nR";
            this.buttonClearListBox.UseVisualStyleBackColor = true;
            this.buttonClearListBox.Click += new System.EventHandler(this.buttonClearListBox_Click);
            // 
            // openFileDialogSendFileCmd
            // 
            this.openFileDialogSendFileCmd.Title = "Send a command file";
            // 
            // AppletBaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(544, 557);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.listBoxStatus);
            this.Controls.Add(this.buttonClearListBox);
            this.Controls.Add(this.labelStatusBar);
            this.Name = "AppletBaseForm";
            this.tabControl.ResumeLayout(false);
            this.tabPageAbout.ResumeLayout(false);
            this.tabPageAbout.PerformLayout();
            this.tabPageSetUp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
