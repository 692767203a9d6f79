using System;

namespace CMSDataModel
{
    /// <summary>
    /// Object-tracking rule record; Info combines name and classification for display.
    /// </summary>
    public class OVRule
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The OVID of the Object Voyager's rule.
        /// </summary>
        public string OVID { get; set; }

        /// <summary>
        /// The name of the Object Voyager's rule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The classification of the Object Voyager's rule.
        /// </summary>
        public string Classification { get; set; }

        /// <summary>
        /// The application display of the Object Voyager's rule.
        /// </summary>
        public string Info { get; set; }

        /// <summary>
        /// Whether the Object Voyager's rule is event monitor.
        /// </summary>
        public bool IsEventMonitor { get; set; }

        /// <summary>
        /// Whether the Object Voyager's rule has limit notification.
        /// </summary>
        public bool HasLimitNotif { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="ovid">OVID</param>
        /// <param name="name">Name</param>
        /// <param name="classification">Classification</param>
        /// <param name="isEventMonitor">IsEventMonitor</param>
        /// <param name="hasLimitNotif">HasLimitNotif</param>
        public OVRule(int id, string ovid, string name, string classification, bool isEventMonitor, bool hasLimitNotif)
        {
            ID = id;
            OVID = ovid;
            Name = name;
            Classification = classification;
            // Built once from the arguments, e.g. "Door" and "Human" give "Door (Human)"; changing
            // Name or Classification afterwards leaves Info stale. A null classification yields
            // "Door ()".
            Info = $"{name} ({classification})";
            IsEventMonitor = isEventMonitor;
            HasLimitNotif = hasLimitNotif;
        }
    }
}
