using System.Collections.Generic;

namespace BelveNex.Constructs.v11
{
	/// <summary>
	/// One saved package: the items of a revision and the property sets that belong to them.
	/// </summary>
	public class PackageConstruct1100
	{
		public List<WorkFlowConstruct> WorkFlows { get; set; } = new List<WorkFlowConstruct>();
		public List<TaskConstruct> Tasks { get; set; } = new List<TaskConstruct>();
		public List<TriggerConstruct> Triggers { get; set; } = new List<TriggerConstruct>();
		public List<ProcessConstruct> Processes { get; set; } = new List<ProcessConstruct>();
		public List<AutomationConstruct> Folders { get; set; } = new List<AutomationConstruct>();
		public List<WorkflowPropertiesConstruct> WorkFlowProperties { get; set; } = new List<WorkflowPropertiesConstruct>();
		public List<WorkflowItemPropertiesConstruct> WorkflowItemProperties { get; set; } = new List<WorkflowItemPropertiesConstruct>();
		public List<TaskPropertiesConstruct> TaskProperties { get; set; } = new List<TaskPropertiesConstruct>();
	}

	/// <summary>
	/// An agent, looked up by the caller's GetRecord.
	/// </summary>
	public class AgentConstruct : AutomationConstruct
	{
	}

	/// <summary>
	/// A user account, looked up by the caller's GetRecord.
	/// </summary>
	public class UserConstruct : AutomationConstruct
	{
	}
}
