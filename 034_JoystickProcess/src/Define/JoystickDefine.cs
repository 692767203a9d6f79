/*
 * Defines XML-serializable joystick settings: a JoystickFunction root holding a Functions list of
 * Data elements, each mapping a numeric ID to a function name through attributes, plus a holder
 * for a FunctionTypes value and an int.
 */
using System.Collections.Generic;


using System.Xml;
using System.Xml.Serialization;

namespace JoystickProcess.Define
{
    #region JoystickType Setting
    [XmlRoot(ElementName = "JoystickFunction")]
    public class CQJoyStickFunctionDatas
    {
        public CQJoyStickFunctionDatas()
        {
            // The list starts empty, so entries can be added without a null check.
            List = new List<JoyStickFunctionData>();
        }


        #region Property
        [XmlArray("Functions")]
        [XmlArrayItem("Data")]
        public List<JoyStickFunctionData> List { get; set; }
        #endregion
    }

    public class JoyStickFunctionData
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild each Data element.
        /// </summary>
        public JoyStickFunctionData()
        {
        }

        public JoyStickFunctionData(int id, string function)
        {
            ID = id;
            Function = function;
        }

        #region Property
        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlAttribute("Function")]
        public string Function { get; set; }

        #endregion
    }
    #endregion


    public class RetrunData
    {
        public RetrunData(FunctionTypes type, int data)
        {
            Types = type;
            Data = data;
        }

        public FunctionTypes Types { get; set; }
        public int Data { get; set; }
    }
}
