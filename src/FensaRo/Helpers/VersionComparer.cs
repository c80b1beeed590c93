/*
 * Compares two major.minor.build strings numerically, part by part, and returns true only when the
 * second is newer. For example, 1.9.5 to 1.10.0 counts as an update because 9 < 10 as numbers;
 * parts beyond the third are ignored, and fewer than three throws.
 */
namespace FensaRo.Helpers;

public class VersionComparer
{
    public static bool IsUpdateAvailable(string curVer, string newVer)
    {
        var curVerArr = curVer.Split(".");
        var curMajor = int.Parse(curVerArr[0]);
        var curMinor = int.Parse(curVerArr[1]);
        var curBuild = int.Parse(curVerArr[2]);

        var newVerArr = newVer.Split(".");
        var newMajor = int.Parse(newVerArr[0]);
        var newMinor = int.Parse(newVerArr[1]);
        var newBuild = int.Parse(newVerArr[2]);

        if (curMajor != newMajor)
        {
            return curMajor < newMajor;
        }

        if (curMinor != newMinor)
        {
            return curMinor < newMinor;
        }

        if (curBuild < newBuild)
        {
            return true;
        }
        return false;
    }
}
