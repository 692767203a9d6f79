namespace CMSDataModel
{
    /// <summary>
    /// Translated label keyed by a string ID, with an English fallback text and an X/Y position.
    /// </summary>
    public class TranslatePoint
    {
        /// <summary>
        /// Data key.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The translation of the translate point.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The translation of the translate point in English.
        /// </summary>
        public string English { get; set; }

        /// <summary>
        /// Information of the translate point in X.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Information of the translate point in Y.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="text">Text</param>
        /// <param name="english">English</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        public TranslatePoint(string id, string text, string english, double x, double y)
        {
            // All values are copied as given; nothing checks that X and Y are in any range.
            ID = id;
            Text = text;
            English = english;
            X = x;
            Y = y;
        }
    }
}
