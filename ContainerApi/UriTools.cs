using System;
using System.IO;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Converts file names between absolute and relative form.
    /// </summary>
    public static class UriTools
    {
        /// <summary>
        /// Gets the absolute file name of a file given relative to a directory.
        /// </summary>
        public static string GetAbsoluteFileName(string directory, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            // Both separator styles are accepted; on Windows "a/b" becomes "a\b".
            fileName = fileName.Replace(Path.DirectorySeparatorChar == '\\' ? '/' : '\\', Path.DirectorySeparatorChar);
            if (Path.IsPathRooted(fileName))
            {
                return Path.GetFullPath(fileName);
            }

            // Without a directory, a relative name is returned unresolved instead of being
            // resolved against the current directory.
            return string.IsNullOrEmpty(directory) ? fileName : Path.GetFullPath(Path.Combine(directory, fileName));
        }

        /// <summary>
        /// Gets the file name relative to a directory.
        /// </summary>
        public static string GetRelativeFileName(string directory, string fileName)
        {
            // Empty or relative input, or a missing directory, returns the name as given.
            if (string.IsNullOrEmpty(directory) || string.IsNullOrEmpty(fileName) || !Path.IsPathRooted(fileName))
            {
                return fileName;
            }

            // The trailing separator is required. Without it the last folder counts as a file:
            // base C:\a\b with C:\a\b\c.txt would give "b/c.txt" instead of "c.txt".
            Uri baseUri = new Uri(Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            // Unescaping turns URI escapes such as %20 back into the characters of the file name.
            string relative = Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(fileName))).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
