using System.Collections.Generic;

using SharpDX.DirectInput;

namespace JoystickProcess.Control
{
    /// <summary>
    /// Base of the joystick controls: turns the buttons of a QJoystick into function commands
    /// through FunctionMap (zero-based button index to function name).
    /// </summary>
    public class QJoystick_Control
    {
        public delegate void TrigButtonDownDelegate(string command, string data);

        /// <summary>
        /// Raised with the function command of a pressed button.
        /// </summary>
        public event TrigButtonDownDelegate OnTrigButtonDown;

        public QJoystick_Control(QJoystick joystick)
        {
            Joystick = joystick;
            FunctionMap = new Dictionary<int, string>();
        }

        #region Property
        public QJoystick Joystick { get; private set; }

        public Dictionary<int, string> FunctionMap { get; set; }
        #endregion

        /// <summary>
        /// Handles a pressed button; the base maps nothing.
        /// </summary>
        protected virtual void ButtonDown(JoystickOffset data)
        {
        }

        /// <summary>
        /// Raises OnTrigButtonDown with the command and its data.
        /// </summary>
        protected void Trig_ButtonDown(string command, string data)
        {
            TrigButtonDownDelegate handler = OnTrigButtonDown;
            if (handler != null)
            {
                handler(command, data);
            }
        }
    }
}
