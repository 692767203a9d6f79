namespace CMSDataModel
{
    /// <summary>
    /// One trigger of a rule: a source device, a trigger ID, and a DigitalIn value used for digital
    /// input combinations.
    /// </summary>
    public class RuleTrigger
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The device of the trigger.
        /// </summary>
        public Device Source { get; set; }

        /// <summary>
        /// The triggers of the device.
        /// </summary>
        public int TriggerID { get; set; }

        /// <summary>
        /// Whether Digital In is triggered if the device is a Digital Input Combination.
        /// </summary>
        public int DigitalIn { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="source">Source</param>
        /// <param name="triggerID">TriggerID</param>
        /// <param name="digitalIn">DigitalIn</param>
        public RuleTrigger(int id, Device source, int triggerID, int digitalIn)
        {
            // Source is stored as passed and may be null; DigitalIn is an int, not a bool, so
            // values other than 0 and 1 are kept.
            ID = id;
            Source = source;
            TriggerID = triggerID;
            DigitalIn = digitalIn;
        }
    }
}
