/*
 * Tests for RevisionManager.GetDifferences on trigger constructs, reached through Support.Compare,
 * which is given two versions of one trigger. Each factory builds a trigger of one kind with fixed
 * defaults, then applies an optional change so that only the changed settings should differ.
 * Expect and Support.Single find one difference by the texts it must contain. Expect also checks
 * its values, the shared Id on both sides and its readability. The tests then count the
 * differences, so any extra reported setting fails them. Labels come from string tables through
 * Support.Label, so expected texts follow the same resources as the code under test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using BelveNex.Constructs.v11;
using Xunit;

namespace BelveNex.Revisions.Tests
{
	/// <summary>
	/// Trigger revisions of every kind, compared through RevisionManager.GetDifferences.
	/// </summary>
	public class TriggerTests
	{
		/// <summary>
		/// Every factory stamps this ID on both revisions, and Expect asserts it as both
		/// FirstObjectID and SecondObjectID.
		/// </summary>
		private const string Id = "t1";

		// Stored secrets: Base64(IV || AES-256-CBC of the UTF-8 text) under the key in
		// StringManager.cs, made once with openssl. Secret and SecretAgain hold "S3cret!" under two
		// IVs; Other holds "Other#1".
		private const string Secret = "uhQa/PoggjU6iLS4Hmcbu2MbYWgu4l6xJmw1Vb3vpKN=";
		/// <summary>
		/// A second encryption of the same text as Secret, so the two Base64 strings differ
		/// although the text does not.
		/// </summary>
		private const string SecretAgain = "CB/j+eudRLvM3c2e43GHsikuWAsZcgghYJlgZNOaKuv=";
		private const string Other = "jZvzjCsXlFTLZWwvC3ipiTuNzozl2+3fH7Du5nNnM3I=";

		#region Factories

		/// <summary>
		/// Sets the shared fields first, then the kind's defaults, then the test's change. The
		/// change runs last so it can override any default. The change may be null, but the
		/// defaults action must not be, which is why the unknown-kind test passes an empty lambda.
		/// </summary>
		private static T Make<T>(TriggerType kind, Action<T> defaults, Action<T> change) where T : TriggerConstruct, new()
		{
			var trigger = new T { ID = Id, Name = "Watcher", Type = ConstructType.Trigger, TriggerType = kind, Enabled = true };
			defaults(trigger);
			change?.Invoke(trigger);
			return trigger;
		}

		/// <summary>
		/// A single-user list as the default lets a test add a user and compare the joined list.
		/// </summary>
		private static StartupTriggerConstruct Startup(Action<StartupTriggerConstruct> change = null) =>
			Make(TriggerType.Startup, t => t.User = new ArrayList { "alice" }, change);

		private static WindowTriggerConstruct Window(Action<WindowTriggerConstruct> change = null) =>
			Make(TriggerType.Window, t => { t.Action = WindowAction.Opens; t.CheckTitle = true; t.Title = "Report - Notepad"; t.Class = "*"; t.Delay = 100; }, change);

		private static ScheduleTriggerConstruct Schedule(Action<ScheduleTriggerConstruct> change = null) =>
			Make(TriggerType.Schedule, t => { t.ScheduleType = ScheduleType.Day; t.Frequency = "1"; t.MonthInterval = 1; t.NextLaunchDate = new DateTime(2026, 1, 5, 8, 0, 0); }, change);

		private static KeyTriggerConstruct Key(Action<KeyTriggerConstruct> change = null) =>
			Make(TriggerType.Key, t => { t.KeyType = KeyType.Hot; t.Keys = "ctrl+F1"; t.Process = "notepad.exe"; }, change);

		private static IdleTriggerConstruct Idle(Action<IdleTriggerConstruct> change = null) =>
			Make(TriggerType.Idle, t => { t.Delay = 5; t.Measure = TimeMeasure.Minutes; }, change);

		private static PerformanceTriggerConstruct Performance(Action<PerformanceTriggerConstruct> change = null) =>
			Make(TriggerType.Performance, t => { t.MachineName = ""; t.CategoryName = "Processor"; t.CounterName = "% Processor Time"; t.InstanceName = "_Total"; t.Operator = PerformanceOperator.Above; t.Amount = 80; t.TimePeriod = 30; t.TimePeriodUnit = TimeMeasure.Seconds; }, change);

		private static EventLogTriggerConstruct EventLog(Action<EventLogTriggerConstruct> change = null) =>
			Make(TriggerType.EventLog, t => { t.LogType = "Application"; t.EventSource = "Backup"; t.EventType = EventType.Error; t.EventCategory = ""; t.EventDescription = ""; }, change);

		/// <summary>
		/// The four counts and sizes default to -1; the file count test expects that -1 to appear
		/// as an empty first value.
		/// </summary>
		private static FileTriggerConstruct File(Action<FileTriggerConstruct> change = null) =>
			Make(TriggerType.File, t => { t.Folder = @"C:\in"; t.FileCount = t.FolderCount = t.FileSize = t.FolderSize = -1; t.Include = "*.csv"; t.Exclude = ""; t.UserMode = FileTriggerUser.Default; t.UserName = "bob"; t.Password = Secret; t.Domain = "CORP"; }, change);

		private static ProcessTriggerConstruct ProcessTrigger(Action<ProcessTriggerConstruct> change = null) =>
			Make(TriggerType.Process, t => { t.Action = ProcessTriggerAction.Started; t.ProcessName = "backup.exe"; }, change);

		private static ServiceTriggerConstruct Service(Action<ServiceTriggerConstruct> change = null) =>
			Make(TriggerType.Service, t => { t.Action = ServiceTriggerAction.Started; t.ServiceName = "Spooler"; }, change);

		/// <summary>
		/// Credentials starts as an empty list so that WithPassword can add one credential to it.
		/// </summary>
		private static SNMPTriggerConstruct Snmp(Action<SNMPTriggerConstruct> change = null) =>
			Make(TriggerType.SNMP, t => { t.IPStart = t.IPEnd = t.Enterprise = t.SpecificType = "Any"; t.Community = "public"; t.GenericType = SNMPgenericType.ColdStart; t.Credentials = new ArrayList(); }, change);

		private static WMITriggerConstruct Wmi(Action<WMITriggerConstruct> change = null) =>
			Make(TriggerType.WMI, t => { t.WQLQuery = "SELECT * FROM Win32_Process"; t.Namespace = @"root\cimv2"; t.MachineName = t.Username = t.Password = ""; t.IntervalInSeconds = 30; }, change);

		private static DatabaseTriggerConstruct Database(Action<DatabaseTriggerConstruct> change = null) =>
			Make(TriggerType.Database, t => { t.DatabaseType = DatabaseType.MSSQL; t.Server = "db1"; t.Username = "sa"; t.Password = Secret; t.Database = "Sales"; t.NotificationPort = 1433; t.Table = "Orders"; }, change);

		private static SharePointTriggerConstruct SharePoint(Action<SharePointTriggerConstruct> change = null) =>
			Make(TriggerType.SharePoint, t => { t.SiteURL = "https://intranet/sites/ops"; t.Scope = ScopeType.List; t.List = "Tasks"; t.UserMode = FileTriggerUser.Default; t.UserName = "bob"; t.Password = Secret; t.Domain = "CORP"; }, change);

		private static EmailTriggerConstruct Email(Action<EmailTriggerConstruct> change = null) =>
			Make(TriggerType.Email, t =>
			{
				t.ProtocolType = GetEmailProtocol.ExchangeWebServices; t.EmailAddress = "ops@example.com"; t.DomainName = "CORP"; t.CurrentFolder = "Inbox";
				t.Certificate = t.AuthenticationType = t.ExternalEWSUrl = t.MailBoxURL = t.Passphrase = t.UserAgent = ""; t.AuthType = "Basic"; t.ExchangeVersion = "2016";
				t.Password = Secret; t.Port = 993; t.ProxyServer = t.ProxyPort = t.ProxyUserName = t.ProxyPassword = ""; t.Security = "SSL"; t.Server = "mail"; t.UserName = "ops";
			}, change);

		#endregion

		#region Helpers

		/// <summary>
		/// Shorthand for a label taken from the named string table; the tests build every expected
		/// text from these labels rather than from literals.
		/// </summary>
		private static string L(string table, string key) => Support.Label(table, key);

		private static string On => L("Revisions.Metadata", "Commonenabled");

		private static string Off => L("Revisions.Metadata", "Commondisabled");

		/// <summary>
		/// The separator label padded with a space on each side. It joins a heading to a sub-label,
		/// as in the key type followed by the key label.
		/// </summary>
		private static string Sep => " " + L("Revisions.Conditions", "CommonSeparator") + " ";

		/// <summary>
		/// The one difference that holds the texts and both values, with those values, the trigger's
		/// ID on both sides and a readable description.
		/// </summary>
		private static Difference Expect(List<Difference> differences, string first, string second, params string[] texts)
		{
			// The search texts include both values, so the difference found must mention the
			// values as well as the labels.
			var difference = Support.Single(differences, texts.Concat(new[] { first, second }).ToArray());
			Assert.Equal(first, difference.FirstValue);
			Assert.Equal(second, difference.SecondValue);
			Assert.Equal(Id, difference.FirstObjectID);
			Assert.Equal(Id, difference.SecondObjectID);
			Support.Readable(difference);
			return difference;
		}

		/// <summary>
		/// Asserts that text is the sentence of a string table entry with its placeholders filled.
		/// </summary>
		private static void AssertSentence(string table, string key, string text)
		{
			// Loads the raw template from the assembly that holds RevisionManager, under the
			// resource base name built from the table.
			var template = new ResourceManager("BelveNex.Resources." + table + ".R", typeof(RevisionManager).Assembly).GetString(key);
			// Regex.Escape turns "{0}" into "\{0}" and leaves "}" alone, so the replacement
			// pattern finds each escaped placeholder and puts ".+" in its place. For example, a
			// template "A {0} b" becomes "^A\ .+\ b$", which matches "A xyz b".
			Assert.Matches("^" + Regex.Replace(Regex.Escape(template), @"\\\{\d+}", ".+") + "$", text);
		}

		/// <summary>
		/// Parses by member name, so two names that share one enum value give the same value. A
		/// name the enum does not have makes Enum.Parse throw.
		/// </summary>
		private static T Parse<T>(string name) => (T)Enum.Parse(typeof(T), name);

		#endregion

		#region One test per kind

		[Fact]
		public void StartupReportsTheServiceStartAndTheUserList()
		{
			// The second revision turns on the service start and appends a user to the same list.
			var differences = Support.Compare(Startup(), Startup(t => { t.ServiceStarts = true; t.User.Add("bob"); }));

			Expect(differences, Off, On, L("Triggers.Startup", "TriggersLogonGeneralTaskService"));
			// The user list is expected as one value joined with semicolons, not as one difference
			// per user.
			Expect(differences, "alice", "alice;bob", L("Triggers.Startup", "TriggersLogonGeneralSpecificUser"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void WindowReportsTheTitleAndTheDelay()
		{
			var differences = Support.Compare(Window(), Window(t => { t.Title = "Budget - Notepad"; t.Delay = 250; }));

			Expect(differences, "Report - Notepad", "Budget - Notepad", L("Triggers.Window", "MatchByWindowTitle1"));
			Expect(differences, "100", "250", L("Triggers.Window", "UiAdvanced"), L("Triggers.Window", "TriggersWindowAdvancedDelay"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void ScheduleReportsTheIntervalAndTheLateRunAction()
		{
			const string S = "Triggers.Schedule";
			var differences = Support.Compare(Schedule(), Schedule(t => { t.Frequency = "2"; t.OnTaskLate = OnTaskLateAction.Ignore; }));

			// Builds the daily interval text: the day label, the "every" label, the count and the
			// days label. For example, Daily("2") gives the day label followed by "every 2 days"
			// in its table's words.
			string Daily(string n) => $"{L(S, "EnumLabelDay")} {L(S, "TriggersScheduleGeneralEvery")} {n} {L(S, "Days")}";
			Expect(differences, Daily("1"), Daily("2"), L(S, "TriggersScheduleGeneralInterval"));
			// The default revision never sets OnTaskLate, and its value is expected to show as the
			// late run label. Setting Ignore shows the ignore label, under the rescheduling
			// heading.
			Expect(differences, L(S, "TriggersScheduleReschedulingLateRun2"), L(S, "TriggersScheduleReschedulingLateIgnore1"), L(S, "UiRescheduling"), L(S, "TriggersScheduleReschedulingLate"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void KeyReportsTheKeyTypeAndTheProcess()
		{
			const string K = "Triggers.KeyEvent";
			var differences = Support.Compare(Key(), Key(t => { t.KeyType = KeyType.Auto; t.Process = "winword.exe"; }));

			Expect(differences, L(K, "TriggersKeyGeneralHotkey"), L(K, "TriggersKeyGeneralAutokey"), L("Revisions.Conditions", "CommonType"));
			Expect(differences, "notepad.exe", "winword.exe", L(K, "TriggersKeyGeneralActiveProcess"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void IdleReportsTheIdlePeriodWithItsUnit()
		{
			var minutes = L("Revisions.Metadata", "CommonMinutes");
			var differences = Support.Compare(Idle(), Idle(t => t.Delay = 10));

			// The values are the bare numbers, while the description must also hold each number
			// followed by the minutes label.
			Expect(differences, "5", "10", L("Triggers.Idle", "TriggersIdleGeneralPeriod"), "5 " + minutes, "10 " + minutes);
			// Assert.Single also proves that the delay is the only difference.
			Assert.Equal("IdleTrigger", Assert.Single(differences).TypeName);
		}

		[Fact]
		public void PerformanceReportsTheCounterAndTheThreshold()
		{
			const string P = "Triggers.Performance";
			var differences = Support.Compare(Performance(), Performance(t => { t.CounterName = "Interrupts/sec"; t.Amount = 90; }));

			// The threshold text joins the operator label, the amount, the "more than" label and
			// the defaults' time period of 30 in seconds. So only the amount changes between
			// Threshold(80) and Threshold(90).
			string Threshold(int amount) => $"{L(P, "EnumLabelAbove")} {amount} {L(P, "TriggersPerformanceGeneralMoreThan")} 30 {L("Revisions.Metadata", "CommonSeconds")}";
			Expect(differences, "% Processor Time", "Interrupts/sec", L(P, "TriggersPerformanceGeneralCounter"));
			Expect(differences, Threshold(80), Threshold(90), L(P, "TriggersPerformanceGeneralTrigger"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void EventLogReportsTheSourceAndTheEventType()
		{
			const string E = "Triggers.EventLog";
			var differences = Support.Compare(EventLog(), EventLog(t => { t.EventSource = "Restore"; t.EventType = EventType.Warning; }));

			Expect(differences, "Backup", "Restore", L(E, "Source"));
			Expect(differences, L(E, "EnumLabelError"), L(E, "EnumLabelWarning"), L(E, "Type"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void FileReportsTheFolderAndAFileCountThatWasNotSet()
		{
			var differences = Support.Compare(File(), File(t => { t.Folder = @"D:\drop"; t.FileCount = 5; }));

			Expect(differences, @"C:\in", @"D:\drop", L("Triggers.File", "TriggersFileGeneralFolder"));
			// The unset count of -1 is expected as an empty string, and the new count of 5 as "5",
			// under the prerequisites heading.
			Expect(differences, "", "5", L("Triggers.File", "UiPrerequisites"), L("Triggers.File", "FileCount"));
			Assert.Equal(2, differences.Count);
			Assert.All(differences, d => Assert.Equal("FileTrigger", d.TypeName));
		}

		[Fact]
		public void ProcessReportsTheActionAndTheProcessName()
		{
			const string P = "Triggers.Process";
			var differences = Support.Compare(ProcessTrigger(), ProcessTrigger(t => { t.Action = ProcessTriggerAction.IsHung; t.ProcessName = "restore.exe"; }));

			Expect(differences, L(P, "EnumLabelStarted"), L(P, "EnumLabelHung"), L(P, "TriggersProcessGeneralAction"));
			Expect(differences, "backup.exe", "restore.exe", L(P, "TriggersProcessGeneralName"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void ServiceReportsTheActionAndTheStartedOption()
		{
			const string V = "Triggers.Service";
			var differences = Support.Compare(Service(), Service(t => { t.Action = ServiceTriggerAction.Stopped; t.Started = true; }));

			Expect(differences, L(V, "EnumLabelStarted"), L(V, "EnumLabelStopped"), L(V, "TriggersServiceAction"));
			Expect(differences, Off, On, L(V, "TriggersServiceGeneralStarted"));
			Assert.Equal(2, differences.Count);
			Assert.All(differences, d => Assert.Equal("ServiceTrigger", d.TypeName));

			// A name set where there was none is a name change; the next setting is still compared.
			var named = Support.Compare(Service(t => t.ServiceName = null), Service(t => t.Started = true));
			Assert.Equal("Spooler", Support.Single(named, L(V, "TriggersServiceGeneralName")).SecondValue);
			Expect(named, Off, On, L(V, "TriggersServiceGeneralStarted"));
			Assert.Equal(2, named.Count);
		}

		[Fact]
		public void SnmpReportsTheCommunityAndTheGenericTrapType()
		{
			const string N = "Triggers.SNMP";
			var differences = Support.Compare(Snmp(), Snmp(t => { t.Community = "private"; t.GenericType = SNMPgenericType.LinkDown; }));

			Expect(differences, "public", "private", L(N, "SpecificCommunity"));
			Expect(differences, L(N, "EnumLabelColdStart"), L(N, "EnumLabelLinkDown"), L(N, "TrapTypes"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void WmiReportsTheQueryAndThePollingInterval()
		{
			var differences = Support.Compare(Wmi(), Wmi(t => { t.WQLQuery = "SELECT * FROM Win32_Service"; t.IntervalInSeconds = 60; }));

			Expect(differences, "SELECT * FROM Win32_Process", "SELECT * FROM Win32_Service", L("Triggers.WMI", "WQL"));
			Expect(differences, "30", "60", L("Triggers.WMI", "Interval"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void DatabaseReportsTheServerAndTheInsertEvent()
		{
			var differences = Support.Compare(Database(), Database(t => { t.Server = "db2"; t.Insert = true; }));

			Expect(differences, "db1", "db2", L("Triggers.Database", "Server"));
			Expect(differences, Off, On, L("Triggers.Database", "UiPrerequisites"), L("Triggers.Database", "Insert"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void SharePointReportsTheSiteAndAnEvent()
		{
			const string P = "Triggers.SharePoint";
			var differences = Support.Compare(SharePoint(), SharePoint(t => { t.SiteURL = "https://intranet/sites/hr"; t.ItemAdded = true; }));

			Expect(differences, "https://intranet/sites/ops", "https://intranet/sites/hr", L(P, "UiSiteURL"));
			// Only the texts are checked here: the events heading, the item added label and the
			// enabled label.
			var added = Support.Single(differences, L(P, "UiEvents"), L(P, "UiItemAdded"), On);
			Support.Readable(added);
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void EmailReportsTheAddressAndThePort()
		{
			var differences = Support.Compare(Email(), Email(t => { t.EmailAddress = "alerts@example.com"; t.Port = 995; }));

			Expect(differences, "ops@example.com", "alerts@example.com", L("Triggers.Email", "EmailAddress"));
			Expect(differences, "993", "995", L("Triggers.Email", "Port"));
			Assert.Equal(2, differences.Count);
		}

		#endregion

		#region Wait behaviour

		[Fact]
		public void BehaviourSettingsAreComparedOnlyWhileBothRevisionsWait()
		{
			const string T = "Triggers";
			var behavior = L("Triggers.Idle", "UiBehavior");
			// The change runs inside the Idle change, after the wait settings, so a test can
			// override the timeout or its unit.
			IdleTriggerConstruct Waiting(Action<IdleTriggerConstruct> change = null) =>
				Idle(t => { t.Wait = true; t.Timeout = 30; t.TimeoutUnit = TimeMeasure.Seconds; t.TriggerAfter = 2; change?.Invoke(t); });

			// Turning the wait on is one change; the timeout that came with it is not compared.
			var turnedOn = Support.Compare(Idle(), Waiting(t => t.Timeout = 45));
			Expect(turnedOn, L(T, "TriggersBehaviorDontWait"), L(T, "TriggersBehaviorWaitFor"), behavior);
			Assert.Single(turnedOn);

			var seconds = L("Revisions.Metadata", "CommonSeconds");
			var times = L(T, "CommonTimes");
			// Three behaviour settings change while both revisions wait, and each gives its own
			// difference.
			var changed = Support.Compare(Waiting(), Waiting(t => { t.Timeout = 45; t.IgnoreExistingCondition = true; t.TriggerAfter = 3; }));
			Expect(changed, "30 " + seconds, "45 " + seconds, behavior, L(T, "TriggersBehaviorWaitTimeout"));
			// The description must hold the behaviour heading, the at-startup label and the
			// disabled label; the search does not say on which side that label stands.
			Support.Single(changed, behavior, L(T, "TriggersBehaviorAtStartup"), Off);
			Expect(changed, "2 " + times, "3 " + times, behavior, L(T, "TriggersBehaviorAfterMet"));
			Assert.Equal(3, changed.Count);

			// The unit alone is a change of the timeout.
			var unit = Support.Compare(Waiting(), Waiting(t => t.TimeoutUnit = TimeMeasure.Minutes));
			Expect(unit, "30 " + seconds, "30 " + L("Revisions.Metadata", "CommonMinutes"), L(T, "TriggersBehaviorWaitTimeout"));
		}

		[Fact]
		public void KeyTriggersCompareTheirBehaviourToo()
		{
			var differences = Support.Compare(Key(), Key(t => t.Wait = true));

			Expect(differences, L("Triggers", "TriggersBehaviorDontWait"), L("Triggers", "TriggersBehaviorWaitFor"));
			Assert.Single(differences);
		}

		/// <summary>
		/// The first row goes from 0 to 30, which switches the timeout on; the second goes from 30
		/// to 0, which switches it off.
		/// </summary>
		[Theory]
		[InlineData(0, 30, true)]
		[InlineData(30, 0, false)]
		public void AZeroTimeoutMeansTheTimeoutIsSwitchedOff(double first, double second, bool switchedOn)
		{
			// first is captured from the theory's parameters, so both revisions start from the
			// row's first timeout.
			IdleTriggerConstruct Waiting(Action<IdleTriggerConstruct> change = null) =>
				Idle(t => { t.Wait = true; t.Timeout = first; change?.Invoke(t); });

			// Only the timeout differs between the two revisions, so one difference is expected.
			var difference = Assert.Single(Support.Compare(Waiting(), Waiting(t => t.Timeout = second)));

			Assert.Contains(L("Triggers", "TriggersBehaviorWaitFor"), difference.Description);
			Assert.Contains(L("Triggers", "TriggersBehaviorWaitTimeout"), difference.Description);
			Assert.Contains(switchedOn ? On : Off, difference.Description);
			// A timeout switched on or off carries no values; the state is given only in the
			// description.
			Assert.Null(difference.FirstValue);
			Assert.Null(difference.SecondValue);
			Support.Readable(difference);
		}

		#endregion

		#region Names that share one value

		[Theory]
		[InlineData("Week")]
		[InlineData("Weekly")]
		public void BothWeekNamesTakeTheWeeklyBranch(string name)
		{
			const string S = "Triggers.Schedule";
			// Both theory rows must parse to the value that takes the weekly branch.
			var type = Parse<ScheduleType>(name);
			ScheduleTriggerConstruct Weekly(Action<ScheduleTriggerConstruct> change = null) =>
				Schedule(t => { t.ScheduleType = type; t.Day = new List<string> { "friday" }; change?.Invoke(t); });

			// Two changes are made: the interval goes to 2 and a day is added to the one-day list.
			var differences = Support.Compare(Weekly(), Weekly(t => { t.Frequency = "2"; t.Day.Add("monday"); }));

			var interval = Support.Single(differences, L(S, "TriggersScheduleGeneralInterval"));
			Assert.StartsWith(L(S, "EnumLabelWeek"), interval.FirstValue);
			Assert.Contains("2 " + L(S, "Weeks"), interval.SecondValue);
			// The added day is expected under the week label joined by the separator, with the
			// enabled label.
			Support.Readable(Support.Single(differences, L(S, "EnumLabelWeek") + Sep + L(S, "CommonMonday"), On));
			Assert.Equal(2, differences.Count);
		}

		[Theory]
		[InlineData("Month")]
		[InlineData("Monthly")]
		public void BothMonthNamesTakeTheMonthlyBranch(string name)
		{
			const string S = "Triggers.Schedule";
			var type = Parse<ScheduleType>(name);
			ScheduleTriggerConstruct Monthly(Action<ScheduleTriggerConstruct> change = null) =>
				Schedule(t => { t.ScheduleType = type; t.Measure = MonthlyScheduleDay.Day; t.Frequency = "15"; change?.Invoke(t); });

			// Changing the interval to 3 and the day to "last" gives one interval difference and
			// one day difference.
			var differences = Support.Compare(Monthly(), Monthly(t => { t.MonthInterval = 3; t.Frequency = "last"; }));

			var interval = Support.Single(differences, L(S, "TriggersScheduleGeneralInterval"));
			Assert.StartsWith(L(S, "EnumLabelMonth"), interval.FirstValue);
			Assert.Contains("3 " + L(S, "Months"), interval.SecondValue);
			// The fixed day shows as the day label followed by 15, and "last" shows as the
			// last-day-of-month label.
			Expect(differences, L(S, "CommonDay") + " 15", L(S, "TriggersScheduleGeneralLastMonthDay"), L(S, "EnumLabelMonth"));
			Assert.Equal(2, differences.Count);

			// A change to a monthly schedule shows the month interval, not the frequency text.
			var retyped = Assert.Single(Support.Compare(Schedule(), Schedule(t => { t.ScheduleType = type; t.MonthInterval = 3; t.Frequency = "15"; })));
			Assert.StartsWith(L(S, "EnumLabelMonth"), retyped.SecondValue);
			Assert.Contains("3 " + L(S, "Months"), retyped.SecondValue);
			Assert.DoesNotContain("15", retyped.SecondValue);
		}

		[Theory]
		[InlineData("Custom")]
		[InlineData("CustomTasks")]
		public void BothCustomNamesTakeTheCustomDatesBranch(string name)
		{
			const string S = "Triggers.Schedule";
			var type = Parse<ScheduleType>(name);
			ScheduleTriggerConstruct Custom(Action<ScheduleTriggerConstruct> change = null) =>
				Schedule(t => { t.ScheduleType = type; t.Day = new List<string> { "2026-12-24" }; change?.Invoke(t); });

			// The next run date of custom dates is not compared.
			var differences = Support.Compare(Custom(), Custom(t => { t.Day.Add("2026-12-31"); t.NextLaunchDate = t.NextLaunchDate.AddDays(1); }));

			var added = Assert.Single(differences);
			// The new entry is named under the custom label joined by the separator, and the
			// description must hold the added label.
			Assert.Contains(L(S, "EnumLabelCustom") + Sep + "2026-12-31", added.Description);
			Assert.Contains(L("Revisions.Metadata", "Commonadded"), added.Description);
			Support.Readable(added);

			// A switch from the daily default to either custom name shows the bare custom label as
			// the new value.
			var retyped = Assert.Single(Support.Compare(Schedule(), Schedule(t => t.ScheduleType = type)));
			Assert.Equal(L(S, "EnumLabelCustom"), retyped.SecondValue);
		}

		[Theory]
		[InlineData("Open", "UiOnlyWhenTheWindowOpens", "EnumLabelOpen")]
		[InlineData("Opens", "UiOnlyWhenTheWindowOpens", "EnumLabelOpen")]
		[InlineData("Closed", "UiOnlyWhenTheWindowClosed", "EnumLabelClosed")]
		[InlineData("Closes", "UiOnlyWhenTheWindowClosed", "EnumLabelClosed")]
		[InlineData("Focused", "HoldFocus", "EnumLabelFocused")]
		[InlineData("HasFocus", "HoldFocus", "EnumLabelFocused")]
		public void EveryWindowActionNameTakesItsOwnBranch(string name, string optionKey, string actionKey)
		{
			var action = Parse<WindowAction>(name);

			// Both option flags change; only the one that belongs to the action is reported.
			var differences = Support.Compare(Window(t => t.Action = action), Window(t => { t.Action = action; t.TriggerOnce = true; t.HoldFocus = true; }));
			var option = Assert.Single(differences);
			Assert.Contains(L("Triggers.Window", optionKey), option.Description);
			// The description must end with the enabled label followed by a full stop, and the
			// values must go from disabled to enabled.
			Assert.EndsWith(On + ".", option.Description);
			Assert.Equal(new[] { Off, On }, new[] { option.FirstValue, option.SecondValue });

			// Both names of one action must show the same enum label when the action changes to
			// NotFocused.
			var changed = Assert.Single(Support.Compare(Window(t => t.Action = action), Window(t => t.Action = WindowAction.NotFocused)));
			Assert.Equal(L("Triggers.Window", actionKey), changed.FirstValue);
			Assert.Equal(L("Triggers.Window", "EnumLabelNotFocused"), changed.SecondValue);
		}

		/// <summary>
		/// Hot and Global are expected to share the hotkey branch, and Auto and Active the autokey
		/// branch, each with its own option flag.
		/// </summary>
		[Theory]
		[InlineData("Hot", "TriggersKeyGeneralHotkey", "TriggersKeyGeneralContinue")]
		[InlineData("Global", "TriggersKeyGeneralHotkey", "TriggersKeyGeneralContinue")]
		[InlineData("Auto", "TriggersKeyGeneralAutokey", "TriggersKeyGeneralEraseText")]
		[InlineData("Active", "TriggersKeyGeneralAutokey", "TriggersKeyGeneralEraseText")]
		public void EveryKeyTypeNameComparesTheKeysInItsOwnBranch(string name, string typeKey, string optionKey)
		{
			const string K = "Triggers.KeyEvent";
			var keyType = Parse<KeyType>(name);

			// Both option flags change; only the one that belongs to the key type is reported.
			var differences = Support.Compare(Key(t => t.KeyType = keyType), Key(t => { t.KeyType = keyType; t.Keys = "ctrl+F2"; t.PassThrough = true; t.EraseText = true; }));

			// The keys difference is found under the type label, the separator and the branch's
			// key type label.
			Expect(differences, "ctrl+F1", "ctrl+F2", L("Revisions.Conditions", "CommonType") + Sep + L(K, typeKey));
			Support.Readable(Support.Single(differences, L(K, optionKey), On));
			Assert.Equal(2, differences.Count);
		}

		[Theory]
		[InlineData("Other")]
		[InlineData("OtherUserAccount")]
		[InlineData("UserName")]
		[InlineData("Specified")]
		public void EverySpecificUserNameComparesTheAccount(string name)
		{
			const string F = "Triggers.File";
			var mode = Parse<FileTriggerUser>(name);

			// Leaving the default mode for any of the four names shows the "this user" label as
			// the new value.
			var chosen = Assert.Single(Support.Compare(File(), File(t => t.UserMode = mode)));
			Assert.Equal(L(F, "TriggersFileUserDefault"), chosen.FirstValue);
			Assert.Equal(L(F, "TriggersFileUserThis"), chosen.SecondValue);

			// Once a specific user is chosen, the user name and the domain are each compared under
			// the "this user" heading.
			var account = Support.Compare(File(t => t.UserMode = mode), File(t => { t.UserMode = mode; t.UserName = "carol"; t.Domain = "LAB"; }));
			Expect(account, "bob", "carol", L(F, "TriggersFileUserThis") + Sep + L(F, "TriggersFileUserName"));
			Expect(account, "CORP", "LAB", L(F, "TriggersFileUserThis") + Sep + L(F, "TriggersFileUserDomain"));
			Assert.Equal(2, account.Count);

			// The SharePoint user name is found by its label alone, without the "this user"
			// heading.
			var site = Support.Compare(SharePoint(t => t.UserMode = mode), SharePoint(t => { t.UserMode = mode; t.UserName = "carol"; }));
			Expect(site, "bob", "carol", L("Triggers.SharePoint", "TriggersFileUserName"));
			Assert.Single(site);
		}

		#endregion

		#region Secrets

		/// <summary>
		/// Builds a trigger of one kind that carries the given password. File and SharePoint are
		/// set to a specific user mode, since the account tests show the account settings reported
		/// in those modes. Any kind not listed, including "SNMP", gets one SNMP credential holding
		/// the password.
		/// </summary>
		private static TriggerConstruct WithPassword(string kind, string password)
		{
			switch (kind)
			{
				case "File": return File(t => { t.UserMode = FileTriggerUser.Other; t.Password = password; });
				case "SharePoint": return SharePoint(t => { t.UserMode = FileTriggerUser.Specified; t.Password = password; });
				case "WMI": return Wmi(t => { t.Username = "admin"; t.Password = password; });
				case "Database": return Database(t => t.Password = password);
				case "Email": return Email(t => t.Password = password);
				default: return Snmp(t => t.Credentials.Add(new SNMPCredential { User = "ops", AuthenticationPassword = password }));
			}
		}

		[Theory]
		[InlineData("File")]
		[InlineData("SharePoint")]
		[InlineData("WMI")]
		[InlineData("Database")]
		[InlineData("Email")]
		[InlineData("SNMP")]
		public void PasswordsAreComparedByTheirTextAndNeverShown(string kind)
		{
			// The two ciphertexts differ, but the texts they hold are the same, so no difference
			// is expected.
			Assert.Empty(Support.Compare(WithPassword(kind, Secret), WithPassword(kind, SecretAgain)));

			// A different text must give exactly one difference, and its description must match
			// the template for encrypted child properties.
			var changed = Assert.Single(Support.Compare(WithPassword(kind, Secret), WithPassword(kind, Other)));
			AssertSentence("Revisions.Conditions", "ConditionPropertyChildPropertyEncrypted", changed.Description);
			// Missing values are turned into empty strings so that DoesNotContain never gets null.
			foreach (var text in new[] { changed.Description, changed.FirstValue ?? "", changed.SecondValue ?? "" })
			{
				Assert.DoesNotContain("S3cret!", text);
				Assert.DoesNotContain("Other#1", text);
			}
		}

		#endregion

		#region Labels and values of single settings

		[Fact]
		public void EmailReportsTheAuthTypeAndTheIgnoreCertificateOption()
		{
			var differences = Support.Compare(Email(), Email(t => { t.AuthType = "NTLM"; t.IgnoreCertificate = true; }));

			Expect(differences, "Basic", "NTLM", L("Triggers.Email", "AuthType"));
			Expect(differences, Off, On, L("Triggers.Email", "IgnoreCertificate"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void SharePointConnectionChangesAreHeadedConnection()
		{
			const string P = "Triggers.SharePoint";
			// Changing only the user mode gives one difference, and changing only the domain in a
			// specific mode gives one more.
			var mode = Assert.Single(Support.Compare(SharePoint(), SharePoint(t => t.UserMode = FileTriggerUser.Specified)));
			var domain = Assert.Single(Support.Compare(SharePoint(t => t.UserMode = FileTriggerUser.Specified), SharePoint(t => { t.UserMode = FileTriggerUser.Specified; t.Domain = "LAB"; })));

			foreach (var difference in new[] { mode, domain })
			{
				Assert.Contains(L(P, "UiConnection"), difference.Description);
				Assert.DoesNotContain(L(P, "UiEvents"), difference.Description);
				Support.Readable(difference);
			}
			// The mode change must begin with the connection heading, not just contain it.
			Assert.StartsWith(L(P, "UiConnection"), mode.Description);
			Assert.Contains("LAB", domain.Description);
		}

		[Fact]
		public void WmiReportsAMachineNameSetFromNullAsAdded()
		{
			// The machine name goes from null to a name, which is reported as added, while the
			// interval is still compared.
			var differences = Support.Compare(Wmi(t => t.MachineName = null), Wmi(t => { t.MachineName = "SRV1"; t.IntervalInSeconds = 60; }));

			Assert.Equal("SRV1", Support.Single(differences, L("Triggers.WMI", "UseRemote"), L("Revisions.Metadata", "Commonadded")).SecondValue);
			Expect(differences, "30", "60", L("Triggers.WMI", "Interval"));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void EmailNamesTheImapProtocol()
		{
			const string E = "Triggers.Email";
			var differences = Support.Compare(Email(), Email(t => t.ProtocolType = GetEmailProtocol.IMAP));

			Expect(differences, L(E, "EnumLabelEWS"), L(E, "EnumLabelImap"), L(E, "Protocol"));
		}

		[Fact]
		public void SnmpNamesTheAnyGenericTrapTypeWithoutAHost()
		{
			const string N = "Triggers.SNMP";
			// Any is expected as the raw text "Any", while EnterpriseSpecific is shown by its
			// label.
			var differences = Support.Compare(Snmp(t => t.GenericType = SNMPgenericType.Any), Snmp(t => t.GenericType = SNMPgenericType.EnterpriseSpecific));

			Expect(differences, "Any", L(N, "EnumLabelEnterpriseSpecific"), L(N, "TrapTypes"));
		}

		[Theory]
		[InlineData("Default", "Specified", "TriggersFileUserDefault", "TriggersFileUserThis")]
		[InlineData("Specified", "None", "TriggersFileUserThis", "TriggersFileUserDefault")]
		[InlineData("Undefined", "Specified", "TriggersFileUserDefault", "TriggersFileUserThis")]
		public void SharePointShowsTheSpecificUserModeAsThisUser(string first, string second, string firstKey, string secondKey)
		{
			var difference = Assert.Single(Support.Compare(
				SharePoint(t => t.UserMode = Parse<FileTriggerUser>(first)),
				SharePoint(t => t.UserMode = Parse<FileTriggerUser>(second))));

			Assert.Equal(Support.Label("Triggers.SharePoint", firstKey), difference.FirstValue);
			Assert.Equal(Support.Label("Triggers.SharePoint", secondKey), difference.SecondValue);
			// Both labels must also appear in the description, not only in the values.
			Assert.Contains(difference.FirstValue, difference.Description);
			Assert.Contains(difference.SecondValue, difference.Description);
		}

		#endregion

		[Fact]
		public void WindowPositionCheckIsReportedByItsFlag()
		{
			// Only CheckPosition differs between the two revisions; the control keeps the same ID
			// and position.
			WindowTriggerConstruct Contains(bool checkPosition) =>
				Window(t => { t.ContainsControls = true; t.WindowControl.Add(new WindowControl { ID = "c1", CheckPosition = checkPosition, Xpos = "10", Ypos = "20" }); });

			var differences = Support.Compare(Contains(true), Contains(false));

			// The one flag change gives two differences, each expected to go from enabled to
			// disabled.
			Assert.Equal(2, differences.Count);
			Assert.All(differences, d => Assert.Equal(new[] { On, Off }, new[] { d.FirstValue, d.SecondValue }));
		}

		[Fact]
		public void WindowControlsWithTheSameIdArePairedOneToOne()
		{
			// The controls get no ID, only a checked name, so any pairing has to come from the
			// control's other settings.
			WindowTriggerConstruct Contains(params string[] names) =>
				Window(t => { t.ContainsControls = true; foreach (var name in names) t.WindowControl.Add(new WindowControl { CheckName = true, Name = name }); });

			// Adding a second control to a list that has the first must give one added difference
			// that names the new control.
			var added = Assert.Single(Support.Compare(Contains("OK"), Contains("OK", "Cancel")));

			Assert.Contains("Cancel", added.Description);
			Assert.Contains(L("Revisions.Metadata", "Commonadded"), added.Description);
			// Identical control lists give no differences at all.
			Assert.Empty(Support.Compare(Contains("OK", "Cancel"), Contains("OK", "Cancel")));
		}

		[Fact]
		public void AKindWithoutAComparerGivesAnEmptyList()
		{
			// A trigger whose kind is None is built on the startup type with no defaults.
			StartupTriggerConstruct Unknown(Action<StartupTriggerConstruct> change = null) => Make(TriggerType.None, t => { }, change);

			// Even a name change, a service start and a wait setting give an empty list for this
			// kind.
			Assert.Empty(Support.Compare(Unknown(), Unknown(t => { t.Name = "Renamed"; t.ServiceStarts = true; t.Wait = true; })));
		}
	}
}
