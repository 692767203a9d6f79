namespace CMSDataModel
{
    /// <summary>
    /// Detection zone record whose display text for severity depends on its type.
    /// </summary>
    public class Zone
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the zone.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The serious of the zone.
        /// </summary>
        public int Serious { get; set; }

        /// <summary>
        /// The serious of the zone (HMI).
        /// </summary>
        public string SeriousInfo { get; set; }

        /// <summary>
        /// The card that the zone is on.
        /// </summary>
        public int CardID { get; set; }

        /// <summary>
        /// The coordinates of the zone in relative units.
        /// </summary>
        public string Coordinates { get; set; }

        /// <summary>
        /// The type of the zone.
        /// </summary>
        public int TypeID { get; set; }

        /// <summary>
        /// The type name of the zone.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="name">Name</param>
        /// <param name="serious">Serious</param>
        /// <param name="cardID">CardID</param>
        /// <param name="coordinates">Coordinates</param>
        /// <param name="typeID">TypeID</param>
        /// <param name="typeName">TypeName</param>
        public Zone(int id, string name, int serious, int cardID, string coordinates, int typeID, string typeName)
        {
            ID = id;
            Name = name;
            Serious = serious;
            // Only zones of type 4 show their severity number; every other type shows "-", so
            // SeriousInfo is fixed at construction and does not follow later changes to Serious or
            // TypeID.
            if (typeID == 4) SeriousInfo = serious.ToString();
            else SeriousInfo = "-";
            CardID = cardID;
            // Coordinates stay an unparsed string; no format is checked here.
            Coordinates = coordinates;
            TypeID = typeID;
            TypeName = typeName;
        }
    }
}
