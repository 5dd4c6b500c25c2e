/*
 * A Windows Forms control that lets the mouse steer one or two motion axes: a square panel shows a
 * window of each axis's travel, with a dotted grid, axis lines through the stage centre and a
 * black dot at the device's reported position. Device events (position, limits, state) update a
 * pending dot rectangle and the visible window. In tracking mode, mouse offsets become target
 * positions. A background loop sends each axis an absolute move when its target changes, or a
 * relative step while the cursor presses a panel edge, then marshals a repaint to the UI thread. A
 * zoom level narrows the window around the stage centre. Mouse bindings come from
 * LoadMouseConfiguration, and only one of the enter and exit tracking bindings is attached at any
 * time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using Pelrevan.FCStepper.AppletFormInterface;
using Pelrevan.FCStepper.AppletFormHandler;

namespace Pelrevan.FCStepper.AppletToolBox
{
	public class TrackingControl : System.Windows.Forms.UserControl
	{
		//public variable
		public const int X = 0;
		/// <summary>
		/// Axis indices; every per-axis array in the control is indexed with 0 for X and 1 for Y.
		/// </summary>
		public const int Y = 1;

		//constants
		private const int MAX_AXES = 2;
		/// <summary>
		/// Period of the tracking loop in ms.
		/// </summary>
		private const int TEMPO = 100;
		/// <summary>
		/// Placeholder stage limits used until a device reports its own limits through UpdateLimit.
		/// </summary>
		private const double DEFAULT_STAGE_MIN = -1;
		private const double DEFAULT_STAGE_MAX = 1;
		private const double DEFAULT_POS_HOME = 0;
		/// <summary>
		/// Zoom level 1 shows the whole stage window; each further level halves it (see ZOOM_STEP).
		/// </summary>
		private const int DEFAULT_ZOOM_POSITION = 1;
		/// <summary>
		/// Default cap on the width of the stage window, in device units; UpdateLimit centres a
		/// window of at most this width inside the device travel.
		/// </summary>
		private const double DEFAULT_AMPLITUDE_MAX = 20;
        /// <summary>
        /// Default smallest window width that zooming may reach; divided by the stage amplitude it
        /// gives the per-axis floor of m_precisionPurcent.
        /// </summary>
        private const double DEFAULT_AMPLITUDE_MIN = 0.001;
		private const int CURSOR_HEIGHT = 5;
		private const int CURSOR_WIDTH = 5;
		private const float LINE_WIDTH_REPERE = 2;
		private const int SCALE_LENGTH = 5;
		private const int NB_DIV = 10;
		/// <summary>
		/// Six decimals, the same precision that CursorPositionToControllerPosition rounds to.
		/// </summary>
		private const string STR_FORMAT_DOUBLE = "F6";
		/// <summary>
		/// STEP_MIN is the relative step chosen when a grid segment lies between 0.00001 and 0.001
		/// units.
		/// </summary>
		private const double STEP_MAX = 1;
		private const double STEP_MIN = 0.0001;
        /// <summary>
        /// Zoom-in is allowed while either axis's precision is above PRECISION_MIN, and zoom-out
        /// while either is below PRECISION_MAX.
        /// </summary>
        private const double PRECISION_MIN = 0.000001;
        private const int PRECISION_MAX = 1;
		/// <summary>
		/// Base of the zoom power: precision = 1 / ZOOM_STEP^(level - 1).
		/// </summary>
		private const int ZOOM_STEP = 2;
		private const int ZOOM_LEVEL_MAX = 20;
		private const int WHEEL_DELTA = 120;

		//attribute
		private IAppletBaseForm m_formInterface;
        /// <summary>
        /// One device per axis; an entry stays null when no device is attached, and SelectXAxis and
        /// SelectYAxis then refuse to show that axis.
        /// </summary>
        private ITrackingDeviceInterface[] m_Device = new ITrackingDeviceInterface[MAX_AXES];
		/// <summary>
		/// Volatile because the tracking thread polls it in its loop while the UI thread sets and
		/// clears it.
		/// </summary>
		private volatile bool m_isTrackingPositionMode; 
		private Thread m_threadTrackingPosition; 
		private string m_strPrecisionFormat = STR_FORMAT_DOUBLE;
		/// <summary>
		/// Set during RefreshPanel and RefreshPanelPositionTracking, so a tracking refresh that
		/// starts while another refresh is running returns at once.
		/// </summary>
		private bool m_isRefreshing = false;
		/// <summary>
		/// Stays false until the Load event has done the first full refresh; initializeInterface
		/// and SetParameters only refresh once it is true.
		/// </summary>
		private bool m_isLoaded = false;
		/// <summary>
		/// Set when ControllerPositionToCursorPosition recentres the window, so the next tracking
		/// refresh repaints the whole panel rather than only the dot.
		/// </summary>
		private bool m_refreshCenter = false;

        //Tempo (rafraichissement et déplacement ) en ms
		private int trackingTempo = TEMPO;

		//double axis
        private double[] m_maxAmplitude = new double[MAX_AXES];
        private double[] m_minAmplitude = new double[MAX_AXES];
        /// <summary>
        /// Upper bound on the relative step chosen by UpdateAmplitudeAndIncrement; SetParameters
        /// replaces the default.
        /// </summary>
        private double m_maxIncrementalStep = 0.01;
        private bool[] m_bShowAxis = new bool[MAX_AXES];
        /// <summary>
        /// When true, the axis is mirrored inside the visible window, in both the position-to-pixel
        /// and pixel-to-position mappings.
        /// </summary>
        private bool[] m_negativeAxis = new bool[MAX_AXES];

		/// <summary>
		/// Device events write the dot's next place here; RefreshPanelPositionTracking swaps it
		/// into m_positionRect and keeps the old one in m_positionRectPrevious so only their union
		/// is repainted.
		/// </summary>
		private Rectangle m_nextPositionRect;
		private Rectangle m_positionRect;
		private Rectangle m_positionRectPrevious;
		/// <summary>
		/// Holds the dot coordinate of an axis while that axis is hidden, so SelectAxis can restore
		/// it when the axis is shown again.
		/// </summary>
		private Rectangle m_positionRectSaved;        
        /// <summary>
        /// Pixel range of the panel per axis (min is always 0). m_RATIO scales the dot size after
        /// resizes and starts at 1.
        /// </summary>
        private int[] m_MIN = new int[MAX_AXES];
        private int[] m_MAX = new int[MAX_AXES];
        private double[] m_LENGTH = new double[MAX_AXES];
        private double[] m_RATIO = new double[MAX_AXES];
        private double[] m_GRID_STEP = new double[MAX_AXES];
        /// <summary>
        /// Fraction of the stage amplitude that is visible per axis (1 is the whole stage). The Min
        /// array holds its floor, m_minAmplitude / m_stageAmplitude.
        /// </summary>
        private double[] m_precisionPurcent = new double[MAX_AXES];
        private double[] m_precisionPurcentMin = new double[MAX_AXES];
		/// <summary>
		/// Panel centre in pixels; a hidden axis pins the dot and the cursor to this coordinate.
		/// </summary>
		private Point m_centerPoint = new Point();
		private Point m_lastPoint = new Point();
		/// <summary>
		/// Pixel where the mouse was placed at the last refresh; mouse moves in tracking mode are
		/// measured as offsets from it.
		/// </summary>
		private Point m_mousePositionStart = new Point();
		private Point m_mousePositionEnd = new Point();
		private Point m_mousePositionCurrent = new Point();
		private Point m_mousePositionPrevious = new Point();

        /// <summary>
        /// m_cursor is the pixel of the target derived from the mouse, m_cursorTargetPosition the
        /// baseline pixel it is offset from, and m_cursorCurrentPosition the pixel of the reported
        /// device position.
        /// </summary>
        private double[] m_cursor = new double[MAX_AXES];
        private double[] m_cursorTargetPosition = new double[MAX_AXES];
        private double[] m_cursorCurrentPosition = new double[MAX_AXES];
        /// <summary>
        /// -1, 0 or +1 per axis, set by CheckIncrementMode when the cursor presses a panel edge; a
        /// non-zero value makes the tracking loop step relatively.
        /// </summary>
        private int[] m_IncrementDirection = new int[MAX_AXES];
        /// <summary>
        /// Relative step per loop tick, chosen by UpdateAmplitudeAndIncrement from the window
        /// width.
        /// </summary>
        private double[] m_IncrementValue = new double[MAX_AXES];

        /// <summary>
        /// Target in device units derived from the mouse; the previous value is the last target
        /// actually sent, so an unchanged target is not sent again.
        /// </summary>
        private double[] m_currentTargetPosition = new double[MAX_AXES];
        private double[] m_previousTargetPosition = new double[MAX_AXES];

        private double[] m_currentPosition = new double[MAX_AXES];
        /// <summary>
        /// The visible window per axis: min, max, centre, width and grid segment (width / 10).
        /// </summary>
        private double[] m_currentMinPosition = new double[MAX_AXES];
        private double[] m_currentMaxPosition = new double[MAX_AXES];
        private double[] m_currentCenterPosition = new double[MAX_AXES];
        private double[] m_currentAmplitude = new double[MAX_AXES];
        private double[] m_currentScale = new double[MAX_AXES];

        /// <summary>
        /// The stage window is the device travel trimmed to at most m_maxAmplitude and centred; the
        /// Device arrays keep the raw limits the device reported.
        /// </summary>
        private double[] m_stageMinPosition = new double[MAX_AXES];
        private double[] m_stageMaxPosition = new double[MAX_AXES];
        private double[] m_stageMinPositionDevice = new double[MAX_AXES];
        private double[] m_stageMaxPositionDevice = new double[MAX_AXES];
        private double[] m_stageCenterPosition = new double[MAX_AXES];
        private double[] m_stageAmplitude = new double[MAX_AXES];

        //Zoom
		private int m_zoomPosition;
		/// <summary>
		/// Stored so MoveModeStart and MoveModeStop can swap the enter and exit bindings later.
		/// </summary>
		private MouseConfiguration m_mouseConfiguration; 
		private MouseEventManager mouseEventManager;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelPositionTracking;
		private System.Windows.Forms.Label labelAmplitudeX;
		private System.Windows.Forms.Label labelAmplitudeY;
		private System.Windows.Forms.ProgressBar progressBarSensibility;
		private System.Windows.Forms.Label labelSensibility;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.ToolTip toolTipSensibility;

		/// <summary>
		/// Backing delegate for MemorizeCurrentPosition; OnMemorizeCurrentPosition invokes it.
		/// </summary>
		private VoidHandler m_memorizeCurrentPosition = null;
		public event VoidHandler MemorizeCurrentPosition
		{
			add { m_memorizeCurrentPosition += value; }
			remove { m_memorizeCurrentPosition -= value; }
		}

		[DefaultValue(DEFAULT_ZOOM_POSITION)]
		public int ZoomPosition
		{
			get
			{
				return m_zoomPosition;
			}
			// Zoom level z gives precision 1/2^(z-1). z=1 gives 1 (whole stage), z=3 gives 0.25
			// and z=20 gives about 1.9e-6. Values above 20 are clamped, and values below 1 fall
			// back to 1.
			set
			{
				m_zoomPosition = value;
				
                if (m_zoomPosition > ZOOM_LEVEL_MAX)
					m_zoomPosition = ZOOM_LEVEL_MAX;
                if (m_zoomPosition < DEFAULT_ZOOM_POSITION)
					m_zoomPosition = DEFAULT_ZOOM_POSITION;

				double precision = 1.0 / Math.Pow(ZOOM_STEP, m_zoomPosition - DEFAULT_ZOOM_POSITION);

				// Each axis is floored at its own minimum precision, so zooming never shows less
				// than m_minAmplitude. Example: min amplitude 0.001 on a stage of 2 gives a floor
				// of 0.0005; level 12 (about 0.000488) is raised to 0.0005.
				if (precision < m_precisionPurcentMin[0])
					m_precisionPurcent[0] = m_precisionPurcentMin[0];
				else
					m_precisionPurcent[0] = precision;

                if (precision < m_precisionPurcentMin[1])
                    m_precisionPurcent[1] = m_precisionPurcentMin[1];
                else
                    m_precisionPurcent[1] = precision;

				//affichage pourcent précision precision
				double sensibility = 100.0 - precision * 100.0;
				// The bar shows 100 minus the level-based precision in percent, truncated: level 1
				// gives 0, level 3 gives 75. It is computed from that precision, not from the
				// floored m_precisionPurcent values.
				progressBarSensibility.Value = (int)sensibility;
				toolTipSensibility.SetToolTip(progressBarSensibility, sensibility.ToString("F2", CultureInfo.CurrentCulture.NumberFormat) + "%");
			}
		}

		/// <summary>
		/// Write-only; the drawing methods use it only for logging drawing overflows.
		/// </summary>
		public IAppletBaseForm FormInterface
		{
			set
			{
				m_formInterface = value;
			}
		}

        /// <summary>
        /// Ends tracking mode when, during tracking, a state change leaves that axis's device
        /// disabled.
        /// </summary>
        private void Device_ControllerStateChanged(int axis, string newError, int newState)
        {
            if (m_isTrackingPositionMode)
            {
                if (m_Device[axis].IsDisabled())
                    StopTrackPosition();
            }
        }

        /// <summary>
        /// New travel limits reshape the stage window, and the panel is redrawn straight away.
        /// </summary>
        private void Device_LimitChanged(int axis, double newLeftEndOfRun, double newRightEndOfRun)
        {
            UpdateLimit(axis, newLeftEndOfRun, newRightEndOfRun);
            RefreshPanel();
        }

        /// <summary>
        /// Records the raw device limits, then trims the stage window symmetrically to at most
        /// m_maxAmplitude. Example: limits -50 to 50 with a max of 20 give border (100 - 20) / 2 =
        /// 40, stage -10 to 10, centre 0.
        /// </summary>
        private void UpdateLimit(int axis, double newLeftEndOfRun, double newRightEndOfRun)
        {
            double border = 0;
            m_stageMinPositionDevice[axis] = newLeftEndOfRun;
            m_stageMaxPositionDevice[axis] = newRightEndOfRun;

            // A zero maximum amplitude means no trimming: the full device span is used. Both axes
            // are checked here, whichever axis raised the change.
            if (m_maxAmplitude[0] == 0)
                m_maxAmplitude[0] = m_stageMaxPositionDevice[0] - m_stageMinPositionDevice[0];
            if (m_maxAmplitude[1] == 0)
                m_maxAmplitude[1] = m_stageMaxPositionDevice[1] - m_stageMinPositionDevice[1];

            // The border stays 0 when the travel already fits, and the stage window is then the
            // whole travel.
            if (newRightEndOfRun - newLeftEndOfRun > m_maxAmplitude[axis])
            {
                m_stageAmplitude[axis] = m_maxAmplitude[axis];
                border = ((newRightEndOfRun - newLeftEndOfRun) - m_maxAmplitude[axis]) / 2;
            }
            else
                m_stageAmplitude[axis] = newRightEndOfRun - newLeftEndOfRun;

            // Clipped stage window; ZoomPosition and UpdatePanelLimits narrow the visible window
            // inside it.
            m_stageMinPosition[axis] = newLeftEndOfRun + border;

            m_stageMaxPosition[axis] = newRightEndOfRun - border;
            m_stageCenterPosition[axis] = m_stageMinPosition[axis] + m_stageAmplitude[axis] / 2;
        }

        /// <summary>
        /// Stores the reported position and the device's display format, and computes where the dot
        /// goes next. The first conversion (centre mode) may recentre the window; the second gives
        /// the rectangle's top-left coordinate.
        /// </summary>
        private void Device_PositionChanged(int axis, double newPosition, string strFormat)
        {
            int col;

            m_strPrecisionFormat = strFormat;
            m_currentPosition[axis] = newPosition;

            //Rectangle next place
            m_nextPositionRect.Height = m_positionRect.Height;
            m_nextPositionRect.Width = m_positionRect.Width;

            // A hidden axis maps position 0 instead, keeping the dot on a fixed line.
            if (m_bShowAxis[axis])
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, newPosition, true, false);
                col = ControllerPositionToCursorPosition(axis, newPosition, false, true);
            }
            else
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, 0, true, false);
                col = ControllerPositionToCursorPosition(axis, 0, false, true);
            }

            // Only the coordinate of the reporting axis changes; the other keeps its pending
            // value.
            switch (axis)
            {
                case 0:
                    m_nextPositionRect.X = col;
                    break;
                case 1:
                    m_nextPositionRect.Y = col;
                    break;
            }

            //refreshing
            if (!m_isTrackingPositionMode)
                RefreshPanelPositionTracking();
        }

		/// <summary>
		/// InitializeComponent must run first, because the mouse manager and the layout code both
		/// use the designer-created panel.
		/// </summary>
		public TrackingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mouseEventManager = new MouseEventManager(panelPositionTracking);
			this.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();

			// Sets pixel bounds, default zoom and stage, and leaves both axes shown; SelectAxis
			// acts only on a change, so the two calls below do nothing when both flags are already
			// true.
			initializePanelPositionTracking();

            SelectAxis(0, true);
            SelectAxis(1, true);
		}

        /// <summary>
        /// Initialize the device
        /// </summary>
        /// <param name="axis">X = 0/Y = 1</param>
        public void initializeInterface(int axis, ITrackingDeviceInterface dev)
        {
            // Handlers are detached from any previous device so it stops driving this control. A
            // new delegate for the same instance and method compares equal, so -= removes the
            // earlier subscription.
            if (m_Device[axis] != null)
            {
                m_Device[axis].PositionChanged -= new ChangedPositionHandler(Device_PositionChanged);
                m_Device[axis].LimitChanged -= new ChangedLimitHandler(Device_LimitChanged);
                m_Device[axis].ControllerStateChanged -= new ChangedStateHandler(Device_ControllerStateChanged);
            }

            m_Device[axis] = dev;

            if (m_Device[axis] != null)
            {
                // The handlers below index every per-axis array with the axis argument they
                // receive.
                m_Device[axis].Axis = axis;

                m_Device[axis].PositionChanged += new ChangedPositionHandler(Device_PositionChanged);
                m_Device[axis].LimitChanged += new ChangedLimitHandler(Device_LimitChanged);
                m_Device[axis].ControllerStateChanged += new ChangedStateHandler(Device_ControllerStateChanged);
            }

            // With a device, the stage window comes from its limits and the axis is shown; without
            // one, the axis is hidden.
            if (m_Device[axis] != null)
            {
                UpdateLimit(axis, m_Device[axis].GetLeftEndOfRun(), m_Device[axis].GetRightEndOfRun());
                SelectAxis(axis, true);
            }
            else
            {
                SelectAxis(axis, false);
            }

            // Resets targets, positions and the visible window of this axis to the stage window
            // just computed.
            initializeAxis(axis);

            // Before Load the first full refresh is still pending, so nothing is redrawn here.
            if (m_isLoaded)
            {
                RefreshPanel();
            }
        }

        /// <summary>
        /// Puts an axis back to its rest state: position and targets at 0, no increment, visible
        /// window equal to the stage window, and the dot at the panel centre. Both axes' zoom
        /// floors are recomputed from the current stage amplitudes.
        /// </summary>
        void initializeAxis(int axis)
        {
            labelAmplitudeX.Visible = m_bShowAxis[0];
            labelAmplitudeY.Visible = m_bShowAxis[1];

            m_currentTargetPosition[axis] = 0;
            m_currentPosition[axis] = 0;
            m_previousTargetPosition[axis] = 0;

            m_currentMinPosition[axis] = m_stageMinPosition[axis];
            m_currentMaxPosition[axis] = m_stageMaxPosition[axis];
            m_currentCenterPosition[axis] = m_stageCenterPosition[axis];
            m_currentAmplitude[axis] = m_stageAmplitude[axis];
            // Grid segment, one tenth of the window (NB_DIV divisions).
            m_currentScale[axis] = m_stageAmplitude[axis] / NB_DIV;

            m_precisionPurcentMin[0] = m_minAmplitude[0] / m_stageAmplitude[0];
            m_precisionPurcentMin[1] = m_minAmplitude[1] / m_stageAmplitude[1];

            m_IncrementDirection[axis] = 0;
            m_IncrementValue[axis] = 0;
            m_cursor[axis] = 0;
            m_cursorTargetPosition[axis] = 0;

            if (axis == 0)
                m_cursorCurrentPosition[axis] = m_centerPoint.X;
            else 
                m_cursorCurrentPosition[axis] = m_centerPoint.Y;
        }
		
		private void initializePanelPositionTracking()
		{
			// With the designer's 270 x 270 panel this gives a length of 270, a grid step of 27
			// and a centre of (135, 135).
			m_MIN[0] = 0;
            m_MIN[1] = 0;
            m_MAX[0] = panelPositionTracking.Width;
            m_MAX[1] = panelPositionTracking.Height;
            m_LENGTH[0] = m_MAX[0] - m_MIN[0];
            m_LENGTH[1] = m_MAX[1] - m_MIN[1];
            m_RATIO[0] = 1;
            m_RATIO[1] = 1;
            m_GRID_STEP[0] = m_LENGTH[0] / NB_DIV;
            m_GRID_STEP[1] = m_LENGTH[1] / NB_DIV;
            m_centerPoint.X = (int)(m_LENGTH[0] / 2);
            m_centerPoint.Y = (int)(m_LENGTH[1] / 2);

			// Goes through the setter, so the progress bar is also set; the zoom floors are still
			// 0 here, so precision 1 is applied unchanged.
			ZoomPosition = DEFAULT_ZOOM_POSITION;
			
            labelAmplitudeX.Visible = m_bShowAxis[0];
            labelAmplitudeY.Visible = m_bShowAxis[1];
            // Placeholder stage; UpdateLimit overwrites these values as soon as a device is
            // attached.
            m_stageMinPosition[0] = DEFAULT_STAGE_MIN;
            m_stageMinPosition[1] = DEFAULT_STAGE_MIN;
            m_stageMaxPosition[0] = DEFAULT_STAGE_MAX;
            m_stageMaxPosition[1] = DEFAULT_STAGE_MAX;

            m_stageMinPositionDevice[0] = DEFAULT_STAGE_MIN;
            m_stageMinPositionDevice[1] = DEFAULT_STAGE_MIN;
            m_stageMaxPositionDevice[0] = DEFAULT_STAGE_MAX;
            m_stageMaxPositionDevice[1] = DEFAULT_STAGE_MAX;

            m_maxAmplitude[0] = DEFAULT_AMPLITUDE_MAX;
            m_maxAmplitude[1] = DEFAULT_AMPLITUDE_MAX;

            m_minAmplitude[0] = DEFAULT_AMPLITUDE_MIN;
            m_minAmplitude[1] = DEFAULT_AMPLITUDE_MIN;

            m_stageAmplitude[0] = m_maxAmplitude[0];
            m_stageAmplitude[1] = m_maxAmplitude[1];

            m_stageCenterPosition[0] = m_stageMinPosition[0] + m_stageAmplitude[0] / 2;
            m_stageCenterPosition[1] = m_stageMinPosition[1] + m_stageAmplitude[1] / 2;

            m_bShowAxis[0] = true;
            m_bShowAxis[1] = true;

            m_negativeAxis[0] = false;
            m_negativeAxis[1] = false;

            //initialize all axis
            for (int axis = 0; axis < MAX_AXES; axis++)
            {
                initializeAxis(axis);
            }
		}

		/// <summary>
		/// While tracking, the enter binding is removed and the exit binding added; otherwise the
		/// reverse. Callers pass the flag after changing it. Each binding is touched only if both
		/// its button and its event are configured.
		/// </summary>
		private void AddRemoveEnterExitPositionTracking(MouseConfiguration mouseConfiguration, bool tracking)
		{
			if ((mouseConfiguration.EnterPositionTracking.MouseButtonSpecified) && (mouseConfiguration.EnterPositionTracking.MouseEventSpecified))
			{
				if (tracking)
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionTracking.MouseButton)][mouseConfiguration.EnterPositionTracking.MouseEvent] -= new MouseEventHandler(this.MoveModeStart);
				else
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionTracking.MouseButton)][mouseConfiguration.EnterPositionTracking.MouseEvent] += new MouseEventHandler(this.MoveModeStart);
			}
			if ((mouseConfiguration.ExitPositionTracking.MouseButtonSpecified) && (mouseConfiguration.ExitPositionTracking.MouseEventSpecified))
			{
				if (tracking)
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionTracking.MouseButton)][mouseConfiguration.ExitPositionTracking.MouseEvent] += new MouseEventHandler(this.MoveModeStop);
				else
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionTracking.MouseButton)][mouseConfiguration.ExitPositionTracking.MouseEvent] -= new MouseEventHandler(this.MoveModeStop);

			}
		}

		/// <summary>
		/// Rebuilds every binding from scratch: clearing first avoids piling up duplicate handlers
		/// when a configuration is loaded twice.
		/// </summary>
		public void LoadMouseConfiguration(MouseConfiguration mouseConfiguration)
		{
			mouseEventManager.ClearMouseEvents();

			//save reference
			m_mouseConfiguration = mouseConfiguration;

			//Enter and exit tracking
			AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);

			//Select XAxis
			if ((mouseConfiguration.SelectXaxis.MouseButtonSpecified) && (mouseConfiguration.SelectXaxis.MouseEventSpecified))
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectXaxis.MouseButton)][mouseConfiguration.SelectXaxis.MouseEvent] += new MouseEventHandler(this.SelectXAxis);
			//Select YAxis
			if ((mouseConfiguration.SelectYaxis.MouseButtonSpecified) && (mouseConfiguration.SelectYaxis.MouseEventSpecified))
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectYaxis.MouseButton)][mouseConfiguration.SelectYaxis.MouseEvent] += new MouseEventHandler(this.SelectYAxis);

			//Increase sensibility
			if ((mouseConfiguration.IncreaseSensibility.MouseButtonSpecified) && (mouseConfiguration.IncreaseSensibility.MouseEventSpecified))
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.IncreaseSensibility.MouseButton)][mouseConfiguration.IncreaseSensibility.MouseEvent] += new MouseEventHandler(this.IncreaseSensibility);
			//Decrease sensibility
			if ((mouseConfiguration.DecreaseSensibility.MouseButtonSpecified) && (mouseConfiguration.DecreaseSensibility.MouseEventSpecified))
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.DecreaseSensibility.MouseButton)][mouseConfiguration.DecreaseSensibility.MouseEvent] += new MouseEventHandler(this.DecreaseSensibility);

			// Each action is bound only when both its button and its event are specified;
			// otherwise it has no mouse trigger.
			if ((mouseConfiguration.MemorizeCurrentPosition.MouseButtonSpecified) && (mouseConfiguration.MemorizeCurrentPosition.MouseEventSpecified))
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.MemorizeCurrentPosition.MouseButton)][mouseConfiguration.MemorizeCurrentPosition.MouseEvent] += new MouseEventHandler(this.OnMemorizeCurrentPosition);
		}

		//Dessine la grille
        private void drawGrid(PaintEventArgs e)
		{
            // Draws 9 inner lines per axis (columns 1 to 9), e.g. at 27, 54 … 243 on a 270-pixel
            // panel. The pen is disposed at the end.
            Pen p = new Pen(Brushes.LightGray);
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			//vertical lines
            if (m_bShowAxis[0])
            {
                // With only X shown, short ticks of ±SCALE_LENGTH pixels cross the horizontal
                // centre line instead of full-height lines.
                if (!m_bShowAxis[1])
                {
                    for (int col = 1; col < NB_DIV; col++)
                        e.Graphics.DrawLine(p, (float)(m_GRID_STEP[0] * col), (m_centerPoint.Y + SCALE_LENGTH), (float)(m_GRID_STEP[0] * col), (m_centerPoint.Y - SCALE_LENGTH));
                }
                else
                {
                    for (int col = 1; col < NB_DIV; col++)
                        e.Graphics.DrawLine(p, (float)(m_GRID_STEP[0] * col), m_MIN[1], (float)(m_GRID_STEP[0] * col), m_MAX[1]);
                }
            }

			//horizontal lines
            if (m_bShowAxis[1])
            {
                // The same rule for Y: ticks on the vertical centre line when X is hidden.
                if (!m_bShowAxis[0])
                {
                    for (int row = 1; row < NB_DIV; row++)
                        e.Graphics.DrawLine(p, (m_centerPoint.X - SCALE_LENGTH), (float)(m_GRID_STEP[1] * row), (m_centerPoint.X + SCALE_LENGTH), (float)(m_GRID_STEP[1] * row));
                }
                else
                {
                    for (int row = 1; row < NB_DIV; row++)
                        e.Graphics.DrawLine(p, m_MIN[0], (float)(m_GRID_STEP[1] * row), m_MAX[0], (float)(m_GRID_STEP[1] * row));
                }
            }

			p.Dispose();
		}

        /// <summary>
        /// Convert a controller position to cursor position
        /// </summary>
        /// <param name="axis">X = 0, Y = 1</param>
        /// <param name="ControllerPosition">controller position</param>
        /// <param name="bCenterPosition">final position is center of current min max or not</param>
        /// <param name="bRectangleCoord">final position is rectangle coordinates or cursor</param>
        /// <returns>cursor position</returns>
        private int ControllerPositionToCursorPosition(int axis, double ControllerPosition, bool bCenterPosition, bool bRectangleCoord)

        {
            //new rectangle position
            int CursorPosition = 0;

            //specify the position is with stage min max
            if (ControllerPosition >= m_stageMinPositionDevice[axis] && ControllerPosition <= m_stageMaxPositionDevice[axis])
            {
                // Positions outside the device limits skip the mapping and return 0. In centre
                // mode, a position on or beyond an edge of the window moves the window to centre
                // on it, keeping its width, then pushes it back inside the device limits.
                if (bCenterPosition && (ControllerPosition <= m_currentMinPosition[axis] || ControllerPosition >= m_currentMaxPosition[axis]))
                {
                    double p = m_currentAmplitude[axis] / 2;
                    m_currentMinPosition[axis] = ControllerPosition - p;
                    m_currentMaxPosition[axis] = ControllerPosition + p;

                    // Example: width 4, position -9, device limits -10 to 10: the window becomes
                    // -11 to -7, so max gains 1 (to -6) and min becomes -10.
                    if (m_currentMinPosition[axis] < m_stageMinPositionDevice[axis])
                    {
                        m_currentMaxPosition[axis] += m_stageMinPositionDevice[axis] - m_currentMinPosition[axis];
                        m_currentMinPosition[axis] = m_stageMinPositionDevice[axis];
                    }

                    if (m_currentMaxPosition[axis] > m_stageMaxPositionDevice[axis])
                    {
                        m_currentMinPosition[axis] -= m_currentMaxPosition[axis] - m_stageMaxPositionDevice[axis];
                        m_currentMaxPosition[axis] = m_stageMaxPositionDevice[axis];
                    }

                    // Update amplitude and increment
                    UpdateAmplitudeAndIncrement(
                        ref m_currentMinPosition[axis],
                        ref m_currentMaxPosition[axis],
                        ref m_currentCenterPosition[axis],
                        ref m_currentAmplitude[axis],
                        ref m_currentScale[axis],
                        ref m_IncrementValue[axis]);

                    // Refresh panel center
                    m_refreshCenter = true;
                }

                //inversion du sens
                if (m_negativeAxis[axis])
                    ControllerPosition = m_currentMaxPosition[axis] - ControllerPosition + m_currentMinPosition[axis];

                // X grows rightward from the window min; Y is measured from the window max, so
                // larger positions sit higher. Example: window -10 to 10, 270 pixels, position 5
                // gives X = 15 * 270 / 20 = 202 and Y = 5 * 270 / 20 = 67 after truncation.
                switch (axis)
                {
                    case 0:
                        CursorPosition = (int)(m_MIN[axis] + (Math.Abs(ControllerPosition - m_currentMinPosition[axis]) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis])));

                        // Rectangle mode subtracts half the dot size, so the result is the
                        // top-left corner of a dot centred on the position.
                        if (bRectangleCoord)
                            CursorPosition -= m_positionRect.Width / 2;
                        break;

                    case 1:
                        CursorPosition = (int)(m_MIN[axis] + (Math.Abs(m_currentMaxPosition[axis] - ControllerPosition) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis])));

                        if (bRectangleCoord)
                            CursorPosition -= m_positionRect.Height / 2;
                        break;
                }
            }

            // Returns 0 when the position lies outside the device limits.
            return CursorPosition;
        }

        /// <summary>
        /// Convert a cursor position to controller position
        /// </summary>
        /// <param name="axis">X = 0, Y = 1</param>
        /// <param name="CursorPosition">cursor position</param>
        /// <returns>controller position (mm or deg)</returns>
        private double CursorPositionToControllerPosition(int axis, double CursorPosition)
		{
			// The pixel is snapped to the upper edge of one of ITEM_MAX (100) equal bands, so
			// results move in steps of about one hundredth of the window.
			double ControllerPosition = 0;
			int ITEM_MAX = 100;

            //inversion du sens
            if (m_negativeAxis[axis])
                CursorPosition = m_MAX[axis] - CursorPosition + m_MIN[axis];

            // Mirroring happens in pixels, before the band snapping.
            int row;
            switch(axis)
			{
                case 0:
                    // The band edge is computed in integer arithmetic. Example: 270-pixel panel,
                    // cursor 100: band = (int)(10000 / 270) = 37, edge = 270 * 38 / 100 = 102, and
                    // window -10 to 10 gives -10 + 102 * 20 / 270 = -2.444444.
                    row = (int)(ITEM_MAX * ((CursorPosition - m_MIN[0])) / (m_MAX[0] - m_MIN[0]));
                    CursorPosition = ((m_MAX[0] - m_MIN[0]) * (row + 1)) / ITEM_MAX;

                    // Strict interior test for X: an edge at or below 0 gives the window min, and
                    // one at or beyond the panel width gives the window max. Cursor 0 snaps to
                    // edge 2, not 0.
                    if ((CursorPosition > m_MIN[0]) && (CursorPosition < m_MAX[0]))
                        ControllerPosition = m_currentMinPosition[0] + ((CursorPosition - m_MIN[0]) * (m_currentMaxPosition[0] - m_currentMinPosition[0]) / (m_MAX[0] - m_MIN[0]));
                    else if (CursorPosition <= m_MIN[0])
                        ControllerPosition = m_currentMinPosition[0];
                    else
                        ControllerPosition = m_currentMaxPosition[0];
                    break;
                case 1:
                    //en y l 'origine du graphe est sur le max stage
                    row = (int)(ITEM_MAX * ((CursorPosition - m_MIN[1])) / (m_MAX[1] - m_MIN[1]));
                    // Same banding for Y; with the same numbers, cursor 100 gives -10 + (270 -
                    // 102) * 20 / 270 = 2.444444, since pixel rows count downward from the window
                    // max.
                    CursorPosition = ((m_MAX[1] - m_MIN[1]) * (row + 1 )) / ITEM_MAX;

                    // Inclusive test; the fallbacks map pixels above the panel to the window max
                    // and pixels below it to the window min.
                    if (CursorPosition >= m_MIN[1] && CursorPosition <= m_MAX[1])
                        ControllerPosition = m_currentMinPosition[1] + ((m_MAX[1] - CursorPosition) * (m_currentMaxPosition[1] - m_currentMinPosition[1]) / (m_MAX[1] - m_MIN[1]));
                    else if (CursorPosition <= m_MIN[1])
                        ControllerPosition = m_currentMaxPosition[1];
                    else
                        ControllerPosition = m_currentMinPosition[1];

					break;
			}

			// Rounded to six decimals, matching the F6 display format.
			ControllerPosition = Math.Round(ControllerPosition, 6);
			return ControllerPosition;
		}
	
		//Redimensionne le panel du déplacement
		private void resizePanelMouseMove()
		{
            // The old lengths and ratios let the dot size scale with the panel: the ratio becomes
            // new length / original length, so 270 to 540 pixels gives a ratio of 2 and a 10 x 10
            // dot.
            double oldLenghthX = m_LENGTH[0];
            double oldLenghthY = m_LENGTH[1];
            double oldRatioX = m_RATIO[0];
            double oldRatioY = m_RATIO[1];

            m_MIN[0] = 0;
            m_MIN[1] = 0;
            m_MAX[0] = panelPositionTracking.Size.Width;
            m_MAX[1] = panelPositionTracking.Size.Height;
            m_LENGTH[0] = m_MAX[0] - m_MIN[0];
            m_LENGTH[1] = m_MAX[1] - m_MIN[1];
            m_RATIO[0] = (oldRatioX / oldLenghthX) * m_LENGTH[0];
            m_RATIO[1] = (oldRatioY / oldLenghthY) * m_LENGTH[1];

            // grid steps
            m_GRID_STEP[0] = m_LENGTH[0] / NB_DIV;
            m_GRID_STEP[1] = m_LENGTH[1] / NB_DIV;

            // center position
            m_centerPoint.X = (int)(m_LENGTH[0] / 2);
            m_centerPoint.Y = (int)(m_LENGTH[1] / 2);
            // The device position is not mapped here; the dot and the cursor go to the centre of
            // the resized panel.
            m_cursorCurrentPosition[0] = m_centerPoint.X;
            m_cursorCurrentPosition[1] = m_centerPoint.Y;

            // Position rectangle (mouse cursor)
            m_positionRect.X = (int)(m_cursorCurrentPosition[0] - m_positionRect.Width / 2);
            m_positionRect.Y = (int)(m_cursorCurrentPosition[1] - m_positionRect.Height / 2);

            m_positionRect.Height = (int)(CURSOR_HEIGHT * m_RATIO[1]);
            m_positionRect.Width = (int)(CURSOR_WIDTH * m_RATIO[0]);

            // Keeps the pending rectangle in step, so the next tracking refresh does not swap in a
            // stale size or position.
            m_nextPositionRect = m_positionRect;

            // The visible window goes back to the full stage window; the next RefreshPanel applies
            // the zoom again through UpdatePanelLimits.
            for (int axis = 0; axis < MAX_AXES; axis++)
            {
                m_currentMinPosition[axis] = m_stageMinPosition[axis];
                m_currentMaxPosition[axis] = m_stageMaxPosition[axis];
                UpdateAmplitudeAndIncrement(
                        ref m_currentMinPosition[axis],
                        ref m_currentMaxPosition[axis],
                        ref m_currentCenterPosition[axis],
                        ref m_currentAmplitude[axis],
                        ref m_currentScale[axis],
                        ref m_IncrementValue[axis]);
            }
		}

        /// <summary>
        /// Fills the dot at m_positionRect in black.
        /// </summary>
        private void drawCurrentPosition(PaintEventArgs e)
		{ 
			try 
			{ 
				SolidBrush p = new SolidBrush(Color.Black);
				e.Graphics.FillEllipse(p, m_positionRect);
				p.Dispose();
			} 
			catch (System.OverflowException) 
			{ 
				// An overflow raised while filling the dot is logged only when the form interface
				// has a log.
				if (m_formInterface.ConexLog != null) 
					m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing current position.");
			}
		}
		
		// Dessine le repère
        private void drawRepere(PaintEventArgs e)
		{
			// Draws the axis lines through the stage centre, each only while that centre lies
			// inside the visible window. The conversions run without centre mode, so drawing never
			// moves the window.
			try 
			{
                Pen pen = new Pen(Brushes.LightGray);

				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				pen.Width = LINE_WIDTH_REPERE;
				int col = ControllerPositionToCursorPosition(0, m_stageCenterPosition[0], false, false);
				int row = ControllerPositionToCursorPosition(1, m_stageCenterPosition[1], false, false);

				// With X shown, a full-width line at the centre's Y pixel, or the panel's
				// horizontal midline when Y is hidden.
				if (m_bShowAxis[0])
				{
					if (m_bShowAxis[1])
					{
						if (m_stageCenterPosition[1] >= m_currentMinPosition[1] && m_stageCenterPosition[1] <= m_currentMaxPosition[1])
							e.Graphics.DrawLine(pen, m_MIN[0], row, m_MAX[0], row);
					}
					else
					{
						e.Graphics.DrawLine(pen, m_MIN[0], m_centerPoint.Y, m_MAX[0], m_centerPoint.Y);
					}
				}
				else
				{
					// With X hidden, painting itself pins the dot and the X cursor values to the
					// panel centre column and draws only a short horizontal tick.
					m_positionRect.X = m_centerPoint.X - m_positionRect.Width / 2;
					m_cursorCurrentPosition[0] = m_centerPoint.X;
                    m_cursorTargetPosition[0] = m_centerPoint.X;

					if (m_stageCenterPosition[1] >= m_currentMinPosition[1] && m_stageCenterPosition[1] <= m_currentMaxPosition[1])
					   e.Graphics.DrawLine(pen, m_centerPoint.X - SCALE_LENGTH, m_centerPoint.Y, m_centerPoint.X + SCALE_LENGTH, m_centerPoint.Y);
				}

				if (m_bShowAxis[1])
				{
					if (m_bShowAxis[0])
					{
						if (m_stageCenterPosition[0] >= m_currentMinPosition[0] && m_stageCenterPosition[0] <= m_currentMaxPosition[0])
							e.Graphics.DrawLine(pen, col, m_MIN[1], col, m_MAX[1]);
					}
					else
					{
						e.Graphics.DrawLine(pen, m_centerPoint.X, m_MIN[1], m_centerPoint.X, m_MAX[1]);
					}
				}
				else
				{
					// The same for a hidden Y: the dot and the Y cursor values are pinned to the
					// centre row.
					m_positionRect.Y = m_centerPoint.Y - m_positionRect.Height / 2;
					m_cursorCurrentPosition[1] = m_centerPoint.Y;
                    m_cursorTargetPosition[1] = m_centerPoint.Y;

					if (m_stageCenterPosition[0] >= m_currentMinPosition[0] && m_stageCenterPosition[0] <= m_currentMaxPosition[0])
						e.Graphics.DrawLine(pen, m_centerPoint.X, m_centerPoint.Y - SCALE_LENGTH, m_centerPoint.X, m_centerPoint.Y + SCALE_LENGTH);
				}
				pen.Dispose();
			}
            catch (System.OverflowException)
            {
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing repere.");
            }
			catch (System.NullReferenceException)
			{
                if (m_formInterface.ConexLog != null)
                    m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Null Reference exception occured when drawing repere.");
			}
		}

		// Update rectangle (precedent position) with bouth of its limits
        private void UpdatePanelLimits()
		{
			// Save previous position
            int[] cursorPosition = new int[MAX_AXES];
            // The dot coordinates are kept as they are for any axis whose window is not recomputed
            // below.
            cursorPosition[0] = m_positionRect.X;
            cursorPosition[1] = m_positionRect.Y;

            // Retrieve "real" position
			m_positionRect.Height = CURSOR_HEIGHT;
			m_positionRect.Width = CURSOR_WIDTH;

            for (int axis = 0; axis < MAX_AXES; axis++)
            {
                if (m_bShowAxis[axis])
                {
                    //Amplitude du graphe
                    double amplitude = (m_stageAmplitude[axis] - m_stageAmplitude[axis] * m_precisionPurcent[axis]) / 2;
                    // Example: stage -10 to 10, precision 0.25: amplitude (20 - 5) / 2 = 7.5, so
                    // the window is -2.5 to 2.5.
                    double minGraph = m_stageMinPosition[axis] + amplitude;
                    double maxGraph = m_stageMaxPosition[axis] - amplitude;

                    // Holds whenever the precision is at most 1, since the trimmed amplitude is
                    // then non-negative.
                    if (minGraph >= m_stageMinPosition[axis] && maxGraph <= m_stageMaxPosition[axis])
                    {
                            m_currentMinPosition[axis] = minGraph;
                            m_currentMaxPosition[axis] = maxGraph;

                            //update amplitude incrément max Step
                            UpdateAmplitudeAndIncrement(
                              ref m_currentMinPosition[axis],
                              ref m_currentMaxPosition[axis],
                              ref m_currentCenterPosition[axis],
								  ref m_currentAmplitude[axis],
                              ref m_currentScale[axis],
							  ref m_IncrementValue[axis]);

                            // Centre mode first, so the window slides to contain the current
                            // position; then the dot's top-left corner is computed in that window.
                            m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], true, false);
                            cursorPosition[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], false, true);
					}

                    double panelCenter = m_currentMinPosition[axis] + m_currentAmplitude[axis] / 2;
                    switch (axis)
                    {
                        case 0:
                            //new rectangle position
                            m_positionRect.X = cursorPosition[axis];

                            //label
                            labelAmplitudeX.Text = m_currentAmplitude[axis].ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);
                            break;
                        case 1:
                            //new rectangle position
                            m_positionRect.Y = cursorPosition[axis];

                            labelAmplitudeY.Text = m_currentAmplitude[axis].ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);
                            break;
                    }
                }
            }
		}

        /// <summary>
        /// Update amplitude, center, scale and incremental step from min and max positions
        /// </summary>
        private void UpdateAmplitudeAndIncrement(ref double minPosition, ref double maxPosition, ref double centerPosition, ref double distanceTotal, ref double distanceSegment, ref double step)
        {
            // Derives width, centre and segment (width / 10) from min and max, then picks a step
            // one decade at a time from the segment. Example: width 4 gives segment 0.4 and step
            // 0.1, which the default cap of 0.01 lowers to 0.01.
            double increment = m_maxIncrementalStep;

            distanceTotal = Math.Abs(maxPosition - minPosition);
            centerPosition = minPosition + distanceTotal / 2;
            distanceSegment = distanceTotal / NB_DIV;

            // Segments below 0.00001 match no branch and keep m_maxIncrementalStep as the step.
            if (distanceSegment >= 0.1)
                increment = 0.1;
            else if (distanceSegment >= 0.01 && distanceSegment < 0.1)
                increment = 0.01;
            else if (distanceSegment >= 0.001 && distanceSegment < 0.01)
                increment = 0.001;
            else if (distanceSegment >= 0.00001 && distanceSegment < 0.001)
                increment = STEP_MIN;

            // The configured maximum caps every chosen step.
            if (increment > m_maxIncrementalStep)
                increment = m_maxIncrementalStep;

            step = increment;
        }

		/// <summary>
		/// nb &gt; 0 zooms in while either axis can still narrow, and the step is undone if both
		/// windows would fall below their minimum amplitudes. nb &lt; 0 zooms out while either axis
		/// is still narrowed. nb = 0 takes the first branch and only refreshes.
		/// </summary>
		private void ModifyMoveLimits(int nb)
		{
			// The ZoomPosition setter clamps the level to 1 to 20, so repeated calls at the ends
			// change nothing.
			if (nb >= 0 && (m_precisionPurcent[0] > PRECISION_MIN || m_precisionPurcent[1] > PRECISION_MIN))
            {
                ZoomPosition = ZoomPosition + nb;

                // The reverting check requires both axes to fall under their minimum, so one axis
                // may still narrow while the other is held at its floor.
                if (m_stageAmplitude[0] * m_precisionPurcent[0] < m_minAmplitude[0] && m_stageAmplitude[1] * m_precisionPurcent[1] < m_minAmplitude[1])
                {
                    ZoomPosition = ZoomPosition - nb;
                }
                else
                {
                    RefreshPanel();
				}
			}
			else if (nb <= 0 && (m_precisionPurcent[0] < PRECISION_MAX || m_precisionPurcent[1] < PRECISION_MAX))
			{
                ZoomPosition = ZoomPosition + nb;
				RefreshPanel();
			}
		}

		/// <summary>
		/// Full redraw in a fixed order: the zoomed window first, then (in tracking) the mouse
		/// placed on the current position, then the target derived from that mouse spot, then a
		/// whole-panel invalidate.
		/// </summary>
		private void RefreshPanel()
		{
			// The guard makes a RefreshPanelPositionTracking that runs meanwhile return without
			// swapping rectangles.
			m_isRefreshing = true;

			UpdatePanelLimits();

            if (m_isTrackingPositionMode)
                SetMouseCursorToCurrentPosition(m_currentPosition[0], m_currentPosition[1]);

			RefreshTargetPosition();

			panelPositionTracking.Invalidate();

			// Pending rectangle synchronised so the tracking refresh does not overwrite the new
			// dot with an older one.
			m_nextPositionRect = m_positionRect;

			m_isRefreshing = false;
		}

		/// <summary>
		/// Inclusive test of a mouse point against the panel's pixel bounds.
		/// </summary>
		private bool checkMousePosition(MouseEventArgs e)
		{
			bool ret = false;

			if ((e.X >= m_MIN[0]) && (e.X <= m_MAX[0]) && (e.Y >= m_MIN[1]) && (e.Y <= m_MAX[1]))
				ret = true;

			return ret;
		}

        /// <summary>
        /// Put cursor on current position.
        /// User made a displacement
        /// </summary>
        /// <param name="positionX">current postion in x axis</param>
        /// <param name="positionY">current postion in y axis</param>
        private void SetMouseCursorToCurrentPosition(double positionX, double positionY)
		{
			//Mise à jour de la position de départ du curseur x
			if (m_bShowAxis[0])
				m_mousePositionStart.X = ControllerPositionToCursorPosition(0, positionX, true, false);
			else
				m_mousePositionStart.X = m_centerPoint.X;

            //Mise à jour de la position de départ du curseur y
			if (m_bShowAxis[1])
				m_mousePositionStart.Y = ControllerPositionToCursorPosition(1, positionY, true, false);
			else
				m_mousePositionStart.Y = m_centerPoint.Y;

			// m_lastPoint keeps the placed spot; the real screen cursor is moved there, converted
			// from panel to screen coordinates.
			m_lastPoint.X = m_mousePositionStart.X;
			m_lastPoint.Y = m_mousePositionStart.Y;

			Cursor.Position = panelPositionTracking.PointToScreen(m_lastPoint);
		}

        /// <summary>
        /// Refresh target position and check if there is displacement
        /// </summary>
		private void RefreshTargetPosition()
		{
			// Turns the start pixel back into a target (band-snapped) and keeps it only if it lies
			// inside the window; otherwise the previous target stands.
			if (m_bShowAxis[0])
			{
                //Mise à jour de la position de la consigne
				double Target = CursorPositionToControllerPosition(0, m_mousePositionStart.X);

                if ((Target >= m_currentMinPosition[0]) && (Target <= m_currentMaxPosition[0]))
					m_currentTargetPosition[0] = Target;
            }

            if (m_bShowAxis[1])
            {
                double Target = CursorPositionToControllerPosition(1, m_mousePositionStart.Y);
 
                if ((Target >= m_currentMinPosition[1]) && (Target <= m_currentMaxPosition[1]))
                    m_currentTargetPosition[1] = Target;
            }

            // The start pixel becomes the baseline for later mouse offsets and for the derived
            // cursor.
            m_cursorTargetPosition[0] = m_mousePositionStart.X;
            m_cursorTargetPosition[1] = m_mousePositionStart.Y;

            //refresh cursor position
            m_cursor[0] = m_mousePositionStart.X;
            m_cursor[1] = m_mousePositionStart.Y;
		}

		/// <summary>
		/// Acts only when the requested state differs. Hiding shrinks the panel to a strip a fifth
		/// as wide (or high), moved by half the old length; showing enlarges it five times.
		/// Example: 270 wide: hide gives Left + 135 and Width 54; the Resize handler updates
		/// m_LENGTH to 54, and showing moves Left back by 5 * 54 / 2 = 135 with Width 270.
		/// </summary>
		private void SelectAxis(int axis, bool show)
		{
			if (show != m_bShowAxis[axis])
			{
                switch (axis)
                {
                    case 0:
                        if (!show)
                        {
                            m_positionRectSaved.X = m_positionRect.X;
                            // An axis is hidden only while the other is shown, so the two axes are
                            // never hidden together; otherwise only its dot coordinate is saved.
                            if (m_bShowAxis[1])
                            {
                                //Desactive le mode grand écart pour X
                                m_bShowAxis[0] = false;
                                labelAmplitudeY.Left += (int)(m_LENGTH[0] / 2);
                                panelPositionTracking.Left += (int)(m_LENGTH[0] / 2);
                                panelPositionTracking.Width = (int)(m_LENGTH[0] / 5);
                            }
                        }
                        else
                        {
                            // Showing does not check the other axis and restores the coordinate
                            // saved when it was hidden.
                            m_positionRect.X = m_positionRectSaved.X;
                            //Active le mode grand écart pour X
                            m_bShowAxis[0] = true;
                            labelAmplitudeY.Left -= (int)(5*m_LENGTH[0] / 2);
                            panelPositionTracking.Left -= (int)(5 * m_LENGTH[0] / 2);
                            panelPositionTracking.Width = (int)(5 * m_LENGTH[0]);
                        }
                        labelAmplitudeX.Visible = m_bShowAxis[0];
                        break;
                    case 1:
                        if (!show)
                        {
                            m_positionRectSaved.Y = m_positionRect.Y;
                            if (m_bShowAxis[0])
                            {
                                //Desactive le mode grand écart pour Y
                                m_bShowAxis[1] = false;
                                // The X label moves by half the old height minus a fifth of it
                                // (135 - 54 = 81 for 270 pixels), the same amount the show branch
                                // adds back.
                                labelAmplitudeX.Top -= (int)(m_LENGTH[1] / 2) - (int)(m_LENGTH[1]/5);
                                panelPositionTracking.Top += (int)(m_LENGTH[1] / 2);
                                panelPositionTracking.Height = (int)(m_LENGTH[1] / 5);
                            }
                        }
                        else
                        {
                            m_positionRect.Y = m_positionRectSaved.Y;
                            //Active le mode grand écart pour Y
                            m_bShowAxis[1] = true;
                            labelAmplitudeX.Top += (int)(5*m_LENGTH[1] / 2) - (int)(m_LENGTH[1]);
                            panelPositionTracking.Top -= (int)(5 * m_LENGTH[1] / 2);
                            panelPositionTracking.Height = (int)(5 * m_LENGTH[1]);
                        }
                        labelAmplitudeY.Visible = m_bShowAxis[1];
                        break;
                }
                RefreshPanel();
			}
		}

        /// <summary>
        /// Devices are switched into tracking mode before the loop starts. The flag is set before
        /// Start so the loop's first check passes.
        /// </summary>
        public void StartTrackPosition()
        {
            for (int axe = 0; axe < MAX_AXES; axe++)
                if (m_Device[axe] != null)
                    m_Device[axe].ActivateTrackingMode();

            m_isTrackingPositionMode = true;
            m_threadTrackingPosition = new Thread(TrackPosition);
            // A background thread does not keep the process alive on exit; Start passes null to
            // TrackPosition.
            m_threadTrackingPosition.IsBackground = true;
            m_threadTrackingPosition.Start();
        }

		/// <summary>
		/// Clearing the flag ends the loop after its current tick and sleep; this method does not
		/// wait, MoveModeStop does.
		/// </summary>
		public void StopTrackPosition()
		{
			m_isTrackingPositionMode = false;
            for (int axe = 0; axe < MAX_AXES; axe++)
                if (m_Device[axe] != null)
                    m_Device[axe].DesactivateTrackingMode();
		}

		/// <summary>
		/// Runs on the background thread every trackingTempo ms (100). Each shown axis either steps
		/// relatively, while an edge push is active, or moves absolutely to the mouse target.
		/// </summary>
		private void TrackPosition(object obj)
		{
			while (m_isTrackingPositionMode)
			{
                for (int axis = 0; axis < MAX_AXES; axis++)
                {
                    if (m_bShowAxis[axis])
                    {
                        if (m_IncrementDirection[axis] != 0)
                            ExecuteIncrementDisplacement(axis);
                        else
                            ExecuteTrackingPositionDisplacement(axis);
                    }
                }

				// BeginInvoke queues the repaint on the UI thread without waiting for it, as
				// controls must be touched only from the thread that created them.
				BeginInvoke(new MethodInvoker(RefreshPanelPositionTracking));
				Thread.Sleep(trackingTempo);
			}
		}

		// rafraichissement du curseur de position
        private void RefreshPanelPositionTracking()
		{
			// A refresh already in progress wins; this tick's repaint is skipped and the pending
			// rectangle is picked up on a later tick.
			if (m_isRefreshing)
				return;

			m_isRefreshing = true;

			// The pending rectangle becomes the drawn one; the old one is kept so its area can be
			// erased.
			m_positionRectPrevious = m_positionRect;
			m_positionRect = m_nextPositionRect;

			// While stepping, or after a recentre, the window itself moved, so the grid and axes
			// must be redrawn over the whole panel; otherwise only the area around the old and new
			// dot is repainted.
			if (m_IncrementDirection[0] != 0 || m_IncrementDirection[1] != 0 || m_refreshCenter)
				panelPositionTracking.Invalidate();
			else
			{
				panelPositionTracking.Invalidate(Rectangle.Union(m_positionRectPrevious, m_positionRect));
			}

			m_refreshCenter = false;

			m_isRefreshing = false;
		}

        /// <summary>
        /// Sends an absolute move only when the target lies within the device's end-of-run limits
        /// and differs from the last target sent, so idle ticks send nothing.
        /// </summary>
        private void ExecuteTrackingPositionDisplacement(int axis)
        {
            if (m_bShowAxis[axis])
            {
                double Target = m_currentTargetPosition[axis];

                if (Target >= m_Device[axis].LeftEndOfRun && Target <= m_Device[axis].RightEndOfRun)
                {
                    if (m_previousTargetPosition[axis] != Target)
                    {
                        m_Device[axis].MoveAbsolute(Target);
                        m_previousTargetPosition[axis] = Target;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the device by one step in the push direction and, when the device reports no
        /// error, advances the target and slides the window by the same amount so the view scrolls
        /// with it.
        /// </summary>
        private void ExecuteIncrementDisplacement(int axis)
        {
            if (m_bShowAxis[axis])
            {
                if (m_IncrementDirection[axis] != 0)
                {
                    // Example: step 0.01, direction -1, target 2.00: target 1.99, and a window of
                    // -2.5 to 2.5 becomes -2.51 to 2.49.
                    double increment = m_IncrementValue[axis] * m_IncrementDirection[axis];
                    double Target = m_currentTargetPosition[axis] + increment;

                    // A step that would pass either end of run is not sent, so pushing stops at
                    // the travel limits.
                    if (Target >= m_Device[axis].LeftEndOfRun && Target <= m_Device[axis].RightEndOfRun)
                    {
                        // Execute displacement
                        m_Device[axis].MoveRelative(increment);

                        // Tracking mode must be finished when controller is busy
                        string response = m_Device[axis].ExecuteGetErrorCommand();

                        //only if no error!
                        if (response.Contains("@"))
                        {
                            // A response containing "@" is taken as the no-error case; any other
                            // response leaves the target and the window as they were.
                            m_currentTargetPosition[axis] = Target;

                            //Mise à jour du min et max du graphe
                            m_currentMinPosition[axis] += increment;
                            m_currentMaxPosition[axis] += increment;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// The flag is set before RefreshPanel so the refresh places the mouse on the current
		/// position and derives the target from it.
		/// </summary>
		private void MoveModeStart(object sender, MouseEventArgs e)
		{
			m_isTrackingPositionMode = true;
			RefreshPanel();

			panelPositionTracking.Focus();
			panelPositionTracking.Cursor = Cursors.Hand;

			// The cursor is confined to the panel's screen rectangle for the whole tracking
			// session.
			Cursor.Clip = panelPositionTracking.RectangleToScreen(panelPositionTracking.ClientRectangle);

            // The flag is now true, so the enter binding is removed and the exit binding attached.
            AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);

			// Runs after the flag and bindings are set; it also sets the flag again and starts the
			// polling thread.
			StartTrackPosition();

			labelMessage.Text = "Tracking mode is started";
		}

		/// <summary>
		/// Releases the cursor, stops tracking and waits for the loop to finish, so no further
		/// device commands follow once this returns.
		/// </summary>
		private void MoveModeStop(object sender, MouseEventArgs e)
		{
			panelPositionTracking.Cursor = Cursors.Default;
			Cursor.Clip = Rectangle.Empty;

			StopTrackPosition();
			// The loop only queues repaints with BeginInvoke and never waits for the UI thread, so
			// this Join returns after its current tick and sleep.
			m_threadTrackingPosition.Join();

            // The flag is now false, so the exit binding is removed and the enter binding
            // restored.
            AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);

			//position de l arret souris
			m_mousePositionEnd.X = e.X;
			m_mousePositionEnd.Y = e.Y;
            // The derived cursor is left at the pixel where tracking ended.
            m_cursor[0] = m_mousePositionEnd.X;
            m_cursor[1] = m_mousePositionEnd.Y;

			labelMessage.Text = "Tracking mode is stopped";
		}

		//Uniquement pour le mode suivi de position du curseur sur le panel
		private void TrackingPosition(MouseEventArgs e)
		{
			// The mouse offset from the start pixel is added to the baseline pixel, converted to a
			// target, and accepted per axis only if it stays inside the window.
			m_mousePositionPrevious = m_mousePositionCurrent;
			m_mousePositionCurrent.X = e.X;
			m_mousePositionCurrent.Y = e.Y;

            double[] moveVector = new double[MAX_AXES];
            moveVector[0] = m_mousePositionCurrent.X - m_mousePositionStart.X;
            moveVector[1] = m_mousePositionCurrent.Y - m_mousePositionStart.Y;

            for (int axis = 0; axis < MAX_AXES; axis++)
            {
                if (m_bShowAxis[axis])
                {
                    // Example: baseline 135, mouse moved from 135 to 150: m_cursor = 150, which is
                    // then band-snapped into a position.
                    m_cursor[axis] = m_cursorTargetPosition[axis] + moveVector[axis];
					double Target = CursorPositionToControllerPosition(axis, m_cursor[axis]);

					// Edge-push detection runs only for accepted targets.
					if (Target >= m_currentMinPosition[axis] && Target <= m_currentMaxPosition[axis])
					{
						m_currentTargetPosition[axis] = Target;

						//the cursor is crossing border -> incremental move
						CheckIncrementMode(axis);
                    }
                }
			}
			// Shows the targets with the display format the device last reported.
			labelMessage.Text = "(" + 
                m_currentTargetPosition[0].ToString(m_strPrecisionFormat, CultureInfo.CurrentCulture.NumberFormat) + 
                " ; " + m_currentTargetPosition[1].ToString(m_strPrecisionFormat, CultureInfo.CurrentCulture.NumberFormat) + ")"; 
		}

        /// <summary>
        /// Starts an edge push when the cursor sits on a panel edge and the device is within one
        /// step of that edge of the window. X: left pixel 0 gives -1, right (width - 1 or more)
        /// gives +1. Y: top row gives +1, the exact bottom row gives -1. Anything else, or a hidden
        /// axis, gives 0.
        /// </summary>
        private void CheckIncrementMode(int axis)
		{
            switch(axis)
            {
                case 0:
                    if (m_bShowAxis[0])
                    {
                        //Gauche
                        if (m_cursor[0] == m_MIN[0] && m_currentPosition[0] - m_IncrementValue[0] <= m_currentMinPosition[0])
                            m_IncrementDirection[0] = -1;
                        //Droite
                        else if (m_cursor[0] >= m_MAX[0] - 1 && m_currentPosition[0] + m_IncrementValue[0] >= m_currentMaxPosition[0])
                            m_IncrementDirection[0] = 1;
                        //Normal -> Pas d'incrément
                        else
                            m_IncrementDirection[0] = 0;
                    }
                    else
                        m_IncrementDirection[0] = 0;
                    break;
                case 1:
                    if (m_bShowAxis[1])
                    {
                        //Haut
                        if (m_cursor[1] == m_MIN[1] && m_currentPosition[1] + m_IncrementValue[1] >= m_currentMaxPosition[1])
                            m_IncrementDirection[1] = 1;
                        //Bas
                        else if (m_cursor[1] == m_MAX[1] - 1 && m_currentPosition[1] - m_IncrementValue[1] <= m_currentMinPosition[1])
                            m_IncrementDirection[1] = -1;
                        //Normal -> Pas d'incrément
                        else
                            m_IncrementDirection[1] = 0;
                    }
                    else
                        m_IncrementDirection[1] = 0;
                    break;
            }

            // The cursor shape is updated from the new directions on every check.
            selectCursor();
		}

		/// <summary>
		/// Picks a pan cursor for each combination of directions; Y +1 means up (north), and no
		/// push shows the hand.
		/// </summary>
		private void selectCursor()
		{
			//Aucun déplacement
			if (m_IncrementDirection[1] == 0 && m_IncrementDirection[0] == 0)
				panelPositionTracking.Cursor = Cursors.Hand; 

			//Diagonales
			else if (m_IncrementDirection[0] == -1 && m_IncrementDirection[1] == -1)	//Gauche, Bas
				panelPositionTracking.Cursor = Cursors.PanSW; 
			else if (m_IncrementDirection[0] == -1 && m_IncrementDirection[1] == 1)   	//Gauche, Haut
				panelPositionTracking.Cursor = Cursors.PanNW; 
			else if (m_IncrementDirection[0] == 1 && m_IncrementDirection[1] == -1)	//Droite, Bas
				panelPositionTracking.Cursor = Cursors.PanSE; 
			else if (m_IncrementDirection[0] == 1 && m_IncrementDirection[1] == 1)		//Droite, Haut
				panelPositionTracking.Cursor = Cursors.PanNE; 
			
			//Horizontales et  verticales
			else if (m_IncrementDirection[0] == 1 && m_IncrementDirection[1] == 0)	//Droite, Normal
				panelPositionTracking.Cursor = Cursors.PanEast; 
		    else if (m_IncrementDirection[0] == -1 && m_IncrementDirection[1] == 0)	//Gauche, Normal
				panelPositionTracking.Cursor = Cursors.PanWest; 
            else if (m_IncrementDirection[0] == 0 && m_IncrementDirection[1] == 1)		//Normal, Up
				panelPositionTracking.Cursor = Cursors.PanNorth; 
			else if (m_IncrementDirection[0] == 0 && m_IncrementDirection[1] == -1)	//Normal, Down
				panelPositionTracking.Cursor = Cursors.PanSouth; 
		}

		/// <summary>
		/// Pixel bounds, dot size and window are recomputed for the new size before the repaint.
		/// </summary>
		private void panelPositionTracking_Resize(object sender, EventArgs e)
		{
			resizePanelMouseMove();
			panelPositionTracking.Invalidate();
		}

		/// <summary>
		/// Draw order puts the grid at the back, the axes over it and the dot on top.
		/// </summary>
		private void panelPositionTracking_Paint(object sender, PaintEventArgs e)
		{
			try
			{
                // A null reference raised by any of the three drawing steps is swallowed, and the
                // paint ends there.
                drawGrid(e);
                drawRepere(e);
                drawCurrentPosition(e);
			}
			catch (NullReferenceException)
			{
			}
		}

		/// <summary>
		/// The panel takes focus as soon as the mouse enters it.
		/// </summary>
		private void panelPositionTracking_MouseEnter(object sender, EventArgs e)
		{
			panelPositionTracking.Focus();
		}

		private void panelPositionTracking_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_isTrackingPositionMode)
				TrackingPosition(e);
		}

		/// <summary>
		/// Toggles X only when a device is attached; SelectAxis still refuses to hide it while Y is
		/// hidden.
		/// </summary>
		private void SelectXAxis(object sender, MouseEventArgs e)
		{
			// Select X axis only if is available
            if (m_Device[0] != null)
            {
                SelectAxis(0, !m_bShowAxis[0]);
            }
		}

        private void SelectYAxis(object sender, MouseEventArgs e)
		{
			// Select Y axis only if is available
            if (m_Device[1] != null)
            {
                SelectAxis(1, !m_bShowAxis[1]);
            }
		}

		/// <summary>
		/// One zoom level in; DecreaseSensibility goes one level out.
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
		/// Raised only when at least one handler is subscribed.
		/// </summary>
		private void OnMemorizeCurrentPosition(object sender, MouseEventArgs e)
		{
			if (m_memorizeCurrentPosition != null)
				m_memorizeCurrentPosition();
		}

		/// <summary>
		/// The first full refresh runs before m_isLoaded is set; later configuration calls then
		/// refresh on their own.
		/// </summary>
		private void TrackingControl_Load(object sender, EventArgs e)
		{
			RefreshPanel();
			m_isLoaded = true;
		}

        /// <summary>
        /// Set parameter for tracking control
        /// </summary>
        /// <param name="startedSensibility">sensibility zoom</param>
        /// <param name="minimumAmplitudeX">min amplitude in X</param>
        /// <param name="minimumAmplitudeY">min amplitue in Y</param>
        /// <param name="maximumAmplitudeX">max amplitude in X</param>
        /// <param name="maximumAmplitudeY">max amplitude in Y</param>
        /// <param name="incrementalStep">maximum incremental value for incremental </param>
        /// <param name="isNegativeDirectionX">X axis direction : normal or negative</param>
        /// <param name="isNegativeDirectionY">Y axis direction : normal or negative</param>
        public void SetParameters(int startedSensibility, double minimumAmplitudeX, double minimumAmplitudeY, double maximumAmplitudeX, double maximumAmplitudeY, double incrementalStep, bool isNegativeDirectionX, bool isNegativeDirectionY)
		{
            // The zoom is set first, so ModifyMoveLimits and the refresh below see the new level
            // together with the new amplitudes.
            ZoomPosition = startedSensibility;

            // Set direction
            m_negativeAxis[0] = isNegativeDirectionX;
            m_negativeAxis[1] = isNegativeDirectionY;

			m_minAmplitude[0] = minimumAmplitudeX;
            m_minAmplitude[1] = minimumAmplitudeY;

            m_maxAmplitude[0] = maximumAmplitudeX;
            m_maxAmplitude[1] = maximumAmplitudeY;

			m_maxIncrementalStep = incrementalStep;

            // Reapplies the stored device limits with the new maximum amplitudes. Example: device
            // -50 to 50 and max 20 give stage -10 to 10; the refresh then rebuilds the visible
            // window from it.
            UpdateLimit(0, m_stageMinPositionDevice[0], m_stageMaxPositionDevice[0]);
            UpdateLimit(1, m_stageMinPositionDevice[1], m_stageMaxPositionDevice[1]);

            if (m_isLoaded)
                RefreshPanel();
		}

		/// <summary>
		/// Closing the window while tracking leaves tracking mode: the loop ends and the devices
		/// leave tracking mode.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			// A zero-coordinate event stands in for the mouse, so the derived cursor ends at (0,
			// 0) and the thread is joined before the handle goes.
			if (m_isTrackingPositionMode)
				MoveModeStop(this, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the tooltip; the child controls are disposed by the
			// base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// The panel is 270 x 270 at (73, 18) and anchored on all sides. Its Paint, MouseEnter,
		/// MouseMove and Resize handlers, and the control's Load handler, are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelPositionTracking = new System.Windows.Forms.Panel();
			this.labelAmplitudeX = new System.Windows.Forms.Label();
			this.labelAmplitudeY = new System.Windows.Forms.Label();
			this.progressBarSensibility = new System.Windows.Forms.ProgressBar();
			this.labelSensibility = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.toolTipSensibility = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// panelPositionTracking
			// 
			this.panelPositionTracking.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelPositionTracking.BackColor = System.Drawing.Color.LightSlateGray;
			this.panelPositionTracking.Location = new System.Drawing.Point(73, 18);
			this.panelPositionTracking.MinimumSize = new System.Drawing.Size(1, 1);
			this.panelPositionTracking.Name = "panelPositionTracking";
			this.panelPositionTracking.Size = new System.Drawing.Size(270, 270);
			this.panelPositionTracking.TabIndex = 27;
			this.panelPositionTracking.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPositionTracking_Paint);
			this.panelPositionTracking.MouseEnter += new System.EventHandler(this.panelPositionTracking_MouseEnter);
			this.panelPositionTracking.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPositionTracking_MouseMove);
			this.panelPositionTracking.Resize += new System.EventHandler(this.panelPositionTracking_Resize);
			// 
			// labelAmplitudeX
			// 
			this.labelAmplitudeX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelAmplitudeX.Location = new System.Drawing.Point(73, 291);
			this.labelAmplitudeX.Name = "labelAmplitudeX";
			this.labelAmplitudeX.Size = new System.Drawing.Size(270, 13);
			this.labelAmplitudeX.TabIndex = 32;
			this.labelAmplitudeX.Text = "Amplitude X";
			this.labelAmplitudeX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelAmplitudeY
			// 
			this.labelAmplitudeY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.labelAmplitudeY.Location = new System.Drawing.Point(5, 18);
			this.labelAmplitudeY.Name = "labelAmplitudeY";
			this.labelAmplitudeY.Size = new System.Drawing.Size(63, 270);
			this.labelAmplitudeY.TabIndex = 33;
			this.labelAmplitudeY.Text = "Amplitude Y";
			this.labelAmplitudeY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBarSensibility
			// 
			this.progressBarSensibility.Location = new System.Drawing.Point(73, 3);
			this.progressBarSensibility.Name = "progressBarSensibility";
			this.progressBarSensibility.Size = new System.Drawing.Size(65, 13);
			this.progressBarSensibility.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBarSensibility.TabIndex = 34;
			// 
			// labelSensibility
			// 
			this.labelSensibility.AutoSize = true;
			this.labelSensibility.Location = new System.Drawing.Point(18, 3);
			this.labelSensibility.Name = "labelSensibility";
			this.labelSensibility.Size = new System.Drawing.Size(53, 13);
			this.labelSensibility.TabIndex = 35;
			this.labelSensibility.Text = "Sensibility";
			// 
			// labelMessage
			// 
			this.labelMessage.AutoSize = true;
			this.labelMessage.Location = new System.Drawing.Point(144, 3);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(129, 13);
			this.labelMessage.TabIndex = 36;
			this.labelMessage.Text = "Tracking mode is stopped";
			// 
			// TrackingControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelSensibility);
			this.Controls.Add(this.progressBarSensibility);
			this.Controls.Add(this.labelAmplitudeX);
			this.Controls.Add(this.labelAmplitudeY);
			this.Controls.Add(this.panelPositionTracking);
			this.Name = "TrackingControl";
			this.Size = new System.Drawing.Size(349, 311);
			this.Load += new System.EventHandler(this.TrackingControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
    }
}
