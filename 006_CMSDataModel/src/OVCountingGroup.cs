using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace CMSDataModel
{
    /// <summary>
    /// Counting group made of entry and exit rules, with summary text and a classification derived
    /// from the entry rules.
    /// </summary>
    public class OVCountingGroup
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The name of the Object Voyager's counting group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entry rules of the Object Voyager's counting group.
        /// </summary>
        public List<OVRule> EnterRules { get; set; }

        /// <summary>
        /// The entry rules of the Object Voyager's counting group (HMI).
        /// </summary>
        public string EnterRulesInfo { get; set; }

        /// <summary>
        /// The exit rules of the Object Voyager's counting group.
        /// </summary>
        public List<OVRule> ExitRules { get; set; }

        /// <summary>
        /// The exit rules of the Object Voyager's counting group (HMI).
        /// </summary>
        public string ExitRulesInfo { get; set; }

        /// <summary>
        /// The start time of the alarm of the Object Voyager's counting group.
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// The end time of the alarm of the Object Voyager's counting group.
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// The limit of the Object Voyager's counting group.
        /// </summary>
        public int Limit { get; set; }

        /// <summary>
        /// Days of the week for the notification.
        /// </summary>
        public bool[] RepeatDays { get; set; }

        /// <summary>
        /// Text displaying on which days the notification is repeated.
        /// </summary>
        public string RepeatOn { get; set; }

        /// <summary>
        /// The classification of the Object Voyager's counting group.
        /// </summary>
        public string Classification { get; set; }

        /// <summary>
        /// The bitmap image attached to the Object Voyager's counting group.
        /// </summary>
        public BitmapImage BImage { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="name">Name</param>
        /// <param name="enterRules">EnterRules</param>
        /// <param name="exitRules">ExitRules</param>
        /// <param name="startTime">StartTime</param>
        /// <param name="endTime">EndTime</param>
        /// <param name="limit">Limit</param>
        /// <param name="repeatDays">RepeatDays</param>
        /// <param name="repeatOn">RepeatOn</param>
        /// <param name="bImage">BImage</param>
        public OVCountingGroup(int id, string name, List<OVRule> enterRules, List<OVRule> exitRules, string startTime, string endTime, int limit, bool[] repeatDays, string repeatOn, BitmapImage bImage)
        {
            // Both rule lists must be non-null, since the loops below enumerate them; an empty
            // list gives empty summary text.
            ID = id;
            Name = name;
            // Default used when no entry rule is "Human" or "Vehicle"; exit rules never affect it.
            Classification = "Anything";
            EnterRules = enterRules;
            EnterRulesInfo = "";
            foreach (OVRule enterRule in enterRules)
            {
                EnterRulesInfo += $"{enterRule.Name} ({enterRule.Classification}), ";
                // A later matching rule overwrites an earlier one, so the last "Human" or
                // "Vehicle" entry rule decides, e.g. Human then Vehicle gives "Vehicle".
                if (enterRule.Classification == "Human") Classification = "Human";
                else if (enterRule.Classification == "Vehicle") Classification = "Vehicle";
            }
            // Removes the trailing ", " separator: "A (Human), B (Vehicle), " becomes "A (Human),
            // B (Vehicle)".
            EnterRulesInfo = EnterRulesInfo.Trim().TrimEnd(',');
            ExitRules = exitRules;
            ExitRulesInfo = "";
            foreach (OVRule exitRule in exitRules)
            {
                ExitRulesInfo += $"{exitRule.Name} ({exitRule.Classification}), ";
            }
            // Same trimming as the entry summary; summaries are not rebuilt if the lists change
            // later.
            ExitRulesInfo = ExitRulesInfo.Trim().TrimEnd(',');
            StartTime = startTime;
            EndTime = endTime;
            Limit = limit;
            // The array is stored by reference with no length check, and RepeatOn is taken as
            // given rather than derived from it.
            RepeatDays = repeatDays;
            RepeatOn = repeatOn;
            BImage = bImage;
        }
    }
}
