namespace QMediaFile
{
    /// <summary>
    /// A media file reader, the source of a merge (CQMediaFileMergeSource.Reader). No reader in
    /// this code implements it and none of its members is called here.
    /// </summary>
    public interface IQMediaFileReader
    {
    }
}
