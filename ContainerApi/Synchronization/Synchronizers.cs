/*
 * Builds and runs a tree that compares a source side with a target side at four levels: container
 * set, container, catalog, a-block and file. Each ContainerSynchronizer has exactly one
 * CatalogSynchronizer child. That child pairs a-blocks by short name, and each a-block
 * synchronizer pairs file entries by file name. Analyze works bottom-up: a file compares its two
 * files on disk and takes its default and possible operations from the first matching workflow
 * rule, and each parent then sums up its children. FileSynchronizer.Synchronize then applies the
 * chosen operation to disk and to the target catalog, raising TargetChanged flags. DeepSwap
 * exchanges the two sides node by node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// A node of the synchronizer tree: compares a source element with its target element.
    /// </summary>
    public interface ISynchronizer
    {
        /// <summary>Gets the parent synchronizer.</summary>
        ISynchronizer Parent { get; }

        /// <summary>Gets the child synchronizers.</summary>
        IList<ISynchronizer> Children { get; }

        /// <summary>Gets the top of the tree.</summary>
        ISynchronizer Root { get; }

        /// <summary>Gets or sets the operation to carry out.</summary>
        SyncOperationEnum SyncOperation { get; set; }

        /// <summary>Gets the operations that may be chosen.</summary>
        IList<SyncOperationEnum> PossibleSyncOperations { get; }

        /// <summary>Gets the result of the comparison.</summary>
        DiffStatusEnum DiffStatus { get; }

        /// <summary>Gets whether neither side holds an element.</summary>
        bool IsEmpty { get; }

        /// <summary>Gets whether the source side can be written.</summary>
        bool SourceIsWritable { get; }

        /// <summary>Gets whether the target side can be written.</summary>
        bool TargetIsWritable { get; }

        /// <summary>Compares both sides and sets the default operations.</summary>
        void Analyze();

        /// <summary>Analyzes the whole subtree.</summary>
        void DeepAnalyze();

        /// <summary>Swaps source and target in the whole subtree.</summary>
        void DeepSwap();
    }

    /// <summary>
    /// Common part of the synchronizers.
    /// </summary>
    public abstract class SynchronizerBase : ISynchronizer
    {
        /// <summary>
        /// Filled by the derived constructors (container, catalog, a-block) and read by Analyze,
        /// DeepSwap and the Children property.
        /// </summary>
        private readonly List<ISynchronizer> children = new List<ISynchronizer>();
        /// <summary>
        /// Starts with only None, so a node that has never been analyzed offers no real operation.
        /// </summary>
        private readonly List<SyncOperationEnum> possibleSyncOperations = new List<SyncOperationEnum> { SyncOperationEnum.None };

        /// <summary>Initializes a synchronizer below a parent.</summary>
        protected SynchronizerBase(ISynchronizer parent)
        {
            // A null parent makes this node the root of its tree; Root and ContainerSetRoot depend
            // on this.
            this.Parent = parent;
        }

        /// <inheritdoc/>
        public ISynchronizer Parent { get; }

        /// <inheritdoc/>
        public IList<ISynchronizer> Children
        {
            get { return this.children; }
        }

        /// <inheritdoc/>
        public ISynchronizer Root
        {
            // Walks up the parents recursively, so the cost grows with depth; with at most five
            // levels this stays small.
            get { return this.Parent == null ? this : this.Parent.Root; }
        }

        /// <inheritdoc/>
        public SyncOperationEnum SyncOperation { get; set; }

        /// <inheritdoc/>
        public IList<SyncOperationEnum> PossibleSyncOperations
        {
            get { return this.possibleSyncOperations; }
        }

        /// <inheritdoc/>
        public DiffStatusEnum DiffStatus { get; protected set; }

        /// <inheritdoc/>
        public abstract bool IsEmpty { get; }

        /// <inheritdoc/>
        public abstract bool SourceIsWritable { get; }

        /// <inheritdoc/>
        public abstract bool TargetIsWritable { get; }

        internal ContainerSetSynchronizer ContainerSetRoot
        {
            // Null when the tree does not start at a container set, for example a stand-alone
            // CatalogSynchronizer built with a null container.
            get { return this.Root as ContainerSetSynchronizer; }
        }

        /// <summary>
        /// Analyzes the children, then sums them up: status from both sides and the children, Update when a child does something.
        /// </summary>
        public virtual void Analyze()
        {
            // Children are analyzed first because the status and operation below are derived from
            // their results.
            foreach (ISynchronizer child in this.children)
            {
                child.Analyze();
            }

            // Example: a source element with no target gives OnlyInSource, whatever the children
            // report.
            bool hasSource = this.HasSource, hasTarget = this.HasTarget;
            if (!hasSource && !hasTarget)
            {
                this.DiffStatus = DiffStatusEnum.None;
            }
            else if (!hasTarget)
            {
                this.DiffStatus = DiffStatusEnum.OnlyInSource;
            }
            else if (!hasSource)
            {
                this.DiffStatus = DiffStatusEnum.OnlyInTarget;
            }
            else
            {
                // Both sides exist, so the status depends on the children only. With no children,
                // All is true and the result is Identical; a single child that is OnlyInSource
                // makes it ContainsChildChanges.
                this.DiffStatus = this.children.All(c => c.DiffStatus == DiffStatusEnum.Identical) ? DiffStatusEnum.Identical : DiffStatusEnum.ContainsChildChanges;
            }

            // A container-level node can only pass its children's choice on (Update) or do
            // nothing, even when it has no children.
            this.SetPossibleSyncOperations(SyncOperationEnum.None, SyncOperationEnum.Update);
            // Example: three children with None, None and Copy give Update; all None gives None.
            this.SyncOperation = this.children.Any(c => c.SyncOperation != SyncOperationEnum.None) ? SyncOperationEnum.Update : SyncOperationEnum.None;
        }

        /// <inheritdoc/>
        public void DeepAnalyze()
        {
            // Analyze already recurses through the children, so a deep analysis needs no extra
            // loop.
            this.Analyze();
        }

        /// <inheritdoc/>
        public void DeepSwap()
        {
            // Each node swaps only its own two references and then hands the swap down. The
            // children list is not rebuilt, because every child swaps itself.
            this.Swap();
            foreach (ISynchronizer child in this.children)
            {
                child.DeepSwap();
            }
        }

        internal abstract bool HasSource { get; }

        internal abstract bool HasTarget { get; }

        internal abstract void Swap();

        /// <summary>
        /// Replaces the whole list rather than adding to it, so operations from an earlier analysis
        /// do not linger.
        /// </summary>
        internal void SetPossibleSyncOperations(params SyncOperationEnum[] operations)
        {
            this.possibleSyncOperations.Clear();
            this.possibleSyncOperations.AddRange(operations);
        }

        /// <summary>
        /// Exchanges two fields by reference; the field-holding classes keep their sides in
        /// non-readonly fields so this can work.
        /// </summary>
        internal static void Swap<T>(ref T source, ref T target)
        {
            T temp = source;
            source = target;
            target = temp;
        }
    }

    /// <summary>
    /// Synchronizes a source container set with a target container set.
    /// </summary>
    public class ContainerSetSynchronizer : SynchronizerBase
    {
        /// <summary>
        /// Not readonly, because Swap exchanges the two document fields.
        /// </summary>
        private ContainerSetXmlDocument sourceDocument = new ContainerSetXmlDocument();
        private ContainerSetXmlDocument targetDocument = new ContainerSetXmlDocument();

        /// <summary>Initializes an empty synchronizer.</summary>
        public ContainerSetSynchronizer()
            : base(null)
        {
        }

        /// <summary>Gets the source container set document.</summary>
        public ContainerSetXmlDocument SourceContainerSetXmlDocument
        {
            get { return this.sourceDocument; }
        }

        /// <summary>Gets the target container set document.</summary>
        public ContainerSetXmlDocument TargetContainerSetXmlDocument
        {
            get { return this.targetDocument; }
        }

        /// <summary>Gets the source container set.</summary>
        public ContainerSetType SourceContainerSet
        {
            get { return this.sourceDocument.RootElement as ContainerSetType; }
        }

        /// <summary>Gets the target container set.</summary>
        public ContainerSetType TargetContainerSet
        {
            get { return this.targetDocument.RootElement as ContainerSetType; }
        }

        /// <summary>Gets the source container set file.</summary>
        public FileAccessor SourceContainerSetFileAccessor
        {
            // Creates a new accessor on each get with no container name. If the document has no
            // file, the path is null and IsWritable is false.
            get { return new FileAccessor(this.sourceDocument.XmlFile, null); }
        }

        /// <summary>Gets the target container set file.</summary>
        public FileAccessor TargetContainerSetFileAccessor
        {
            get { return new FileAccessor(this.targetDocument.XmlFile, null); }
        }

        internal ExecutionModeEnum ExecutionMode { get; set; }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            // True only when neither document has a container set as its root element.
            get { return this.SourceContainerSet == null && this.TargetContainerSet == null; }
        }

        /// <inheritdoc/>
        public override bool SourceIsWritable
        {
            // Writability is checked against the container set file on disk at each call.
            get { return this.SourceContainerSetFileAccessor.IsWritable; }
        }

        /// <inheritdoc/>
        public override bool TargetIsWritable
        {
            get { return this.TargetContainerSetFileAccessor.IsWritable; }
        }

        /// <summary>
        /// Set when the target container set document is modified in memory, so the host knows it
        /// must save it.
        /// </summary>
        internal bool TargetChanged { get; set; }

        internal override bool HasSource
        {
            get { return this.SourceContainerSet != null; }
        }

        internal override bool HasTarget
        {
            get { return this.TargetContainerSet != null; }
        }

        /// <summary>
        /// Records an external container set in the target set; the import becomes an import and synchronization.
        /// </summary>
        public void InsertAssociatedContainerSetInTargetContainerSet(string containerSetFile)
        {
            // Set before the checks, so the execution mode changes even when nothing is recorded.
            this.ExecutionMode = ExecutionModeEnum.ImportAndExportAndSynchronization;
            ContainerSetType target = this.TargetContainerSet;
            if (target == null || string.IsNullOrEmpty(containerSetFile))
            {
                return;
            }

            // Stored relative to the target container set's directory, so the set can move
            // together with the files it refers to.
            string relative = UriTools.GetRelativeFileName(this.TargetContainerSetFileAccessor.BaseDirectory, Path.GetFullPath(containerSetFile));
            // The duplicate check compares the relative path strings exactly, so the same file is
            // recorded once and TargetChanged is raised only on a real addition.
            if (!target.AssociatedContainerSets.Contains(relative))
            {
                target.AssociatedContainerSets.Add(relative);
                this.TargetChanged = true;
            }
        }

        /// <summary>
        /// Finds the synchronizer of a catalog.
        /// </summary>
        public ISynchronizer Find(Catalog catalog)
        {
            // Only container children are searched, and each one's single catalog synchronizer is
            // compared by reference on both sides. The first match wins.
            foreach (ContainerSynchronizer container in this.Children.OfType<ContainerSynchronizer>())
            {
                CatalogSynchronizer catalogSynchronizer = container.CatalogSynchronizer;
                if (catalogSynchronizer.SourceCatalog == catalog || catalogSynchronizer.TargetCatalog == catalog)
                {
                    return catalogSynchronizer;
                }
            }

            return null;
        }

        internal override void Swap()
        {
            // Only the documents are exchanged; ExecutionMode and TargetChanged keep their values.
            Swap(ref this.sourceDocument, ref this.targetDocument);
        }
    }

    /// <summary>
    /// Synchronizes a source container with a target container; its only child is its catalog synchronizer.
    /// </summary>
    public class ContainerSynchronizer : SynchronizerBase
    {
        private Container sourceContainer;
        private Container targetContainer;

        /// <summary>
        /// The fields are set before the catalog child is created, because the CatalogSynchronizer
        /// constructor reads SourceContainer and TargetContainer through this parent.
        /// </summary>
        internal ContainerSynchronizer(ContainerSetSynchronizer parent, Container sourceContainer, Container targetContainer, bool targetContainerIsNew)
            : base(parent)
        {
            this.sourceContainer = sourceContainer;
            this.targetContainer = targetContainer;
            this.TargetContainerIsNew = targetContainerIsNew;
            this.Children.Add(new CatalogSynchronizer(this));
        }

        /// <summary>Gets the source container.</summary>
        public Container SourceContainer
        {
            get { return this.sourceContainer; }
        }

        /// <summary>Gets the target container.</summary>
        public Container TargetContainer
        {
            get { return this.targetContainer; }
        }

        /// <summary>Gets the catalog synchronizer.</summary>
        public CatalogSynchronizer CatalogSynchronizer
        {
            // Relies on the catalog synchronizer being the only child, added first in the
            // constructor.
            get { return (CatalogSynchronizer)this.Children[0]; }
        }

        /// <summary>Gets the container set synchronizer.</summary>
        public ContainerSetSynchronizer ContainerSetSynchronizer
        {
            get { return this.Parent as ContainerSetSynchronizer; }
        }

        /// <summary>Gets where the target catalog is (or will be) written.</summary>
        public FileAccessor NewTargetCatalogFileAccessor
        {
            get { return this.CatalogSynchronizer.TargetCatalogFileAccessor; }
        }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            get { return this.sourceContainer == null && this.targetContainer == null; }
        }

        /// <inheritdoc/>
        public override bool SourceIsWritable
        {
            // A container has no file of its own, so writability follows the container set file of
            // the parent.
            get { return this.Parent != null && this.Parent.SourceIsWritable; }
        }

        /// <inheritdoc/>
        public override bool TargetIsWritable
        {
            get { return this.Parent != null && this.Parent.TargetIsWritable; }
        }

        internal bool TargetContainerIsNew { get; set; }

        internal override bool HasSource
        {
            get { return this.sourceContainer != null; }
        }

        internal override bool HasTarget
        {
            // A target container marked as new counts as missing, so Analyze reports OnlyInSource
            // for it even though the object exists.
            get { return this.targetContainer != null && !this.TargetContainerIsNew; }
        }

        internal override void Swap()
        {
            Swap(ref this.sourceContainer, ref this.targetContainer);
        }
    }

    /// <summary>
    /// Synchronizes a source catalog with a target catalog; its children are a-block synchronizers.
    /// </summary>
    public class CatalogSynchronizer : SynchronizerBase
    {
        private ContainerCatalogXmlDocument sourceDocument;
        private ContainerCatalogXmlDocument targetDocument;

        /// <summary>
        /// Initializes a catalog synchronizer of a container, or a stand-alone one when the container is null.
        /// </summary>
        public CatalogSynchronizer(ContainerSynchronizer containerSynchronizer)
            : base(containerSynchronizer)
        {
            // A null container synchronizer gives a stand-alone catalog synchronizer whose two
            // documents start empty.
            Container source = containerSynchronizer == null ? null : containerSynchronizer.SourceContainer;
            Container target = containerSynchronizer == null ? null : containerSynchronizer.TargetContainer;
            // Takes the container's own catalog document, so changes made here are seen through
            // the container as well.
            this.sourceDocument = source == null ? new ContainerCatalogXmlDocument() : source.CatalogXmlDocument;
            this.targetDocument = target == null ? new ContainerCatalogXmlDocument() : target.CatalogXmlDocument;
            this.BuildChildren();
        }

        /// <summary>Gets the source catalog document.</summary>
        public ContainerCatalogXmlDocument SourceCatalogXmlDocument
        {
            get { return this.sourceDocument; }
        }

        /// <summary>Gets the target catalog document.</summary>
        public ContainerCatalogXmlDocument TargetCatalogXmlDocument
        {
            get { return this.targetDocument; }
        }

        /// <summary>Gets the source catalog.</summary>
        public Catalog SourceCatalog
        {
            get { return this.sourceDocument.RootElement as Catalog; }
        }

        /// <summary>Gets the target catalog.</summary>
        public Catalog TargetCatalog
        {
            get { return this.targetDocument.RootElement as Catalog; }
        }

        /// <summary>Gets the source catalog file.</summary>
        public FileAccessor SourceCatalogFileAccessor
        {
            // ContainerSynchronizer is null for a stand-alone catalog, so the name then falls back
            // to the catalog's short name.
            get { return new FileAccessor(this.sourceDocument.XmlFile, ContainerName(this.ContainerSynchronizer?.SourceContainer, this.SourceCatalog)); }
        }

        /// <summary>Gets the target catalog file.</summary>
        public FileAccessor TargetCatalogFileAccessor
        {
            get { return new FileAccessor(this.targetDocument.XmlFile, ContainerName(this.ContainerSynchronizer?.TargetContainer, this.TargetCatalog)); }
        }

        /// <summary>Gets where the target catalog is (or will be) written.</summary>
        public FileAccessor NewTargetCatalogFileAccessor
        {
            // Same accessor as the target catalog file, offered so a container and its catalog
            // expose the same property.
            get { return this.TargetCatalogFileAccessor; }
        }

        /// <summary>Gets the container synchronizer.</summary>
        public ContainerSynchronizer ContainerSynchronizer
        {
            get { return this.Parent as ContainerSynchronizer; }
        }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            get { return this.SourceCatalog == null && this.TargetCatalog == null; }
        }

        /// <inheritdoc/>
        public override bool SourceIsWritable
        {
            get { return this.SourceCatalogFileAccessor.IsWritable; }
        }

        /// <inheritdoc/>
        public override bool TargetIsWritable
        {
            get { return this.TargetCatalogFileAccessor.IsWritable; }
        }

        /// <summary>
        /// Raised when a-blocks or file entries are added to, removed from or changed in the target
        /// catalog, so the host knows the catalog must be written.
        /// </summary>
        internal bool TargetChanged { get; set; }

        internal string SourceDirectory
        {
            // Null for a catalog held only in memory; file entry paths are resolved against this
            // directory.
            get { return this.SourceCatalogFileAccessor.BaseDirectory; }
        }

        internal string TargetDirectory
        {
            get { return this.TargetCatalogFileAccessor.BaseDirectory; }
        }

        internal override bool HasSource
        {
            get { return this.SourceCatalog != null; }
        }

        internal override bool HasTarget
        {
            get { return this.TargetCatalog != null; }
        }

        private void BuildChildren()
        {
            // Clearing first makes the method safe to call again without duplicating children.
            this.Children.Clear();
            IEnumerable<Ablock> sourceAblocks = this.SourceCatalog == null ? Enumerable.Empty<Ablock>() : this.SourceCatalog.Ablocks;
            // A copy, so removing matched a-blocks below does not touch the catalog itself.
            List<Ablock> targetAblocks = this.TargetCatalog == null ? new List<Ablock>() : this.TargetCatalog.Ablocks.ToList();
            foreach (Ablock source in sourceAblocks)
            {
                // Pairs by exact, case-sensitive short name. If two target a-blocks share a name,
                // only the first is matched and the other is left as target-only.
                Ablock target = targetAblocks.Find(a => a.ShortName.Value == source.ShortName.Value);
                // When nothing matched, target is null and Remove simply returns false.
                targetAblocks.Remove(target);
                this.Children.Add(new AblockSynchronizer(this, source, target));
            }

            // Example: source {A, B} and target {B, C} give the children A/null, B/B and then
            // null/C. Source order comes first and leftover targets follow.
            foreach (Ablock target in targetAblocks)
            {
                this.Children.Add(new AblockSynchronizer(this, null, target));
            }
        }

        internal override void Swap()
        {
            Swap(ref this.sourceDocument, ref this.targetDocument);
        }

        /// <summary>
        /// Example: a container named "Ctr" gives "Ctr"; with no container or an empty name, a
        /// catalog with short name "Cat" gives "Cat"; otherwise null.
        /// </summary>
        private static string ContainerName(Container container, Catalog catalog)
        {
            if (container != null && !string.IsNullOrEmpty(container.Name))
            {
                return container.Name;
            }

            return catalog == null || catalog.ShortName == null ? null : catalog.ShortName.Value;
        }
    }

    /// <summary>
    /// Synchronizes a source a-block with a target a-block; its children are file synchronizers.
    /// </summary>
    public class AblockSynchronizer : SynchronizerBase
    {
        private Ablock sourceAblock;
        private Ablock targetAblock;

        internal AblockSynchronizer(CatalogSynchronizer parent, Ablock sourceAblock, Ablock targetAblock)
            : base(parent)
        {
            this.sourceAblock = sourceAblock;
            this.targetAblock = targetAblock;
            // A copy of the target entries, so matched files can be removed from it without
            // changing the a-block.
            List<FileEntry> targetFiles = targetAblock == null ? new List<FileEntry>() : targetAblock.Files.ToList();
            if (sourceAblock != null)
            {
                foreach (FileEntry source in sourceAblock.Files)
                {
                    // Pairs on the file name alone, ignoring directory and case. For example,
                    // "a/x.arxml" in the source and "b/X.ARXML" in the target form one pair.
                    FileEntry target = targetFiles.Find(f => string.Equals(Path.GetFileName(f.Value), Path.GetFileName(source.Value), StringComparison.OrdinalIgnoreCase));
                    targetFiles.Remove(target);
                    this.Children.Add(new FileSynchronizer(this, source, target));
                }
            }

            // Target entries left over after matching become target-only children, after all
            // source-driven children.
            foreach (FileEntry target in targetFiles)
            {
                this.Children.Add(new FileSynchronizer(this, null, target));
            }
        }

        /// <summary>Gets the source a-block.</summary>
        public Ablock SourceAblock
        {
            get { return this.sourceAblock; }
        }

        /// <summary>Gets the target a-block.</summary>
        public Ablock TargetAblock
        {
            get { return this.targetAblock; }
        }

        /// <summary>Gets the catalog synchronizer.</summary>
        public CatalogSynchronizer CatalogSynchronizer
        {
            get { return (CatalogSynchronizer)this.Parent; }
        }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            get { return this.sourceAblock == null && this.targetAblock == null; }
        }

        /// <inheritdoc/>
        public override bool SourceIsWritable
        {
            get { return this.CatalogSynchronizer.SourceIsWritable; }
        }

        /// <inheritdoc/>
        public override bool TargetIsWritable
        {
            get { return this.CatalogSynchronizer.TargetIsWritable; }
        }

        internal override bool HasSource
        {
            get { return this.sourceAblock != null; }
        }

        internal override bool HasTarget
        {
            get { return this.targetAblock != null; }
        }

        /// <summary>
        /// Creates the target a-block in the target catalog when it is missing.
        /// </summary>
        internal Ablock EnsureTargetAblock()
        {
            // Expects a source a-block and a target catalog; the new a-block copies the source
            // short name and is added to the target catalog once. Later calls return the same
            // instance.
            if (this.targetAblock == null)
            {
                this.targetAblock = new Ablock { ShortName = new ShortName { Value = this.sourceAblock.ShortName.Value } };
                this.CatalogSynchronizer.TargetCatalog.Ablocks.Add(this.targetAblock);
                // The target catalog now differs from its file, so it is flagged to be saved.
                this.CatalogSynchronizer.TargetChanged = true;
            }

            return this.targetAblock;
        }

        internal override void Swap()
        {
            Swap(ref this.sourceAblock, ref this.targetAblock);
        }
    }

    /// <summary>
    /// Synchronizes a source file entry with a target file entry.
    /// </summary>
    public class FileSynchronizer : SynchronizerBase
    {
        private FileEntry sourceFile;
        private FileEntry targetFile;

        internal FileSynchronizer(AblockSynchronizer parent, FileEntry sourceFile, FileEntry targetFile)
            : base(parent)
        {
            this.sourceFile = sourceFile;
            this.targetFile = targetFile;
        }

        /// <summary>Gets the source file entry.</summary>
        public FileEntry SourceFile
        {
            get { return this.sourceFile; }
        }

        /// <summary>Gets the target file entry.</summary>
        public FileEntry TargetFile
        {
            get { return this.targetFile; }
        }

        /// <summary>Gets the a-block synchronizer.</summary>
        public AblockSynchronizer AblockSynchronizer
        {
            get { return (AblockSynchronizer)this.Parent; }
        }

        /// <summary>Gets the source file.</summary>
        public FileAccessor SourceFileAccessor
        {
            // The entry value is resolved against the source catalog's directory, and the
            // container name comes from the catalog's accessor.
            get { return this.Accessor(this.sourceFile, this.Catalog.SourceDirectory, this.Catalog.SourceCatalogFileAccessor); }
        }

        /// <summary>Gets the target file.</summary>
        public FileAccessor TargetFileAccessor
        {
            get { return this.Accessor(this.targetFile, this.Catalog.TargetDirectory, this.Catalog.TargetCatalogFileAccessor); }
        }

        /// <summary>
        /// Gets where a new target file is written: the source's path relative to the target catalog,
        /// or, for a catalog in memory, container/a-block/file name beside the target catalog.
        /// </summary>
        public FileAccessor NewTargetFileAccessor
        {
            get
            {
                if (this.sourceFile == null)
                {
                    // With no source there is nothing to place, so the existing target location,
                    // or a null path, is returned.
                    return this.TargetFileAccessor;
                }

                // For a rooted source path, this name must not be null, because Path.Combine
                // rejects null arguments.
                string containerName = this.Catalog.TargetCatalogFileAccessor.ContainerName;
                // Example: a relative source "Lib\x.arxml" keeps that relative path under the
                // target catalog directory. A rooted "C:\in\x.arxml" in container "Ctr" and
                // a-block "AB" becomes "Ctr\AB\x.arxml" below the target catalog directory.
                string relative = Path.IsPathRooted(this.sourceFile.Value)
                    ? Path.Combine(containerName, this.AblockSynchronizer.SourceAblock.ShortName.Value, Path.GetFileName(this.sourceFile.Value))
                    : this.sourceFile.Value;
                return new FileAccessor(UriTools.GetAbsoluteFileName(this.Catalog.TargetDirectory, relative), containerName);
            }
        }

        /// <summary>Gets the workflow rule that gave the default operation.</summary>
        public WorkflowRule WorkflowRule { get; private set; }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            get { return this.sourceFile == null && this.targetFile == null; }
        }

        /// <inheritdoc/>
        public override bool SourceIsWritable
        {
            get { return this.SourceFileAccessor.IsWritable; }
        }

        /// <inheritdoc/>
        public override bool TargetIsWritable
        {
            // An existing target is checked where it is; a missing one is checked where
            // Synchronize would create it.
            get { return (this.targetFile != null ? this.TargetFileAccessor : this.NewTargetFileAccessor).IsWritable; }
        }

        internal CatalogSynchronizer Catalog
        {
            get { return this.AblockSynchronizer.CatalogSynchronizer; }
        }

        internal override bool HasSource
        {
            get { return this.sourceFile != null; }
        }

        internal override bool HasTarget
        {
            get { return this.targetFile != null; }
        }

        /// <summary>
        /// Gets the value of a workflow variable of this file.
        /// </summary>
        public object GetVariableValue(string name)
        {
            switch (name)
            {
                case "ExecutionMode":
                    // Without a container set root the mode is reported as Synchronization.
                    return this.ContainerSetRoot == null ? ExecutionModeEnum.Synchronization : this.ContainerSetRoot.ExecutionMode;
                case "TargetIsWritable":
                    return this.TargetIsWritable;
                case "DiffStatus":
                    return this.DiffStatus;
                case "DefaultSyncOperation":
                    return this.WorkflowRule == null ? SyncOperationEnum.None : this.WorkflowRule.DefaultSyncOperation;
            }

            // Any name not starting with "Source." reads the target side, whatever its prefix.
            bool source = name.StartsWith("Source.");
            ContainerSetSynchronizer set = this.ContainerSetRoot;
            ContainerSetXmlDocument setDocument = set == null ? null : (source ? set.SourceContainerSetXmlDocument : set.TargetContainerSetXmlDocument);
            Catalog catalog = source ? this.Catalog.SourceCatalog : this.Catalog.TargetCatalog;
            FileEntry file = source ? this.sourceFile : this.targetFile;
            // Drops everything up to the first dot: "Target.Container.Name" becomes
            // "Container.Name". A name with no dot is used whole, so "Owner" reads the target
            // side's owner.
            switch (name.Substring(name.IndexOf('.') + 1))
            {
                case "Owner":
                    return setDocument == null || setDocument.RootElement == null ? null : ((ContainerSetType)setDocument.RootElement).Owner;
                case "ContainerSet.Name":
                    return setDocument == null || string.IsNullOrEmpty(setDocument.XmlFile) ? null : Path.GetFileNameWithoutExtension(setDocument.XmlFile);
                case "Container.Name":
                    return (source ? this.Catalog.SourceCatalogFileAccessor : this.Catalog.TargetCatalogFileAccessor).ContainerName;
                case "Container.Category":
                    return catalog == null || catalog.Category == null ? null : catalog.Category.Value;
                case "File.Name":
                    return file == null ? null : Path.GetFileName(file.Value);
                case "File.Category":
                    return file == null ? null : file.Type;
                case "File.Creator":
                    // The catalog's creator is given only when this side actually has a file
                    // entry.
                    return file == null || catalog == null ? null : catalog.Creator;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Compares the two files on disk, then lets the workflow rules set the default and the possible operations.
        /// </summary>
        public override void Analyze()
        {
            // The status is set before the rule lookup, so rule conditions on DiffStatus see the
            // fresh comparison.
            this.DiffStatus = this.Compare();
            this.WorkflowRule = WorkflowManager.FindRule(this);
            if (this.WorkflowRule == null)
            {
                // With no matching rule, or no readable workflow definition, the file is left
                // alone and None is the only choice.
                this.SetPossibleSyncOperations(SyncOperationEnum.None);
                this.SyncOperation = SyncOperationEnum.None;
            }
            else
            {
                // Copies the rule's list, so later changes to this node's options do not alter the
                // shared rule.
                this.SetPossibleSyncOperations(this.WorkflowRule.PossibleSyncOperations.ToArray());
                this.SyncOperation = this.WorkflowRule.DefaultSyncOperation;
            }
        }

        internal override void Swap()
        {
            Swap(ref this.sourceFile, ref this.targetFile);
        }

        /// <summary>
        /// Carries the operation out on disk and in the target catalog; returns the target file the host must (re)load, or null.
        /// </summary>
        internal string Synchronize()
        {
            // Writes go to the existing target entry's file, or, when there is none, to the path
            // NewTargetFileAccessor computes.
            string target = (this.targetFile != null ? this.TargetFileAccessor : this.NewTargetFileAccessor).FullName;
            switch (this.SyncOperation)
            {
                case SyncOperationEnum.Copy:
                case SyncOperationEnum.Overwrite:
                    // The target directory may not exist yet for a new file; the copy then
                    // overwrites any file already at the target.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(this.SourceFileAccessor.FullName, target, true);
                    this.EnsureTargetEntry(target);
                    return target;
                // Records the entry in the target catalog without writing anything to disk.
                case SyncOperationEnum.Create:
                    this.EnsureTargetEntry(target);
                    return target;
                // Removes both the file on disk and its entry, so the catalog does not point to a
                // missing file.
                case SyncOperationEnum.DeleteFile:
                    File.Delete(target);
                    this.RemoveTargetEntry();
                    return null;
                case SyncOperationEnum.RemoveFromCatalog:
                    this.RemoveTargetEntry();
                    return null;
                case SyncOperationEnum.OnlyImportExport:
                    // Nothing is changed; the host gets the existing target file, or the source
                    // file when there is no target.
                    return this.targetFile != null ? target : this.SourceFileAccessor.FullName;
                default:
                    return null;
            }
        }

        private void EnsureTargetEntry(string target)
        {
            if (this.targetFile == null)
            {
                // Stored relative to the target catalog directory, matching how entries are
                // resolved in Accessor.
                this.targetFile = new FileEntry { Value = UriTools.GetRelativeFileName(this.Catalog.TargetDirectory, target) };
                // Creates the target a-block first when it is missing.
                this.AblockSynchronizer.EnsureTargetAblock().Files.Add(this.targetFile);
                this.Catalog.TargetChanged = true;
            }

            // Keeps the target entry's file type in line with the source, and flags the catalog
            // only when the type actually changes.
            if (this.sourceFile != null && this.targetFile.Type != this.sourceFile.Type)
            {
                this.targetFile.Type = this.sourceFile.Type;
                this.Catalog.TargetChanged = true;
            }
        }

        private void RemoveTargetEntry()
        {
            // Without a target a-block there is no list to remove from, so nothing happens and the
            // catalog is not flagged.
            if (this.targetFile != null && this.AblockSynchronizer.TargetAblock != null)
            {
                this.AblockSynchronizer.TargetAblock.Files.Remove(this.targetFile);
                // Clearing the entry makes later path lookups fall back to NewTargetFileAccessor.
                this.targetFile = null;
                this.Catalog.TargetChanged = true;
            }
        }

        private DiffStatusEnum Compare()
        {
            if (this.sourceFile == null || this.targetFile == null)
            {
                // With one entry missing, the side that has an entry decides the status; with
                // none, it is None.
                return this.sourceFile != null ? DiffStatusEnum.OnlyInSource : this.targetFile != null ? DiffStatusEnum.OnlyInTarget : DiffStatusEnum.None;
            }

            FileInfo source = new FileInfo(this.SourceFileAccessor.FullName);
            FileInfo target = new FileInfo(this.TargetFileAccessor.FullName);
            // Two entries that resolve to the same path, ignoring case, are one file and are not
            // read.
            if (string.Equals(source.FullName, target.FullName, StringComparison.OrdinalIgnoreCase))
            {
                return DiffStatusEnum.Identical;
            }

            // If only one file exists on disk, that side counts as newer. If neither exists,
            // source.Exists is false and the result is TargetNewer.
            if (!source.Exists || !target.Exists)
            {
                return source.Exists ? DiffStatusEnum.SourceNewer : DiffStatusEnum.TargetNewer;
            }

            // The length is checked first so files of different sizes are never read. Equal
            // lengths lead to a full byte-by-byte comparison.
            if (source.Length == target.Length && File.ReadAllBytes(source.FullName).SequenceEqual(File.ReadAllBytes(target.FullName)))
            {
                return DiffStatusEnum.Identical;
            }

            // Different contents with equal write times give Conflict. For example, a source
            // written after the target gives SourceNewer.
            int order = source.LastWriteTimeUtc.CompareTo(target.LastWriteTimeUtc);
            return order > 0 ? DiffStatusEnum.SourceNewer : order < 0 ? DiffStatusEnum.TargetNewer : DiffStatusEnum.Conflict;
        }

        private FileAccessor Accessor(FileEntry file, string directory, FileAccessor catalogAccessor)
        {
            // A missing entry gives an accessor with a null path, whose IsWritable is false, while
            // keeping the catalog's container name.
            return new FileAccessor(file == null ? null : UriTools.GetAbsoluteFileName(directory, file.Value), catalogAccessor.ContainerName);
        }
    }
}
