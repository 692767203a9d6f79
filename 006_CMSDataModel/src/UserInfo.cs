namespace CMSDataModel
{
    /// <summary>
    /// Account record built from stored values; the constructor copies every argument as given and
    /// checks none of them, so null strings and any int values pass through unchanged.
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The group of the account.
        /// </summary>
        public int GroupID { get; set; }

        /// <summary>
        /// The level of the account.
        /// </summary>
        public int LevelID { get; set; }

        /// <summary>
        /// The language of the account.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Whether to show the ID columns in the application.
        /// </summary>
        public bool IsShowIDCol { get; set; }

        /// <summary>
        /// The I.V. LOSS sound of the account.
        /// </summary>
        public int IVLOSSSound { get; set; }

        /// <summary>
        /// The name of the account.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="groupID">GroupID</param>
        /// <param name="levelID">LevelID</param>
        /// <param name="name">Name</param>
        public UserInfo(int id, int groupID, int levelID, string language, bool isShowIDCol, int iVLOSSSound, string name)
        {
            // The parameter order here differs from the property order only by language, flag and
            // sound sitting between LevelID and Name; callers must match it positionally.
            ID = id;
            GroupID = groupID;
            LevelID = levelID;
            Language = language;
            IsShowIDCol = isShowIDCol;
            IVLOSSSound = iVLOSSSound;
            Name = name;
        }
    }
}
