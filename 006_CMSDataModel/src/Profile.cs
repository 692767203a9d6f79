namespace CMSDataModel
{
    /// <summary>
    /// Stream profile with a resolution string and its display label, both kept as plain text.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// The name of the profile.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The resolution of the profile.
        /// </summary>
        public string Resolution { get; set; }

        /// <summary>
        /// The label resolution of the profile.
        /// </summary>
        public string LabelResolution { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="resolution">Resolution</param>
        /// <param name="labelResolution">LabelResolution</param>
        public Profile(string name, string resolution, string labelResolution)
        {
            // No parsing or check ties Resolution to LabelResolution.
            Name = name;
            Resolution = resolution;
            LabelResolution = labelResolution;
        }
    }
}
