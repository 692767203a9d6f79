/*
 * Names a reader and the Begin to End time span taken from it.
 */
using System;

namespace QMediaFile
{
  public class CQMediaFileMergeSource
  {
    public IQMediaFileReader Reader { set; get; }
    public TimeSpan Begin { set; get; }
    public TimeSpan End { set; get; }
  }
}
