using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Reads the workflow definition (.ctw): categories, AUTOSAR versions, naming of new catalogs and the workflow rules.
    /// </summary>
    public static class WorkflowManager
    {
        private static string workflowDefinitionFile;
        private static XElement definition;
        private static WorkflowRuleSet ruleSet;

        /// <summary>
        /// Gets or sets the name of the host application.
        /// </summary>
        public static string ApplicationName { get; set; } = "SystemDesk";

        /// <summary>
        /// Gets or sets the name of the host product.
        /// </summary>
        public static string ProductName { get; set; } = "SystemDesk";

        /// <summary>
        /// Gets or sets the workflow definition file; by default the one beside this assembly.
        /// </summary>
        public static string WorkflowDefinitionFile
        {
            get
            {
                return workflowDefinitionFile ?? Path.Combine(Path.GetDirectoryName(new Uri(typeof(WorkflowManager).Assembly.CodeBase).LocalPath), "ContainerWorkflow.ctw");
            }

            set
            {
                workflowDefinitionFile = value;
                definition = null;
            }
        }

        /// <summary>
        /// Gets the AUTOSAR versions that can be exported.
        /// </summary>
        public static string[] SupportedAutosarVersions
        {
            get { return Elements("AutosarVersions", "Version").Select(v => v.Value).ToArray(); }
        }

        /// <summary>
        /// Gets the AUTOSAR version exported by default.
        /// </summary>
        public static string DefaultAutosarVersion
        {
            get { return Elements("AutosarVersions", "Version").Where(v => (bool?)v.Attribute("default") == true).Select(v => v.Value).FirstOrDefault(); }
        }

        /// <summary>
        /// Reads the workflow definition file and reports a missing or bad file into the message pool.
        /// </summary>
        public static void Initialize()
        {
            string file = WorkflowDefinitionFile;
            definition = null;
            ruleSet = null;
            try
            {
                XElement root = XDocument.Load(file).Root;
                XElement rules = root.Element("WorkflowRuleSet");
                ruleSet = new WorkflowRuleSet(rules == null ? string.Empty : (string)rules.Attribute("name"), file);
                foreach (XElement rule in rules == null ? Enumerable.Empty<XElement>() : rules.Elements("Rule"))
                {
                    ruleSet.Rules.Add(new WorkflowRule(
                        (string)rule.Attribute("name"),
                        rule.Attributes().Where(a => !IsRuleAttribute(a.Name.LocalName)).ToDictionary(a => a.Name.LocalName, a => a.Value),
                        ParseOperation((string)rule.Attribute("DefaultSyncOperation")),
                        ((string)rule.Attribute("PossibleSyncOperations") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ParseOperation).ToList()));
                }

                definition = root;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Xml.XmlException || ex is ArgumentException || ex is NullReferenceException)
            {
                ruleSet = null;
                MessagePool.Add(MessageSeverity.Error, string.Format("Cannot read the workflow definition file '{0}': {1}", file, ex.Message));
            }
        }

        /// <summary>
        /// Gets the file categories valid for a file extension (all for an empty extension) in a scope.
        /// </summary>
        public static string[] GetValidFileCategories(string fileExtension, ScopeEnum scope)
        {
            return Categories("FileCategories", scope)
                .Where(c => string.IsNullOrEmpty(fileExtension) || ((string)c.Attribute("extensions") ?? string.Empty).Split(' ').Contains(fileExtension.ToLowerInvariant()))
                .Select(c => (string)c.Attribute("name")).ToArray();
        }

        /// <summary>
        /// Gets the container categories of a domain (all for an empty domain) in a scope.
        /// </summary>
        public static string[] GetValidContainerCategories(string domain, ScopeEnum scope)
        {
            return ContainerCategories(domain, scope).Select(c => (string)c.Attribute("name")).ToArray();
        }

        /// <summary>
        /// Gets the default container category of a domain in a scope.
        /// </summary>
        public static string GetDefaultContainerCategory(string domain, ScopeEnum scope)
        {
            List<XElement> categories = ContainerCategories(domain, scope).ToList();
            XElement category = categories.FirstOrDefault(c => (bool?)c.Attribute("default") == true) ?? categories.FirstOrDefault();
            return category == null ? null : (string)category.Attribute("name");
        }

        /// <summary>
        /// Gets the name of a new target catalog, relative to its container set, without extension; null for an unknown category.
        /// </summary>
        public static string GetNewTargetCatalogRelativeName(string shortName, string category)
        {
            XElement found = Elements("ContainerCategories", "Category").FirstOrDefault(c => string.Equals((string)c.Attribute("name"), category, StringComparison.OrdinalIgnoreCase));
            return found == null ? null : string.Format((string)found.Attribute("newCatalogName") ?? "{0}", shortName, category);
        }

        /// <summary>
        /// Finds the first rule that matches a file.
        /// </summary>
        internal static WorkflowRule FindRule(FileSynchronizer fileSynchronizer)
        {
            if (Definition == null)
            {
                return null;
            }

            return ruleSet.Rules.Items.FirstOrDefault(rule => rule.Matches(fileSynchronizer));
        }

        private static XElement Definition
        {
            get
            {
                if (definition == null)
                {
                    Initialize();
                }

                return definition;
            }
        }

        private static IEnumerable<XElement> Elements(string group, string name)
        {
            XElement element = Definition == null ? null : Definition.Element(group);
            return element == null ? Enumerable.Empty<XElement>() : element.Elements(name);
        }

        private static IEnumerable<XElement> Categories(string group, ScopeEnum scope)
        {
            return Elements(group, "Category").Where(c => ((string)c.Attribute("scopes") ?? string.Empty).Split(' ').Contains(scope.ToString()));
        }

        private static IEnumerable<XElement> ContainerCategories(string domain, ScopeEnum scope)
        {
            return Categories("ContainerCategories", scope).Where(c => string.IsNullOrEmpty(domain) || (string)c.Attribute("domain") == domain);
        }

        private static bool IsRuleAttribute(string name)
        {
            return name == "name" || name == "DefaultSyncOperation" || name == "PossibleSyncOperations";
        }

        private static SyncOperationEnum ParseOperation(string operation)
        {
            return (SyncOperationEnum)Enum.Parse(typeof(SyncOperationEnum), operation);
        }
    }
}
