/*
 * Describes one table column as a numeric cid, a name and a type string. These are filled either
 * through the three-argument constructor or through the setters after the empty constructor.
 */
using System;
using System.Data.SQLite;

namespace QSQLite.Define
{
    public class CQTableInfo
    {
        public int cid { set; get; }//CID
        public String Name { set; get; }//列名
        public String Type { set; get; }//类型
        public CQTableInfo()
        { }

        public CQTableInfo(int cid, String name, String type)
        {
            this.cid = cid;
            Name = name;
            Type = type;
        }
    }
}
