namespace QReocrdDB.Setting
{
    public class CQSetting
    {
        public int MaxDevice { set; get; }
        public int MaxStream { set; get; }
        public CQServerParam Http { set; get; }//Http server
        public int MinDiskSpace { set; get; }//最小磁盘空间

        /// <summary>
        /// MinDiskSpace is not set here, so it defaults to 0.
        /// </summary>
        public CQSetting()
        {
            Http = new CQServerParam();

            // By default the web endpoint listens on the loopback address only.
            Http.IP = "127.0.0.1";

            Http.Port = 3333;

            MaxDevice = 128;

            MaxStream = 3;
        }
    }
}
