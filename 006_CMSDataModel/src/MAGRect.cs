using System;

namespace CMSDataModel
{
    /// <summary>
    /// Temperature region record with a ready-made display string.
    /// </summary>
    public class MAGRect
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the MAG rectangle.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The temperature of the MAG rectangle.
        /// </summary>
        public int Temperature { get; set; }

        /// <summary>
        /// The temperature of the MAG rectangle.
        /// </summary>
        public string TemperatureInfo { get; set; }

        /// <summary>
        /// The scale of the MAG rectangle.
        /// </summary>
        public char Scale { get; set; }

        /// <summary>
        /// The coordinates of the MAG rectangle in relative units.
        /// </summary>
        public string Coordinates { get; set; }

        /// <summary>
        /// Whether the MAG rectangle is absolute.
        /// </summary>
        public bool IsAbsolute { get; set; }

        /// <summary>
        /// The device that the MAG rectangle is on.
        /// </summary>
        public int DeviceID { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="name">Name</param>
        /// <param name="temperature">Temperature</param>
        /// <param name="scale">Scale</param>
        /// <param name="coordinates">Coordinates</param>
        /// <param name="isAbsolute">IsAbsolute</param>
        /// <param name="deviceID">DeviceID</param>
        public MAGRect(int id, string name, int temperature, char scale, string coordinates, bool isAbsolute, int deviceID)
        {
            ID = id;
            Name = name;
            Temperature = temperature;
            // Builds the display text once, e.g. 36 and 'c' give "36°C"; the scale letter is
            // upper-cased only in this text, while Scale keeps the original case. Later changes to
            // Temperature or Scale do not update it.
            TemperatureInfo = temperature + "°" + scale.ToString().ToUpper();
            Scale = scale;
            Coordinates = coordinates;
            IsAbsolute = isAbsolute;
            DeviceID = deviceID;
        }
    }
}
