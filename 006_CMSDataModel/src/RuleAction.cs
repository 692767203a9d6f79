using System;
using System.Collections.Generic;

namespace CMSDataModel
{
    /// <summary>
    /// Output rule with the fields for every action kind; which preset, cruise or push fields apply
    /// depends on Type and ActionID, and the others are stored as passed.
    /// </summary>
    public class RuleAction
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The simple name of the rule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Output Rule Engine work mode.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Target of the relay.
        /// </summary>
        public Device Target { get; set; }

        /// <summary>
        /// Enum of the output relay.
        /// </summary>
        public int ActionID { get; set; }

        /// <summary>
        /// The duration to change output status.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Time to start the duration.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Target of the Force Preset.
        /// </summary>
        public int PresetID { get; set; }

        /// <summary>
        /// The name of the target preset.
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Target of the Start Cruise.
        /// </summary>
        public int CruiseID { get; set; }

        /// <summary>
        /// The name the target cruise.
        /// </summary>
        public string CruiseName { get; set; }

        /// <summary>
        /// Target of the Push.
        /// </summary>
        public string PushMode { get; set; }

        /// <summary>
        /// The target string to push to.
        /// </summary>
        public string PushMessage { get; set; }

        /// <summary>
        /// List of triggers of the rule.
        /// </summary>
        public List<RuleTrigger> ListTrigger { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="name">Name</param>
        /// <param name="type">Type</param>
        /// <param name="target">Target</param>
        /// <param name="actionID">ActionID</param>
        /// <param name="duration">Duration</param>
        /// <param name="presetID">PresetID</param>
        /// <param name="presetName">PresetName</param>
        /// <param name="cruiseID">CruiseID</param>
        /// <param name="cruiseName">CruiseName</param>
        /// <param name="pushMode">PushMode</param>
        /// <param name="pushMessage">PushMessage</param>
        /// <param name="listTrigger">List of RuleTrigger</param>
        public RuleAction(int id, string name, int type, Device target, int actionID, int duration, int presetID, string presetName, int cruiseID, string cruiseName, string pushMode, string pushMessage, List<RuleTrigger> listTrigger)
        {
            // Every field but StartTime comes straight from the arguments, including Target and
            // ListTrigger, which may be null.
            ID = id;
            Name = name;
            Type = type;
            Target = target;
            ActionID = actionID;
            Duration = duration;
            // DateTime.MinValue marks that no duration has started; StartTime is not a constructor
            // argument, so it must be set afterwards.
            StartTime = DateTime.MinValue;
            PresetID = presetID;
            PresetName = presetName;
            CruiseID = cruiseID;
            CruiseName = cruiseName;
            PushMode = pushMode;
            PushMessage = pushMessage;
            // The list is stored by reference, so changes made by the caller afterwards show up in
            // this rule.
            ListTrigger = listTrigger;
        }
    }
}
