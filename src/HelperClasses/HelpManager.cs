using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses
{
    /// <summary>
    /// Helper class that shows help files.
    /// </summary>
    public class HelpManager : IHelpContext
    {
        #region Variables

        /// <summary>
        /// The help file name.
        /// </summary>
        private string helpFile;

        /// <summary>
        /// The main module number.
        /// </summary>
        private readonly int mainModuleNumber;

        /// <summary>
        /// The sub module number.
        /// </summary>
        private readonly int subModuleNumber;

        /// <summary>
        /// The context identifier.
        /// </summary>
        private readonly int contextId;

       /// <summary>
        /// The "HelpFileItems" list contains information about the help files.
        /// </summary>
        private static readonly IList<HelpFileItem> helpFileItems = new List<HelpFileItem>();
        /// <summary>
        /// The HelpFile item represents one entry in the HelpFileItems structure.
        /// </summary>
        private struct HelpFileItem
        {
            private readonly string helpFile;
            private readonly int fromMainModuleNumber;
            private readonly int toMainModuleNumber;
            private readonly int fromSubModuleNumber;
            private readonly int toSubModuleNumber;
            private readonly int fromContextId;
            private readonly int toContextId;

            /// <summary>
            /// The constructor.
            /// </summary>
            /// <param name="helpFile">the help file</param>
            /// <param name="fromMainModuleNumber">the main module</param>
            /// <param name="toMainModuleNumber">the main module</param>
            /// <param name="fromSubModuleNumber">the sub module</param>
            /// <param name="toSubModuleNumber">the sub module</param>
            /// <param name="fromContextId">the context</param>
            /// <param name="toContextId">the context</param>
            internal HelpFileItem(
                string helpFile,
                int fromMainModuleNumber,
                int toMainModuleNumber,
                int fromSubModuleNumber,
                int toSubModuleNumber,
                int fromContextId,
                int toContextId)
            {
                this.helpFile = helpFile;
                this.fromMainModuleNumber = fromMainModuleNumber;
                this.toMainModuleNumber = toMainModuleNumber;
                this.fromSubModuleNumber = fromSubModuleNumber;
                this.toSubModuleNumber = toSubModuleNumber;
                this.fromContextId = fromContextId;
                this.toContextId = toContextId;
            }

            /// <summary>
            /// The help file.
            /// </summary>
            internal string HelpFile
            {
                get { return helpFile; }
            }

            /// <summary>
            /// The main module number value.
            /// </summary>
            internal int FromMainModuleNumber
            {
                get { return fromMainModuleNumber; }
            }

            /// <summary>
            /// The main module number value.
            /// </summary>
            internal int ToMainModuleNumber
            {
                get { return toMainModuleNumber; }
            }

            /// <summary>
            /// The sub module number value.
            /// </summary>
            internal int FromSubModuleNumber
            {
                get { return fromSubModuleNumber; }
            }

            /// <summary>
            /// The sub module number value.
            /// </summary>
            internal int ToSubModuleNumber
            {
                get { return toSubModuleNumber; }
            }

            /// <summary>
            /// The context identifier value.
            /// </summary>
            internal int FromContextId
            {
                get { return fromContextId; }
            }

            /// <summary>
            /// The context identifier value.
            /// </summary>
            internal int ToContextId
            {
                get { return toContextId; }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a IHelpContext object that carries the required information to open online help.
        /// </summary>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <returns></returns>
        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber)
        {
            // An empty file name means HelpFile is resolved later from the registered list. A
            // context id of 0 matches entries added without a context range.
            return new HelpManager(string.Empty, mainModuleNumber, subModuleNumber, 0);
        }

        /// <summary>
        /// Creates a IHelpContext object that carries the required information to open online help.
        /// </summary>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <param name="contextId">The context Id.</param>
        /// <returns></returns>
        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int contextId)
        {
            return new HelpManager(string.Empty, mainModuleNumber, subModuleNumber, contextId);
        }

        /// <summary>
        /// Create a help context class.
        /// </summary>
        /// <param name="helpFile">The help file to open.</param>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        public static IHelpContext CreateHelpContext(string helpFile, int mainModuleNumber, int subModuleNumber)
        {
            // A non-empty name here bypasses the registered list completely.
            return new HelpManager(helpFile, mainModuleNumber, subModuleNumber, 0);
        }

        /// <summary>
        /// Create a help context class.
        /// </summary>
        /// <param name="helpFile">The help file to open.</param>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <param name="contextId">The context Id.</param>
        public static IHelpContext CreateHelpContext(string helpFile, int mainModuleNumber, int subModuleNumber, int contextId)
        {
            return new HelpManager(helpFile, mainModuleNumber, subModuleNumber, contextId);
        }

        /// <summary>
        /// Create the HelpContext.
        /// <param name="helpFile">The help file to open.</param>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <param name="contextId">The context Id.</param>
        /// </summary>
        private HelpManager(string helpFile, int mainModuleNumber, int subModuleNumber, int contextId)
        {
            this.helpFile = helpFile;
            this.mainModuleNumber = mainModuleNumber;
            this.subModuleNumber = subModuleNumber;
            this.contextId = contextId;
        }


        
        /// <summary>
        ///   This method is used to show the contents page.
        ///  </summary>
        /// 
        public static void ShowContentsPage()
        {
            ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.TableOfContents);
        }

        /// <summary>
        ///  This method is used to show the index page.
        ///  </summary>
        public static void ShowIndexPage()
        {
            ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.Index);
        }

        /// <summary>
        ///  This method is used to show the search page.
        ///  </summary>
        public static void ShowSearchPage()
        {
            ShowHelpInternal(GetHelpFilePath(TornetecHelpDesk), HelpNavigator.Find);
        }

        /// <summary>
        ///  This method is used to show the help page based on a keyword.
        ///  </summary>
        ///  <param name="keyword">The keyword.</param>
        public static void ShowHelpKeyword(string keyword)
        {
            // Unlike ShowHelpInternal, this path does not check that the file exists first. A
            // missing file is reported only if ShowHelp throws an ArgumentException.
            string helpFilePath = GetHelpFilePath(TornetecHelpDesk);
            try
            {
                Form helpControl = new Form();
                helpControl.CreateControl();
                Help.ShowHelp(helpControl, helpFilePath, keyword);
            }
            catch (ArgumentException)
            {
                var messageText = string.Format(Resources.CannotOpenHelpFileMessageText, helpFilePath);
                MessageBox.Show(messageText, Resources.CannotOpenHelpFileTitle);
            }
        }

      /// <summary>
        /// This method adds the specified help file to the list of available help files.
        /// </summary>
        /// <param name="helpFile">The help file.</param>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        public static void AddHelpFile(string helpFile, int mainModuleNumber, int subModuleNumber)
        {
            var helpFileItem = new HelpFileItem(
                helpFile,
                mainModuleNumber,
                mainModuleNumber,
                subModuleNumber,
                subModuleNumber,
                0,
                int.MaxValue);
            helpFileItems.Add(helpFileItem);
        }

        /// <summary>
        /// Adds the specified help file to the list of available help files.
        /// </summary>
        /// <param name="helpFile">The help file.</param>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <param name="fromContextId">The context Id (from).</param>
        /// <param name="toContextId">The context id (to).</param>
        public static void AddHelpFile(
            string helpFile,
            int mainModuleNumber,
            int subModuleNumber,
            int fromContextId,
            int toContextId)
        {
            var helpFileItem = new HelpFileItem(
                helpFile,
                mainModuleNumber,
                mainModuleNumber,
                subModuleNumber,
                subModuleNumber,
                fromContextId,
                toContextId);
            helpFileItems.Add(helpFileItem);
        }

        /// <summary>
        /// Adds the specified help file to the list of available help files.
        /// </summary>
        /// <param name="helpFile">The help file.</param>
        /// <param name="fromMainModuleNumber">The main module number from.</param>
        /// <param name="toMainModuleNumber">The main module number to.</param>
        /// <param name="fromSubModuleNumber">The sub module number from.</param>
        /// <param name="toSubModuleNumber">The sub module number to.</param>
        /// <param name="fromContextId">The context Id (from).</param>
        /// <param name="toContextId">The context id (to).</param>
        public static void AddHelpFile(string helpFile,
                            int fromMainModuleNumber,
                            int toMainModuleNumber,
                            int fromSubModuleNumber,
                            int toSubModuleNumber,
                            int fromContextId,
                            int toContextId)
        {
            var helpFileItem = new HelpFileItem(
                helpFile,
                fromMainModuleNumber,
                toMainModuleNumber,
                fromSubModuleNumber,
                toSubModuleNumber,
                fromContextId,
                toContextId);
            helpFileItems.Add(helpFileItem);
        }

        /// <summary>
        /// Finds the help file for the specified context Id.
        /// </summary>
        /// <param name="mainModuleNumber">The main module number.</param>
        /// <param name="subModuleNumber">The sub module number.</param>
        /// <param name="contextId">The context iD.</param>
        /// <returns><c>String.Empty</c> if no  help file is found, otherwise the path to the help file.</returns>
        public static string FindHelpFile(int mainModuleNumber, int subModuleNumber, int contextId)
        {
            // The first matching entry wins, so when ranges overlap the order of registration
            // decides. All bounds are inclusive at both ends.
            foreach (HelpFileItem helpFileItem in helpFileItems)
            {
                if (mainModuleNumber >= helpFileItem.FromMainModuleNumber && mainModuleNumber <= helpFileItem.ToMainModuleNumber &&
                    subModuleNumber >= helpFileItem.FromSubModuleNumber && subModuleNumber <= helpFileItem.ToSubModuleNumber &&
                    contextId >= helpFileItem.FromContextId && contextId <= helpFileItem.ToContextId)
                {
                    return helpFileItem.HelpFile;
                }
            }

            // An empty result makes Show fall back to the reference document.
            return string.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the help file name.
        /// </summary>
        /// <value>The  help file name value.</value>
        public string HelpFile
        {
            get
            {
                // The lookup is deferred until the first read, so files registered after this
                // object was created are still found. An empty result is not cached, so the next
                // read searches again. A path, once found, stays fixed for this instance.
                if (string.IsNullOrEmpty(helpFile))
                {
                    helpFile = FindHelpFile(MainModuleNumber, SubModuleNumber, ContextId);
                }
                return helpFile;
            }
        }

        /// <summary>
        /// Gets the main module number.
        /// </summary>
        /// <value>The Container Manager main module number.</value>
        public int MainModuleNumber
        {
            get { return mainModuleNumber; }
        }

        /// <summary>
        /// Gets the sub module number.
        /// </summary>
        /// <value>The Container Manager sub module number.</value>
        public int SubModuleNumber
        {
            get { return subModuleNumber; }
        }

        /// <summary>
        /// Gets the context identifier.
        /// </summary>
        /// <value>The context identifier value.</value>
        public int ContextId
        {
            get { return contextId; }
        }
        #endregion

        #region IHelpContext Members

        /// <summary>
        /// Shows the help.
        /// </summary>
        public void Show()
        {
            string helpFileName;

            // With no registered or explicit file, the reference document is opened.
            if (string.IsNullOrEmpty(HelpFile))
            {
                helpFileName = GetHelpFilePath(ReferenceDocument);
            }
            else
            {
                helpFileName = GetHelpFilePath(HelpFile);

                if (!File.Exists(helpFileName))
                {
                    // The prefix is tested on the registered name, not on the combined path, and
                    // the test ignores case.
                    if (HelpFile.ToLower().StartsWith("msgref"))
                    {
                        // The last 9 characters are removed, which is the ".chm" extension and the
                        // five characters before it, and ".chm" is added again. For example,
                        // "msgref12345.chm" falls back to "msgref.chm". The shorter name is used
                        // only if that file exists.
                        string lessEFileName = helpFileName.Substring(0, helpFileName.Length - 9) + ".chm";
                        if (File.Exists(lessEFileName))
                        {
                            helpFileName = lessEFileName;
                        }
                    }
                }
                // This covers both a plain file that is missing and a "msgref" file whose shorter
                // fallback is also missing. If the reference document is missing too, the missing
                // path is kept so that ShowHelpInternal reports it.
                if (!File.Exists(helpFileName))
                {
                    var manualFileName = GetHelpFilePath(ReferenceDocument);
                    if (File.Exists(manualFileName))
                    {
                        helpFileName = manualFileName;
                    }
                }
            }
            
            int topicId;

            // The check is made on the registered name, not on the resolved path. A "msgref" entry
            // keeps this layout even when the reference document was chosen as the file to open.
            if (!string.IsNullOrEmpty(HelpFile) && HelpFile.ToLower().StartsWith("msgref"))
            {
                // Message reference files use a different topic layout: the sub module number
                // starts at bit 20 and the context id is added below it. For example, sub module 3
                // with context 5 gives 3 * 1048576 + 5 = 3145733. The main module number is not
                // part of this id.
                topicId = (this.SubModuleNumber << 20) + this.ContextId;
            }
            else
            {
                // Context ids of 4096 or more do not fit in 12 bits. They are treated as complete
                // topic ids and used as they are.
                if (this.ContextId < 4096)
                {
                    // The context id fills the low 12 bits, the sub module number starts at bit 12
                    // and the main module number starts at bit 23. For example, main 2, sub 5 and
                    // context 17 give 16777216 + 20480 + 17 = 16797713.
                    topicId = (this.MainModuleNumber << 23) + (this.SubModuleNumber << 12) + this.ContextId;
                }
                else
                {
                    topicId = this.ContextId;
                }
            }

            ShowHelpInternal(helpFileName, HelpNavigator.TopicId, topicId);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the complete path of the help file. May return an empty path if the file
        /// doesn't exist.
        /// </summary>
        /// <param name="helpFileName">Name of the help file.</param>
        /// <returns></returns>
        private static string GetHelpFilePath(string helpFileName)
        {
            // An empty name stays empty. File.Exists then fails in ShowHelpInternal, and the error
            // message is shown.
            if (string.IsNullOrEmpty(helpFileName))
            {
                return String.Empty;
            }

            // see if it exists as it is
            if (File.Exists(helpFileName))
            {
                return helpFileName;
            }

            // A rooted path is returned unchanged even though the file is missing, so that callers
            // report the path that was asked for.
            if (Path.IsPathRooted(helpFileName))
            {
                // it's an absolute path and it doesn't exist
                return helpFileName;
            }

            // The x86 Common Files folder is preferred when it exists. Otherwise the plain Common
            // Files folder is used.
            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86)))
            {
                helpFileName = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86),
                    "torneTec",
                    Resources.HelpDeskFolder,
                    "Online",
                    helpFileName);
            }
            else
            {
                helpFileName = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                    "torneTec",
                    Resources.HelpDeskFolder,
                    "Online",
                    helpFileName);
            }

            // The existence of the combined path is not checked here; callers test it themselves.
            return helpFileName;
        }

        /// <summary>
        /// Shows the specified help file.
        /// </summary>
        /// <param name="helpFilePath">The help file path.</param>
        /// <param name="helpNavigator">The help navigator.</param>
        private static void ShowHelpInternal(string helpFilePath, HelpNavigator helpNavigator)
        {
            // A null topic id makes the file open at its default page for the given navigator.
            ShowHelpInternal(helpFilePath, helpNavigator, null);
        }

        /// <summary>
        /// Shows the specified help file.
        /// </summary>
        /// <param name="helpFilePath">The help file path.</param>
        /// <param name="helpNavigator">The help navigator.</param>
        /// <param name="topicId">The topic Id.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "In this place an Integer value is needed.")]
        private static void ShowHelpInternal(string helpFilePath, HelpNavigator helpNavigator, int? topicId)
        {
            // The file is checked before a help window is opened, so that the user sees the path
            // that was tried.
            if (!File.Exists(helpFilePath))
            {
                // error message
                MessageBox.Show(
                    string.Format(Resources.CannotOpenHelpFileMessageText, helpFilePath),
                    Resources.CannotOpenHelpFileTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }

            string topicIdString;

            if (!topicId.HasValue)
            {
                topicIdString = string.Empty;
            }
            else if (helpFilePath.Contains(TornetecHelpDesk))
            {
                // The help desk doesn't support topic ids.
                topicIdString = string.Empty;
            }
            else
            {
                topicIdString = topicId.ToString();
            }

            try
            {
                // Help.ShowHelp needs a parent control. CreateControl forces this hidden form to
                // get a window handle first.
                Form helpControl = new Form();
                helpControl.CreateControl();
                Help.ShowHelp(helpControl, helpFilePath, helpNavigator, topicIdString);
            }
            catch (ArgumentException)
            {
                // error message
                MessageBox.Show(
                    string.Format(Resources.CannotOpenHelpFileMessageText, helpFilePath),
                    Resources.CannotOpenHelpFileTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Gets the name of the torneTec Help Desk document.
        /// </summary>
        /// <value>The name of the torneTec help desk document.</value>
        private static string TornetecHelpDesk
        {
            get { return "torneTecHelpDesk.chm"; }
        }

        /// <summary>
        /// Gets the name of the reference document (from the torneTec Help Desk).
        /// </summary>
        /// <value>The name of the reference document.</value>
        private static string ReferenceDocument
        {
            get
            {
                // The Container Manager document is preferred, and the help desk document is used
                // next. If neither exists, the specific name is returned, so that the error
                // message names that file.
                var specificDocument = Resources.ContainerManagerHelpFileName;
                if (File.Exists(GetHelpFilePath(specificDocument)))
                {
                    return specificDocument;
                }

                if (File.Exists(GetHelpFilePath(TornetecHelpDesk)))
                {
                    return TornetecHelpDesk;
                }

                return specificDocument;
            }
        }

        #endregion

    }
}
