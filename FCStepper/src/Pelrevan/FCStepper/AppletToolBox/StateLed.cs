using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Round state indicator. With BlinkMode None it shows OffColor steadily; with Blink it
    /// alternates OnColor and OffColor every BlinkInterval. A disabled LED is drawn grey. The
    /// properties may be set from any thread; painting and the blink timer stay on the UI thread.
    /// </summary>
    public class StateLed : Control
    {
        public enum LedBlinkMode { None, Blink }
        public delegate void SetToolTipHandler(string text);

        private Color m_onColor;
        private Color m_offColor;
        private LedBlinkMode m_blinkMode = LedBlinkMode.None;
        private TimeSpan m_blinkInterval = TimeSpan.FromMilliseconds(500);
        private bool m_lit = false;
        private Timer m_timer = new Timer();
        private ToolTip m_toolTip = new ToolTip();
        private SetToolTipHandler m_toolTipDelegate;

        public StateLed()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            m_toolTipDelegate = new SetToolTipHandler(SetToolTip);
            // The timer runs all the time; its ticks only toggle the LED in Blink mode.
            m_timer.Interval = 500;
            m_timer.Tick += new EventHandler(timer_Tick);
            m_timer.Start();
        }

        public Color OnColor
        {
            get { return m_onColor; }
            set { m_onColor = value; Redraw(); }
        }
        public Color OffColor
        {
            get { return m_offColor; }
            set { m_offColor = value; Redraw(); }
        }
        public LedBlinkMode BlinkMode
        {
            get { return m_blinkMode; }
            set { m_blinkMode = value; Redraw(); }
        }
        public TimeSpan BlinkInterval
        {
            get { return m_blinkInterval; }
            set { m_blinkInterval = value; }
        }
        /// <summary>
        /// Sets the LED's tooltip text; meant to be run on the UI thread (BeginInvoke).
        /// </summary>
        public SetToolTipHandler ToolTipDelegate
        {
            get { return m_toolTipDelegate; }
        }

        private void SetToolTip(string text)
        {
            m_toolTip.SetToolTip(this, text);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The interval is taken over here, on the timer's own thread, since setters may run
            // on a device thread.
            int interval = Math.Max(1, (int)m_blinkInterval.TotalMilliseconds);
            if (m_timer.Interval != interval)
                m_timer.Interval = interval;
            if (m_blinkMode == LedBlinkMode.Blink)
            {
                m_lit = !m_lit;
                Invalidate();
            }
        }

        private void Redraw()
        {
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Invalidate));
            else
                Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color color = (m_blinkMode == LedBlinkMode.Blink && m_lit) ? m_onColor : m_offColor;
            if (!Enabled || color.IsEmpty)
                color = SystemColors.ControlDark;
            int diameter = Math.Min(ClientSize.Width, ClientSize.Height) - 3;
            if (diameter <= 0)
                return;
            Rectangle rect = new Rectangle((ClientSize.Width - diameter) / 2, (ClientSize.Height - diameter) / 2, diameter, diameter);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush brush = new SolidBrush(color))
                e.Graphics.FillEllipse(brush, rect);
            e.Graphics.DrawEllipse(Pens.DimGray, rect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
