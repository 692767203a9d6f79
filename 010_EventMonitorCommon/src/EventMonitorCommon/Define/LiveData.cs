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

namespace EventMonitorCommon.Define
{
    /// <summary>
    /// How to reach the live view of an event's camera: its address and account, the channel
    /// (added to the port for the MJPEG stream), the MJPEG resolution, and whether the camera takes
    /// media profiles instead of a resolution name.
    /// </summary>
    public class LiveData
    {
        public string IP { get; set; }
        public int Port { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public int Channel { get; set; }
        public string Resolution { get; set; }
        public bool IsProfileCamera { get; set; }
    }
}
