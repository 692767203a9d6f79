namespace CMSDataModel
{
    /// <summary>
    /// IO group a Device can belong to; the callers pass none, so it holds no fields yet.
    /// </summary>
    public class IOGroup
    {
    }
}
