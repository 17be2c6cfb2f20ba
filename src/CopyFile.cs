/*
 * Copies a file only when the destination is absent and reports whether it copied, so an existing
 * destination is never overwritten.
 */
using System.IO;

namespace XmlTestObject
{
    public static class CopyFile
    {
        public static bool CopyIfNonExist(string sourceFilePath, string destFilePath)
        {
            if (File.Exists(destFilePath)) { return false; }
            File.Copy(sourceFilePath, destFilePath);
            return true;
        }
    }
}
