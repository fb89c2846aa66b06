/*
 * Collects static helpers for the container manager dialogs. They resolve application, log and
 * help paths, show Windows Forms file dialogs, answer per-side questions about a synchronizer
 * tree, draw icon overlays, keep a short recently-used file list in the user settings, save and
 * restore tree node state, and map context-menu captions to commands and back. The synchronizer
 * helpers take a SourceTargetChooser and read the matching Source or Target member. For any other
 * value they return false or null, or the default name in the name finders. The node status
 * helpers share static dictionaries that InitializeNodeSave must create before nodes are saved or
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.NodeClasses;
using DevExpress.XtraTreeList.Nodes;
using Enumerations = torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses
{
    public static class ContainerManagerHelper
    {
        #region Properties

        /// <summary>
        /// Resolves the message resource directory setting against the folder of the running
        /// executable, so the setting may hold a relative path.
        /// </summary>
        public static string MsgResDirectory
        {
            get
            {
                return UriTools.GetAbsoluteFileName(Application.StartupPath, Properties.Settings.Default.ContainerManagerMsgresDirectory);
            }
        }

        /// <summary>
        /// Builds a folder under the roaming application data directory. The result ends with a
        /// backslash, so callers can append a file name directly without Path.Combine.
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + @"\dSPACE\" + Properties.Resources.ApplicationName + @"\";
            }
        }

        /// <summary>
        /// Points to the "Online" subfolder of a help folder under the common program files
        /// directory. Like LogFilePath, it ends with a backslash.
        /// </summary>
        public static string HelpFileDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\dSPACE\" + Properties.Resources.HelpDeskFolder + @"\Online\"; }
        }

        /// <summary>
        /// Returns the full help file path only if that file exists on disk, and null otherwise, so
        /// callers must check for null before opening help.
        /// </summary>
        public static string GetHelpFilePath()
        {
            string absoluteFilePath = Path.Combine(HelpFileDirectory, Properties.Resources.ContainerManagerHelpFileName);
            return File.Exists(absoluteFilePath)
                ? absoluteFilePath
                : null;
        }

        #endregion

        #region File dialogs

        /// <summary>
        /// Shows a modal save dialog and returns the chosen path, or null when the user cancels.
        /// The using block disposes the dialog on both paths.
        /// </summary>
        public static string ShowFileSaveDialog(string filter, string defaultExtension, string caption)
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Title = caption;
                saveDialog.Filter = filter;
                // With AddExtension and DefaultExt set, a name typed without an extension gets the
                // default one appended. OverwritePrompt makes the dialog ask before an existing
                // file is replaced.
                saveDialog.AddExtension = true;
                saveDialog.DefaultExt = defaultExtension;
                saveDialog.OverwritePrompt = true;

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    return saveDialog.FileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Same as the three-argument overload, but the name field starts with defaultFileName
        /// filled in.
        /// </summary>
        public static string ShowFileSaveDialog(string filter, string defaultExtension, string caption, string defaultFileName)
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Title = caption;
                saveDialog.Filter = filter;
                saveDialog.AddExtension = true;
                saveDialog.FileName = defaultFileName;
                saveDialog.DefaultExt = defaultExtension;
                saveDialog.OverwritePrompt = true;

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    return saveDialog.FileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Lets the user pick several files of any type, starting in startPath. Returns every
        /// selected path, or null on cancel.
        /// </summary>
        public static string[] ShowFileOpenDialogWithMultiSelect(string startPath)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Filter = @"All files (*.*)|*.*";
                openDialog.Multiselect = true;
                openDialog.InitialDirectory = startPath;

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    // FileNames holds all selected paths. With a single selection it is an array
                    // of one element.
                    return openDialog.FileNames;
                }

                return null;
            }
        }

        /// <summary>
        /// Single-file open dialog with an "All files" filter. Returns the chosen path or null on
        /// cancel.
        /// </summary>
        public static string ShowFileOpenDialog(string startPath)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Filter = @"All files (*.*)|*.*";
                openDialog.InitialDirectory = startPath;

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    return openDialog.FileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Open dialog with a caller-supplied filter string in the usual "description|pattern" form
        /// and a custom title. Returns null on cancel.
        /// </summary>
        public static string ShowFileOpenDialog(string startPath, string filter, string caption)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Title = caption;
                openDialog.Filter = filter;
                openDialog.InitialDirectory = startPath;

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    return openDialog.FileName;
                }

                return null;
            }
        }

        /// <summary>
        /// Like the three-argument overload, but the file name box starts with defaultFileName.
        /// </summary>
        public static string ShowFileOpenDialog(string startPath, string filter, string caption, string defaultFileName)
        {
            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.Filter = filter;
                openDialog.Title = caption;
                openDialog.FileName = defaultFileName;
                openDialog.InitialDirectory = startPath;

                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    return openDialog.FileName;
                }

                return null;
            }
        }

        #endregion

        #region Synchronizer helpers

        /// <summary>
        /// A container set side counts as virtual when its XML document has no file name, meaning
        /// it is not backed by a file on disk. A side value other than Source or Target gives
        /// false.
        /// </summary>
        public static bool ContainerSetIsVirtual(ContainerSetSynchronizer synchronizer, SourceTargetChooser side)
        {
            switch (side)
            {
                case SourceTargetChooser.Source:
                    return string.IsNullOrEmpty(synchronizer.SourceContainerSetXmlDocument.XmlFile);
                case SourceTargetChooser.Target:
                    return string.IsNullOrEmpty(synchronizer.TargetContainerSetXmlDocument.XmlFile);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides whether the chosen side of a synchronizer can be written. It finds the object
        /// that owns a file on that side, by node type, and asks its file accessor. Node types not
        /// handled here return true, so they never block synchronizing.
        /// </summary>
        public static bool SynchronizerCanBeSynchronized(ISynchronizer synchronizer, SourceTargetChooser side)
        {
            if (synchronizer is ContainerSetSynchronizer)
            {
                return ContainerSetIsWriteable(synchronizer as ContainerSetSynchronizer, side);
            }

            if (synchronizer is CatalogSynchronizer)
            {
                // If a catalog is inside a container set, the container set has to be writeable, too
                if (synchronizer.Parent != null && synchronizer.Parent.Parent != null)
                {
                    switch (side)
                    {
                        case SourceTargetChooser.Source:
                            // The container set only decides when the catalog does not exist yet
                            // on this side. If the catalog exists, control breaks out of the
                            // switch and the catalog's own file is checked below.
                            if (((synchronizer as CatalogSynchronizer)).SourceCatalog == null)
                            {
                                return ContainerSetIsWriteable(synchronizer.Parent.Parent as ContainerSetSynchronizer, side);
                            }
                            break;
                        case SourceTargetChooser.Target:
                            if (((synchronizer as CatalogSynchronizer)).TargetCatalog == null)
                            {
                                return ContainerSetIsWriteable(synchronizer.Parent.Parent as ContainerSetSynchronizer, side);
                            }
                            break;
                    }
                }
                // Reached for a catalog outside a container set, or for a catalog that exists on
                // the chosen side.
                return CatalogIsWriteable(synchronizer as CatalogSynchronizer, side);
            }

            if (synchronizer is ContainerSynchronizer)
            {
                // A container is judged by its first child synchronizer, and the recursion reaches
                // that child's own file check. Children must hold at least one element, or
                // indexing it throws.
                return SynchronizerCanBeSynchronized(synchronizer.Children[0], side);
            }

            if (synchronizer is FileSynchronizer)
            {
                return FileIsWriteable(synchronizer as FileSynchronizer, side);
            }

            // An ablock has no file of its own, so the answer is the writability of the parent
            // catalog's file on the same side.
            if (synchronizer is AblockSynchronizer)
            {
                return CatalogIsWriteable(synchronizer.Parent as CatalogSynchronizer, side);
            }

            return true;
        }


        #endregion

        #region Image helpers

        public static Image CreateOverlayBitmap(Image destBmp, Image bmpToOverlay, int overlayAlpha = 100)
        {
            // Places the overlay in the bottom-right corner of the destination image. For a 32x32
            // destination and a 16x16 overlay the point is (16,16). An overlay larger than the
            // destination gives negative coordinates, and its top-left part is clipped away.
            Point overlayPoint = new Point(destBmp.Size.Width - bmpToOverlay.Size.Width,
                                    destBmp.Size.Height - bmpToOverlay.Size.Height);

            return OverlayBitmap(destBmp, bmpToOverlay, overlayAlpha, overlayPoint);
        }

        /// <summary>
        /// Returns a new bitmap with the destination size that holds the destination image and, at
        /// overlayPoint, the overlay scaled to overlayAlpha percent opacity. The caller owns the
        /// returned image. The two input images are not disposed here.
        /// </summary>
        public static Image OverlayBitmap(Image destBmp, Image bmpToOverlay, int overlayAlpha, Point overlayPoint)
        {
            // Turns a percentage into a 0..1 alpha factor. For example, 100 gives 1.0 (opaque) and
            // 40 gives 0.4.
            float overlayAlphaConverted = overlayAlpha / (float) 100;

            // Parts of the overlay that fall outside this canvas are clipped.
            Image bmpNew = new Bitmap(destBmp.Size.Width, destBmp.Size.Height);
            Graphics graphicsNew = Graphics.FromImage(bmpNew);

            graphicsNew.DrawImage(destBmp,
                                  new Rectangle(0, 0, destBmp.Size.Width, destBmp.Size.Height),
                                  0, 0, destBmp.Size.Width, destBmp.Size.Height, GraphicsUnit.Pixel);

            // The overlay is copied first, so making it transparent does not change the caller's
            // image.
            Bitmap bmpDynamicOverlayImage = new Bitmap(bmpToOverlay);
            // White pixels become fully transparent, so a white overlay background does not cover
            // the destination.
            bmpDynamicOverlayImage.MakeTransparent(Color.White);

            Graphics graphics = Graphics.FromImage(bmpDynamicOverlayImage);

            // Identity color matrix except for the alpha diagonal entry. Red, green and blue pass
            // through unchanged, and each pixel's alpha is multiplied by the percentage factor.
            float[][] matrixItems = {
                                        new float[] {1, 0, 0, 0, 0},
                                        new float[] {0, 1, 0, 0, 0},
                                        new float[] {0, 0, 1, 0, 0},
                                        new float[] {0, 0, 0, overlayAlphaConverted, 0},
                                        new float[] {0, 0, 0, 0, 1}
                                    };

            ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

            ImageAttributes imageAttributes = new ImageAttributes();

            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            Rectangle rectangle = new Rectangle(0, 0, bmpToOverlay.Size.Width,
                                                bmpToOverlay.Size.Height);

            graphics.DrawImage(bmpDynamicOverlayImage, rectangle, 0, 0, bmpToOverlay.Size.Width,
                               bmpToOverlay.Size.Height, GraphicsUnit.Pixel,
                               imageAttributes);

            graphics.Dispose();
            imageAttributes.Dispose();

            // Draws the whole overlay copy unscaled onto the new canvas. Its top-left corner sits
            // at overlayPoint.
            graphicsNew.DrawImage(bmpDynamicOverlayImage, new Rectangle(overlayPoint.X, overlayPoint.Y, bmpToOverlay.Width, bmpToOverlay.Height), rectangle, GraphicsUnit.Pixel);

            graphicsNew.Dispose();
            bmpDynamicOverlayImage.Dispose();
            return bmpNew;
        }

        #endregion

        #region Consistency check helpers

        /// <summary>
        /// Asks the container set file accessor of the chosen side whether it can be written. Any
        /// other side value gives false.
        /// </summary>
        public static bool ContainerSetIsWriteable(ContainerSetSynchronizer mainSynchronizer, SourceTargetChooser side)
        {
            switch (side)
            {
                case SourceTargetChooser.Source:
                    if (mainSynchronizer.SourceContainerSetFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }
                    return false;
                case SourceTargetChooser.Target:
                    if (mainSynchronizer.TargetContainerSetFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same check as ContainerSetIsWriteable, using the catalog's source or target file
        /// accessor.
        /// </summary>
        public static bool CatalogIsWriteable(CatalogSynchronizer catalogSynchronizer, SourceTargetChooser side)
        {
            switch (side)
            {
                case SourceTargetChooser.Source:
                    if (catalogSynchronizer.SourceCatalogFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }
                    return false;
                case SourceTargetChooser.Target:
                    if (catalogSynchronizer.TargetCatalogFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }

                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same check again, for a single file synchronizer's source or target file accessor.
        /// </summary>
        public static bool FileIsWriteable(FileSynchronizer fileSynchronizer, SourceTargetChooser side)
        {
            switch (side)
            {
                case SourceTargetChooser.Source:
                    if (fileSynchronizer.SourceFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }
                    return false;
                case SourceTargetChooser.Target:
                    if (fileSynchronizer.TargetFileAccessor.CheckIsWritable())
                    {
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the default container name, or that name with a number appended, choosing one
        /// that no container on the chosen side already uses. With no children, or a side other
        /// than Source or Target, the plain default name is returned.
        /// </summary>
        public static string FindUniqueContainerName(ContainerSetSynchronizer csSync, SourceTargetChooser side)
        {
            bool isDuplicated = true;

            string name = Properties.Resources.DefaultContainerName;
            int i = 1;
            // Each pass rescans every child, because the candidate name can change mid-scan and
            // earlier children must be checked against the new name. For example, with default
            // name D and children named D1 and D: pass 1 renames to D1 at the second child, pass 2
            // matches D1 and renames to D2, and pass 3 finds no match and returns D2.
            while (isDuplicated)
            {
                isDuplicated = false;
                foreach (ISynchronizer child in csSync.Children)
                {
                    // Every child of a container set must be a ContainerSynchronizer, or this cast
                    // throws InvalidCastException.
                    ContainerSynchronizer containerSynchronizer = (ContainerSynchronizer)child;

                    switch (side)
                    {
                        case SourceTargetChooser.Source:
                            if (containerSynchronizer.SourceContainer != null)
                            {
                                if (containerSynchronizer.SourceContainer.Name == name)
                                {
                                    // The suffix counter only grows, so a candidate that was
                                    // rejected once is never tried again.
                                    name = Properties.Resources.DefaultContainerName + i;
                                    ++i;
                                    isDuplicated = true;
                                }
                            }
                            break;
                        case SourceTargetChooser.Target:
                            if (containerSynchronizer.TargetContainer != null)
                            {
                                if (containerSynchronizer.TargetContainer.Name == name)
                                {
                                    name = Properties.Resources.DefaultContainerName + i;
                                    ++i;
                                    isDuplicated = true;
                                }
                            }
                            break;
                    }
                }
            }

            return name;
        }

        /// <summary>
        /// Same search as FindUniqueContainerName, but over the ablocks of a catalog, comparing
        /// their ShortName values with the default ablock name. Every child must be an
        /// AblockSynchronizer.
        /// </summary>
        public static string FindUniqueABlockName(CatalogSynchronizer catSync, SourceTargetChooser side)
        {
            bool isDuplicated = true;

            string name = Properties.Resources.DefaultABlockName;
            int i = 1;
            while (isDuplicated)
            {
                isDuplicated = false;
                foreach (ISynchronizer child in catSync.Children)
                {
                    AblockSynchronizer ablockSynchronizer = (AblockSynchronizer)child;

                    switch (side)
                    {
                        case SourceTargetChooser.Source:
                            if (ablockSynchronizer.SourceAblock != null)
                            {
                                // Names are compared with ordinal, case-sensitive string equality,
                                // so names that differ only in case do not count as duplicates.
                                if (ablockSynchronizer.SourceAblock.ShortName.Value == name)
                                {
                                    name = Properties.Resources.DefaultABlockName + i;
                                    ++i;
                                    isDuplicated = true;
                                }
                            }
                            break;
                        case SourceTargetChooser.Target:
                            if (ablockSynchronizer.TargetAblock != null)
                            {
                                if (ablockSynchronizer.TargetAblock.ShortName.Value == name)
                                {
                                    name = Properties.Resources.DefaultABlockName + i;
                                    ++i;
                                    isDuplicated = true;
                                }
                            }
                            break;
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// Returns the owner of a container set or the creator of a catalog on the chosen side. It
        /// returns null when that object is missing on that side or when the synchronizer is of any
        /// other type.
        /// </summary>
        public static string GetOwner(ISynchronizer mainSynchronizer, SourceTargetChooser side)
        {
            if (mainSynchronizer is ContainerSetSynchronizer)
            {
                ContainerSetSynchronizer containerSetSync = mainSynchronizer as ContainerSetSynchronizer;
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        if (containerSetSync.SourceContainerSet != null)
                        {
                            return containerSetSync.SourceContainerSet.Owner;
                        }
                        break;
                    case SourceTargetChooser.Target:
                        if (containerSetSync.TargetContainerSet != null)
                        {
                            return containerSetSync.TargetContainerSet.Owner;
                        }
                        break;
                }
            }

            if (mainSynchronizer is CatalogSynchronizer)
            {
                CatalogSynchronizer catalogSync = mainSynchronizer as CatalogSynchronizer;
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        if (catalogSync.SourceCatalog != null)
                        {
                            return catalogSync.SourceCatalog.Creator;
                        }
                        break;
                    case SourceTargetChooser.Target:
                        if (catalogSync.TargetCatalog != null)
                        {
                            return catalogSync.TargetCatalog.Creator;
                        }
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the full path from the file accessor of a container set, catalog or file
        /// synchronizer. An unmatched side falls out of the switch, and every other case ends in
        /// null.
        /// </summary>
        public static string GetFullPath(ISynchronizer synchronizer, SourceTargetChooser side)
        {
            if (synchronizer is ContainerSetSynchronizer)
            {
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        return (synchronizer as ContainerSetSynchronizer).SourceContainerSetFileAccessor.FullName;
                    case SourceTargetChooser.Target:
                        return (synchronizer as ContainerSetSynchronizer).TargetContainerSetFileAccessor.FullName;
                }
            }

            if (synchronizer is CatalogSynchronizer)
            {
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        return (synchronizer as CatalogSynchronizer).SourceCatalogFileAccessor.FullName;
                    case SourceTargetChooser.Target:
                        return (synchronizer as CatalogSynchronizer).TargetCatalogFileAccessor.FullName;
                }
            }

            if (synchronizer is FileSynchronizer)
            {
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        return (synchronizer as FileSynchronizer).SourceFileAccessor.FullName;
                    case SourceTargetChooser.Target:
                        return (synchronizer as FileSynchronizer).TargetFileAccessor.FullName;
                }
            }

            return null;
        }

        /// <summary>
        /// Only file synchronizers have an extension. Path.GetExtension keeps the leading dot, so
        /// "report.txt" gives ".txt". A missing file on that side, or any other synchronizer type,
        /// gives null.
        /// </summary>
        public static string GetFileExtension(ISynchronizer synchronizer, SourceTargetChooser side)
        {
            if (synchronizer is FileSynchronizer)
            {
                switch (side)
                {
                    case SourceTargetChooser.Source:
                        if (((FileSynchronizer) synchronizer).SourceFile != null)
                        {
                            // The path comes from the accessor, not from the file object. The file
                            // object is only tested for presence.
                            return Path.GetExtension(((FileSynchronizer) synchronizer).SourceFileAccessor.FullName);
                        }
                        break;
                    case SourceTargetChooser.Target:
                        if (((FileSynchronizer) synchronizer).TargetFile != null)
                        {
                            return Path.GetExtension(((FileSynchronizer) synchronizer).TargetFileAccessor.FullName);
                        }
                        break;
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// True when a process with this name is running and its executable's file version contains
        /// the supported version text from the resources.
        /// </summary>
        public static bool SystemDeskIsRunning()
        {
            // Only the first matching process is inspected. Other instances with a different
            // version are not considered.
            Process[] runningSd = Process.GetProcessesByName("SystemDesk");
            if (runningSd.Count() > 0)
            {
                // Reading MainModule needs access to the other process's modules. The version
                // comparison is a substring test, not a numeric one.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(runningSd[0].MainModule.FileName);
                if (fileVersion.FileVersion.Contains(Properties.Resources.SupportedSystemDeskVersion))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Recently used file

        /// <summary>
        /// Moves or inserts a path at the front of the recently-used list in the user settings and
        /// keeps at most 8 entries. Returns false for null or empty input, or when the path is
        /// already first, because nothing changes then. The list is changed in memory; this method
        /// does not call Save.
        /// </summary>
        public static bool AddRecentlyUsedFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            // Forward slashes become backslashes and the comparison ignores case, so
            // "C:/Data/a.txt" and "c:\data\A.TXT" count as the same entry. The stored form keeps
            // the caller's casing with backslashes.
            fileName = fileName.Replace('/', '\\');
            string lowerCaseFileName = fileName.ToLower();

            int i = 0;
            int positionInList = -1;
            foreach (string s in Properties.Settings.Default.RecentUsedFiles)
            {
                string modFileName = s.Replace('/', '\\').ToLower();
                if (modFileName == lowerCaseFileName)
                {
                    // The path is already the most recent entry, so the list stays as it is.
                    if (i == 0)
                    {
                        return false;
                    }
                    positionInList = i;
                    break;
                }
                ++i;
            }
            // Example: with [A, B, C], adding C removes it from index 2 and inserts it at the
            // front, giving [C, A, B].
            if (positionInList >= 0)
            {
                Properties.Settings.Default.RecentUsedFiles.RemoveAt(positionInList);
            }
            Properties.Settings.Default.RecentUsedFiles.Insert(0, fileName);
            // After the insert the list has at most one entry too many. Index 8 is the ninth item,
            // so the oldest entries beyond the cap are dropped.
            while (Properties.Settings.Default.RecentUsedFiles.Count > 8)
            {
                Properties.Settings.Default.RecentUsedFiles.RemoveAt(8);
            }
            return true;
        }

        /// <summary>
        /// Drops entries whose files no longer exist from the stored settings list, then returns a
        /// copy of what is left, most recent first.
        /// </summary>
        public static string[] GetRecentlyUsedFiles()
        {
            // Walks backwards so that RemoveAt does not shift indices that are still to be
            // visited.
            for (int i = Properties.Settings.Default.RecentUsedFiles.Count - 1; i >= 0; --i)
            {
                if (!File.Exists(Properties.Settings.Default.RecentUsedFiles[i]))
                {
                    Properties.Settings.Default.RecentUsedFiles.RemoveAt(i);
                }
            }

            // The returned array is a separate copy, so callers cannot change the settings list
            // through it.
            string[] files = new string[Properties.Settings.Default.RecentUsedFiles.Count];
            for (int i = 0; i < Properties.Settings.Default.RecentUsedFiles.Count; ++i)
            {
                files[i] = Properties.Settings.Default.RecentUsedFiles[i];
            }
            return files;
        }

        #endregion

        #region Node status

        /// <summary>
        /// Expanded flags keyed by tree node Id, one dictionary per side. They stay null until
        /// InitializeNodeSave runs.
        /// </summary>
        private static Dictionary<int, bool> sourceNodeCollection;
        private static Dictionary<int, bool> targetNodeCollection;

        /// <summary>
        /// Id of the focused node per side, where left is Source and right is Target. The value -1
        /// means no focused node was recorded.
        /// </summary>
        private static int leftFocusedId;
        private static int rightFocusedId;

        /// <summary>
        /// Starts a new save pass by creating empty dictionaries and clearing the focused Ids. It
        /// must run before each round of SaveAllNodeStates, because saving an Id a second time
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static void InitializeNodeSave()
        {
            sourceNodeCollection = new Dictionary<int, bool>();
            targetNodeCollection = new Dictionary<int, bool>();

            leftFocusedId = -1;
            rightFocusedId = -1;
        }

        /// <summary>
        /// Records one node's expanded state, and its Id if it has focus, for its side. The node
        /// must be a TreeNodeBase. Nothing is recorded while the dictionaries are still null.
        /// </summary>
        public static void SaveAllNodeStates(TreeListNode node)
        {
            switch ((node as TreeNodeBase).Side)
            {
                case SourceTargetChooser.Source:
                    if (sourceNodeCollection != null)
                    {
                        // Keyed by node Id, so restoring later only works for nodes that keep the
                        // same Id.
                        sourceNodeCollection.Add(node.Id, node.Expanded);
                        if (node.Focused)
                        {
                            leftFocusedId = node.Id;
                        }
                    }
                    break;
                case SourceTargetChooser.Target:
                    if (targetNodeCollection != null)
                    {
                        targetNodeCollection.Add(node.Id, node.Expanded);
                        if (node.Focused)
                        {
                            rightFocusedId = node.Id;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the expanded state and focus saved for this node's Id. Nodes whose Ids were not
        /// saved are left as they are. Unlike saving, this requires InitializeNodeSave to have run,
        /// because the dictionaries are used without a null check.
        /// </summary>
        public static void LoadAllNodeStates(TreeListNode node)
        {
            switch ((node as TreeNodeBase).Side)
            {
                case SourceTargetChooser.Source:
                    // Focus is restored only for a node whose Id was saved and matches the
                    // recorded focused Id of its side.
                    if (sourceNodeCollection.ContainsKey(node.Id))
                    {
                        node.Expanded = sourceNodeCollection[node.Id];
                        if (node.Id == leftFocusedId)
                        {
                            node.TreeList.SetFocusedNode(node);
                        }
                    }
                    break;
                case SourceTargetChooser.Target:
                    if (targetNodeCollection.ContainsKey(node.Id))
                    {
                        node.Expanded = targetNodeCollection[node.Id];
                        if (node.Id == rightFocusedId)
                        {
                            node.TreeList.SetFocusedNode(node);
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Context menu command/caption converter

        /// <summary>
        /// Maps a localized menu caption back to its command by ordinal comparison with the
        /// resource strings, and the first match wins. The left and right captions of Compare_with,
        /// Copy_to, Customized_Synchronize and Synchronize map to the same command, so the side is
        /// lost here and must be known from elsewhere.
        /// </summary>
        public static Enumerations.ContextMenuCommands GetContextMenuCommand(string caption)
        {
            Enumerations.ContextMenuCommands command;

            if (caption == Properties.Resources.ContextMenuAddContainerCaption)
            {
                command = Enumerations.ContextMenuCommands.Add_Container;
            }
            else if (caption == Properties.Resources.ContextMenuAddContainerFromFileCaption)
            {
                command = Enumerations.ContextMenuCommands.Add_Container_from_File;
            }
            else if (caption == Properties.Resources.ContextMenuAddContainerSetCaption)
            {
                command = Enumerations.ContextMenuCommands.Add_ContainerSet;
            }
            else if (caption == Properties.Resources.ContextMenuAddFilesCaption)
            {
                command = Enumerations.ContextMenuCommands.Add_Files;
            }
            else if (caption == Properties.Resources.ContextMenuAddGroupCaption)
            {
                command = Enumerations.ContextMenuCommands.Add_Group;
            }
            else if (caption == Properties.Resources.ContextMenuChangeOwnerCaption)
            {
                command = Enumerations.ContextMenuCommands.Change_Owner;
            }
            else if (caption == Properties.Resources.ContextMenuCompareWithLeftCaption)
            {
                command = Enumerations.ContextMenuCommands.Compare_with;
            }
            else if (caption == Properties.Resources.ContextMenuCompareWithRightCaption)
            {
                command = Enumerations.ContextMenuCommands.Compare_with;
            }
            else if (caption == Properties.Resources.ContextMenuCompareWithSystemDeskCaption)
            {
                command = Enumerations.ContextMenuCommands.Compare_with_SystemDesk;
            }
            else if (caption == Properties.Resources.ContextMenuCopyCaption)
            {
                command = Enumerations.ContextMenuCommands.Copy;
            }
            else if (caption == Properties.Resources.ContextMenuCopyToLeftCaption)
            {
                command = Enumerations.ContextMenuCommands.Copy_to;
            }
            else if (caption == Properties.Resources.ContextMenuCopyToRightCaption)
            {
                command = Enumerations.ContextMenuCommands.Copy_to;
            }
            else if (caption == Properties.Resources.ContextMenuCustomizedSynchronizeLeftCaption)
            {
                command = Enumerations.ContextMenuCommands.Customized_Synchronize;
            }
            else if (caption == Properties.Resources.ContextMenuCustomizedSynchronizeRightCaption)
            {
                command = Enumerations.ContextMenuCommands.Customized_Synchronize;
            }
            else if (caption == Properties.Resources.ContextMenuCutCaption)
            {
                command = Enumerations.ContextMenuCommands.Cut;
            }
            else if (caption == Properties.Resources.ContextMenuDeleteCaption)
            {
                command = Enumerations.ContextMenuCommands.Delete;
            }
            else if (caption == Properties.Resources.ContextMenuDeleteFromDiskCaption)
            {
                command = Enumerations.ContextMenuCommands.DeleteFromDisk;
            }
            else if (caption == Properties.Resources.ContextMenuExportCaption)
            {
                command = Enumerations.ContextMenuCommands.Export;
            }
            else if (caption == Properties.Resources.ContextMenuExcludeCaption)
            {
                command = Enumerations.ContextMenuCommands.Exclude;
            }
            else if (caption == Properties.Resources.ContextMenuExcludeFromCatalogCaption)
            {
                command = Enumerations.ContextMenuCommands.ExcludeFromCatalog;
            }
            else if (caption == Properties.Resources.ContextMenuExcludeFromContainerSetCaption)
            {
                command = Enumerations.ContextMenuCommands.ExcludeFromContainerSet;
            }
            else if (caption == Properties.Resources.ContextMenuExplorerCaption)
            {
                command = Enumerations.ContextMenuCommands.Explorer;
            }
            else if (caption == Properties.Resources.ContextMenuImportCaption)
            {
                command = Enumerations.ContextMenuCommands.Import;
            }
            else if (caption == Properties.Resources.ContextMenuMakeWritableCaption)
            {
                command = Enumerations.ContextMenuCommands.Make_Writable;
            }
            else if (caption == Properties.Resources.ContextMenuMakeReadonlyCaption)
            {
                command = Enumerations.ContextMenuCommands.Make_ReadOnly;
            }
            else if (caption == Properties.Resources.ContextMenuMoveFileCaption)
            {
                command = Enumerations.ContextMenuCommands.Move_File;
            }
            else if (caption == Properties.Resources.ContextMenuOpenContainerSetCaption)
            {
                command = Enumerations.ContextMenuCommands.Open_ContainerSet;
            }
            else if (caption == Properties.Resources.ContextMenuPasteCaption)
            {
                command = Enumerations.ContextMenuCommands.Paste;
            }
            else if (caption == Properties.Resources.ContextMenuRefreshCaption)
            {
                command = Enumerations.ContextMenuCommands.Refresh;
            }
            else if (caption == Properties.Resources.ContextMenuRenameCaption)
            {
                command = Enumerations.ContextMenuCommands.Rename;
            }
            else if (caption == Properties.Resources.ContextMenuSelectFileCaption)
            {
                command = Enumerations.ContextMenuCommands.Select_File;
            }
            else if (caption == Properties.Resources.ContextMenuShowWorkflowRuleCaption)
            {
                command = Enumerations.ContextMenuCommands.Show_Workflow_Rule;
            }
            else if (caption == Properties.Resources.ContextMenuSynchronizeLeftCaption)
            {
                command = Enumerations.ContextMenuCommands.Synchronize;
            }
            else if (caption == Properties.Resources.ContextMenuSynchronizeRightCaption)
            {
                command = Enumerations.ContextMenuCommands.Synchronize;
            }
            else if (caption == Properties.Resources.ContextMenuZipCaption)
            {
                command = Enumerations.ContextMenuCommands.Zip;
            }
            else if (caption == Properties.Resources.ContextMenuCompareWithExternalFileCaption)
            {
                command = Enumerations.ContextMenuCommands.Compare_with_external_file;
            }
            else
            {
                // Any caption that matches none of the resource strings raises
                // ArgumentOutOfRangeException instead of returning a default command.
                throw new ArgumentOutOfRangeException("Invalid context menu command: " + caption);
            }

            return command;
        }

        /// <summary>
        /// Reverse of GetContextMenuCommand for commands whose caption does not depend on a side.
        /// Compare_with, Copy_to, Customized_Synchronize and Synchronize are not handled here and
        /// throw, so those must use the overload that takes a SourceTargetChooser.
        /// </summary>
        public static string GetContextMenuCaption(Enumerations.ContextMenuCommands command)
        {
            string caption;

            if (command == Enumerations.ContextMenuCommands.Add_Container)
            {
                caption = Properties.Resources.ContextMenuAddContainerCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Add_Container_from_File)
            {
                caption = Properties.Resources.ContextMenuAddContainerFromFileCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Add_ContainerSet)
            {
                caption = Properties.Resources.ContextMenuAddContainerSetCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Add_Files)
            {
                caption = Properties.Resources.ContextMenuAddFilesCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Add_Group)
            {
                caption = Properties.Resources.ContextMenuAddGroupCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Change_Owner)
            {
                caption = Properties.Resources.ContextMenuChangeOwnerCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Compare_with_SystemDesk)
            {
                caption = Properties.Resources.ContextMenuCompareWithSystemDeskCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Copy)
            {
                caption = Properties.Resources.ContextMenuCopyCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Cut)
            {
                caption = Properties.Resources.ContextMenuCutCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Delete)
            {
                caption = Properties.Resources.ContextMenuDeleteCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.DeleteFromDisk)
            {
                caption = Properties.Resources.ContextMenuDeleteFromDiskCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Export)
            {
                caption = Properties.Resources.ContextMenuExportCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Exclude)
            {
                caption = Properties.Resources.ContextMenuExcludeCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.ExcludeFromCatalog)
            {
                caption = Properties.Resources.ContextMenuExcludeFromCatalogCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.ExcludeFromContainerSet)
            {
                caption = Properties.Resources.ContextMenuExcludeFromContainerSetCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Explorer)
            {
                caption = Properties.Resources.ContextMenuExplorerCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Import)
            {
                caption = Properties.Resources.ContextMenuImportCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Make_Writable)
            {
                caption = Properties.Resources.ContextMenuMakeWritableCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Make_ReadOnly)
            {
                caption = Properties.Resources.ContextMenuMakeReadonlyCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Move_File)
            {
                caption = Properties.Resources.ContextMenuMoveFileCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Open_ContainerSet)
            {
                caption = Properties.Resources.ContextMenuOpenContainerSetCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Paste)
            {
                caption = Properties.Resources.ContextMenuPasteCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Refresh)
            {
                caption = Properties.Resources.ContextMenuRefreshCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Rename)
            {
                caption = Properties.Resources.ContextMenuRenameCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Select_File)
            {
                caption = Properties.Resources.ContextMenuSelectFileCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Show_Workflow_Rule)
            {
                caption = Properties.Resources.ContextMenuShowWorkflowRuleCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Zip)
            {
                caption = Properties.Resources.ContextMenuZipCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Compare_with_external_file)
            {
                caption = Properties.Resources.ContextMenuCompareWithExternalFileCaption;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Invalid context menu command: " + command);
            }

            return caption;
        }

        /// <summary>
        /// Captions for the side-dependent commands. A Target side gives the "Left" caption and a
        /// Source side gives the "Right" caption. Compare_with_external_file is accepted regardless
        /// of side, and any other command throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetContextMenuCaption(Enumerations.ContextMenuCommands command, SourceTargetChooser side)
        {
            string caption;

            if (command == Enumerations.ContextMenuCommands.Compare_with && side == SourceTargetChooser.Target)
            {
                caption = Properties.Resources.ContextMenuCompareWithLeftCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Compare_with && side == SourceTargetChooser.Source)
            {
                caption = Properties.Resources.ContextMenuCompareWithRightCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Copy_to && side == SourceTargetChooser.Target)
            {
                caption = Properties.Resources.ContextMenuCopyToLeftCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Copy_to && side == SourceTargetChooser.Source)
            {
                caption = Properties.Resources.ContextMenuCopyToRightCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Customized_Synchronize && side == SourceTargetChooser.Target)
            {
                caption = Properties.Resources.ContextMenuCustomizedSynchronizeLeftCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Customized_Synchronize && side == SourceTargetChooser.Source)
            {
                caption = Properties.Resources.ContextMenuCustomizedSynchronizeRightCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Synchronize && side == SourceTargetChooser.Target)
            {
                caption = Properties.Resources.ContextMenuSynchronizeLeftCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Synchronize && side == SourceTargetChooser.Source)
            {
                caption = Properties.Resources.ContextMenuSynchronizeRightCaption;
            }
            else if (command == Enumerations.ContextMenuCommands.Compare_with_external_file)
            {
                caption = Properties.Resources.ContextMenuCompareWithExternalFileCaption;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Invalid context menu command: " + command);
            }

            return caption;
        }

        #endregion

    }
}
