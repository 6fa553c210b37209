/*
 * Declares an internal class that has no members or behaviour.
 */
namespace SelriVel.WinDowsLiveMailReader.Common
{
    class UserProfileInfoMaintainer
    {
    }
}
