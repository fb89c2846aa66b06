using System.IO;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Access to the file of one side of a synchronizer.
    /// </summary>
    public class FileAccessor
    {
        internal FileAccessor(string fullName, string containerName)
        {
            this.FullName = fullName;
            this.ContainerName = containerName;
        }

        /// <summary>
        /// Gets the absolute path, or null for an element that lives only in memory.
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// Gets the name of the container the file belongs to.
        /// </summary>
        public string ContainerName { get; }

        /// <summary>
        /// Gets the directory of the file.
        /// </summary>
        public string BaseDirectory
        {
            get { return string.IsNullOrEmpty(this.FullName) ? null : Path.GetDirectoryName(this.FullName); }
        }

        /// <summary>
        /// Gets whether the file can be written: it has a path and is not read-only.
        /// </summary>
        public bool IsWritable
        {
            get
            {
                return !string.IsNullOrEmpty(this.FullName)
                    && (!File.Exists(this.FullName) || (File.GetAttributes(this.FullName) & FileAttributes.ReadOnly) == 0);
            }
        }

        /// <summary>
        /// Checks whether the file can be written.
        /// </summary>
        public bool CheckIsWritable()
        {
            return this.IsWritable;
        }
    }
}
