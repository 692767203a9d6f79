/*
 * Turns joystick button presses into named commands: the constructor hooks the joystick's
 * button-down event, the handler forwards each press to ButtonDown, and ButtonDown converts the
 * offset to a button index, looks it up in FunctionMap and passes the command string to
 * Trig_ButtonDown.
 */
using System.Diagnostics;

using System.Xml.Serialization;

using SharpDX.DirectInput;

using JoystickProcess.Define;
using JoystickProcess.UIData;
namespace JoystickProcess.Control
{
    public class QJoystick_Control_General : QJoystick_Control
    {
        public QJoystick_Control_General(QJoystick joystick) : base(joystick)
        {
            // Each new instance adds its own subscription, so two controllers on one joystick
            // would both handle every press.
            Joystick.OnButtonDown += new QJoystick.ButtonDownDelegate(m_Joystick_OnButtonDown);
        }

        void m_Joystick_OnButtonDown(JoystickOffset data)
        {
            ButtonDown(data);
        }

        protected override void ButtonDown(JoystickOffset data)
        {
            // SharpDX's JoystickOffset puts Buttons0 at 48, so subtracting it gives a zero-based
            // button index: Buttons5 (53) becomes 5.
            int btnNum = (int)data - (int)JoystickOffset.Buttons0;

            // A button without an entry only writes a trace line and returns, so no command fires.
            if (!FunctionMap.ContainsKey(btnNum))
            {
                System.Diagnostics.Trace.WriteLine("Joystick Buttons > FuntionList");
                return;
            }

            string cmdStr = FunctionMap[btnNum];
            // The second argument is always an empty string here.
            Trig_ButtonDown(cmdStr, "");
        }
    }
}
