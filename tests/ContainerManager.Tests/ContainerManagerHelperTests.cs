/*
 * Checks the ContainerManagerHelper utilities: converting context menu captions and commands, the
 * recently used file list kept in Settings.Default, unique container and ABlock names, overlay
 * drawing, and the rules for when synchronizer nodes are writeable. The synchronizer tests build a
 * ContainerSynchronizationController from a workspace catalog and inspect its tree. The recent
 * file test resets the shared settings before and after, so other tests see an empty list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties;
using Xunit;

namespace ContainerManager.Tests
{
    public class ContainerManagerHelperTests
    {
        /// <summary>
        /// These commands have a caption that depends on the side, so each is converted once for
        /// Source and once for Target.
        /// </summary>
        private static readonly ContextMenuCommands[] SidedCommands =
            { ContextMenuCommands.Compare_with, ContextMenuCommands.Copy_to, ContextMenuCommands.Customized_Synchronize, ContextMenuCommands.Synchronize };

        [Fact]
        public void ContextMenuCaptionsAndCommandsConvertBothWays()
        {
            ContextMenuCommands[] plain = Enum.GetValues(typeof(ContextMenuCommands)).Cast<ContextMenuCommands>()
                .Where(c => c != ContextMenuCommands.None && !SidedCommands.Contains(c)).ToArray();
            string[] captions = plain.Select(c => ContainerManagerHelper.GetContextMenuCaption(c))
                .Concat(SidedCommands.SelectMany(c => new[] { SourceTargetChooser.Source, SourceTargetChooser.Target }.Select(side => ContainerManagerHelper.GetContextMenuCaption(c, side))))
                .ToArray();

            // All captions must be distinct, or the reverse lookup could not tell the commands
            // apart.
            Assert.Equal(captions.Length, captions.Distinct().Count());
            // Converting back gives each plain command once and each sided command twice, once per
            // side.
            Assert.Equal(plain.Concat(SidedCommands.SelectMany(c => new[] { c, c })), captions.Select(ContainerManagerHelper.GetContextMenuCommand));
            // An unknown caption, a sided command without a side, and a plain command with a side
            // are each rejected with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => ContainerManagerHelper.GetContextMenuCommand("Unknown"));
            Assert.Throws<ArgumentOutOfRangeException>(() => ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Copy_to));
            Assert.Throws<ArgumentOutOfRangeException>(() => ContainerManagerHelper.GetContextMenuCaption(ContextMenuCommands.Rename, SourceTargetChooser.Source));
        }

        [Fact]
        public void RecentlyUsedFilesKeepTheEightNewestFirst()
        {
            Settings.Default.RecentUsedFiles.Clear();
            // Ten adds leave Set9 down to Set2 in the list, newest first, because only eight
            // entries are kept.
            for (int i = 0; i < 10; i++)
            {
                Assert.True(ContainerManagerHelper.AddRecentlyUsedFile("C:/Sets/Set" + i + ".cts"));
            }

            // This is the newest entry's path in different case, so nothing changes and false is
            // returned.
            Assert.False(ContainerManagerHelper.AddRecentlyUsedFile("c:/sets/SET9.cts"));
            // Adding an existing entry moves it to the front, giving 5, 9, 8, 7, 6, 4, 3, 2; a
            // null path is refused.
            Assert.True(ContainerManagerHelper.AddRecentlyUsedFile("C:/Sets/Set5.cts"));
            Assert.False(ContainerManagerHelper.AddRecentlyUsedFile(null));

            // The stored paths use backslashes, whatever separator was passed in.
            Assert.Equal(new[] { 5, 9, 8, 7, 6, 4, 3, 2 }.Select(i => @"C:\Sets\Set" + i + ".cts"), Settings.Default.RecentUsedFiles.Cast<string>());
            Settings.Default.RecentUsedFiles.Clear();
        }

        [Fact]
        public void UniqueNamesSkipTheNamesInUse()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                workspace.WriteCatalog("local/Container.ctlg", "Container", Workspace.LocalUuid, "A/a.arxml");
                workspace.WriteSet("local/Local.cts", "torneTec", "Container.ctlg", Workspace.LocalUuid);
                Catalog catalog = Workspace.Load(workspace.File("local/Container.ctlg"));
                catalog.Ablocks[0].ShortName.Value = Resources.DefaultABlockName;
                catalog.Ablocks.Add(new Ablock { ShortName = new torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation.ShortName { Value = Resources.DefaultABlockName + "1" } });
                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                controller.Initialize(workspace.File("local/Container.ctlg"), workspace.LocalSet, catalog);

                // On the target side the local set already has a container named Container, so a
                // number is appended.
                Assert.Equal("Container1", ContainerManagerHelper.FindUniqueContainerName(controller.ContainerSetSynchronizer, SourceTargetChooser.Target));
                CatalogSynchronizer catalogSynchronizer = (CatalogSynchronizer)controller.ContainerSetSynchronizer.Find(catalog);
                // On the source side the catalog holds the default ABlock name and that name
                // followed by 1, so the next free number is 2; the target side has neither and
                // gets the plain name.
                Assert.Equal("ABlock2", ContainerManagerHelper.FindUniqueABlockName(catalogSynchronizer, SourceTargetChooser.Source));
                Assert.Equal("ABlock", ContainerManagerHelper.FindUniqueABlockName(catalogSynchronizer, SourceTargetChooser.Target));
            }
        }

        [Fact]
        public void OverlayIsDrawnInTheLowerRightCorner()
        {
            using (Bitmap icon = new Bitmap(16, 16))
            using (Bitmap overlay = new Bitmap(8, 8))
            {
                using (Graphics graphics = Graphics.FromImage(icon))
                {
                    graphics.Clear(Color.Blue);
                }

                using (Graphics graphics = Graphics.FromImage(overlay))
                {
                    graphics.Clear(Color.Red);
                }

                // The icon is 16 by 16 blue and the overlay 8 by 8 red, both opaque; the result
                // keeps the icon's size.
                Bitmap opaque = (Bitmap)ContainerManagerHelper.CreateOverlayBitmap(icon, overlay);

                Assert.Equal(icon.Size, opaque.Size);
                // Red at 15,15 and blue at 0,0 show that the overlay sits in the lower right
                // corner.
                Assert.Equal(Color.Red.ToArgb(), opaque.GetPixel(15, 15).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), opaque.GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void WritabilityFollowsTheReadOnlyAttributeAndTheVirtualSide()
        {
            using (Workspace workspace = new Workspace().WithLocalAndExternal())
            {
                ContainerSynchronizationController controller = new ContainerSynchronizationController();
                controller.Initialize(workspace.LocalCatalog, workspace.LocalSet, Workspace.Load(workspace.LocalCatalog));
                controller.Analyze();
                ContainerSetSynchronizer set = controller.ContainerSetSynchronizer;
                // Taking the first child at each level leads from the set down to the catalog, and
                // from the catalog down to the file.
                CatalogSynchronizer catalog = (CatalogSynchronizer)set.Children[0].Children[0];
                FileSynchronizer file = (FileSynchronizer)catalog.Children[0].Children[0];

                // When the controller is built from a single catalog, the source set is virtual
                // and not writeable.
                Assert.True(ContainerManagerHelper.ContainerSetIsVirtual(set, SourceTargetChooser.Source));
                Assert.False(ContainerManagerHelper.ContainerSetIsWriteable(set, SourceTargetChooser.Source));
                Assert.True(ContainerManagerHelper.SynchronizerCanBeSynchronized(file, SourceTargetChooser.Target));
                // Marking the catalog and one of its files read only makes them not writeable on
                // the target side.
                File.SetAttributes(workspace.LocalCatalog, FileAttributes.ReadOnly);
                File.SetAttributes(workspace.File("local/Swc1/Swc1.arxml"), FileAttributes.ReadOnly);

                Assert.False(ContainerManagerHelper.CatalogIsWriteable(catalog, SourceTargetChooser.Target));
                Assert.False(ContainerManagerHelper.SynchronizerCanBeSynchronized(catalog.Children[0], SourceTargetChooser.Target));
                Assert.False(ContainerManagerHelper.FileIsWriteable(file, SourceTargetChooser.Target));
                Assert.False(ContainerManagerHelper.SynchronizerCanBeSynchronized(set.Children[0], SourceTargetChooser.Target));
                // The set file itself is not marked, so the target set stays writeable even though
                // nodes under it cannot be synchronized.
                Assert.True(ContainerManagerHelper.ContainerSetIsWriteable(set, SourceTargetChooser.Target));
            }
        }
    }
}
