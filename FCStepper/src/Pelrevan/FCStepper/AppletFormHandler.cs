using System;
using System.Drawing;
using Pelrevan.FCStepper.AppletToolBox;

namespace Pelrevan.FCStepper.AppletFormHandler
{
    /// <summary>
    /// Event without data (e.g. memorize the current position)
    /// </summary>
    public delegate void VoidHandler();

    /// <summary>
    /// Communication state changed
    /// </summary>
    /// <param name="bCommunicationIsStopped">True when the communication is stopped</param>
    public delegate void ChangedConnectionHandler(bool bCommunicationIsStopped);

    /// <summary>
    /// Controller state changed
    /// </summary>
    public delegate void ChangedStateHandler(int axis, string newError, int newState);

    /// <summary>
    /// Velocity changed
    /// </summary>
    public delegate void ChangedVelocityHandler(int axis, double newVelocity);

    /// <summary>
    /// Acceleration changed
    /// </summary>
    public delegate void ChangedAccelerationHandler(int axis, double newAcceleration);

    /// <summary>
    /// Travel limits changed
    /// </summary>
    public delegate void ChangedLimitHandler(int axis, double newLeftEndOfRun, double newRightEndOfRun);

    /// <summary>
    /// Position changed, strFormat is the format to display it
    /// </summary>
    public delegate void ChangedPositionHandler(int axis, double newPosition, string strFormat);

    /// <summary>
    /// Analog input changed
    /// </summary>
    public delegate void ChangedAnalogInputHandler();

    /// <summary>
    /// TTL inputs changed
    /// </summary>
    public delegate void ChangedTTLInputsHandler();

    /// <summary>
    /// TTL outputs changed
    /// </summary>
    public delegate void ChangedTTLOutputsHandler();

    /// <summary>
    /// Caption or enabled state of the action button changed
    /// </summary>
    public delegate void ChangeButtonStateHandler(string text, bool enabled);

    /// <summary>
    /// State of the status led changed
    /// </summary>
    public delegate void ChangeLedStateHandler(Color onColor, Color offColor, StateLed.LedBlinkMode blinkMode,
                                               TimeSpan blinkInterval, bool enabled, string state);
}
