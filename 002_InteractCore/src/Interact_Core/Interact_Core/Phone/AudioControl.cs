/*
 * Unsigned audio control activity codes 0 to 4; the names on the last line are aliases of these
 * codes.
 */
using Fensatix.Interact.Logic;

namespace Fensatix.Interact.Phone
{
    public enum AudioControlActivity : uint
    {
        SetVolume = 0,
        SetAudioPath = 1,
        RequestList = 2,
        ActivateEhsHeadset = 3,
        WispSelection = 4,
        RequestData = RequestList, ChangeVolume = SetVolume, ChangeAudioPath = SetAudioPath, ChangeWispDeviceSelection = WispSelection
    }
}
