namespace BelveNex.Constructs.v11
{
	/// <summary>
	/// The account a task runs under.
	/// </summary>
	public enum RunAsUser
	{
		Current,
		Specified,
		Background,
		DontRun
	}

	/// <summary>
	/// How a workflow item spreads its work over the agents it may use.
	/// </summary>
	public enum AgentDistributionTypes
	{
		RunEach,
		PerformaceBased,
		RoundRobinIgnore,
		RoundRobin,
		RunIndividual
	}

	/// <summary>
	/// When a task may start next to other running tasks.
	/// </summary>
	public enum CountLimitationType
	{
		Always,
		Immediate = Always,
		Never,
		RunningTasks,
		AgentTasks
	}

	/// <summary>
	/// What a workflow does when an item fails.
	/// </summary>
	public enum OnErrorActions
	{
		Continue,
		CurrentBranch,
		OtherBranches,
		Workflow,
		Retry
	}

	/// <summary>
	/// What a task does when a task of higher priority wants to run.
	/// </summary>
	public enum PriorityAction
	{
		Condition,
		DontRun,
		Interrupt,
		Abort,
		Run,
		Task
	}

	/// <summary>
	/// How a task's failure is reported.
	/// </summary>
	public enum TaskFailureAction
	{
		DontFail,
		Fail,
		GetState
	}

	/// <summary>
	/// The kind of a workflow variable.
	/// </summary>
	public enum GlobalDataType
	{
		Undefined,
		Variable,
		Array,
		DataSet
	}

	/// <summary>
	/// The value type of a workflow variable.
	/// </summary>
	public enum VariableType
	{
		Auto,
		Numeric,
		Text
	}

	/// <summary>
	/// When a workflow link is followed.
	/// </summary>
	public enum LinkType
	{
		Success,
		Error,
		ConditionResult
	}

	/// <summary>
	/// How a workflow link is drawn.
	/// </summary>
	public enum LinkLayouts
	{
		Model,
		Bent
	}

	/// <summary>
	/// Which result of a decision a link follows: the default one or a given value.
	/// </summary>
	public enum ResultType
	{
		Default,
		Value
	}
}
