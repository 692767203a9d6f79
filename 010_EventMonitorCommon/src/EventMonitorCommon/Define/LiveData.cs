using System.Windows.Forms;


namespace EventMonitorCommon.Define
{
    public class FloorData
    {
        public FloorData()
        {
            // Starts both strings as empty rather than null so callers can use them without null
            // checks.
            FloorPath = Name = "";
        }

        public string FloorPath { get; set; }

        public string Name { get; set; }
    }
    public class BuildingData
    {
        public BuildingData()
        {
            // Same as FloorData: Name and Info begin empty, never null.
            Info = Name = "";
        }

        public string Name { get; set; }
        public string Info { get; set; }
    }


    public class CameraData
    {
        public int X { get; set; }
        public int Y { get; set; }
        public double Angle { get; set; }
        public CameraData()
        { }
    }
    /// <summary>
    /// Unlike FloorData, Name and AreaPath start as null.
    /// </summary>
    public class AreaData
    {
        public string Name { get; set; }
        public string AreaPath { get; set; }
        public AreaData()
        {

        }
    }


    public class PreviewLiveData
    {
        public PreviewLiveData()
        { }
        public bool CanOpen { set; get; }
        public string SnapshotFolder { set; get; }
        public string SnapshotFullname { set; get; }
    }

}
