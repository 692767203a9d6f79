namespace QRecordUIDB.Define
{
    /// <summary>
    /// One row of the SupportCompany table.
    /// </summary>
    public class CQSupportCompanyData
    {
        public int Key { get; set; }
        public string Commpnay { get; set; }
    }
}
