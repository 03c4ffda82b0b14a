using System.Collections.Generic;
using System.Drawing;

namespace BelveNex.Constructs.v11
{
	/// <summary>
	/// A workflow: its variables, items, triggers and links, drawn in the LinkType layout.
	/// </summary>
	public class WorkFlowConstruct : ObjectConstruct
	{
		public LinkLayouts LinkType { get; set; }
		public List<VariableConstruct> Variables { get; set; } = new List<VariableConstruct>();
		public List<WorkFlowItemConstruct> Items { get; set; } = new List<WorkFlowItemConstruct>();
		public List<WorkFlowTriggerConstruct> Triggers { get; set; } = new List<WorkFlowTriggerConstruct>();
		public List<WorkFlowLinkConstruct> Links { get; set; } = new List<WorkFlowLinkConstruct>();
	}

	/// <summary>
	/// The default settings of a workflow.
	/// </summary>
	public class WorkflowPropertiesConstruct : AutomationConstruct
	{
		public bool DefaultAgentPropertiesSpecified { get; set; }
		public string DefaultAgentID { get; set; }

		public bool ErrorNotificationPropertiesSpecified { get; set; }
		public string ErrorNotifyEmailFromAddress { get; set; }
		public string ErrorNotifyEmailToAddress { get; set; }
		public bool ResumeFromFailure { get; set; }
		public bool DisableOnFailure { get; set; }
		public bool RetryOnFailure { get; set; }
		public int RetryCount { get; set; }
		public int RetryDelay { get; set; }

		public bool TimeoutPropertiesSpecified { get; set; }
		public bool TimeoutEnabled { get; set; }
		public int Timeout { get; set; }
		public TimeMeasure TimeoutUnit { get; set; }
	}

	/// <summary>
	/// Which share of failing agents in a group counts as an error.
	/// </summary>
	public enum SubsetErrorCauses
	{
		Off,
		Any,
		Greater,
		Percentage
	}

	/// <summary>
	/// The settings of a workflow item, or the defaults a workflow gives its items.
	/// </summary>
	public class WorkflowItemPropertiesConstruct : AutomationConstruct
	{
		public bool OnErrorPropertiesSpecified { get; set; }
		public OnErrorActions OnBeforeErrorAction { get; set; }
		public int BeforeRetryCount { get; set; }
		public int BeforeRetryDelay { get; set; }
		public OnErrorActions OnErrorAction { get; set; }
		public bool FailWorkflow { get; set; }
		public bool ErrorOnUnhandledFailure { get; set; }

		public bool ErrorCausesPropertiesSpecified { get; set; }
		public bool TaskDisabled { get; set; }
		public bool TaskExcluded { get; set; }
		public bool TaskRuntimeFailure { get; set; }
		public bool TaskStopped { get; set; }
		public bool TaskUnbuilt { get; set; }
		public bool TriggerDisabled { get; set; }
		public bool TriggerEvaluationFailure { get; set; }
		public bool TriggerExcluded { get; set; }
		public bool TriggerStopped { get; set; }
		public bool TriggerTimedOut { get; set; }
		public bool TriggerUnbuilt { get; set; }
		public bool AgentDisabled { get; set; }
		public bool AgentExcluded { get; set; }
		public bool AgentIncompatible { get; set; }
		public bool AgentStaging { get; set; }
		public bool AgentUnavailable { get; set; }
		public bool AgentGroupDisabled { get; set; }
		public bool AgentGroupEmpty { get; set; }
		public SubsetErrorCauses AgentGroupSubsetErrors { get; set; }
		public int ErrorsCount { get; set; }
		public int ErrorsPercentage { get; set; }
		public bool SubsetAgentDisabled { get; set; }
		public bool SubsetAgentExcluded { get; set; }
		public bool SubsetAgentIncompatible { get; set; }
		public bool SubsetAgentStaging { get; set; }
		public bool SubsetAgentUnavailable { get; set; }

		public bool DistributionPropertiesSpecified { get; set; }
		public AgentDistributionTypes DistributionType { get; set; }

		public bool TimeoutPropertiesSpecified { get; set; }
		public bool TimeoutEnabled { get; set; }
		public int Timeout { get; set; }
		public TimeMeasure TimeoutUnit { get; set; }
	}

	/// <summary>
	/// A workflow variable, array or data set.
	/// </summary>
	public class VariableConstruct : AutomationConstruct
	{
		public GlobalDataType DataType { get; set; }
		public VariableType VariableType { get; set; }
		public string Description { get; set; }
		public string InitalValue { get; set; }
		public bool Parameter { get; set; }
		public bool Private { get; set; }
	}

	/// <summary>
	/// An item placed on a workflow. ConstructID names the stored item it runs (empty while it
	/// is unbuilt), ConstructType the kind of that item.
	/// </summary>
	public class WorkFlowItemConstruct : AutomationConstruct
	{
		public string ConstructID { get; set; }
		public ConstructType ConstructType { get; set; }
		public string AgentID { get; set; }
		public string Label { get; set; }
		public bool UseLabel { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
	}

	/// <summary>
	/// An evaluation placed on a workflow.
	/// </summary>
	public class WorkFlowConditionConstruct : WorkFlowItemConstruct
	{
		public string Expression { get; set; }
	}

	/// <summary>
	/// A trigger placed on a workflow.
	/// </summary>
	public class WorkFlowTriggerConstruct : WorkFlowItemConstruct
	{
		public TriggerType TriggerType { get; set; }
	}

	/// <summary>
	/// A link between two workflow items. A free end has no ID and is placed by its point.
	/// </summary>
	public class WorkFlowLinkConstruct : AutomationConstruct
	{
		public string SourceID { get; set; }
		public string DestinationID { get; set; }
		public PointF SourcePoint { get; set; }
		public PointF DestinationPoint { get; set; }
		public LinkType LinkType { get; set; }
		public ResultType ResultType { get; set; }
		public string Value { get; set; }
	}
}
