// Stand-in for SharpDX.DirectInput, the DirectInput joystick API (Windows only, not served here): a
// joystick that keeps the button presses it is told of (Press) in its input buffer, as DirectInput's
// buffered data, until the reader takes them with GetBufferedData.
namespace SharpDX.DirectInput
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Offsets of the fields of the joystick state; ButtonsN is Buttons0 + N.
    /// </summary>
    public enum JoystickOffset
    {
        X = 0,
        Y = 4,
        Z = 8,
        Buttons0 = 48,
        Buttons1,
        Buttons2,
        Buttons3,
        Buttons4,
        Buttons5,
        Buttons6,
        Buttons7,
        Buttons8,
        Buttons9,
        Buttons10,
        Buttons11
    }

    /// <summary>
    /// One buffered input change: the field and its new value (a button gives 128 pressed, 0 released).
    /// </summary>
    public class JoystickUpdate
    {
        public JoystickOffset Offset { get; set; }

        public int Value { get; set; }
    }

    /// <summary>
    /// The DirectInput object a device is opened through.
    /// </summary>
    public class DirectInput : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Device properties; BufferSize is the number of input changes the device keeps.
    /// </summary>
    public class DeviceProperties
    {
        public int BufferSize { get; set; }
    }

    /// <summary>
    /// A joystick device. Input arrives only while it is acquired; changes beyond BufferSize are lost.
    /// </summary>
    public class Joystick : IDisposable
    {
        private readonly Queue<JoystickUpdate> m_Buffer = new Queue<JoystickUpdate>();
        private bool m_IsAcquired;

        public Joystick(DirectInput directInput, Guid deviceGuid)
        {
            Properties = new DeviceProperties();
        }

        public DeviceProperties Properties { get; private set; }

        public void Acquire()
        {
            lock (m_Buffer)
            {
                m_IsAcquired = true;
            }
        }

        public void Unacquire()
        {
            lock (m_Buffer)
            {
                m_IsAcquired = false;
                m_Buffer.Clear();
            }
        }

        public void Poll()
        {
            CheckAcquired();
        }

        /// <summary>
        /// Takes every input change buffered since the last call.
        /// </summary>
        public JoystickUpdate[] GetBufferedData()
        {
            lock (m_Buffer)
            {
                CheckAcquired();
                JoystickUpdate[] updates = m_Buffer.ToArray();
                m_Buffer.Clear();
                return updates;
            }
        }

        /// <summary>
        /// The user presses and releases a button of the device.
        /// </summary>
        public void Press(JoystickOffset button)
        {
            lock (m_Buffer)
            {
                Add(new JoystickUpdate { Offset = button, Value = 128 });
                Add(new JoystickUpdate { Offset = button, Value = 0 });
            }
        }

        public void Dispose()
        {
            Unacquire();
        }

        private void Add(JoystickUpdate update)
        {
            if (m_IsAcquired && m_Buffer.Count < Properties.BufferSize)
            {
                m_Buffer.Enqueue(update);
            }
        }

        private void CheckAcquired()
        {
            if (!m_IsAcquired)
            {
                throw new InvalidOperationException("The device is not acquired.");
            }
        }
    }
}
