// Loading (written anew from its callers, not the original): file operations of the download cache.
using System;
using System.IO;

namespace GameHall
{
    /// <summary>
    /// Wraps the file calls of the download cache. It creates parent folders before a write and
    /// ignores deletes of paths that do not exist.
    /// </summary>
    public static class FileHelper
    {
        public static bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        public static bool CreateFile(string path, byte[] bytes)
        {
            // Any exception from creating the folder or writing the bytes is caught and reported
            // as false.
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                // The true flag deletes the folder together with everything inside it.
                Directory.Delete(path, true);
            }
        }
    }
}
