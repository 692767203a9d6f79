/*
 * Checks the joystick function map in two ways. First, the button-to-function list makes an XML
 * round trip. Second, a press sequence goes through QJoystick_Control_General, whose
 * OnTrigButtonDown event is expected to report only a button that has an entry in FunctionMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using JoystickProcess.Control;
using JoystickProcess.Define;
using SharpDX.DirectInput;
using Xunit;

namespace Tests.JoystickProcess
{
    public class JoystickTests
    {
        [Fact]
        public void FunctionMap_SavedToXml_ReadBack()
        {
            var datas = new CQJoyStickFunctionDatas();
            datas.List.Add(new JoyStickFunctionData(5, "PTZ_Up"));
            datas.List.Add(new JoyStickFunctionData(0, "Snapshot"));
            var serializer = new XmlSerializer(typeof(CQJoyStickFunctionDatas));
            var writer = new StringWriter();
            serializer.Serialize(writer, datas);
            // Each entry is written as a Data element with ID and Function as attributes, not as
            // child elements.
            Assert.Contains("<Data ID=\"5\" Function=\"PTZ_Up\" />", writer.ToString());

            // Reading the same text back keeps the entries in the order they were added.
            var read = (CQJoyStickFunctionDatas)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(2, read.List.Count);
            Assert.Equal("PTZ_Up", read.List[0].Function);
            Assert.Equal(0, read.List[1].ID);

            // A bare root element gives an empty list, not a null one, since Assert.Empty needs a
            // list to inspect.
            var empty = (CQJoyStickFunctionDatas)serializer.Deserialize(new StringReader("<JoystickFunction />"));
            Assert.Empty(empty.List);
        }

        [Fact]
        public void ButtonPress_GivesMappedCommand_UnmappedButtonGivesNone()
        {
            var device = new Joystick(new DirectInput(), Guid.NewGuid());
            using (var joystick = new QJoystick(device))
            {
                var control = new QJoystick_Control_General(joystick);
                control.FunctionMap[5] = "PTZ_Up";
                var commands = new List<string>();
                var pressed = new AutoResetEvent(false);
                // The handler may run on a thread other than the test's, so the list is locked on
                // both sides and the AutoResetEvent tells the test when a command has arrived.
                control.OnTrigButtonDown += (command, data) =>
                {
                    lock (commands)
                    {
                        commands.Add(command);
                    }
                    pressed.Set();
                };

                device.Press(JoystickOffset.Buttons3);
                device.Press(JoystickOffset.Buttons5);
                // Button 3 comes first in the buffer, so it has been handled once button 5 arrives.
                Assert.True(pressed.WaitOne(5000));
                lock (commands)
                {
                    Assert.Equal(new[] { "PTZ_Up" }, commands);
                }
            }
        }
    }
}
