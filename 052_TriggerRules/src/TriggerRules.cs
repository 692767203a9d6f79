/*
 * Holds trigger-rule data in two plain classes and works out display values when a Rule is built.
 * Rule's constructor copies its string arguments, then adds the duration or push-video mode to the
 * action name based on the numeric action id. It also signs the source id by whether the source is
 * IO, and uses "-" for the OV rule fields when no OVRule is given. An OVRule is stored on the
 * Rule, which also copies its Name. The classes share no state, and there is no required call
 * order.
 */
using System;

namespace TriggerRules
{
    /// <summary>
    /// Plain holder set entirely by its constructor; Rule reads only its Name.
    /// </summary>
    public class OVRule
    {
        public int ID { get; set; }
        public string ChannelID { get; set; }
        public string RuleID { get; set; }
        public string Name { get; set; }
        public string EventType { get; set; }

        public OVRule(int id, string channelID, string ruleID, string name, string evenType)
        {
            ID = id;
            ChannelID = channelID;
            RuleID = ruleID;
            Name = name;
            EventType = evenType;
        }

    }
    public class Rule
    {
        #region GET RULE INFORMATION

        public string Id { get; set; }

        public string SourceId { get; set; } 

        public string SourceName { get; set; }

        public string IsSourceIo { get; set; }

        public string TargetId { get; set; }

        public string TargetName { get; set; }

        public string IoTargetId { get; set; }

        public string IoTargetName { get; set; }

        public string MapCh { get; set; }

        public string PresetId { get; set; }

        public string PresetName { get; set; }

        public string CruiseId { get; set; }

        public string CruiseName { get; set; }

        public string Name { get; set; }

        public string TriggerId { get; set; }

        public string TriggerName { get; set; }

        public string ActionId { get; set; }

        public string ActionName { get; set; }

        public string Duration { get; set; }

        public string PushVideoMode { get; set; }

        public string Message { get; set; }

        // Source ID with "-"
        public int SourceUniqueID { get; set; }

        public OVRule OVRuleInfo { get; set; }

        // If there is no OV rule then OVRuleName = "-"
        public string OVRuleName { get; set; }

        // If there is no OV rule then OVEvent = "-"
        public string OVEvent { get; set; }

        public bool IsJumpToFloor { get; set; } 

        #endregion
     
        /// <summary>
        /// sourceId and actionId must be integer strings, because Int32.Parse throws on null or
        /// non-numeric input. pushVideoMessage ends up in Message.
        /// </summary>
        public Rule(string id, string sourceId, string sourceName, string isSourceIo, string targetId, string targetName, string ioTargetId, string ioTargetName, 
            string mapCh, string presetId, string presetName, string cruiseId, string cruiseName, string name, string triggerId, string triggerName, 
            string actionId, string actionName, string duration, string pushVideoMode, string pushVideoMessage, OVRule ovRuleInfo, string ovEvent, bool isJumpToFloor)
        {
            Id = id;
            SourceId = sourceId;
            SourceName = sourceName;
            IsSourceIo = isSourceIo;
            TargetId = targetId;
            TargetName = targetName;
            IoTargetId = ioTargetId;
            IoTargetName = ioTargetName;
            MapCh = mapCh;
            PresetId = presetId;
            PresetName = presetName;
            CruiseId = cruiseId;
            CruiseName = cruiseName;
            Name = name;
            TriggerId = triggerId;
            TriggerName = triggerName;
            ActionId = actionId;
            ActionName = actionName;
            // Any action id below 5, negatives included, gets the duration appended: ActionName
            // "Record", duration "10" becomes "Record (10 sec.)". Only the exact string "7" gets
            // the push mode appended, for example "Push-Live". Duration and PushVideoMode are
            // still stored unchanged below.
            if (Int32.Parse(actionId) < 5)
                ActionName = ActionName + " (" + duration + " sec.)";
            else if (actionId == "7")
                ActionName = ActionName + "-" + pushVideoMode;
            Duration = duration;
            PushVideoMode = pushVideoMode;
            Message = pushVideoMessage;
            // Only isSourceIo equal to "1" negates the id, so IO source "12" gives -12 while a
            // non-IO source "12" gives 12. The two kinds then get distinct values.
            SourceUniqueID = isSourceIo == "1" ? -1 * Int32.Parse(SourceId) : Int32.Parse(SourceId);
            OVRuleInfo = ovRuleInfo;
            // Without an OVRule, the ovEvent argument is ignored and both fields become "-".
            if (ovRuleInfo != null)
            {
                OVRuleName = ovRuleInfo.Name;
                OVEvent = ovEvent;
            }
            else
            {
                OVRuleName = "-";
                OVEvent = "-";
            }
            IsJumpToFloor = isJumpToFloor;
        }
       
    }
}
