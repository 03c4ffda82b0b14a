using System;
using System.Collections;
using System.Collections.Generic;

namespace BelveNex.Constructs.v11
{
	#region Trigger base

	/// <summary>
	/// The kind of a trigger (condition).
	/// </summary>
	public enum TriggerType
	{
		None,
		Startup,
		Window,
		Schedule,
		Key,
		Idle,
		Performance,
		EventLog,
		File,
		Process,
		Service,
		SNMP,
		WMI,
		Database,
		SharePoint,
		Email
	}

	/// <summary>
	/// Unit of a time span.
	/// </summary>
	public enum TimeMeasure
	{
		Milliseconds,
		Seconds,
		Minutes,
		Hours,
		Days
	}

	/// <summary>
	/// What every trigger has: its kind, whether it is set, and the common wait behaviour.
	/// </summary>
	public class TriggerConstruct : ObjectConstruct
	{
		public TriggerType TriggerType { get; set; }
		public bool Empty { get; set; }
		public bool Wait { get; set; }
		public double Timeout { get; set; }
		public TimeMeasure TimeoutUnit { get; set; }
		public bool IgnoreExistingCondition { get; set; }
		public int TriggerAfter { get; set; }
	}

	#endregion Trigger base

	#region Startup

	/// <summary>
	/// Fires when the Task Service starts or when a user logs on.
	/// </summary>
	public class StartupTriggerConstruct : TriggerConstruct
	{
		public bool ServiceStarts { get; set; }
		/// <summary>User names (strings) whose logon fires the trigger.</summary>
		public ArrayList User { get; set; } = new ArrayList();
	}

	#endregion Startup

	#region Window

	/// <summary>
	/// The window event a window trigger waits for; Open/Opens, Closed/Closes, Focused/HasFocus are aliases.
	/// </summary>
	public enum WindowAction
	{
		Opens,
		Open = Opens,
		Closes,
		Closed = Closes,
		HasFocus,
		Focused = HasFocus,
		NotFocused
	}

	/// <summary>
	/// A control that a window must contain for a window trigger to fire.
	/// </summary>
	public class WindowControl
	{
		public string ID { get; set; }
		public bool CheckName { get; set; }
		public string Name { get; set; }
		public bool CheckValue { get; set; }
		public string Value { get; set; }
		public bool CheckClass { get; set; }
		public string Class { get; set; }
		public bool CheckPosition { get; set; }
		public string Xpos { get; set; }
		public string Ypos { get; set; }
		public bool CheckType { get; set; }
		public string Type { get; set; }
	}

	/// <summary>
	/// Fires when a matching window opens, closes or gains focus.
	/// </summary>
	public class WindowTriggerConstruct : TriggerConstruct
	{
		public WindowAction Action { get; set; }
		public bool TriggerOnce { get; set; }
		public bool HoldFocus { get; set; }
		public bool ChildWindow { get; set; }
		public bool CheckTitle { get; set; }
		public string Title { get; set; }
		public bool CheckClass { get; set; }
		public string Class { get; set; }
		public bool CheckHandle { get; set; }
		public int Handle { get; set; }
		public bool ContainsControls { get; set; }
		/// <summary>The WindowControl items the window must contain.</summary>
		public ArrayList WindowControl { get; set; } = new ArrayList();
		public int Delay { get; set; }
	}

	#endregion Window

	#region Schedule

	/// <summary>
	/// Interval kind of a schedule trigger; Week/Weekly, Month/Monthly, Custom/CustomTasks are aliases.
	/// </summary>
	public enum ScheduleType
	{
		Second,
		Minute,
		Hour,
		Day,
		Weekly,
		Week = Weekly,
		Monthly,
		Month = Monthly,
		CustomTasks,
		Custom = CustomTasks,
		Holiday
	}

	/// <summary>
	/// Which day of the month a monthly schedule runs on.
	/// </summary>
	public enum MonthlyScheduleDay
	{
		Day,
		Workday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Sunday
	}

	/// <summary>
	/// What to do when a scheduled run is late.
	/// </summary>
	public enum OnTaskLateAction
	{
		RunLate,
		Ignore,
		Prompt,
		Disable
	}

	/// <summary>
	/// How the next run is rescheduled after a late run.
	/// </summary>
	public enum OnTaskLateReschedule
	{
		Original,
		Fired,
		Disable
	}

	/// <summary>
	/// Fires on a time schedule.
	/// </summary>
	public class ScheduleTriggerConstruct : TriggerConstruct
	{
		public ScheduleType ScheduleType { get; set; }
		/// <summary>Interval count as text, or the month-day ordinal ("first" ... "last", a day number) for monthly schedules.</summary>
		public string Frequency { get; set; }
		public int MonthInterval { get; set; }
		public MonthlyScheduleDay Measure { get; set; }
		/// <summary>Weekdays (lower-case English names) for weekly schedules, dates for custom schedules.</summary>
		public List<string> Day { get; set; } = new List<string>();
		/// <summary>Months (lower-case English names); empty means every month.</summary>
		public List<string> Month { get; set; } = new List<string>();
		public List<string> HolidayList { get; set; } = new List<string>();
		public DateTime NextLaunchDate { get; set; }
		/// <summary>End date; null or empty means no end date.</summary>
		public string End { get; set; }
		public OnTaskLateAction OnTaskLate { get; set; }
		public OnTaskLateReschedule Reschedule { get; set; }
	}

	#endregion Schedule

	#region Key

	/// <summary>
	/// Kind of key trigger; Hot/Global and Auto/Active are aliases.
	/// </summary>
	public enum KeyType
	{
		Global,
		Hot = Global,
		Active,
		Auto = Active
	}

	/// <summary>
	/// Fires on a hot key or typed text.
	/// </summary>
	public class KeyTriggerConstruct : TriggerConstruct
	{
		public KeyType KeyType { get; set; }
		public string Keys { get; set; }
		public bool PassThrough { get; set; }
		public bool EraseText { get; set; }
		public string Process { get; set; }
		public bool Foreground { get; set; }
	}

	#endregion Key

	#region Idle

	/// <summary>
	/// Fires when the machine has been idle for a period.
	/// </summary>
	public class IdleTriggerConstruct : TriggerConstruct
	{
		public int Delay { get; set; }
		public TimeMeasure Measure { get; set; }
	}

	#endregion Idle

	#region Performance

	/// <summary>
	/// How a performance counter value is tested.
	/// </summary>
	public enum PerformanceOperator
	{
		Below,
		Above,
		Between
	}

	/// <summary>
	/// Fires when a performance counter crosses a threshold for a time.
	/// </summary>
	public class PerformanceTriggerConstruct : TriggerConstruct
	{
		/// <summary>Remote machine; null or empty means the local machine.</summary>
		public string MachineName { get; set; }
		public string CategoryName { get; set; }
		public string CounterName { get; set; }
		public string InstanceName { get; set; }
		public PerformanceOperator Operator { get; set; }
		public double Amount { get; set; }
		public double TimePeriod { get; set; }
		public TimeMeasure TimePeriodUnit { get; set; }
	}

	#endregion Performance

	#region Event log

	/// <summary>
	/// Type of an event log entry.
	/// </summary>
	public enum EventType
	{
		Any,
		Error,
		Warning,
		Information,
		SuccessAudit,
		FailureAudit
	}

	/// <summary>
	/// Fires when a matching event is written to an event log.
	/// </summary>
	public class EventLogTriggerConstruct : TriggerConstruct
	{
		public string LogType { get; set; }
		public string EventSource { get; set; }
		public EventType EventType { get; set; }
		public string EventCategory { get; set; }
		public string EventDescription { get; set; }
	}

	#endregion Event log

	#region File

	/// <summary>
	/// Account a file or SharePoint trigger uses; Other/UserName/Specified alias OtherUserAccount.
	/// </summary>
	public enum FileTriggerUser
	{
		None,
		Default,
		OtherUserAccount,
		Other = OtherUserAccount,
		UserName = OtherUserAccount,
		Specified = OtherUserAccount,
		Undefined
	}

	/// <summary>
	/// Fires on changes to files or folders.
	/// </summary>
	public class FileTriggerConstruct : TriggerConstruct
	{
		public string Folder { get; set; }
		public bool SubFolders { get; set; }
		public bool WaitForAccess { get; set; }
		public bool FileAdded { get; set; }
		public bool FileRemoved { get; set; }
		public bool FileRenamed { get; set; }
		public bool FileModified { get; set; }
		public bool FolderAdded { get; set; }
		public bool FolderRemoved { get; set; }
		public bool FolderRenamed { get; set; }
		public bool FolderModified { get; set; }
		/// <summary>Negative means not set.</summary>
		public int FileCount { get; set; }
		/// <summary>Negative means not set.</summary>
		public int FolderCount { get; set; }
		/// <summary>Negative means not set.</summary>
		public int FileSize { get; set; }
		/// <summary>Negative means not set.</summary>
		public int FolderSize { get; set; }
		public string Include { get; set; }
		public string Exclude { get; set; }
		public FileTriggerUser UserMode { get; set; }
		public string UserName { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Password { get; set; }
		public string Domain { get; set; }
	}

	#endregion File

	#region Process

	/// <summary>
	/// The process event a process trigger waits for; Started/FirstRun and Ended/Running are aliases.
	/// </summary>
	public enum ProcessTriggerAction
	{
		Started,
		FirstRun = Started,
		Ended,
		Running = Ended,
		IsHung
	}

	/// <summary>
	/// Fires when a process starts, ends or hangs.
	/// </summary>
	public class ProcessTriggerConstruct : TriggerConstruct
	{
		public ProcessTriggerAction Action { get; set; }
		public bool TriggerOnce { get; set; }
		public bool Started { get; set; }
		public string ProcessName { get; set; }
	}

	#endregion Process

	#region Service

	/// <summary>
	/// The service event a service trigger waits for.
	/// </summary>
	public enum ServiceTriggerAction
	{
		Started,
		Stopped,
		Paused,
		Resumed,
		Installed,
		Removed,
		Hung
	}

	/// <summary>
	/// Fires on a change in a Windows service.
	/// </summary>
	public class ServiceTriggerConstruct : TriggerConstruct
	{
		public ServiceTriggerAction Action { get; set; }
		public string ServiceName { get; set; }
		public bool Started { get; set; }
	}

	#endregion Service

	#region SNMP

	/// <summary>
	/// Generic type of an SNMP trap.
	/// </summary>
	public enum SNMPgenericType
	{
		Any,
		ColdStart,
		WarmStart,
		LinkDown,
		LinkUp,
		AuthenticationFailure,
		EGPNeighborLoss,
		EnterpriseSpecific
	}

	/// <summary>
	/// SNMPv3 authentication algorithm.
	/// </summary>
	public enum AuthenticationAlgorithms
	{
		Any,
		MD5,
		SHA,
		SHA2
	}

	/// <summary>
	/// SNMPv3 privacy (encryption) algorithm.
	/// </summary>
	public enum EncryptionAlgorithms
	{
		None,
		DES,
		TripleDES,
		AES,
		AES192,
		AES256
	}

	/// <summary>
	/// One SNMPv3 user accepted by an SNMP trigger.
	/// </summary>
	public class SNMPCredential
	{
		public string User { get; set; }
		public AuthenticationAlgorithms AuthenticationAlgorithm { get; set; }
		public EncryptionAlgorithms EncryptionAlgorithm { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string PrivacyPassword { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string AuthenticationPassword { get; set; }
	}

	/// <summary>
	/// Fires when a matching SNMP trap is received. Filter values read "Any" when unrestricted.
	/// </summary>
	public class SNMPTriggerConstruct : TriggerConstruct
	{
		public string IPStart { get; set; }
		public string IPEnd { get; set; }
		public string Community { get; set; }
		public string Enterprise { get; set; }
		public SNMPgenericType GenericType { get; set; }
		public string SpecificType { get; set; }
		public bool OIDStringNotation { get; set; }
		public bool TimetickStringNotation { get; set; }
		/// <summary>The SNMPCredential items of the accepted users.</summary>
		public ArrayList Credentials { get; set; } = new ArrayList();
		public bool AcceptUnathenticatedTrap { get; set; }
	}

	#endregion SNMP

	#region WMI

	/// <summary>
	/// Fires when a WMI query returns results.
	/// </summary>
	public class WMITriggerConstruct : TriggerConstruct
	{
		public string WQLQuery { get; set; }
		public string Namespace { get; set; }
		/// <summary>Remote machine; null or empty means the local machine.</summary>
		public string MachineName { get; set; }
		public string Username { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Password { get; set; }
		public int IntervalInSeconds { get; set; }
	}

	#endregion WMI

	#region Database

	/// <summary>
	/// Database server product.
	/// </summary>
	public enum DatabaseType
	{
		MSSQL,
		Oracle
	}

	/// <summary>
	/// Fires on changes to a database table.
	/// </summary>
	public class DatabaseTriggerConstruct : TriggerConstruct
	{
		public DatabaseType DatabaseType { get; set; }
		public string Server { get; set; }
		public string Username { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Password { get; set; }
		public string Database { get; set; }
		public int NotificationPort { get; set; }
		public string Table { get; set; }
		public bool Insert { get; set; }
		public bool Update { get; set; }
		public bool Delete { get; set; }
		public bool Alter { get; set; }
		public bool Drop { get; set; }
	}

	#endregion Database

	#region SharePoint

	/// <summary>
	/// What a SharePoint trigger watches: a whole site or one list.
	/// </summary>
	public enum ScopeType
	{
		Web,
		List
	}

	/// <summary>
	/// Fires on SharePoint events.
	/// </summary>
	public class SharePointTriggerConstruct : TriggerConstruct
	{
		public string SiteURL { get; set; }
		public ScopeType Scope { get; set; }
		public string List { get; set; }
		public bool ItemAdded { get; set; }
		public bool ItemUpdated { get; set; }
		public bool ItemDeleted { get; set; }
		public bool ItemCheckedIn { get; set; }
		public bool ItemCheckedOut { get; set; }
		public bool ItemUncheckedOut { get; set; }
		public bool ItemFileMoved { get; set; }
		public bool ItemAttachmentAdded { get; set; }
		public bool ItemAttachmentDeleted { get; set; }
		public bool FieldAdded { get; set; }
		public bool FieldUpdated { get; set; }
		public bool FieldDeleted { get; set; }
		public bool WorkflowStarted { get; set; }
		public bool WorkflowPostponed { get; set; }
		public bool WorkflowCompleted { get; set; }
		public bool ListAdded { get; set; }
		public bool ListDeleted { get; set; }
		public bool GroupAdded { get; set; }
		public bool GroupUpdated { get; set; }
		public bool GroupDeleted { get; set; }
		public bool GroupUserAdded { get; set; }
		public bool GroupUserDeleted { get; set; }
		public bool RoleDefinitionAdded { get; set; }
		public bool RoleDefinitionUpdated { get; set; }
		public bool RoleDefinitionDeleted { get; set; }
		public bool RoleAssignmentAdded { get; set; }
		public bool RoleAssignmentDeleted { get; set; }
		public FileTriggerUser UserMode { get; set; }
		public string UserName { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Password { get; set; }
		public string Domain { get; set; }
	}

	#endregion SharePoint

	#region Email

	/// <summary>
	/// Protocol an email trigger reads mail with; WebDav/Exchange are aliases.
	/// </summary>
	public enum GetEmailProtocol
	{
		ExchangeWebServices,
		WebDav,
		Exchange = WebDav,
		IMAP
	}

	/// <summary>
	/// Scheme used to reach the mail server over HTTP.
	/// </summary>
	public enum HttpProtocol
	{
		HTTP,
		HTTPS
	}

	/// <summary>
	/// Proxy used to reach the mail server.
	/// </summary>
	public enum ProxyType
	{
		None,
		HTTPType,
		Socks4,
		Socks4a,
		Socks5
	}

	/// <summary>
	/// How an email trigger authenticates over WebDav.
	/// </summary>
	public enum WebDavAuthentication
	{
		Default,
		Basic,
		Form
	}

	/// <summary>
	/// One criterion an incoming email must meet.
	/// </summary>
	public class EmailFilter
	{
		public string ID { get; set; }
		public string FieldName { get; set; }
		public string FieldValue { get; set; }
		public string Operator { get; set; }
	}

	/// <summary>
	/// Fires when a matching email arrives.
	/// </summary>
	public class EmailTriggerConstruct : TriggerConstruct
	{
		public GetEmailProtocol ProtocolType { get; set; }
		public string EmailAddress { get; set; }
		public string DomainName { get; set; }
		public string CurrentFolder { get; set; }
		public string Certificate { get; set; }
		public string AuthenticationType { get; set; }
		public string AuthType { get; set; }
		public bool AllowRedirection { get; set; }
		public bool AutoDiscover { get; set; }
		public bool EWSUseDefault { get; set; }
		public string ExchangeVersion { get; set; }
		public string ExternalEWSUrl { get; set; }
		public bool HasMailBoxURL { get; set; }
		public string MailBoxURL { get; set; }
		public HttpProtocol HttpProtocol { get; set; }
		public bool IgnoreCertificate { get; set; }
		public bool IgnoreServerCertificate { get; set; }
		public bool Impersonate { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Passphrase { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string Password { get; set; }
		public int Port { get; set; }
		public ProxyType ProxyType { get; set; }
		public string ProxyServer { get; set; }
		public string ProxyPort { get; set; }
		public string ProxyUserName { get; set; }
		/// <summary>Stored encrypted.</summary>
		public string ProxyPassword { get; set; }
		public string Security { get; set; }
		public string Server { get; set; }
		public bool UseAutoDiscovery { get; set; }
		public bool UseForm { get; set; }
		public bool UseHTTP { get; set; }
		public bool UseNTLM { get; set; }
		public string UserAgent { get; set; }
		public string UserName { get; set; }
		public WebDavAuthentication WebDavAuthentication { get; set; }
		public List<EmailFilter> EmailFilters { get; set; } = new List<EmailFilter>();
	}

	#endregion Email
}
