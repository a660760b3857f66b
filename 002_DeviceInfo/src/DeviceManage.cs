/*
 * Declares the DeviceManage class, which has no members, in the DeviceInfo namespace.
 */
using DirectShowLib;
using INIFile;

namespace DeviceInfo
{
    public class DeviceManage
    {
    }
}
