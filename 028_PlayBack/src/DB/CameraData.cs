/*
 * Plain data holders for the database layer: a full camera connection record that can be cloned
 * and logged, a lightweight id-and-name pair, and a user account row. None of them validates or
 * raises change notifications, so callers fill and read the auto-properties directly.
 */
using System.Linq;
using System.Windows.Media;

namespace PlayBack.DB
{
    public class CameraData
    {
        /// <summary>
        /// MappingCH starts at -1 here, while every other property keeps its type default. The copy
        /// constructor instead takes the source's value.
        /// </summary>
        public CameraData() { MappingCH = -1; }
        /// <summary>
        /// Clones field by field. ModelName, IsOtherCheck and Channel_int are not copied and stay
        /// at their defaults. PreviewImage is assigned by reference, so both instances share the
        /// same image object.
        /// </summary>
        public CameraData(CameraData source)
        {
            MappingCH = source.MappingCH;
            Channel = source.Channel;
            Device_id = source.Device_id;
            DeviceName = source.DeviceName;
            IP = source.IP;
            IsDVR = source.IsDVR;
            IsNVR = source.IsNVR;
            Mac = source.Mac;
            Password = source.Password;
            Port = source.Port;
            PreviewImage = source.PreviewImage;
            UserName = source.UserName;

            CanBackup = source.CanBackup;
            CanPlayBack = source.CanPlayBack;
        }

        /// <summary>
        /// Builds a one-line log summary. Password prints as six asterisks when set and as nothing
        /// when null or empty, so the secret itself never appears in the text.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("IP:" + IP);
            sb.Append(" Port:" + Port.ToString());
            sb.Append(" Account:" + UserName);
            sb.Append(" Password:" + (string.IsNullOrEmpty(Password) ? "" : "******"));
            sb.Append(" Channel:" + Channel.ToString());
            sb.Append(" MappingCH:" + MappingCH.ToString());
            sb.Append(" DeviceName:" + DeviceName);
            sb.Append(" Device_id:" + Device_id.ToString());
            sb.Append(" CanPlayBack:" + CanPlayBack.ToString());
            sb.Append(" CanBackup:" + CanBackup.ToString());
            return sb.ToString();
        }

        public string ModelName { get; set; }
        public bool IsOtherCheck { get; set; }
        public int MappingCH { get; set; }
        public bool IsNVR { get; set; }
        public bool IsDVR { get; set; }
        public string DeviceName { get; set; }
        public string Mac { get; set; }
        public string IP { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Channel { get; set; }
        /// <summary>
        /// Channel is a string and Channel_int an int. Nothing in this class keeps the two in step.
        /// </summary>
        public int Channel_int { get; set; }
        public int Port { get; set; }
        public int Device_id { get; set; }
        public bool CanPlayBack { get; set; }
        public bool CanBackup { get; set; }
        /// <summary>
        /// The camera's preview (an ImageSource), typed object so the camera also loads where WPF
        /// does not (the database code runs without it).
        /// </summary>
        public object PreviewImage { get; set; }
    }
    public class CameraData1
    {
        /// <summary>
        /// Has no parameterless constructor, so both the id and the name must be supplied when it
        /// is created.
        /// </summary>
        public CameraData1(int id,string name)
        {
            Device_id = id;
            DeviceName = name;
        }
        public int Device_id { get; set; }
        public string DeviceName { get; set; }
    }
    public class UseAccount
    {
        public int UserControlID { get; set; }
        public string ClerkCardID { get; set; }
        public string User_NickName { get; set; }
        public string User_Password { get; set; }
        public int User_GroupID { get; set; }
        public int User_SpecialHandle { get; set; }
    }
}
