using System;
using System.Threading;

using SharpDX.DirectInput;

namespace JoystickProcess.Control
{
    /// <summary>
    /// One joystick read through DirectInput: its buffered input is polled and every button press
    /// raises OnButtonDown.
    /// </summary>
    public class QJoystick : IDisposable
    {
        public delegate void ButtonDownDelegate(JoystickOffset data);

        /// <summary>
        /// Raised on the polling thread for each button pressed; releases raise nothing.
        /// </summary>
        public event ButtonDownDelegate OnButtonDown;

        private readonly Joystick m_Joystick;
        private readonly Timer m_PollTimer;
        private bool m_IsDisposed;

        /// <summary>
        /// Acquires the device and starts polling it.
        /// </summary>
        /// <param name="joystick">The opened DirectInput device</param>
        public QJoystick(Joystick joystick)
        {
            m_Joystick = joystick;
            m_Joystick.Properties.BufferSize = 128;
            m_Joystick.Acquire();
            m_PollTimer = new Timer(Poll, null, 0, 20);
        }

        private void Poll(object state)
        {
            lock (m_Joystick)
            {
                if (m_IsDisposed)
                {
                    return;
                }

                m_Joystick.Poll();
                foreach (JoystickUpdate update in m_Joystick.GetBufferedData())
                {
                    // Buttons follow every axis and POV field, and report 128 while pressed.
                    if (update.Offset >= JoystickOffset.Buttons0 && update.Value != 0 && OnButtonDown != null)
                    {
                        OnButtonDown(update.Offset);
                    }
                }
            }
        }

        /// <summary>
        /// Stops polling and releases the device.
        /// </summary>
        public void Dispose()
        {
            lock (m_Joystick)
            {
                m_IsDisposed = true;
                m_PollTimer.Dispose();
                m_Joystick.Unacquire();
            }
        }
    }
}
