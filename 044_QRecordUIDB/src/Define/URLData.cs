namespace QRecordUIDB.Define
{
    /// <summary>
    /// One row of the model-to-URL list (UrlList): the record and live URL paths of a model.
    /// </summary>
    public class URLData
    {
        public URLData(string productId, string model, string record, string live)
        {
            ProductID = productId;
            ModelName = model;
            Record = record;
            Live = live;
        }

        public string ProductID { get; set; }
        public string ModelName { get; set; }
        public string Record { get; set; }
        public string Live { get; set; }
    }
}
