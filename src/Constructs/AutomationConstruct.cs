using System;

namespace BelveNex.Constructs.v11
{
	/// <summary>
	/// Kinds of stored constructs. Where the comparers name one kind in more than one way, the
	/// later names are aliases of the first, so they are one value.
	/// </summary>
	public enum ConstructType
	{
		None,
		Workflow,
		WorkFlow = Workflow,
		Task,
		Process,
		Trigger,
		Condition = Trigger,
		WorkflowTrigger,
		BranchPoint,
		TaskProperties,
		TaskProperty = TaskProperties,
		TaskPropertiesConstruct = TaskProperties,
		WorkflowProperties,
		WorkFlowPropertiesConstruct = WorkflowProperties,
		WorkflowItemProperties,
		WorkFlowItemPropertiesConstruct = WorkflowItemProperties,
		WorkFlowConstruct,
		WorkFlowItemConstruct,
		WorkFlowConditionConstruct,
		WorkFlowLinkConstruct,
		WorkFlowVariableConstruct,
		WorkFlowWaitConstruct,
		TriggerSchedule,
		Window_Trigger,
		EventLogTrigger,
		FileTrigger,
		IdleTrigger,
		ServiceTrigger,
		DatabaseTrigger,
		WMITrigger,
		SharePointTrigger,
		E_EmailTrigger,
		Agent,
		UserAccount,
		Folder
	}

	/// <summary>
	/// The stage of an item in its life cycle.
	/// </summary>
	public enum CompletionState
	{
		Develop,
		Test,
		Production,
		Archive
	}

	/// <summary>
	/// What every stored item has.
	/// </summary>
	public class AutomationConstruct
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public ConstructType Type { get; set; }
		public string ParentID { get; set; }
		public CompletionState CompletionState { get; set; }
		public string Notes { get; set; }
		public string LockedBy { get; set; }
		public bool Enabled { get; set; }
	}

	/// <summary>
	/// One change between two revisions.
	/// </summary>
	public class Difference
	{
		public string FirstObjectID { get; set; }
		public string SecondObjectID { get; set; }
		public string TypeName { get; set; }
		public string PropertyName { get; set; }
		public string FirstValue { get; set; }
		public string SecondValue { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// An independent copy; every field is an immutable string.
		/// </summary>
		public Difference Clone()
		{
			return (Difference)MemberwiseClone();
		}
	}
}
