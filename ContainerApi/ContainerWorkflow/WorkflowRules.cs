using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110
{
    /// <summary>
    /// An element of the workflow definition.
    /// </summary>
    public abstract class WorkflowElement
    {
        /// <summary>
        /// Gets the element this one belongs to.
        /// </summary>
        public WorkflowElement ParentElement { get; internal set; }
    }

    /// <summary>
    /// A named set of workflow rules; the first rule that matches a file decides.
    /// </summary>
    public class WorkflowRuleSet : WorkflowElement
    {
        internal WorkflowRuleSet(string name, string definitionFile)
        {
            this.Name = name;
            this.DefinitionFile = definitionFile;
            this.Rules = new WorkflowRuleList { ParentElement = this };
        }

        internal string Name { get; }

        internal string DefinitionFile { get; }

        internal WorkflowRuleList Rules { get; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format("Rule set '{0}' from '{1}' with {2} rules", this.Name, this.DefinitionFile, this.Rules.Count);
        }
    }

    /// <summary>
    /// The rules of a rule set.
    /// </summary>
    public class WorkflowRuleList : WorkflowElement
    {
        private readonly List<WorkflowRule> rules = new List<WorkflowRule>();

        internal int Count
        {
            get { return this.rules.Count; }
        }

        internal IEnumerable<WorkflowRule> Items
        {
            get { return this.rules; }
        }

        internal void Add(WorkflowRule rule)
        {
            rule.ParentElement = this;
            this.rules.Add(rule);
        }
    }

    /// <summary>
    /// A workflow rule: conditions on a file's variables, and the operations it gives.
    /// </summary>
    public class WorkflowRule : WorkflowElement
    {
        internal WorkflowRule(string name, IDictionary<string, string> conditions, SyncOperationEnum defaultSyncOperation, IList<SyncOperationEnum> possibleSyncOperations)
        {
            this.Name = name;
            this.Conditions = conditions;
            this.DefaultSyncOperation = defaultSyncOperation;
            this.PossibleSyncOperations = possibleSyncOperations;
        }

        internal string Name { get; }

        /// <summary>Gets the conditions: variable name and the values it may have, separated by '|'.</summary>
        internal IDictionary<string, string> Conditions { get; }

        internal SyncOperationEnum DefaultSyncOperation { get; }

        internal IList<SyncOperationEnum> PossibleSyncOperations { get; }

        /// <summary>
        /// Checks whether every condition holds for the file.
        /// </summary>
        internal bool Matches(FileSynchronizer fileSynchronizer)
        {
            return this.Conditions.All(condition => condition.Value.Split('|').Any(value => Same(fileSynchronizer.GetVariableValue(condition.Key), value.Trim())));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            string conditions = this.Conditions.Count == 0 ? "always" : string.Join(" and ", this.Conditions.Select(c => c.Key + " = " + c.Value));
            return string.Format("Rule '{0}': if {1} then {2} (possible: {3})", this.Name, conditions, this.DefaultSyncOperation,
                string.Join(", ", this.PossibleSyncOperations));
        }

        private static bool Same(object actual, string expected)
        {
            if (actual is Enum)
            {
                return Enum.IsDefined(actual.GetType(), expected) && Enum.Parse(actual.GetType(), expected).Equals(actual);
            }

            return string.Equals(expected, Convert.ToString(actual), StringComparison.OrdinalIgnoreCase);
        }
    }
}
