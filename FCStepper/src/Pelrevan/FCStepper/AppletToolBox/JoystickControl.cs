/*
 * Turns the mouse pointer's position inside a panel into jog commands for up to two axes (index 0
 * for X, 1 for Y), each driven by an IJoystickDeviceInterface attached through
 * initializeInterface. Mouse buttons and events from a MouseConfiguration are routed through
 * MouseEventManager to start and stop jog mode, change sensibility and raise
 * MemorizeCurrentPosition. In jog mode, mouse moves write percentages into m_currentJogValue on
 * the UI thread, and a background thread reads them every m_joystickTempo ms, sends them to each
 * shown axis and posts a redraw. Device events feed stage limits and positions back in, and these
 * are mapped onto a pixel window of the panel that narrows as sensibility rises. The volatile
 * m_isJoystickPositionMode flag and m_currentJogValue are the state shared between the two
 * threads.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using Pelrevan.FCStepper.AppletFormHandler;
using Pelrevan.FCStepper.AppletFormInterface;

namespace Pelrevan.FCStepper.AppletToolBox
{
    public partial class JoystickControl : UserControl
    {
        #region DLL for precisions

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "QueryPerformanceFrequency", SetLastError = true)]
        public static extern bool QueryPerformanceFrequency(out long lpFrequency);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "QueryPerformanceCounter", SetLastError = true)]
        public static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        /// <summary>
        /// Ticks per second of the high-resolution counter, filled from Stopwatch.Frequency in the
        /// constructor rather than from the imported QueryPerformanceFrequency.
        /// </summary>
        private long m_frequency;
        #endregion

        /// <summary>
        /// Handlers are stored in the private m_memorizeCurrentPosition event, which
        /// OnMemorizeCurrentPosition raises when the configured mouse action occurs.
        /// </summary>
        public event VoidHandler MemorizeCurrentPosition
        {
            add { m_memorizeCurrentPosition += value; }
            remove { m_memorizeCurrentPosition -= value; }
        }

        /// <summary>
        /// Write-only; the drawing methods use it to log through ConexLog when they catch an
        /// exception.
        /// </summary>
        public IAppletBaseForm FormInterface
        {
            set { m_formInterface = value; }
        }

        private IAppletBaseForm m_formInterface;

        #region Constants
        /// <summary>
        /// X and Y are the indexes into every per-axis array below.
        /// </summary>
        public const int X = 0;
        public const int Y = 1;
        private const int MAX_AXES = 2;
        /// <summary>
        /// Pause in milliseconds between two passes of the jog worker loop.
        /// </summary>
        private const int TEMPO = 100; // ms

        // Facteurs multiplicateurs pour le systeme de coordonne horizontale du joystick
        private const double COEF_Av = 25.0 / 100;
        /// <summary>
        /// COEF_Av (0.25) and COEF_Au (4) are reciprocal slopes: a jog on Y is dropped while |Y|
        /// &lt; |X|/4, and a jog on X is dropped while |X| &lt; |Y|/4, so the two dead zones are
        /// symmetric.
        /// </summary>
        private const double COEF_Au = 4.0;

        //Valeurs par défauts
        private const int DEFAULT_POS_MIN = -1;
        private const int DEFAULT_POS_MAX = 1;
        private const int DEFAULT_POS_HOME = 0;

        // Curseur backlash joystick
        private const int CURSOR_HEIGHT = 5;
        /// <summary>
        /// Base size in pixels of the dot marking the controller position; UpdatePanelLimits
        /// multiplies it by m_zoomPosition.
        /// </summary>
        private const int CURSOR_WIDTH = 5;

        // Draw constants
        private const float LINE_WIDTH_REPERE = 2; // Width in pixel
        /// <summary>
        /// Half-length of the tick marks drawn across the centre line when only one axis is shown.
        /// </summary>
        private const int SCALE_LENGTH = 5;
        /// <summary>
        /// Number of divisions of both the panel (grid step) and the current stage window
        /// (m_currentScale).
        /// </summary>
        private const int NB_DIV = 10;

        //Math;
        private const string STR_FORMAT_DOUBLE = "F6";
        /// <summary>
        /// Lower bound on m_precisionPurcent: halving stops once it is no longer above this value.
        /// </summary>
        private const double PRECISION_MIN = 0.00001;
        /// <summary>
        /// Upper bound on m_precisionPurcent, meaning the whole stage range is mapped onto the
        /// panel; also the smallest m_zoomPosition that ModifyMoveLimits leaves.
        /// </summary>
        private const int PRECISION_MAX = 1;
        private const int ZOOM_STEP = 2;
        /// <summary>
        /// Zoom ignores any request whose magnitude is above this count of halvings.
        /// </summary>
        private const int ZOOM_LEVEL_MAX = 20;
        private const int WHEEL_DELTA = 120;
        #endregion

        #region members
        //For Joystick mode
        private volatile bool m_isJoystickPositionMode;
        /// <summary>
        /// A new thread is made on each StartJoystickMode and joined in MoveModeStop.
        /// </summary>
        private Thread m_threadJoystickPosition;
        private int m_joystickTempo = TEMPO;

        /// <summary>
        /// True only for axes that got a non-null device in initializeInterface, so the worker can
        /// call m_Device[axis] whenever this flag is set.
        /// </summary>
        private bool[] m_bShowAxis = new bool[MAX_AXES];
        private IJoystickDeviceInterface[] m_Device = new
            IJoystickDeviceInterface[MAX_AXES];
        /// <summary>
        /// Number format supplied by the device with each position change; used to print the jog
        /// values in labelMessage.
        /// </summary>
        private string m_strPrecisionFormat = STR_FORMAT_DOUBLE;

        //Panel limits
        private Point m_LOCATION_Panel = new Point();
        /// <summary>
        /// Pixel geometry of the panel: m_MIN is always 0 and m_MAX is the client width (index 0)
        /// or height (index 1).
        /// </summary>
        private Point m_LOCATION_AmplitudeX = new Point();
        private Point m_LOCATION_AmplitudeY = new Point();
        private bool[] m_negativeAxis = new bool[MAX_AXES];
        private int[] m_MIN = new int[MAX_AXES];
        private int[] m_MAX = new int[MAX_AXES];
        private double[] m_LENGTH = new double[MAX_AXES];
        /// <summary>
        /// Always 1 in the shown code, so dot sizes in resizePanelMouseMove are CURSOR_WIDTH and
        /// CURSOR_HEIGHT unchanged.
        /// </summary>
        private double[] m_RATIO = new double[MAX_AXES];
        private double[] m_GRID_STEP = new double[MAX_AXES];
        /// <summary>
        /// Pixel offsets of the dead-zone guide lines: index 1 is a quarter of the centre X and
        /// index 0 a quarter of the centre Y.
        /// </summary>
        private int[] m_Coef_B = new int[MAX_AXES];
        private Point m_CENTERPoint = new Point();

        // mouse move
        private Point m_lastPoint = new Point();
        private Point m_mousePositionEnd = new Point();
        /// <summary>
        /// End of the drawn stick; reset to the panel centre whenever jog mode starts, stops or the
        /// panel is resized.
        /// </summary>
        private Point m_mousePositionCurrent = new Point();
        /// <summary>
        /// Pixel position fed to CursorPositionToPercentage for each axis.
        /// </summary>
        private double[] m_cursor = new double[MAX_AXES];
        /// <summary>
        /// Pixel position of the controller on each axis, as mapped by
        /// ControllerPositionToCursorPosition.
        /// </summary>
        private double[] m_cursorCurrentPosition = new double[MAX_AXES];
        /// <summary>
        /// Jog command per axis as a percentage in -100..100; written on the UI thread and read by
        /// the worker thread.
        /// </summary>
        private double[] m_currentJogValue = new double[MAX_AXES];

        //Joystick limits
        private double[] m_currentJogMin = new double[MAX_AXES];
        private double[] m_currentJogMax = new double[MAX_AXES];

        // Controller position
        private double[] m_currentPosition = new double[MAX_AXES];

        //Line limits
        private double[] m_currentMinPosition = new double[MAX_AXES];
        /// <summary>
        /// Stage interval currently mapped onto the panel; equal to the stage limits at full range
        /// and narrower when sensibility is increased.
        /// </summary>
        private double[] m_currentMaxPosition = new double[MAX_AXES];
        private double[] m_currentCenterPosition = new double[MAX_AXES];
        private double[] m_currentAmplitude = new double[MAX_AXES];
        private double[] m_currentScale = new double[MAX_AXES];

        //Stages limits
        private double[] m_stageMinPosition = new double[MAX_AXES];
        /// <summary>
        /// Stage end-of-run limits reported by the device, through initializeInterface or
        /// LimitChanged.
        /// </summary>
        private double[] m_stageMaxPosition = new double[MAX_AXES];
        private double[] m_stageCenterPosition = new double[MAX_AXES];
        private double[] m_stageAmplitude = new double[MAX_AXES];

        //Mouse control
        private MouseEventManager mouseEventManager;
        private MouseConfiguration m_mouseConfiguration;

        //Current Position
        private Rectangle m_nextPositionRect; // new position
        /// <summary>
        /// The dot moves in two steps: device events write m_nextPositionRect, and
        /// RefreshPanelPositionJoystick copies it into m_positionRect after saving the old one in
        /// m_positionRectPrevious.
        /// </summary>
        private Rectangle m_positionRect; // cursor location,
        private Rectangle m_positionRectPrevious; // cursor location, 

        //Gestion des mouvements du joystick
        private Rectangle m_joystickRect;

        /// <summary>
        /// Set during RefreshPanel so RefreshPanelPositionJoystick does nothing while limits are
        /// being rebuilt.
        /// </summary>
        private bool m_isRefreshing = false;

        /// <summary>
        /// Multiplier for the dot size; rises by one with each sensibility step up and falls back
        /// to no less than 1.
        /// </summary>
        private int m_zoomPosition;
        /// <summary>
        /// Fraction of the stage range mapped onto the panel: 1 is full range, each step halves it,
        /// so 0.25 shows a quarter.
        /// </summary>
        private double m_precisionPurcent;

        /// <summary>
        /// Set after the Load handler's RefreshPanel; until then initializeInterface does not
        /// refresh.
        /// </summary>
        private bool m_alreadyLoaded = false;
        #endregion

        private event VoidHandler m_memorizeCurrentPosition;

        public JoystickControl()
        {
            m_frequency = System.Diagnostics.Stopwatch.Frequency;
            InitializeComponent();
            // MouseEventManager dispatches the panel's mouse events to handlers stored per button
            // and per event kind.
            mouseEventManager = new MouseEventManager(panelPositionJoystick);
            ContextMenuStrip = new ContextMenuStrip();
        }

        /// <summary>
        /// axis must be X or Y since it indexes the two-element arrays; dev may be null to detach
        /// the axis.
        /// </summary>
        public void initializeInterface(int axis, IJoystickDeviceInterface dev)
        {
            labelMessage.Text = string.Empty;
            // Handlers of the previous device are taken off first, so calling this again for the
            // same axis does not leave two devices reporting into it.
            if (m_Device[axis] != null)
            {
                m_Device[axis].PositionChanged -= new ChangedPositionHandler(Device_PositionChanged);
                m_Device[axis].LimitChanged -= new ChangedLimitHandler(Device_LimitChanged);
            }
            m_Device[axis] = dev;
            if (m_Device[axis] != null)
            {
                // The device is told its axis index, which it then passes back in PositionChanged
                // and LimitChanged and which those handlers use to index the arrays.
                m_Device[axis].Axis = axis;
                m_Device[axis].PositionChanged += new ChangedPositionHandler(Device_PositionChanged);
                m_Device[axis].LimitChanged += new ChangedLimitHandler(Device_LimitChanged);
            }

            if (m_Device[axis] != null)
            {
                m_bShowAxis[axis] = true;
                m_stageMinPosition[axis] = m_Device[axis].GetLeftEndOfRun();
                m_stageMaxPosition[axis] = m_Device[axis].GetRightEndOfRun();
                // Example: left end -10 and right end 30 give an amplitude of 40 and a centre of
                // 10.
                m_stageAmplitude[axis] = m_stageMaxPosition[axis] - m_stageMinPosition[axis];
                m_stageCenterPosition[axis] = m_stageMinPosition[axis] + m_stageAmplitude[axis] / 2.0;
            }
            else
            {
                m_bShowAxis[axis] = false;
            }

            // Geometry, jog values and the stage window are reset for both axes, not only the one
            // being set.
            initializePanelPositionJoystick();
            // Before Load the Load handler performs the first refresh itself.
            if (m_alreadyLoaded)
            {
                RefreshPanel();
            }
        }

        /// <summary>
        /// Rebuilds the panel geometry, puts the stick and the controller dot at the centre, resets
        /// jog values and sensibility, and copies the stage limits into the current window for both
        /// axes.
        /// </summary>
        private void initializePanelPositionJoystick()
        {
            m_LOCATION_Panel = panelPositionJoystick.Location;

            //Get Joystick size parameters
            m_MIN[0] = 0;
            m_MIN[1] = 0;
            m_MAX[0] = panelPositionJoystick.Size.Width;
            m_MAX[1] = panelPositionJoystick.Size.Height;
            m_LENGTH[0] = m_MAX[0] - m_MIN[0];
            m_LENGTH[1] = m_MAX[1] - m_MIN[1];
            m_RATIO[0] = 1;
            m_RATIO[1] = 1;
            m_GRID_STEP[0] = m_LENGTH[0] / NB_DIV;
            m_GRID_STEP[0] = m_LENGTH[1] / NB_DIV;

            //Get joystick fundamental position
            m_CENTERPoint.X = m_MIN[0] + (int)(m_LENGTH[0] / 2);
            m_CENTERPoint.Y = m_MIN[1] + (int)(m_LENGTH[1] / 2);
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;
            // Example: a 315 x 287 panel has its centre at (157, 143), giving m_Coef_B[1] =
            // (int)(0.25 * 157) = 39 and m_Coef_B[0] = 143 / 4 = 35.
            m_Coef_B[1] = (int)(COEF_Av * m_CENTERPoint.X);
            m_Coef_B[0] = m_CENTERPoint.Y / 4;

            // Full range: zoom multiplier 1 and precision 1, shown as 0% on the sensibility bar.
            m_zoomPosition = PRECISION_MAX;
            double precision = 0;
            progressBarSensibility.Value = (int)precision;
            toolTipSensibility.SetToolTip(progressBarSensibility, precision.ToString("F2", CultureInfo.CurrentCulture.NumberFormat) + "%");
            m_precisionPurcent = PRECISION_MAX;

            //Get stages fundamental value
            for (int i = 0; i < MAX_AXES; i++)
            {
                //Position
                m_currentJogValue[i] = 0;
                // Jog commands are percentages, bounded to ±100.
                m_currentJogMin[i] = -100;
                m_currentJogMax[i] = 100;
                m_currentPosition[i] = 0;

                //Stage limit
                m_currentMinPosition[i] = m_stageMinPosition[i];
                m_currentMaxPosition[i] = m_stageMaxPosition[i];
                m_currentCenterPosition[i] = m_stageCenterPosition[i];
                m_currentAmplitude[i] = m_stageAmplitude[i];
                m_currentScale[i] = m_stageAmplitude[i] / NB_DIV;
                if (i == Y)
                    m_cursorCurrentPosition[i] = m_CENTERPoint.Y;
                else
                    m_cursorCurrentPosition[i] = m_CENTERPoint.X;
                m_cursor[i] = m_cursorCurrentPosition[i];
            }
        }

        /// <summary>
        /// With jogging true the enter handler is taken off and the exit handler put on; with false
        /// the reverse. If enter and exit share the same button and event, the same action
        /// therefore toggles jog mode, and the enter handler can never start a second worker while
        /// one runs.
        /// </summary>
        private void AddRemoveEnterExitPositionJoystick(MouseConfiguration mouseConfiguration, bool jogging)
        {
            // Red button : toggle mode joystick (only in mouseDown !) 
            if (mouseConfiguration.EnterPositionJoystick.MouseButtonSpecified && mouseConfiguration.EnterPositionJoystick.MouseEventSpecified)
            {
                // Only entries whose button and event are both specified are wired; others are
                // left alone.
                if (jogging)
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionJoystick.MouseButton)]
                        [mouseConfiguration.EnterPositionJoystick.MouseEvent] -= new MouseEventHandler(MoveModeStart);
                }
                else
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionJoystick.MouseButton)]
                        [mouseConfiguration.EnterPositionJoystick.MouseEvent] += new MouseEventHandler(MoveModeStart);
                }
            }
            if (mouseConfiguration.ExitPositionJoystick.MouseButtonSpecified && mouseConfiguration.ExitPositionJoystick.MouseEventSpecified)
            {
                if (jogging)
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionJoystick.MouseButton)]
                        [mouseConfiguration.ExitPositionJoystick.MouseEvent] += new MouseEventHandler(MoveModeStop);
                }
                else
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionJoystick.MouseButton)]
                        [mouseConfiguration.ExitPositionJoystick.MouseEvent] -= new MouseEventHandler(MoveModeStop);
                }
            }
        }

        /// <summary>
        /// Rebuilds all handlers from scratch, so loading a configuration twice does not stack
        /// handlers.
        /// </summary>
        public void LoadMouseConfiguration(MouseConfiguration mouseConfiguration)
        {
            mouseEventManager.ClearMouseEvents();
            m_mouseConfiguration = mouseConfiguration;

            // Enter or exit is wired according to the current mode, so a reload during jogging
            // still allows leaving it.
            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, m_isJoystickPositionMode);

            if (mouseConfiguration.SelectXaxis.MouseButtonSpecified && mouseConfiguration.SelectXaxis.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectXaxis.MouseButton)]
                    [mouseConfiguration.SelectXaxis.MouseEvent] += new MouseEventHandler(SelectXAxis);
            }
            if (mouseConfiguration.SelectYaxis.MouseButtonSpecified && mouseConfiguration.SelectYaxis.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectYaxis.MouseButton)]
                    [mouseConfiguration.SelectYaxis.MouseEvent] += new MouseEventHandler(SelectYAxis);
            }
            if (mouseConfiguration.IncreaseSensibility.MouseButtonSpecified && mouseConfiguration.IncreaseSensibility.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.IncreaseSensibility.MouseButton)]
                    [mouseConfiguration.IncreaseSensibility.MouseEvent] += new MouseEventHandler(IncreaseSensibility);
            }
            if (mouseConfiguration.DecreaseSensibility.MouseButtonSpecified && mouseConfiguration.DecreaseSensibility.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.DecreaseSensibility.MouseButton)]
                    [mouseConfiguration.DecreaseSensibility.MouseEvent] += new MouseEventHandler(DecreaseSensibility);
            }
            if (mouseConfiguration.MemorizeCurrentPosition.MouseButtonSpecified && mouseConfiguration.MemorizeCurrentPosition.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.MemorizeCurrentPosition.MouseButton)]
                    [mouseConfiguration.MemorizeCurrentPosition.MouseEvent] += new MouseEventHandler(OnMemorizeCurrentPosition);
            }
        }

        #region Drawing fcts
        /// <summary>
        /// Draw a grid
        /// </summary>
        private void drawGrid(PaintEventArgs e)
        {
            // With both axes shown, nine dotted lines span the whole panel at each grid step; with
            // one axis shown, short ticks of 2 * SCALE_LENGTH cross the centre line instead.
            Pen myPen = new Pen(Brushes.LightGray);
            myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            int i;
            if (m_bShowAxis[0])
            {
                if (!m_bShowAxis[1])
                {
                    for (i = 1; i < NB_DIV; i++)
                        e.Graphics.DrawLine(myPen,
                            (float)(m_GRID_STEP[0] * i), (float)(m_CENTERPoint.Y + SCALE_LENGTH),
                            (float)(m_GRID_STEP[0] * i), (float)(m_CENTERPoint.Y - SCALE_LENGTH));

                }
                else
                {
                    for (i = 1; i < NB_DIV; i++)
                        e.Graphics.DrawLine(myPen,
                            (float)(m_GRID_STEP[0] * i), (float)m_MIN[1],
                            (float)(m_GRID_STEP[0] * i), (float)m_MAX[1]);
                }
            }
            if (m_bShowAxis[1])
            {
                if (!m_bShowAxis[0])
                {
                    for (i = 1; i < NB_DIV; i++)
                        e.Graphics.DrawLine(myPen,
                            (float)(m_CENTERPoint.X - SCALE_LENGTH), (float)(m_GRID_STEP[1] * i),
                            (float)(m_CENTERPoint.X + SCALE_LENGTH), (float)(m_GRID_STEP[1] * i));
                }
                else
                {
                    for (i = 1; i < NB_DIV; i++)
                        e.Graphics.DrawLine(myPen,
                            (float)m_MIN[0], (float)(m_GRID_STEP[1] * i),
                            (float)m_MAX[0], (float)(m_GRID_STEP[1] * i));
                }
            }
            myPen.Dispose();
        }

        /// <summary>
        /// Draws the centre axes: a cross when both axes are shown, otherwise a single line; when
        /// neither is shown the vertical line is drawn, since the first else-if matches.
        /// </summary>
        private void drawRepere(PaintEventArgs e)
        {
            try
            {
                Pen myPen = new Pen(Brushes.LightGray);
                myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                myPen.Width = LINE_WIDTH_REPERE;
                if (m_bShowAxis[1] && m_bShowAxis[0])
                {
                    e.Graphics.DrawLine(myPen, m_MIN[0], m_CENTERPoint.Y, m_MAX[0], m_CENTERPoint.Y);
                    e.Graphics.DrawLine(myPen, m_CENTERPoint.X, m_MIN[1], m_CENTERPoint.X, m_MAX[1]);
                }
                else if (!m_bShowAxis[0])
                {
                    e.Graphics.DrawLine(myPen, m_CENTERPoint.X, m_MIN[1], m_CENTERPoint.X, m_MAX[1]);
                }
                else if (!m_bShowAxis[1])
                {
                    e.Graphics.DrawLine(myPen, m_MIN[0], m_CENTERPoint.Y, m_MAX[0], m_CENTERPoint.Y);
                }
                myPen.Dispose();
            }
            catch (OverflowException)
            {
                // Drawing errors are logged, not rethrown, so the rest of the Paint sequence still
                // runs.
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing repere.");
            }
            catch (NullReferenceException)
            {
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Null Reference exception occured when drawing repere.");
            }
        }

        /// <summary>
        /// Fills the dot at m_positionRect, whose corner and size come from UpdatePanelLimits and
        /// RefreshPanelPositionJoystick.
        /// </summary>
        private void drawCurrentPosition(PaintEventArgs e)
        {
            try
            {
                SolidBrush mySolidBrush = new SolidBrush(System.Drawing.Color.Black);
                e.Graphics.FillEllipse(mySolidBrush, m_positionRect);
                mySolidBrush.Dispose();
            }
            catch (OverflowException)
            {
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing current position.");
            }
        }

        private void drawJoystickZones(PaintEventArgs e)
        {
            Pen myPen = new Pen(Brushes.LightGray);
            myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // X offsets use m_Coef_B[0] (centre Y / 4) and Y offsets use m_Coef_B[1] (centre X *
            // 0.25), so every line passes through the panel centre. Example with centre (157,
            // 143): the first line runs from (0, 104) to (315, 182).
            int X_plus_Coef_B = m_CENTERPoint.X + m_Coef_B[0];
            int X_minus_Coef_B = m_CENTERPoint.X - m_Coef_B[0];
            int Y_plus_Coef_B = m_CENTERPoint.Y + m_Coef_B[1];
            int Y_minus_Coef_B = m_CENTERPoint.Y - m_Coef_B[1];
            if (m_bShowAxis[1] && m_bShowAxis[0])
            {
                // These four dotted lines show the dead-zone borders used in
                // UpdateJogValueFromMouseLocation. Two lines have slope ±COEF_Av and two have
                // slope ±COEF_Au, each offset from the centre by m_Coef_B.
                e.Graphics.DrawLine(myPen, m_MIN[0], (int)(COEF_Av * m_MIN[0]) + Y_minus_Coef_B,
                    m_MAX[0], (int)(COEF_Av * m_MAX[0]) + Y_minus_Coef_B);
                e.Graphics.DrawLine(myPen, m_MIN[0], (int)(-1 * COEF_Av * m_MIN[0]) + Y_plus_Coef_B,
                    m_MAX[0], (int)(-1 * COEF_Av * m_MAX[0]) + Y_plus_Coef_B);
                e.Graphics.DrawLine(myPen, (int)(m_MIN[1] / COEF_Au) + X_minus_Coef_B, m_MIN[1],
                    (int)(m_MAX[1] / COEF_Au) + X_minus_Coef_B, m_MAX[1]);
                e.Graphics.DrawLine(myPen, (int)(m_MIN[1] / -COEF_Au) + X_plus_Coef_B, m_MIN[1],
                    (int)(m_MAX[1] / -COEF_Au) + X_plus_Coef_B, m_MAX[1]);
            }
            myPen.Dispose();
        }

        /// <summary>
        /// Draws the stick from the panel centre to m_mousePositionCurrent with a 12-pixel disc
        /// centred on its end.
        /// </summary>
        private void drawJoystick(PaintEventArgs e)
        {
            Pen myPen = new Pen(Brushes.Black);
            myPen.Width = 3.0F;
            myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            SolidBrush mySolidBrush = new SolidBrush(System.Drawing.Color.Black);
            e.Graphics.DrawLine(myPen, m_CENTERPoint.X, m_CENTERPoint.Y,
                m_mousePositionCurrent.X, m_mousePositionCurrent.Y);
            m_joystickRect.X = m_mousePositionCurrent.X - 6;
            m_joystickRect.Y = m_mousePositionCurrent.Y - 6;
            m_joystickRect.Height = 12;
            m_joystickRect.Width = 12;
            e.Graphics.FillEllipse(mySolidBrush, m_joystickRect);
            mySolidBrush.Dispose();
            myPen.Dispose();
        }

        /// <summary>
        /// Called on panel resize: rebuilds the pixel geometry from the new size, recentres stick
        /// and dot, and resets the current window to the whole stage range for both axes;
        /// m_precisionPurcent is kept, so the next RefreshPanel narrows the window again.
        /// </summary>
        private void resizePanelMouseMove()
        {
            double[] Old_LENGTH = new double[MAX_AXES];
            double[] Old_RATIO = new double[MAX_AXES];
            Old_LENGTH[1] = m_LENGTH[1];
            Old_LENGTH[0] = m_LENGTH[0];
            Old_RATIO[1] = m_RATIO[1];
            Old_RATIO[0] = m_RATIO[0];

            m_MIN[1] = 0;
            m_MIN[0] = 0;
            m_MAX[1] = panelPositionJoystick.Size.Height;
            m_MAX[0] = panelPositionJoystick.Size.Width;
            m_LENGTH[1] = m_MAX[1] - m_MIN[1];
            m_LENGTH[0] = m_MAX[0] - m_MIN[0];
            m_RATIO[1] = 1;
            m_RATIO[0] = 1;
            m_GRID_STEP[1] = m_LENGTH[1] / NB_DIV;
            m_GRID_STEP[0] = m_LENGTH[0] / NB_DIV;

            m_CENTERPoint.X = m_MIN[0] + (int)(m_LENGTH[0] / 2);
            m_CENTERPoint.Y = m_MIN[1] + (int)(m_LENGTH[1] / 2);
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;

            // Same guide-line offsets as in initializePanelPositionJoystick, recomputed from the
            // new centre.
            m_Coef_B[1] = (int)(COEF_Av * m_CENTERPoint.X);
            m_Coef_B[0] = m_CENTERPoint.Y / 4;

            m_cursorCurrentPosition[X] = m_CENTERPoint.X;
            m_cursorCurrentPosition[Y] = m_CENTERPoint.Y;

            m_positionRect.X = (int)(m_cursorCurrentPosition[X] - (m_positionRect.Width / 2.0));
            m_positionRect.Y = (int)(m_cursorCurrentPosition[Y] - (m_positionRect.Height / 2.0));

            m_positionRect.Height = (int)(CURSOR_HEIGHT * m_RATIO[1]);
            m_positionRect.Width = (int)(CURSOR_WIDTH * m_RATIO[0]);

            // Next and current rectangles are made equal so a pending RefreshPanelPositionJoystick
            // does not move the dot back.
            m_nextPositionRect = m_positionRect;
            for (int i = 0; i < MAX_AXES; i++)
            {
                m_currentMinPosition[i] = m_stageMinPosition[i];
                m_currentMaxPosition[i] = m_stageMaxPosition[i];

                UpdateAmplitude(ref m_currentMinPosition[i],
                    ref m_currentMaxPosition[i],
                    ref m_currentCenterPosition[i],
                    ref m_currentAmplitude[i],
                    ref m_currentScale[i]);
            }

        }

        /// <summary>
        /// Maps a stage position to a pixel; positions outside the stage limits give 0. Axis 0
        /// grows left to right; axis 1 is inverted so the window maximum is at pixel 0 (top).
        /// bRectangleCoord subtracts half the dot size to give a top-left corner instead of a
        /// centre.
        /// </summary>
        private int ControllerPositionToCursorPosition(int axis, double ControllerPosition, bool bCenterPosition, bool bRectangleCoord)
        {
            int val = 0;
            // Example for axis 0 with window 25..75 and a 315-pixel panel: position 50 gives 25 *
            // 315 / 50 = 157.5, truncated to 157, and 155 as a corner for a 5-pixel dot.
            if (ControllerPosition >= m_stageMinPosition[axis] &&
                    ControllerPosition <= m_stageMaxPosition[axis])
            {
                // Modify limits if necessary
                if (bCenterPosition && (ControllerPosition <= m_currentMinPosition[axis] ||
                    ControllerPosition >= m_currentMaxPosition[axis]))
                {
                    // With bCenterPosition, a position on or past the window edge recentres the
                    // window on it while keeping its width, then shifts it back inside the stage.
                    // Example: stage 0..100, window 25..75 and position 90 give 65..115, shifted
                    // to 50..100.
                    double dist = m_currentAmplitude[axis] / 2;
                    m_currentMinPosition[axis] = ControllerPosition - dist;
                    m_currentMaxPosition[axis] = ControllerPosition + dist;
                    if (m_currentMinPosition[axis] < m_stageMinPosition[axis])
                    {
                        m_currentMaxPosition[axis] += m_stageMinPosition[axis] - m_currentMinPosition[axis];
                        m_currentMinPosition[axis] = m_stageMinPosition[axis];
                    }
                    if (m_currentMaxPosition[axis] > m_stageMaxPosition[axis])
                    {
                        m_currentMinPosition[axis] -= m_currentMaxPosition[axis] - m_stageMaxPosition[axis];
                        m_currentMaxPosition[axis] = m_stageMaxPosition[axis];
                    }
                    UpdateAmplitude(ref m_currentMinPosition[axis],
                        ref m_currentMaxPosition[axis],
                        ref m_currentCenterPosition[axis],
                        ref m_currentAmplitude[axis],
                        ref m_currentScale[axis]);
                }
                switch (axis)
                {
                    case 0:
                        val = (int)(m_MIN[axis] + Math.Abs(ControllerPosition - m_currentMinPosition[axis]) *
                            (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord)
                            val -= m_positionRect.Width / 2;
                        break;
                    case 1:
                        // Example for axis 1 with window 25..75 and a 287-pixel panel: position 60
                        // gives 15 * 287 / 50 = 86.1, so pixel 86.
                        val = (int)(m_MIN[axis] + Math.Abs(m_currentMaxPosition[axis] - ControllerPosition) *
                            (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord)
                            val -= m_positionRect.Height / 2;
                        break;
                }

            }
            return val;
        }

        /// <summary>
        /// Reverse of ControllerPositionToCursorPosition without recentring; pixels outside the
        /// panel clamp to the window edge that lies on that side, so above the top gives the Y
        /// maximum.
        /// </summary>
        private double CursorPositionToControllerPosition(int axis, double CursorPosition)
        {
            double controllerPosition = 0;

            switch (axis)
            {
                case 0:
                    if (CursorPosition > m_MIN[0] && CursorPosition < m_MAX[0])
                        controllerPosition = m_currentMinPosition[0] + (CursorPosition - m_MIN[0]) *
                            (m_currentMaxPosition[0] - m_currentMinPosition[0]) / (m_MAX[0] - m_MIN[0]);
                    else if (CursorPosition <= m_MIN[0])
                        controllerPosition = m_currentMinPosition[0];
                    else
                        controllerPosition = m_currentMaxPosition[0];
                    break;
                case 1:
                    if (CursorPosition >= m_MIN[1] && CursorPosition <= m_MAX[1])
                        controllerPosition = m_currentMinPosition[1] + (m_MAX[1] - CursorPosition) *
                            (m_currentMaxPosition[1] - m_currentMinPosition[1]) / (m_MAX[1] - m_MIN[1]);
                    else if (CursorPosition <= m_MIN[1])
                        controllerPosition = m_currentMaxPosition[1];
                    else
                        controllerPosition = m_currentMinPosition[1];
                    break;
            }
            return controllerPosition;
        }

        /// <summary>
        /// Percentages outside -100..100 give 0; inside, the fraction is raised to the power 1/3
        /// and scaled by half the panel length on that axis.
        /// </summary>
        private int PercentageToCursorPosition(int axis, double dPercentageValue, bool bCenterPosition, bool bRectangleCoord)
        {
            int val = 0;
            double dVal = 0;
            if (dPercentageValue >= -100 && dPercentageValue <= 100)
            {
                dVal = dPercentageValue / 100;
                dVal = Math.Pow(dVal, 1.0 / 3);
                switch (axis)
                {
                    case 0:
                        val = (int)(((m_MAX[axis] - m_MIN[axis]) / 2.0) * dVal) - m_MAX[axis];
                        break;
                    case 1:
                        val = (int)(((m_MAX[axis] - m_MIN[axis]) / 2.0) * dVal) + m_MIN[axis];
                        break;
                }
            }
            return val;
        }

        /// <summary>
        /// Maps a pixel to a linear value in -1..1 (X: left -1, right +1; Y: top +1, bottom -1),
        /// cubes it and multiplies by 100. The formulas rely on m_MIN being 0, which both geometry
        /// methods set.
        /// </summary>
        private double CursorPositionToPercentage(int axis, double CursorMousePosition)
        {
            double Percentage = 0;
            switch (axis)
            {
                case 0:
                    if (CursorMousePosition >= m_MIN[0] && CursorMousePosition <= m_MAX[0])
                        Percentage = (2.0 / (m_MAX[0] - m_MIN[0])) * CursorMousePosition - 1;
                    else if (CursorMousePosition < m_MIN[0])
                        Percentage = -1;
                    else if (CursorMousePosition > m_MAX[0])
                        Percentage = 1;
                    break;
                case 1:
                    if (CursorMousePosition >= m_MIN[1] && CursorMousePosition <= m_MAX[1])
                        Percentage = (2.0 / (m_MIN[1] - m_MAX[1])) * CursorMousePosition + 1;
                    else if (CursorMousePosition < m_MIN[1])
                        Percentage = 1;
                    else if (CursorMousePosition > m_MAX[1])
                        Percentage = -1;
                    break;
            }
            // The cube makes moves near the centre very small. Example on a 315-pixel X axis:
            // pixel 236 gives 0.498, cubed 0.124, so 12.4%; the centre pixel 157 gives about
            // -0.003, cubed almost 0.
            Percentage = Math.Pow(Percentage, 3) * 100;
            // SetParameters flips the sign of the jog command for an axis; the drawing is not
            // affected.
            if (m_negativeAxis[axis])
                Percentage *= -1;
            return Percentage;
        }

        /// <summary>
        /// Applies the sensibility to each shown axis: sizes the dot from m_zoomPosition, narrows
        /// the stage window to the fraction m_precisionPurcent, and moves the dot to the controller
        /// position in that window. Axes not shown keep their window and dot coordinate.
        /// </summary>
        private void UpdatePanelLimits()
        {
            // Index 0 holds the X pixel and index 1 holds the Y pixel, as the axes.
            int[] new_cursorPosition = new int[MAX_AXES] { m_positionRect.X, m_positionRect.Y };

            // Dot size is CURSOR size times m_zoomPosition, e.g. 5 pixels at zoom 1 and 15 at zoom
            // 3.
            m_positionRect.Height = CURSOR_HEIGHT * m_zoomPosition;
            m_positionRect.Width = CURSOR_WIDTH * m_zoomPosition;

            for (int axis = 0; axis < MAX_AXES; axis++)
            {
                if (m_bShowAxis[axis])
                {
                    // The window is centred on the stage and keeps a width of amplitude *
                    // m_precisionPurcent. Example: stage 0..100 and precision 0.25 give a half
                    // margin of 37.5, so a window of 37.5..62.5.
                    double halfAmplitude = (m_stageAmplitude[axis] - (m_stageMaxPosition[axis] - m_stageMinPosition[axis]) * m_precisionPurcent) / 2;
                    double min = m_stageMinPosition[axis] + halfAmplitude;
                    double max = m_stageMaxPosition[axis] - halfAmplitude;
                    // Holds while m_precisionPurcent is between 0 and 1.
                    if (min >= m_stageMinPosition[axis] && max <= m_stageMaxPosition[axis])
                    {
                        m_currentMinPosition[axis] = min;
                        m_currentMaxPosition[axis] = max;
                        UpdateAmplitude(ref m_currentMinPosition[axis], ref m_currentMaxPosition[axis],
                            ref m_currentCenterPosition[axis], ref m_currentAmplitude[axis], ref m_currentScale[axis]);
                        // This call may move the window so that it follows the controller when the
                        // position lies on or outside its edge; the next call then maps into the
                        // final window.
                        m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(
                             axis, m_currentPosition[axis], true, false);
                        new_cursorPosition[axis] = ControllerPositionToCursorPosition(
                            axis, m_currentPosition[axis], false, true);
                    }

                    double cB = m_currentMinPosition[axis] + m_currentAmplitude[axis] / 2;
                    switch (axis)
                    {
                        case 1:
                            m_positionRect.Y = new_cursorPosition[axis];
                            break;
                        case 0:
                            m_positionRect.X = new_cursorPosition[axis];
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Derives a window's width as |max - min|, its centre and the width of one of the NB_DIV
        /// divisions. Example: 37.5..62.5 gives 25, 50 and 2.5.
        /// </summary>
        private void UpdateAmplitude(ref double minPosition, ref double maxPosition, ref double centerPosition, ref double distanceTotal, ref double distanceSegment)
        {
            distanceTotal = Math.Abs(maxPosition - minPosition);
            centerPosition = minPosition + (distanceTotal / 2);
            distanceSegment = distanceTotal / NB_DIV;
        }

        /// <summary>
        /// Chooses the panel pointer from the signs of the two jog values: zero on both gives the
        /// hand, and positive Y points north since Y percentages are positive at the top.
        /// </summary>
        private void selectCursor()
        {
            if (m_currentJogValue[X] == 0 && m_currentJogValue[Y] == 0)
                panelPositionJoystick.Cursor = Cursors.Hand;
            else if (m_currentJogValue[X] < 0 && m_currentJogValue[Y] < 0)
                panelPositionJoystick.Cursor = Cursors.PanSW;
            else if (m_currentJogValue[X] < 0 && m_currentJogValue[Y] > 0)
                panelPositionJoystick.Cursor = Cursors.PanNW;
            else if (m_currentJogValue[X] > 0 && m_currentJogValue[Y] < 0)
                panelPositionJoystick.Cursor = Cursors.PanSE;
            else if (m_currentJogValue[X] > 0 && m_currentJogValue[Y] > 0)
                panelPositionJoystick.Cursor = Cursors.PanNE;
            else if (m_currentJogValue[X] > 0 && m_currentJogValue[Y] == 0)
                panelPositionJoystick.Cursor = Cursors.PanEast;
            else if (m_currentJogValue[X] < 0 && m_currentJogValue[Y] == 0)
                panelPositionJoystick.Cursor = Cursors.PanWest;
            else if (m_currentJogValue[X] == 0 && m_currentJogValue[Y] > 0)
                panelPositionJoystick.Cursor = Cursors.PanNorth;
            else if (m_currentJogValue[X] == 0 && m_currentJogValue[Y] < 0)
                panelPositionJoystick.Cursor = Cursors.PanSouth;
        }


        /// <summary>
        /// Modify limits if mouse wheel move
        /// </summary>
        /// <param name="nb"></param>
        private void ModifyMoveLimits(int nb)
        {
            // nb of zero or more halves the window and raises the dot zoom; a negative nb doubles
            // it and lowers the zoom, not below 1. Starting from 1, halving stops after 17 steps
            // (2^-17 is the first value not above 0.00001), and 17 doublings return exactly to 1.
            if (nb >= 0 && m_precisionPurcent > PRECISION_MIN)
            {
                m_precisionPurcent /= 2;
                m_zoomPosition++;
            }
            else if (nb <= 0 && m_precisionPurcent < PRECISION_MAX)
            {
                m_precisionPurcent *= 2;
                if (m_zoomPosition > PRECISION_MAX)
                    m_zoomPosition--;
            }
            RefreshPanel();
        }

        /// <summary>
        /// Example: Zoom(3) from precision 1 gives 0.125; m_zoomPosition is set to nb itself
        /// instead of being stepped.
        /// </summary>
        private void Zoom(int nb)
        {
            if (Math.Abs(nb) > ZOOM_LEVEL_MAX)
                return;
            if (nb > 0 && m_precisionPurcent > PRECISION_MIN)
            {
                m_precisionPurcent /= Math.Pow(2, nb);
            }
            else if (nb < 0 && m_precisionPurcent < PRECISION_MAX)
            {
                m_precisionPurcent *= Math.Pow(2, nb);
            }
            m_zoomPosition = nb;
            RefreshPanel();
        }

        /// <summary>
        /// Refresh Panel
        /// </summary>
        private void RefreshPanel()
        {
            // Marks a full refresh in progress so RefreshPanelPositionJoystick, which may be
            // posted by the worker, does not swap rectangles mid-update.
            m_isRefreshing = true;
            UpdatePanelLimits();

            //Mettre à jour le curseur de la souris
            SetMouseCursorToCenter();
            // The sensibility bar shows how much of the range is cut away: precision 1 shows 0%
            // and 0.25 shows 75%.
            double precision = 100 - m_precisionPurcent * 100;
            progressBarSensibility.Value = (int)precision;
            toolTipSensibility.SetToolTip(progressBarSensibility, precision.ToString("F2", CultureInfo.CurrentCulture.NumberFormat) + "%");
            // The whole panel is invalidated, since the window and the dot size may both have
            // changed.
            panelPositionJoystick.Invalidate();
            // Keeps the next rectangle in step so the following incremental refresh does not
            // restore the old dot.
            m_nextPositionRect = m_positionRect;
            m_isRefreshing = false;
        }

        /// <summary>
        /// Moves the system pointer to the panel centre, where the jog percentage is almost zero;
        /// every RefreshPanel does this, including those caused by device limit changes and
        /// sensibility steps.
        /// </summary>
        private void SetMouseCursorToCenter()
        {
            m_lastPoint = new Point(m_CENTERPoint.X, m_CENTERPoint.Y);
            Cursor.Position = panelPositionJoystick.PointToScreen(m_lastPoint);
        }

        /// <summary>
        /// Check if a mouse event is in the joystick panel
        /// </summary>
        /// <param name="e"></param>
        /// <returns>true if it is in</returns>
        private bool checkMousePosition(MouseEventArgs e)
        {
            // Bounds are inclusive, so a point exactly on the right or bottom edge counts as
            // inside.
            bool response = false;
            if (e.X >= m_MIN[0] && e.X <= m_MAX[0] && e.Y >= m_MIN[1] && e.Y <= m_MAX[1])
                response = true;
            return response;
        }


        private void SelectAxis(int axis)
        {
        }

        #endregion
        #region Joystick move

        /// <summary>
        /// The flag is set before the thread starts, so the loop does not exit on its first test; a
        /// background thread does not keep the process alive.
        /// </summary>
        public void StartJoystickMode()
        {
            m_isJoystickPositionMode = true;
            m_threadJoystickPosition = new Thread(Joystick);
            m_threadJoystickPosition.Priority = ThreadPriority.AboveNormal;
            m_threadJoystickPosition.IsBackground = true;
            m_threadJoystickPosition.Start();

        }

        /// <summary>
        /// Zeroes the jog values after sending the stops, so a later worker pass would send 0, and
        /// redraws the dot.
        /// </summary>
        public void StopJoystickMode()
        {
            // A stop is sent to the device of every axis.
            for (int i = 0; i < MAX_AXES; i++)
                if (m_Device[i] != null)
                    m_Device[i].StopMotion();
            for (int i = 0; i < MAX_AXES; i++)
                m_currentJogValue[i] = 0;
            labelMessage.Text = string.Empty;
            RefreshPanelPositionJoystick();
        }

        /// <summary>
        /// Worker body for jog mode: sends the current percentage to each shown axis, asks for its
        /// error, posts a UI update, then sleeps.
        /// </summary>
        private void Joystick(object obj)
        {
            //Controller Axis mask affectation
            string error = string.Empty;
            // The loop runs on a background thread until MoveModeStop clears this flag, which
            // StartJoystickMode sets before the thread starts. The flag is checked again before
            // every device call, refresh and sleep, so a stop request is seen within one pass.
            while (m_isJoystickPositionMode)
            {
                for (int axis = 0; axis < MAX_AXES && m_isJoystickPositionMode; axis++)
                {
                    if (m_bShowAxis[axis])
                    {
                        // m_currentJogValue is written by mouse moves on the UI thread and read
                        // here without a lock; each pass sends whatever value is current at that
                        // moment.
                        m_Device[axis].MoveJogging(m_currentJogValue[axis]);
                        // The error string is overwritten by each axis in turn.
                        error = m_Device[axis].ExecuteGetErrorCommand();
                    }
                }
                // The label and the panel are updated on the UI thread; an update that arrives
                // after the stop is dropped.
                BeginInvoke(new MethodInvoker(delegate
                {
                    if (!m_isJoystickPositionMode)
                        return;
                    // Shows the jog percentages as "(x ; y)" using the format last supplied by the
                    // device.
                    labelMessage.Text = "(" + m_currentJogValue[0].ToString(
                        m_strPrecisionFormat, CultureInfo.CurrentCulture.NumberFormat) + " ; "
                        + m_currentJogValue[1].ToString(m_strPrecisionFormat,
                        CultureInfo.CurrentCulture.NumberFormat) + ")";
                    RefreshPanelPositionJoystick();
                }));
                if (m_isJoystickPositionMode)
                    Thread.Sleep(m_joystickTempo);
            }
        }

        /// <summary>
        /// Moves the dot from its previous to its next rectangle and invalidates only the union of
        /// the two, so the rest of the panel is not repainted.
        /// </summary>
        private void RefreshPanelPositionJoystick()
        {
            // Skipped while RefreshPanel is running.
            if (m_isRefreshing) return;
            m_isRefreshing = true;

            m_positionRectPrevious = m_positionRect;
            m_positionRect = m_nextPositionRect;
            panelPositionJoystick.Invalidate(Rectangle.Union(m_positionRectPrevious, m_positionRect));
            m_isRefreshing = false;
        }

        /// <summary>
        /// Entering jog mode: RefreshPanel recentres the window and puts the pointer at the panel
        /// centre, then the pointer is confined to the panel and the enter handler is swapped for
        /// the exit one before the worker starts.
        /// </summary>
        private void MoveModeStart(object sender, MouseEventArgs e)
        {
            RefreshPanel();

            // Put the focus on panelPositionJoystick
            panelPositionJoystick.Focus();
            // Change the cursor on the top 
            panelPositionJoystick.Cursor = Cursors.Hand;

            // Cursor.Clip keeps the pointer inside the panel on screen until MoveModeStop clears
            // it.
            Cursor.Clip = panelPositionJoystick.RectangleToScreen(panelPositionJoystick.ClientRectangle);
            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, true);
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;
            StartJoystickMode();
        }

        private void MoveModeStop(object sender, MouseEventArgs e)
        {
            // The flag is cleared and the worker ended before StopJoystickMode, so no MoveJogging
            // follows the stop command.
            m_isJoystickPositionMode = false;
            // The UI thread waits for the worker; the worker only posts its updates with
            // BeginInvoke, so the wait lasts at most one pass (device calls plus m_joystickTempo).
            m_threadJoystickPosition.Join();
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;
            panelPositionJoystick.Invalidate();
            StopJoystickMode();
            panelPositionJoystick.Cursor = Cursors.Default;
            // The pointer is released before the handlers are swapped back to allow entering jog
            // mode again.
            Cursor.Clip = Rectangle.Empty;
            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, false);
            // The release point is kept in m_cursor; OnHandleDestroyed passes (0, 0) here.
            m_mousePositionEnd.X = e.X;
            m_mousePositionEnd.Y = e.Y;
            m_cursor[X] = m_mousePositionEnd.X;
            m_cursor[Y] = m_mousePositionEnd.Y;
            labelMessage.Text = string.Empty;
        }

        /// <summary>
        /// Stores the pointer as the stick end and as the input of the jog computation, then
        /// recomputes jog values and repaints; the worker sends them on its next pass.
        /// </summary>
        private void JoystickMove(MouseEventArgs e)
        {
            if (m_isJoystickPositionMode)
            {
                m_mousePositionCurrent.X = e.X;
                m_mousePositionCurrent.Y = e.Y;
                m_cursor[X] = m_mousePositionCurrent.X;
                m_cursor[Y] = m_mousePositionCurrent.Y;

                UpdateJogValueFromMouseLocation();
                panelPositionJoystick.Invalidate();
            }
        }

        /// <summary>
        /// Turns m_cursor into jog percentages for both axes and applies the dead zones when both
        /// axes are shown; an axis that is not shown gets 0.
        /// </summary>
        private void UpdateJogValueFromMouseLocation()
        {
            double[] val = new double[MAX_AXES];

            //
            // Control system is separated on 8 zones
            //
            // Cursors :
            //
            //      D  A  E
            //
            //	O   B rX  F   d1           rX  variation of controller position in axis 0
            //
            //      C	G    d2            ry  variation of controller position in axis 1
            //
            //Distance :
            //	CA -- OB -- OF  --> Av = CA/OB		A area = -Av * x ; > x ; < y ; <= -x
            //  CE -- OB -- OG  --> Au = CE/OB		B area = -Au * x ; < x ; > y ; >= x 
            //	CE -- BF -- AG  --> Au = CE/OB		C area = Av * x ; < x ; < y ; <= x  
            //							            D area = Av * x ; > x ; > y ; >= -x 
            //							            y = ax + b 

            //Compute jogging values :             


            for (int i = 0; i < MAX_AXES; i++)
            {
                // CursorPositionToPercentage already stays within ±100, since its base value is
                // clamped to -1..1 before the cube; the clamp below keeps that bound for the
                // device.
                val[i] = CursorPositionToPercentage(i, m_cursor[i]);
                if (val[i] < -100)
                    val[i] = -100;
                else if (val[i] > 100)
                    val[i] = 100;
            }
            // Y is zeroed while |Y| < |X|/4 and X while |X| < |Y|/4, both strict. Y is tested
            // first, so once Y is zeroed the X test sees an empty range and keeps X. Examples:
            // (40, 8) gives (40, 0); (40, 12) keeps both; (2, 30) gives (0, 30).
            if (m_bShowAxis[Y] && m_bShowAxis[X])
            {
                if (val[X] < 0)
                {
                    if (val[Y] < -1 * COEF_Av * val[X] && val[Y] > COEF_Av * val[X])
                        val[Y] = 0;
                }
                else
                {
                    if (val[Y] > -1 * COEF_Av * val[X] && val[Y] < COEF_Av * val[X])
                        val[Y] = 0;
                }
                if (val[Y] > 0)
                {
                    if (val[X] > val[Y] / -COEF_Au && val[X] < val[Y] / COEF_Au)
                        val[X] = 0;
                }
                else
                {
                    if (val[X] < val[Y] / -COEF_Au && val[X] > val[Y] / COEF_Au)
                        val[X] = 0;
                }

            }
            else if (!m_bShowAxis[Y])
                val[Y] = 0;
            else if (!m_bShowAxis[X])
                val[X] = 0;

            //Update Jogging values :
            for (int i = 0; i < MAX_AXES; i++)
                m_currentJogValue[i] = val[i];
        }
        #endregion
        #region Handler fcts

        //------ Form 

        private void panelPositionJoystick_Resize(object sender, EventArgs e)
        {
            // Geometry is rebuilt before the repaint so the guides and stick use the new size.
            resizePanelMouseMove();
            panelPositionJoystick.Invalidate();
        }
        /// <summary>
        /// Drawn in this order so the stick lies over the dot and the dot over the guides; a
        /// NullReferenceException abandons the rest of the paint.
        /// </summary>
        private void panelPositionJoystick_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                drawRepere(e);
                drawJoystickZones(e);
                drawCurrentPosition(e);
                drawJoystick(e);
            }
            catch (NullReferenceException)
            {
            }
        }

        private void panelPositionJoystick_MouseEnter(object sender, EventArgs e)
        {
            // Put the focus on panelPositionJoystick
            panelPositionJoystick.Focus();
        }
        /// <summary>
        /// Mouse moves only matter in jog mode; the same test is repeated in JoystickMove.
        /// </summary>
        private void panelPositionJoystick_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_isJoystickPositionMode)
                JoystickMove(e);
        }

        private void SelectXAxis(object sender, MouseEventArgs e)
        {
            SelectAxis(0);
        }
        private void SelectYAxis(object sender, MouseEventArgs e)
        {
            SelectAxis(1);
        }
        /// <summary>
        /// One step per event: halves the mapped window (IncreaseSensibility) or doubles it
        /// (DecreaseSensibility).
        /// </summary>
        private void IncreaseSensibility(object sender, MouseEventArgs e)
        {
            ModifyMoveLimits(1);
        }
        private void DecreaseSensibility(object sender, MouseEventArgs e)
        {
            ModifyMoveLimits(-1);
        }
        /// <summary>
        /// The event carries no data; only raised when at least one handler is attached.
        /// </summary>
        private void OnMemorizeCurrentPosition(object sender, MouseEventArgs e)
        {
            if (m_memorizeCurrentPosition != null)
                m_memorizeCurrentPosition();
        }

        /// <summary>
        /// First full refresh; only after this do initializeInterface calls refresh by themselves.
        /// </summary>
        private void JoystickControl_Load(object sender, EventArgs e)
        {
            RefreshPanel();
            m_alreadyLoaded = true;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Closing the window while jogging leaves jog mode: the worker ends and the axes stop.
            if (m_isJoystickPositionMode)
                MoveModeStop(this, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            base.OnHandleDestroyed(e);
        }
        #endregion

        #region Device informations handler
        /// <summary>
        /// Replaces the stage limits for the axis and rebuilds the window from them; the
        /// RefreshPanel call also moves the pointer to the panel centre.
        /// </summary>
        private void Device_LimitChanged(int axis, double newLeftEndOfRun, double newRightEndOfRun)
        {
            m_stageMinPosition[axis] = newLeftEndOfRun;
            m_stageMaxPosition[axis] = newRightEndOfRun;
            m_stageAmplitude[axis] = m_stageMaxPosition[axis] - m_stageMinPosition[axis];
            m_stageCenterPosition[axis] = m_stageMinPosition[axis] + m_stageAmplitude[axis] / 2.0;
            RefreshPanel();
        }

        /// <summary>
        /// Maps a new controller position to the next dot rectangle for this axis only; an axis
        /// that is not shown is mapped as position 0. The window is not recentred here, since
        /// bCenterPosition is false.
        /// </summary>
        private void Device_PositionChanged(int axis, double newPosition, string strFormat)
        {
            m_strPrecisionFormat = strFormat;
            m_currentPosition[axis] = newPosition;
            m_nextPositionRect.Height = m_positionRect.Height;
            m_nextPositionRect.Width = m_positionRect.Width;
            int val;
            if (!m_bShowAxis[axis])
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, 0, false, false);
                val = ControllerPositionToCursorPosition(axis, 0, false, true);

            }
            else
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, newPosition, false, false);
                val = ControllerPositionToCursorPosition(axis, newPosition, false, true);
            }
            switch (axis)
            {
                case 1:
                    m_nextPositionRect.Y = val;
                    break;
                case 0:
                    m_nextPositionRect.X = val;
                    break;
            }
            // In jog mode the dot is not moved here; the worker's posted refresh applies
            // m_nextPositionRect every m_joystickTempo ms.
            if (!m_isJoystickPositionMode)
                RefreshPanelPositionJoystick();
        }

        #endregion

        #region Publics faces

        /// <summary>
        /// Flips the sign of the jog percentage computed for each axis; drawing and position
        /// mapping are unchanged.
        /// </summary>
        public void SetParameters(bool isNegativeDirectionX, bool isNegativeDirectionY)
        {
            m_negativeAxis[X] = isNegativeDirectionX;
            m_negativeAxis[Y] = isNegativeDirectionY;
        }
        #endregion
    }
}
