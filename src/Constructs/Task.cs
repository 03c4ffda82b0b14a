namespace BelveNex.Constructs.v11
{
	/// <summary>
	/// A stored item that a workflow item can point to: a task, trigger, workflow or process.
	/// </summary>
	public class ObjectConstruct : AutomationConstruct
	{
	}

	/// <summary>
	/// A task; its steps, variables and functions are held in AML text.
	/// </summary>
	public class TaskConstruct : ObjectConstruct
	{
		public string AML { get; set; }
	}

	/// <summary>
	/// The run settings of a task, or the defaults a workflow gives its tasks. Each group of
	/// settings applies only when its ...PropertiesSpecified flag overrides the inherited one.
	/// The logon user name and password are stored encrypted (see StringManager).
	/// </summary>
	public class TaskPropertiesConstruct : AutomationConstruct
	{
		public bool LogonPropertiesSpecified { get; set; }
		public bool UseLogonDefault { get; set; }
		public string LogonUsername { get; set; }
		public string LogonPassword { get; set; }
		public string LogonDomain { get; set; }
		public RunAsUser OnLogged { get; set; }
		public RunAsUser OnLogoff { get; set; }
		public RunAsUser OnLocked { get; set; }
		public bool RunAsElevated { get; set; }

		public bool ExecutionPropertiesSpecified { get; set; }
		public int TaskExecutionSpeed { get; set; }
		public bool CanStopTask { get; set; }

		public bool ErrorNotificationPropertiesSpecified { get; set; }
		public string ErrorNotifyEmailFromAddress { get; set; }
		public string ErrorNotifyEmailToAddress { get; set; }

		public bool PriorityPropertiesSpecified { get; set; }
		public CountLimitationType ConcurrencyType { get; set; }
		public int MaxTaskInstances { get; set; }
		public PriorityAction PriorityAction { get; set; }
		public int PriorityWaitTimeOut { get; set; }
		public TaskFailureAction TaskFailureAction { get; set; }
	}

	/// <summary>
	/// A process: a program started with its own command line and environment.
	/// </summary>
	public class ProcessConstruct : ObjectConstruct
	{
		public string CommandLine { get; set; }
		public string EnvironmentVariables { get; set; }
		public RunAsUser RunProcessAs { get; set; }
		public string WorkingDirectory { get; set; }
	}
}
