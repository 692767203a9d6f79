/*
 * Declares an empty internal class with no members or behaviour.
 */
using QReocrdDB.Setting;

namespace QReocrdDB
{
    class CQSystemSetting
    {
    }
}
