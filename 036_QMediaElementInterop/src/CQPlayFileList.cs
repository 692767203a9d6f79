using System;
using System.Collections.Generic;

namespace QMediaElement_Interop
{
    /// <summary>
    /// this is a bound list for on datagrid
    /// </summary>
    public class CQPlayFileList
    {
        /// <summary>
        /// Current is zero, so a new list seeks the current clip until SeekType is set.
        /// </summary>
        public enum SeekTypes
        {
            Current = 0,
            Next,
            Prev
        }

        public DateTime LastDateTime { get; set; }

        public List<CQPlayFileData> PlayFiles { get; set; }

        public SeekTypes SeekType { get; set; }

        /// <summary>
        /// The list starts empty rather than null, so callers can add clips or take the count
        /// without a null check.
        /// </summary>
        public CQPlayFileList()
        {
            PlayFiles = new List<CQPlayFileData>();
        }
    }


    /// <summary>
    /// this is used to display the current search file
    /// </summary>
    public class CQPlayFileData
    {
        /// <summary>
        /// Nothing checks the values, so End is not held to be after Begin and any of the strings
        /// may be null.
        /// </summary>
        public CQPlayFileData(string id, DateTime begin, DateTime end, string file)
        {
            ID = id;
            Begin = begin;
            End = end;
            File = file;
        }

        public string ID { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public string File { get; set; }
    }

}
