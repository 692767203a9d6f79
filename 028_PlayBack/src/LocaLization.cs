/*
 * Holds every text shown by the playback, timeline and backup views, with English defaults set in
 * the constructor. Create can replace those defaults from Language.inc in the application's base
 * directory. It copies the entries of the "Playback" page into a temporary XML document whose
 * element names are the property names, then deserializes that document with XmlSerializer.
 * Because deserialization starts from the parameterless constructor, any text the file does not
 * supply keeps its English default. Any error while loading is traced, and the all-default object
 * is returned.
 */
namespace PlayBack
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlSerializer maps each public read-write string property to a child element of the same
    /// name, and the root element is expected to be named LocaLization.
    /// </summary>
    public class LocaLization
    {
        /// <summary>
        /// Returns the object to bind to the views. Callers get the file's texts layered over the
        /// defaults when the file loads, and the plain defaults otherwise.
        /// </summary>
        public static LocaLization Create()
        {
            LocaLization localization = new LocaLization();
            try
            {
                // ApplicationBase is joined to the file name with no separator added, so the file
                // is found only when that base path ends in a directory separator.
                string fileName = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Language.inc";

                // A missing file is not an error: the default object from the constructor is
                // returned unchanged.
                if (File.Exists(fileName))
                {
                    XDocument xml = XDocument.Load(fileName);
                    // Only page elements directly under a languageSetting root are read, and of
                    // those only ones whose id is "Playback"; their child entries are the texts.
                    // Casting a missing attribute gives null, so a page without an id is skipped
                    // rather than throwing.
                    var LanguageSetting = from el in xml.Elements("languageSetting").Elements("page")
                                          where (string)el.Attribute("id") == "Playback"
                                          from entry in el.Elements()
                                          select entry;

                    // The in-memory document exists only to reshape the file's id/value entries
                    // into the element layout the serializer expects.
                    using (MemoryStream outputStream = new MemoryStream())
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        settings.OmitXmlDeclaration = false;

                        // The writer has to be disposed, and so flushed, before the stream is read
                        // back. Otherwise the reader could see a truncated document.
                        using (XmlWriter writer = XmlWriter.Create(outputStream))
                        {
                            // The root name has to match the class name, or Deserialize throws and
                            // the default object is returned.
                            writer.WriteStartElement("LocaLization");
                            foreach (var item in LanguageSetting)
                            {
                                // Each entry of the page becomes one element named by its id
                                // (the property name) and holding its value attribute. A missing
                                // value writes an empty element, which deserializes to an empty
                                // text.
                                writer.WriteElementString((string)item.Attribute("id"), (string)item.Attribute("value"));
                            }
                            // With no matching entries, the result is an empty root element, which
                            // deserializes to an all-default object.
                            writer.WriteEndElement();
                        }

                        // The stream is rewound so the reader starts at the first byte the writer
                        // produced.
                        outputStream.Position = 0;
                        using (XmlReader reader = XmlReader.Create(outputStream))
                        {
                            XmlSerializer ser = new XmlSerializer(typeof(LocaLization));
                            // Elements whose names match no property are skipped by the serializer
                            // and raise no error. Ids in the file must match the property names
                            // exactly, including case and spelling.
                            localization = (LocaLization)ser.Deserialize(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches a malformed file, an entry whose id is missing or not a valid XML
                // name, and a deserialization failure. In each case the object from the first line
                // is returned with its English defaults.
                Trace.WriteLine(ex.Message);
            }
            // The five Melvarel download-backup texts have no default in the constructor, so they
            // stay null unless the language file supplies them.
            return localization;
        }

        /// <summary>
        /// The defaults set here also serve as fallbacks during deserialization, because
        /// XmlSerializer calls this constructor before it assigns the file's values.
        /// </summary>
        public LocaLization()
        {
            // Timeline
            Timeline_Button_Backup_Tooltip = "Backup";
            Timeline_Button_Close_Tooltip = "Close";
            Timeline_Button_NextEvent_Tooltip = "Next Event";
            Timeline_Button_PreviousEvent_Tooltip = "Previous Event";
            Timeline_Button_PlayBack_Tooltip = "Play";
            Timeline_CheckBox_ShowAlarmEvent_Tooltip = "Alarm";
            Timeline_CheckBox_ShowMotionEvent_Tooltip = "Motion";
            Timeline_CheckBox_ShowManualEvent_Tooltip = "Manual";
            Timeline_Button_Close_Tooltip = "Close";
            Timeline_TextBlock_PostAlarm = "Post-Alarm(s): ";
            Timeline_TextBlock_PreAlarm = "Pre-Alarm(s): ";
            Timeline_SelectDevice_ListView_GridViewColumn_Channel = "CH";
            Timeline_SelectDevice_ListView_GridViewColumn_DeviceName = "Device Name";
            Timeline_SelectDevice_ListView_GridViewColumn_IPAddress = "IP Address";
            Timeline_Button_Fastfoward_Tooltip = "Fastfoward";
            Timeline_Button_Rewind_Tooltip = "Rewind";
            Timeline_ToogleButton_Play_Tooltip = "Play or Pause";
            Timeline_Button_HighQulityPlayback = "High Quality Playback";
            Timeline_Text_Bookmark_Title = "Bookmark";
            Timeline_Bookmark_ListView_GridViewColumn_Name = "Name";
            Timeline_Bookmark_Image_DeleteBookbark_Tooltip = "Delete";
            Timeline_Bookmark_Button_AddBookmark_Tooltip = "Add Bookmark";
            Timeline_TimelineControl_TimelineEvent_RecordTitle_Tooltip = "Record";
            Timeline_TimelineControl_TimelineEvent_AlarmTitle_Tooltip = "Alarm";
            Timeline_TimelineControl_TimelineEvent_MotionTitle_Tooltip = "Motion";
            Timeline_TimelineControl_TimelineEvent_ManualTitle_Tooltip = "Manual";
            Timeline_TimelineControl_TimelineEvent_RecordBeginTitle_Tooltip = "Begin :";
            Timeline_TimelineControl_TimelineEvent_RecordEndTitle_Tooltip = "End :";
            Timeline_SearchNextEventResultCaption = "Search Event Result";
            Timeline_SearchNextEventResultContent = "Could not find event";
            Timeline_SearchPreviousEventResultCaption = "Search Event Result";
            Timeline_SearchPreviousEventResultContent = "Could not find event";

            // Playback
            PlayBack_Button_Rewind_Tooltip = "Rewind";
            PlayBack_Button_Play_Tooltip = "Play";
            PlayBack_Button_FastFoward_Tooltip = "Fastfoward";
            PlayBack_Button_Snapshot_Tooltip = "Snapshot";
            PlayBack_Button_Close_Tooltip = "Close";
            PlayBack_Button_Zoom_Tooltip = "Partial zoom";

            //play_pause
            PlayBack_Button_Pause_Tooltip = "Pause";
            PlayBack_Button_Play_Tooltip = "Play";

            // Backup
            Backup_Button_ClientPlay_Tooltip = "Play";
            Backup_Button_Dwonload_Tooltip = "Dwonload";
            Backup_Button_Close_Tooltip = "Close";
            Backup_TextBlcok_StartTime = "Start : ";
            Backup_TextBlcok_EndTime = "End : ";

            // ClientPlayback
            ClientPlayBack_Button_Play_Tooltip = "Play";
            ClientPlayBack_ToggleButton_clientplay_PlayPause_Tooltip = "Play or Pause";
            ClientPlayBack_Button_Rewind_Tooltip = "Rewind";
            ClientPlayBack_Button_Pause_Tooltip = "Pause";
            ClientPlayBack_Button_FastFoward_Tooltip = "Fastfoward";
            ClientPlayBack_Button_Snapshot_Tooltip = "Snapshot";
            ClientPlayBack_Button_Close_Tooltip = "Close";

            // Backuping
            BackupingPlayBack_Button_Rewind_Tooltip = "Rewind";
            BackupingPlayBack_ToggleButton_Backuping_PlayPause_Tooltip = "Play or Pause";
            BackupingPlayBack_Button_Play_Tooltip = "Play";
            BackupingPlayBack_Button_Pause_Tooltip = "Pause";
            BackupingPlayBack_Button_FastFoward_Tooltip = "Fastfoward";
            BackupingPlayBack_Button_Snapshot_Tooltip = "Snapshot";
            BackupingPlayBack_Button_Close_Tooltip = "Close";
            BackupingPlayBack_Button_Zoom_Tooltip = "Partial zoom";
            BackupingPlayBack_Button_Cancel_Tooltip = "Cancel";
            backupingPlayBack_TextBlock_ETA_Tooltip = "Download Time Remaining";
        }

        #region Timeline

        /// <summary>
        /// Properties grouped by region follow the view that shows them. Each is a plain
        /// auto-property with no change notification, so a new value shows only in bindings made
        /// after it is set.
        /// </summary>
        public string Timeline_Button_PlayBack_Tooltip { get; set; }

        public string Timeline_Button_PreviousEvent_Tooltip { get; set; }

        public string Timeline_Button_NextEvent_Tooltip { get; set; }

        // CheckBox_ShowMotionEvent
        public string Timeline_CheckBox_ShowMotionEvent_Tooltip { get; set; }
        // CheckBox_ShowAlarmEvent
        public string Timeline_CheckBox_ShowAlarmEvent_Tooltip { get; set; }
        // CheckBox_ShowManualEvent
        public string Timeline_CheckBox_ShowManualEvent_Tooltip { get; set; }

        // Button_Backup
        public string Timeline_Button_Backup_Tooltip { get; set; }
        // Button_Close
        public string Timeline_Button_Close_Tooltip { get; set; }

        // TextBlock_PreAlarm
        public string Timeline_TextBlock_PreAlarm { get; set; }
        // TextBlock_PostAlarm
        public string Timeline_TextBlock_PostAlarm { get; set; }

        // Button_Fastfoward
        public string Timeline_Button_Fastfoward_Tooltip { get; set; }
        // Button_Rewind
        public string Timeline_Button_Rewind_Tooltip { get; set; }
        // ToogleButton_Play
        public string Timeline_ToogleButton_Play_Tooltip { get; set; }

        // ListView_GridViewColumn Channel
        public string Timeline_SelectDevice_ListView_GridViewColumn_Channel { get; set; }

        // ListView_GridViewColumn DeviceName
        public string Timeline_SelectDevice_ListView_GridViewColumn_DeviceName { get; set; }
        // ListView_GridViewColumn IPAddress
        public string Timeline_SelectDevice_ListView_GridViewColumn_IPAddress { get; set; }

        // Button_HighQulityPlayback
        public string Timeline_Button_HighQulityPlayback { get; set; }

        // Bookmark_Text_Title
        public string Timeline_Text_Bookmark_Title { get; set; }
        // ListView_GridViewColumn Name
        public string Timeline_Bookmark_ListView_GridViewColumn_Name { get; set; }
        // Image_DeleteBookbark
        public string Timeline_Bookmark_Image_DeleteBookbark_Tooltip { get; set; }
        // Button_AddBookmark
        public string Timeline_Bookmark_Button_AddBookmark_Tooltip { get; set; }

        //TimelineEvent_RecordTitle
        public string Timeline_TimelineControl_TimelineEvent_RecordTitle_Tooltip { get; set; }
        //TimelineEvent_AlarmTitle
        public string Timeline_TimelineControl_TimelineEvent_AlarmTitle_Tooltip { get; set; }
        //TimelineEvent_MotionTitle
        public string Timeline_TimelineControl_TimelineEvent_MotionTitle_Tooltip { get; set; }
        //TimelineEvent_ManualTitle
        public string Timeline_TimelineControl_TimelineEvent_ManualTitle_Tooltip { get; set; }
        //TimelineEvent_RecordBeginTitle
        public string Timeline_TimelineControl_TimelineEvent_RecordBeginTitle_Tooltip { get; set; }
        //TimelineEvent_RecordEndTitle
        public string Timeline_TimelineControl_TimelineEvent_RecordEndTitle_Tooltip { get; set; }

        //Timeline_SearchNextEventResultCaption
        public string Timeline_SearchNextEventResultCaption { get; set; }
        //Timeline_SearchNextEventResultContent
        public string Timeline_SearchNextEventResultContent { get; set; }
        //Timeline_SearchPreviousEventResultCaption
        public string Timeline_SearchPreviousEventResultCaption { get; set; }
        //Timeline_SearchPreviousEventResultContent
        public string Timeline_SearchPreviousEventResultContent { get; set; }

        #endregion

        #region Playback

        /// <summary>
        /// These texts cover the main playback controls. Play is assigned twice in the constructor
        /// with the same value.
        /// </summary>
        public string PlayBack_Button_Rewind_Tooltip { get; set; }

        public string PlayBack_Button_Play_Tooltip { get; set; }
        public string PlayBack_Button_Pause_Tooltip { get; set; }

        public string PlayBack_Button_FastFoward_Tooltip { get; set; }

        public string PlayBack_Button_Snapshot_Tooltip { get; set; }

        public string PlayBack_Button_Close_Tooltip { get; set; }
        public string PlayBack_Button_Zoom_Tooltip { get; set; }

        #endregion

        #region ClientPlayback
        /// <summary>
        /// The client playback view keeps its own set of texts, separate from PlayBack even where
        /// the wording is the same.
        /// </summary>
        public string ClientPlayBack_Button_Rewind_Tooltip { get; set; }
        public string ClientPlayBack_ToggleButton_clientplay_PlayPause_Tooltip { get; set; }
        public string ClientPlayBack_Button_Play_Tooltip { get; set; }
        public string ClientPlayBack_Button_Pause_Tooltip { get; set; }
        public string ClientPlayBack_Button_FastFoward_Tooltip { get; set; }
        public string ClientPlayBack_Button_Snapshot_Tooltip { get; set; }
        public string ClientPlayBack_Button_Close_Tooltip { get; set; }
        #endregion

        #region Backup

        /// <summary>
        /// The texts include their trailing separators, such as "Start : ", so the view can place
        /// the time directly after them.
        /// </summary>
        public string Backup_Button_ClientPlay_Tooltip { get; set; }
        public string Backup_Button_Dwonload_Tooltip { get; set; }
        public string Backup_Button_Close_Tooltip { get; set; }

        public string Backup_TextBlcok_StartTime { get; set; }
        public string Backup_TextBlcok_EndTime { get; set; }

        #endregion

        #region Backuping

        public string BackupingPlayBack_Button_Rewind_Tooltip { get; set; }
        public string BackupingPlayBack_ToggleButton_Backuping_PlayPause_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Play_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Pause_Tooltip { get; set; }
        public string BackupingPlayBack_Button_FastFoward_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Snapshot_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Close_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Zoom_Tooltip { get; set; }
        public string BackupingPlayBack_Button_Cancel_Tooltip { get; set; }
        /// <summary>
        /// This name starts with a lowercase letter, so a language file entry must use exactly that
        /// id to override it.
        /// </summary>
        public string backupingPlayBack_TextBlock_ETA_Tooltip { get; set; }

        #endregion




        #region Melvarel downloadbackup
        // Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Time
        public string Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Time { get; set; }
        // Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Name
        public string Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Name { get; set; }
        // Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Size
        public string Timeline_MelvarelDownloadbackup_ListView_GridViewColumn_Size { get; set; }


        // Timeline_MelvarelDownloadbackup_QImageToogleButton_PlayPause_Tooltip
        public string Timeline_MelvarelDownloadbackup_QImageToogleButton_PlayPause_Tooltip { get; set; }

        // Timeline_MelvarelDownloadbackup_QImageButton_Close_Tooltip
        public string Timeline_MelvarelDownloadbackup_QImageButton_Close_Tooltip { get; set; }
        #endregion
    }
}
