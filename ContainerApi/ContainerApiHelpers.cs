using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Helpers on container sets.
    /// </summary>
    public static class ContainerApiHelpers
    {
        /// <summary>
        /// Finds a container of a container set.
        /// </summary>
        public static Container FindContainer(ContainerSetType containerSet, string name, string uuid, string associatedElementPath, string associatedElementUuid)
        {
            return containerSet == null ? null : containerSet.FindContainer(name, uuid, associatedElementPath, associatedElementUuid);
        }

        /// <summary>
        /// Finds a container of a container set file and returns its name, or null.
        /// </summary>
        public static string FindContainer(string containerSetFile, string name, string uuid, string associatedElementPath, string associatedElementUuid)
        {
            Container container = FindContainer(Load(containerSetFile), name, uuid, associatedElementPath, associatedElementUuid);
            return container == null ? null : container.Name;
        }

        /// <summary>
        /// Gets the absolute files of the container sets associated with a container set file.
        /// </summary>
        public static string[] GetAssociatedContainerSetFiles(string containerSetFile)
        {
            ContainerSetType containerSet = Load(containerSetFile);
            if (containerSet == null)
            {
                return new string[0];
            }

            string directory = Path.GetDirectoryName(Path.GetFullPath(containerSetFile));
            return containerSet.AssociatedContainerSets.Select(file => UriTools.GetAbsoluteFileName(directory, file)).ToArray();
        }

        private static ContainerSetType Load(string containerSetFile)
        {
            if (!File.Exists(containerSetFile))
            {
                return null;
            }

            ContainerSetXmlDocument document = new ContainerSetXmlDocument(containerSetFile);
            document.LoadXmlFile();
            return document.RootElement as ContainerSetType;
        }
    }
}
