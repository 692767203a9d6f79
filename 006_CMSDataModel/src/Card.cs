using System;

namespace CMSDataModel
{
    /// <summary>
    /// Preview card record; Width and Height are stored without any range check, so zero or
    /// negative sizes are kept as passed.
    /// </summary>
    public class Card
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The device that the card is on.
        /// </summary>
        public int DeviceID { get; set; }

        /// <summary>
        /// The type of the card.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// The preview width of the card.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// The preview height of the card.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Whether the card is tampered.
        /// </summary>
        public bool Tampering { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="type">Type</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="tampering">Tampering</param>
        public Card(int id, int deviceID, int type, int width, int height, bool tampering)
        {
            // DeviceID is the second argument even though the param docs above skip it; positional
            // callers must pass it between id and type.
            ID = id;
            DeviceID = deviceID;
            Type = type;
            Width = width;
            Height = height;
            Tampering = tampering;
        }
    }
}
