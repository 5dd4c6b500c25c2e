using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    public enum MouseButtonType { Left, Right, Middle, XButton1, XButton2 }
    public enum MouseEventType { MouseDown, MouseUp, MouseClick, MouseDoubleClick }

    /// <summary>
    /// The mouse button and event bound to one action; an action is bound only when both are
    /// specified.
    /// </summary>
    public class MouseAction
    {
        public MouseButtonType MouseButton;
        public bool MouseButtonSpecified;
        public MouseEventType MouseEvent;
        public bool MouseEventSpecified;
    }

    /// <summary>
    /// Which mouse button and event start each action of the joystick and tracking panels.
    /// </summary>
    public class MouseConfiguration
    {
        public MouseAction EnterPositionJoystick = new MouseAction();
        public MouseAction ExitPositionJoystick = new MouseAction();
        public MouseAction EnterPositionTracking = new MouseAction();
        public MouseAction ExitPositionTracking = new MouseAction();
        public MouseAction SelectXaxis = new MouseAction();
        public MouseAction SelectYaxis = new MouseAction();
        public MouseAction IncreaseSensibility = new MouseAction();
        public MouseAction DecreaseSensibility = new MouseAction();
        public MouseAction MemorizeCurrentPosition = new MouseAction();
    }

    /// <summary>
    /// Dispatches a control's mouse events to handlers bound per button and event:
    /// MouseEvents[button][event] += handler.
    /// </summary>
    public class MouseEventManager
    {
        private Dictionary<MouseButtons, Dictionary<MouseEventType, MouseEventHandler>> m_mouseEvents =
            new Dictionary<MouseButtons, Dictionary<MouseEventType, MouseEventHandler>>();

        public MouseEventManager(Control control)
        {
            ClearMouseEvents();
            control.MouseDown += delegate(object sender, MouseEventArgs e) { Raise(MouseEventType.MouseDown, sender, e); };
            control.MouseUp += delegate(object sender, MouseEventArgs e) { Raise(MouseEventType.MouseUp, sender, e); };
            control.MouseClick += delegate(object sender, MouseEventArgs e) { Raise(MouseEventType.MouseClick, sender, e); };
            control.MouseDoubleClick += delegate(object sender, MouseEventArgs e) { Raise(MouseEventType.MouseDoubleClick, sender, e); };
        }

        public Dictionary<MouseButtons, Dictionary<MouseEventType, MouseEventHandler>> MouseEvents
        {
            get { return m_mouseEvents; }
        }

        public static MouseButtons ConvertToMouseButtons(MouseButtonType button)
        {
            // The two enumerations name the buttons alike.
            return (MouseButtons)Enum.Parse(typeof(MouseButtons), button.ToString());
        }

        /// <summary>
        /// Unbinds every handler; every button and event keeps an (empty) entry, so handlers can
        /// be added with +=.
        /// </summary>
        public void ClearMouseEvents()
        {
            m_mouseEvents.Clear();
            foreach (MouseButtonType button in Enum.GetValues(typeof(MouseButtonType)))
            {
                Dictionary<MouseEventType, MouseEventHandler> events = new Dictionary<MouseEventType, MouseEventHandler>();
                foreach (MouseEventType mouseEvent in Enum.GetValues(typeof(MouseEventType)))
                    events[mouseEvent] = null;
                m_mouseEvents[ConvertToMouseButtons(button)] = events;
            }
        }

        private void Raise(MouseEventType mouseEvent, object sender, MouseEventArgs e)
        {
            Dictionary<MouseEventType, MouseEventHandler> events;
            if (m_mouseEvents.TryGetValue(e.Button, out events) && events[mouseEvent] != null)
                events[mouseEvent](sender, e);
        }
    }
}
