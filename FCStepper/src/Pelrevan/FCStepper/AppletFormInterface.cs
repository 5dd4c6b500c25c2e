using System;
using Diagnostics.Logging.Applet;
using Pelrevan.FCStepper.AppletFormHandler;

namespace Pelrevan.FCStepper.AppletFormInterface
{
    /// <summary>
    /// What the pages and controls use of the applet form: log, status list, status bar, strings
    /// </summary>
    public interface IAppletBaseForm
    {
        Log ConexLog { get; }
        string LogSource { get; }
        string StatusBarText { set; }
        string GetString(string text);
        void InsertTextInStatusListBox(string text);
        void UpdateStatusListbox(string text);
    }

    /// <summary>
    /// Device that moves to an absolute position (memorized positions)
    /// </summary>
    public interface IMoveableDeviceInterface
    {
        void MoveAbsolute(double targetPosition);
    }

    /// <summary>
    /// Device that tells its address and the information of an axis (axis combo boxes)
    /// </summary>
    public interface IAxisDeviceInterface
    {
        int GetControllerAddress();
        int GetAxisInformations(int axis, out string modelNumber, out string serialNumber, out string errString);
    }

    /// <summary>
    /// Device driven by the cyclic motion group
    /// </summary>
    public interface ICyclicMotionDeviceInterface
    {
        int PollingInterval { get; }
        void MoveAbsolute(double targetPosition);
        bool IsMoving();
        void UpdateControllerState();
        void UpdateCurrentPosition();
        void StartPolling();
        void StopPolling();
        string ExecuteGetErrorCommand();
        bool CheckErrorInCommand(string errMsg, string successMsg, string statusMsg, string command);
    }

    /// <summary>
    /// Device that manages its errors
    /// </summary>
    public interface IErrorManagerDeviceInterface
    {
    }

    /// <summary>
    /// Device driven by the joystick control
    /// </summary>
    public interface IJoystickDeviceInterface
    {
        int Axis { set; }
        event ChangedPositionHandler PositionChanged;
        event ChangedLimitHandler LimitChanged;
        double GetLeftEndOfRun();
        double GetRightEndOfRun();
        void StopMotion();
        void MoveJogging(double velocity);
        string ExecuteGetErrorCommand();
    }

    /// <summary>
    /// Device driven by the tracking control
    /// </summary>
    public interface ITrackingDeviceInterface
    {
        int Axis { set; }
        event ChangedPositionHandler PositionChanged;
        event ChangedLimitHandler LimitChanged;
        event ChangedStateHandler ControllerStateChanged;
        double LeftEndOfRun { get; }
        double RightEndOfRun { get; }
        double GetLeftEndOfRun();
        double GetRightEndOfRun();
        bool IsDisabled();
        void MoveAbsolute(double targetPosition);
        void MoveRelative(double step);
        string ExecuteGetErrorCommand();
        void ActivateTrackingMode();
        void DesactivateTrackingMode();
    }
}
