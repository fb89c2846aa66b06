/*
 * Maps named node kinds and colour variants to fixed consecutive integers from 0 to 25 through
 * read-only static properties. Each property just returns its private static field, and nothing
 * here writes those fields after their initializers, so the values stay as listed. The numbers
 * fall into groups: container set 0, containers 1–7, blocks 8–14, open blocks 15–21, files 22–24,
 * and the empty node 25.
 */
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations
{
    #region NodeImageIndices
    /// <summary>
    /// Static holder of named integer indices; consumers read the properties and never see the
    /// backing fields.
    /// </summary>
    public static class NodeImageIndices
    {
        /// <summary>
        /// The container set entry is the first index, 0, ahead of every coloured variant.
        /// </summary>
        public static int ContainerSetStandard { get { return containerSetStandard; } }
        public static int Container_Black { get { return container_Black; } }
        public static int Container_Grey { get { return container_Grey; } }
        public static int Container_Blue { get { return container_Blue; } }
        public static int Container_Red { get { return container_Red; } }
        public static int Container_RedBlue { get { return container_RedBlue; } }
        public static int Container_BlueGrey { get { return container_BlueGrey; } }
        public static int Container_RedGrey { get { return container_RedGrey; } }
        /// <summary>
        /// Block indices repeat the container colour order shifted by 7, so ABlock_Red is 4 + 7 =
        /// 11.
        /// </summary>
        public static int ABlock_Black { get { return aBlock_Black; } }
        public static int ABlock_Grey { get { return aBlock_Grey; } }
        public static int ABlock_Blue { get { return aBlock_Blue; } }
        public static int ABlock_Red { get { return aBlock_Red; } }
        public static int ABlock_RedBlue { get { return aBlock_RedBlue; } }
        public static int ABlock_BlueGrey { get { return aBlock_BlueGrey; } }
        public static int ABlock_RedGrey { get { return aBlock_RedGrey; } }
        /// <summary>
        /// Open blocks sit another 7 above the closed blocks of the same colour, e.g. ABlock_Red 11
        /// becomes ABlock_Open_Red 18.
        /// </summary>
        public static int ABlock_Open_Black { get { return aBlock_Open_Black; } }
        public static int ABlock_Open_Grey { get { return aBlock_Open_Grey; } }
        public static int ABlock_Open_Blue { get { return aBlock_Open_Blue; } }
        public static int ABlock_Open_Red { get { return aBlock_Open_Red; } }
        public static int ABlock_Open_RedBlue { get { return aBlock_Open_RedBlue; } }
        public static int ABlock_Open_BlueGrey { get { return aBlock_Open_BlueGrey; } }
        public static int ABlock_Open_RedGrey { get { return aBlock_Open_RedGrey; } }
        /// <summary>
        /// Files come in only three colours, Grey, Blue and Red, at 22 to 24, with no black or
        /// mixed variants.
        /// </summary>
        public static int File_Grey { get { return file_Grey; } }
        public static int File_Blue { get { return file_Blue; } }
        public static int File_Red { get { return file_Red; } }
        /// <summary>
        /// Empty_Node is the highest value, 25, so anything indexed by these numbers needs at least
        /// 26 entries.
        /// </summary>
        public static int Empty_Node { get { return empty_Node; } }

        /// <summary>
        /// Backing values are set only by these initializers, and adding or reordering one shifts
        /// the meaning of every index after it.
        /// </summary>
        private static int containerSetStandard = 0;
        /// <summary>
        /// Every coloured group uses the same order: Black, Grey, Blue, Red, RedBlue, BlueGrey,
        /// RedGrey.
        /// </summary>
        private static int container_Black = 1;
        private static int container_Grey = 2;
        private static int container_Blue = 3;
        private static int container_Red = 4;
        private static int container_RedBlue = 5;
        private static int container_BlueGrey = 6;
        private static int container_RedGrey = 7;
        private static int aBlock_Black = 8;
        private static int aBlock_Grey = 9;
        private static int aBlock_Blue = 10;
        private static int aBlock_Red = 11;
        private static int aBlock_RedBlue = 12;
        private static int aBlock_BlueGrey = 13;
        private static int aBlock_RedGrey = 14;
        private static int aBlock_Open_Black = 15;
        private static int aBlock_Open_Grey = 16;
        private static int aBlock_Open_Blue = 17;
        private static int aBlock_Open_Red = 18;
        private static int aBlock_Open_RedBlue = 19;
        private static int aBlock_Open_BlueGrey = 20;
        private static int aBlock_Open_RedGrey = 21;
        private static int file_Grey = 22;
        private static int file_Blue = 23;
        private static int file_Red = 24;
        private static int empty_Node = 25;
    }
    #endregion
    
}
