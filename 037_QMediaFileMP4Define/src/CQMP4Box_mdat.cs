

/*
 * Describes an mdat box with no fields and no size override of its own.
 */
namespace QMediaFile.MP4.Define
{
    public class CQMP4Box_mdat : CQMP4Box
    {
        public CQMP4Box_mdat() : base("mdat")
        {
        }

    }
}
