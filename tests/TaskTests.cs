/*
 * Tests task revisions end to end. Make builds a TaskConstruct holding AML and a package holding
 * its TaskPropertiesConstruct, linked by ParentID. A test changes the properties through a
 * delegate or the AML through Edit, compares the pair through Support.Compare, and checks that
 * every entry is readable. Expected texts are built from the library's string tables with Tasks,
 * Word and Gui, so the tests follow the resources rather than fixed wording. The property tests
 * cover logon secrets, run settings, groups turned to inherited and a value that cannot be
 * decrypted. The AML tests cover variables, attachments, functions, parameters, step edits and AML
 * that cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Constructs.v11;
using Xunit;

namespace BelveNex.Revisions.Tests
{
	/// <summary>
	/// Task revisions compared through RevisionManager.GetDifferences: the task properties found in
	/// each package by the task's ID, and the task's AML.
	/// </summary>
	public class TaskTests
	{
		// Stored secrets made outside the code with openssl (key "BelveNexRevisionsSecretKey000000").
		private const string Alice = "p9YKmKBBP4p6255v7ncil5z8/j+Foa2eXhMpsjSQ+DA=";
		/// <summary>
		/// The re-encryption test expects this to compare equal to Alice, though the stored strings
		/// differ.
		/// </summary>
		private const string AliceOtherIv = "swOIjdASOhVS0pFumeaiJPrKbIjmO18rBemE2DLes8Q=";
		private const string Bob = "+z3tP1E3E491v/jGvSoPjmVTIJ2mCSIFyYbW9jtmo3A=";
		private const string Secret = "uhQa/PoggjU6iLS4Hmcbu2MbYWgu4l6xJmw1Vb3vpKN=";
		/// <summary>
		/// Paired with Secret the same way AliceOtherIv is paired with Alice.
		/// </summary>
		private const string SecretOtherIv = "CB/j+eudRLvM3c2e43GHsikuWAsZcgghYJlgZNOaKuv=";
		/// <summary>
		/// Used as a changed password; the password test checks that it never appears in the entry.
		/// </summary>
		private const string Other = "jZvzjCsXlFTLZWwvC3ipiTuNzozl2+3fH7Du5nNnM3I=";

		/// <summary>
		/// Also the ParentID of the properties, which is how the properties are found for the task.
		/// </summary>
		private const string TaskId = "{7D1C0A52-task}";

		// Main's steps by StepIndex: s1 0, s2 1, s3 2, s4 3, s5 (block) 4, s6 5, s7 6.
		private const string BaseAml = @"<AMVARIABLE NAME=""count"" ACCESS=""private"" VALUE=""5"" DESCRIPTION=""Loop count"" />
<AMVARIABLE NAME=""limit"" ACCESS=""private"" VALUE=""10"" />
<AMATTACHMENT UID=""a1"" NAME=""notes.txt"" SOURCE=""C:\files\notes.txt"">aGVsbG8=</AMATTACHMENT>
<AMFUNCTION NAME=""Main"" ACCESS=""private"">
  <AMPARAMETER NAME=""path"" VALUE=""c:\temp"" OPTIONAL=""True"" />
  <AMCOMMENT ID=""s1"">Start of the task</AMCOMMENT>
  <AMREGION ID=""s2"" DESCRIPTION=""Setup"" />
  <AMSHOWMESSAGE ID=""s3"" TEXT=""Hello"" />
  <AMENDREGION ID=""s4"" />
  <AMLOOP ID=""s5"" EXPRESSION=""count &gt; 0"">
    <AMSHOWMESSAGE ID=""s6"" TEXT=""in loop"" />
    <AMSETVARIABLE ID=""s7"" NAME=""count"" VALUE=""0"" DISABLED=""True"" />
  </AMLOOP>
</AMFUNCTION>
<AMFUNCTION NAME=""Helper"" ACCESS=""public"" RETURNTYPE=""variable"">
  <AMSHOWMESSAGE ID=""h1"" TEXT=""help"" />
</AMFUNCTION>";

		/// <summary>
		/// A task holding a single function and no variables or attachments.
		/// </summary>
		private const string OneFunctionAml = @"<AMFUNCTION NAME=""Main"" ACCESS=""private"">
  <AMPARAMETER NAME=""path"" VALUE=""c:\temp"" />
  <AMSHOWMESSAGE ID=""s1"" TEXT=""Hello"" />
</AMFUNCTION>";

		#region Revision factory and texts

		/// <summary>
		/// One side of a comparison: the task, and the package its properties are found in.
		/// </summary>
		private sealed class Revision
		{
			public TaskConstruct Task;
			public PackageConstruct1100 Package;
		}

		/// <summary>
		/// A fresh task revision and its package; every call builds new objects.
		/// </summary>
		private static Revision Make(string aml = BaseAml, Action<TaskPropertiesConstruct> change = null)
		{
			// All four Specified flags are true, so every group is compared with its own values
			// rather than inherited ones.
			var properties = new TaskPropertiesConstruct
			{
				ID = "{props-1}", ParentID = TaskId, Type = ConstructType.TaskProperties,
				LogonPropertiesSpecified = true, UseLogonDefault = false,
				LogonUsername = Alice, LogonPassword = Secret, LogonDomain = "CORP",
				OnLogged = RunAsUser.Current, OnLogoff = RunAsUser.Background, OnLocked = RunAsUser.Specified,
				ExecutionPropertiesSpecified = true, TaskExecutionSpeed = 100, CanStopTask = true,
				ErrorNotificationPropertiesSpecified = true,
				ErrorNotifyEmailFromAddress = "robot@corp.example", ErrorNotifyEmailToAddress = "ops@corp.example",
				PriorityPropertiesSpecified = true, ConcurrencyType = CountLimitationType.RunningTasks,
				MaxTaskInstances = 2, PriorityAction = PriorityAction.Condition, PriorityWaitTimeOut = 5,
				TaskFailureAction = TaskFailureAction.Fail
			};
			// Applied before the construct joins the package, so the change is part of the
			// revision compared.
			change?.Invoke(properties);
			var task = new TaskConstruct { ID = TaskId, Name = "Nightly import", Type = ConstructType.Task, AML = aml };
			var package = new PackageConstruct1100();
			package.Tasks.Add(task);
			package.TaskProperties.Add(properties);
			return new Revision { Task = task, Package = package };
		}

		private static List<Difference> Compare(Revision first, Revision second)
		{
			// Each task is compared with its own package, so the properties are looked up per
			// side.
			var differences = Support.Compare(first.Task, second.Task, first.Package, second.Package);
			differences.ForEach(Support.Readable);
			return differences;
		}

		/// <summary>
		/// The text with one piece replaced; the piece must be there.
		/// </summary>
		private static string Edit(string text, string find, string replace)
		{
			// Asserting the piece first stops a mistyped find from leaving the text unchanged and
			// letting a test pass on two equal revisions.
			Assert.Contains(find, text);
			// Replace changes every occurrence; each piece the tests use occurs once in its text.
			return text.Replace(find, replace);
		}

		/// <summary>
		/// Formats a Revisions.Tasks entry with the arguments the library is expected to pass.
		/// </summary>
		private static string Tasks(string key, params object[] args) => string.Format(Support.Text("Revisions.Tasks", key), args);

		/// <summary>
		/// The unchanged text, so words used as whole values compare exactly.
		/// </summary>
		private static string Word(string key) => Support.Text("Revisions.Metadata", key);

		/// <summary>
		/// A GUI label as it appears in descriptions, with mnemonics, apostrophes and the trailing
		/// colon dropped.
		/// </summary>
		private static string Gui(string key) => Support.Label("SMC.GUI", key);

		private static void Descriptions(List<Difference> differences, params string[] expected)
		{
			// Order is ignored but the count is not: an extra or missing entry fails.
			Assert.Equal(expected.OrderBy(t => t), differences.Select(d => d.Description).OrderBy(t => t));
		}

		#endregion

		[Fact]
		public void TaskJob_ReportsAPropertyChangeAndAStepChangeTogether()
		{
			// Two independent changes: the text of s3, and the execution speed from 100 to 250.
			var differences = Compare(Make(), Make(Edit(BaseAml, "TEXT=\"Hello\"", "TEXT=\"Hi\""), p => p.TaskExecutionSpeed = 250));

			Assert.Equal(2, differences.Count);
			var speed = Support.Single(differences, Gui("PropertyUCsTaskUCsExecutionUC"), Gui("PropertyUCsTaskUCsExecutionUCTaskLabel"));
			// The value is the number followed directly by the milliseconds label.
			Assert.Equal("100" + Support.Text("SMC.GUI", "PropertyUCsTaskUCsExecutionUCmsLabel"), speed.FirstValue);
			Assert.Equal("250" + Support.Text("SMC.GUI", "PropertyUCsTaskUCsExecutionUCmsLabel"), speed.SecondValue);
			// The step entry is found by its PropertyName.
			var step = Assert.Single(differences, d => d.PropertyName == "AML Changed");
			// s3 has StepIndex 2, shown as position 3.
			Assert.Equal(Tasks("StepModifiedFormat", "Main", 3), step.Description);
		}

		#region Task properties

		[Fact]
		public void LogonUserChange_ShowsTheDecryptedOldAndNewNames()
		{
			var differences = Compare(Make(), Make(change: p => p.LogonUsername = Bob));

			var user = Assert.Single(differences);
			// The values shown are the decrypted names.
			Assert.Equal("alice", user.FirstValue);
			Assert.Equal("bob", user.SecondValue);
			Assert.Contains(Gui("PropertyUCsTaskUCsLogonUCUsernameLabel"), user.Description);
			Assert.Contains("'alice'", user.Description);
			Assert.Contains("'bob'", user.Description);
			// The stored form never reaches the description.
			Assert.DoesNotContain(Alice, user.Description);
		}

		[Fact]
		public void LogonUserAndPassword_ReEncryptedWithAnotherIv_ReportNothing()
		{
			// Both secrets are stored again under another IV. Their plain texts are equal, so
			// nothing is reported, which shows the comparison is of decrypted values.
			var differences = Compare(Make(), Make(change: p => { p.LogonUsername = AliceOtherIv; p.LogonPassword = SecretOtherIv; }));

			Assert.Empty(differences);
		}

		[Fact]
		public void LogonPasswordChange_IsReportedWithoutAnyPlainOrStoredText()
		{
			var differences = Compare(Make(), Make(change: p => p.LogonPassword = Other));

			var password = Assert.Single(differences);
			Assert.Contains(Gui("PropertyUCsTaskUCsLogonUCPasswordLabel"), password.Description);
			// The description and both values are checked; a null value is read as empty.
			foreach (var shown in new[] { password.Description, password.FirstValue ?? "", password.SecondValue ?? "" })
			{
				// None of the listed texts and neither stored form may appear anywhere in the
				// entry.
				foreach (var secret in new[] { "S3cret!", "Other#1", Secret, Other })
				{
					Assert.DoesNotContain(secret, shown);
				}
			}
		}

		/// <summary>
		/// What one run setting change does and how it should read: the settings page, the
		/// setting's label (null when the page alone names it), the old and new values, and the
		/// text the description shows for the new state.
		/// </summary>
		private static (Action<TaskPropertiesConstruct> Change, string Page, string Label, string First, string Second, string Shown) Setting(string name)
		{
			// Unit texts appended to values. ms follows the number directly, while min follows a
			// space in the wait case.
			string ms = Support.Text("SMC.GUI", "PropertyUCsTaskUCsExecutionUCmsLabel");
			string min = Support.Text("SMC.GUI", "PropertyUCsTaskUCsPriorityUCsPriorityWaitUCMin");
			switch (name)
			{
				case "speed":
					return (p => p.TaskExecutionSpeed = 250, "Execution", Gui("PropertyUCsTaskUCsExecutionUCTaskLabel"), "100" + ms, "250" + ms, "250" + ms);
				case "canStop":
					// A bool setting uses the enabled and disabled words as its values.
					return (p => p.CanStopTask = false, "Execution", Gui("PropertyUCsTaskUCsExecutionUCUserLabel"), Word("Commonenabled"), Word("Commondisabled"), Word("Commondisabled"));
				case "from":
					return (p => p.ErrorNotifyEmailFromAddress = "bot@corp.example", "ErrorNotification", Gui("PropertyUCsTaskUCsErrorNotificationUCFromLabel"), "robot@corp.example", "bot@corp.example", "bot@corp.example");
				case "to":
					return (p => p.ErrorNotifyEmailToAddress = "dev@corp.example", "ErrorNotification", Gui("PropertyUCsTaskUCsErrorNotificationUCToLabel"), "ops@corp.example", "dev@corp.example", "dev@corp.example");
				case "toCleared":
					// Clearing To while From also changes gives one entry. Email notification
					// reads as disabled, the second value is empty, and the From change gets no
					// entry of its own.
					return (p => { p.ErrorNotifyEmailToAddress = ""; p.ErrorNotifyEmailFromAddress = "bot@corp.example"; }, "ErrorNotification", Gui("PropertyUCsTaskUCsErrorNotificationUCEmailLabel"), "ops@corp.example", "", Word("Commondisabled"));
				case "concurrencyToAlways":
					// Limits are compared only while the new concurrency type is not Always.
					return (p => { p.ConcurrencyType = CountLimitationType.Always; p.MaxTaskInstances = 3; }, "Priority", null, Gui("PropertyUCsTaskUCsPriorityUCRunnigTaskRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCAlwaysRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCAlwaysRadioButton"));
				case "maxInstances":
					// 2 and 3 are MaxTaskInstances before and after; the concurrency type stays
					// RunningTasks, so the limit is compared.
					return (p => p.MaxTaskInstances = 3, "Priority", Gui("PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCthresholdLabel"), "2", "3", "3");
				case "priorityAction":
					// This label comes from the Revisions.Tasks table, not the GUI table.
					return (p => p.PriorityAction = PriorityAction.Abort, "Priority", Support.Text("Revisions.Tasks", "TaskPriorityIfConditionNotMet"), Gui("PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCConditionRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCAbortRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCAbortRadioButton"));
				case "wait":
					return (p => p.PriorityWaitTimeOut = 10, "Priority", Gui("PropertyUCsTaskUCsPriorityUCsPriorityWaitUCHold"), "5 " + min, "10 " + min, "10 " + min);
				case "failure":
					return (p => p.TaskFailureAction = TaskFailureAction.GetState, "Priority", Gui("PropertyUCsTaskUCsPriorityUCsTaskFailureRun"), Gui("PropertyUCsTaskUCsPriorityUCsTaskFailureFailureRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCsTaskFailureReturnRadioButton"), Gui("PropertyUCsTaskUCsPriorityUCsTaskFailureReturnRadioButton"));
				default:
					// An unknown name throws, so a mistyped InlineData fails instead of testing
					// nothing.
					throw new ArgumentException(name);
			}
		}

		[Theory]
		[InlineData("speed")]
		[InlineData("canStop")]
		[InlineData("from")]
		[InlineData("to")]
		[InlineData("toCleared")]
		[InlineData("concurrencyToAlways")]
		[InlineData("maxInstances")]
		[InlineData("priorityAction")]
		[InlineData("wait")]
		[InlineData("failure")]
		public void RunSettingChange_IsReportedOnceWithItsPageLabelAndValues(string name)
		{
			var setting = Setting(name);

			// The change is applied to the second revision only.
			var differences = Compare(Make(), Make(change: setting.Change));

			// One change gives exactly one entry.
			var difference = Assert.Single(differences);
			Assert.Equal(setting.First, difference.FirstValue);
			Assert.Equal(setting.Second, difference.SecondValue);
			// Every entry names its settings page, whose key is built from the page name, as in
			// PropertyUCsTaskUCsPriorityUC.
			Assert.Contains(Gui("PropertyUCsTaskUCs" + setting.Page + "UC"), difference.Description);
			// Only concurrencyToAlways has no label, because its page alone names it.
			if (setting.Label != null)
			{
				Assert.Contains(setting.Label, difference.Description);
			}
			Assert.Contains(setting.Shown, difference.Description);
		}

		[Theory]
		[InlineData("Logon")]
		[InlineData("Execution")]
		[InlineData("ErrorNotification")]
		[InlineData("Priority")]
		public void SettingsGroupTurnedToInherited_IsReportedAloneWithoutItsDetails(string group)
		{
			// Each case turns a group's Specified flag off and also changes a detail inside that
			// group.
			Action<TaskPropertiesConstruct> change;
			switch (group)
			{
				case "Logon": change = p => { p.LogonPropertiesSpecified = false; p.LogonUsername = Bob; p.OnLocked = RunAsUser.DontRun; }; break;
				case "Execution": change = p => { p.ExecutionPropertiesSpecified = false; p.TaskExecutionSpeed = 250; }; break;
				case "ErrorNotification": change = p => { p.ErrorNotificationPropertiesSpecified = false; p.ErrorNotifyEmailToAddress = "dev@corp.example"; }; break;
				default: change = p => { p.PriorityPropertiesSpecified = false; p.MaxTaskInstances = 9; }; break;
			}

			var differences = Compare(Make(), Make(change: change));

			// The detail changes are not reported, only the switch from overridden to inherited.
			var difference = Assert.Single(differences);
			Assert.Equal(Word("Commonoverridden"), difference.FirstValue);
			Assert.Equal(Word("Commoninherited"), difference.SecondValue);
			Assert.Equal(Tasks("TaskPropertyPropertyBinaryChange", Gui("PropertyUCsTaskUCs" + group + "UC"), Word("Commoninherited")), difference.Description);
		}

		/// <summary>
		/// The locked setting has no logged-on state, so its values are the labels
		/// StaticGetRunAsUserString gives for a null isLoggedon.
		/// </summary>
		[Theory]
		[InlineData(RunAsUser.Current, RunAsUser.Specified, "PropertyUCsTaskUCsLogonUCCurrentuserComboBox", "PropertyUCsTaskUCsLogonUCUnlockuserComboBox")]
		[InlineData(RunAsUser.Background, RunAsUser.DontRun, "PropertyUCsTaskUCsLogonUCRunComboBox", "PropertyUCsTaskUCsLogonUCDonotrunComboBox")]
		public void OnLockedChange_IsLabelledAsTheLockedCase(RunAsUser before, RunAsUser after, string beforeKey, string afterKey)
		{
			// Both sides set OnLocked, so only that setting differs.
			var differences = Compare(Make(change: p => p.OnLocked = before), Make(change: p => p.OnLocked = after));

			var locked = Assert.Single(differences);
			Assert.Equal(Gui(beforeKey), locked.FirstValue);
			Assert.Equal(Gui(afterKey), locked.SecondValue);
			// The page label, the locked label, the old value and the new value fill the format in
			// that order.
			Assert.Equal(Tasks("TaskPropertyChildPropertyChanged", Gui("PropertyUCsTaskUCsLogonUC"), Gui("PropertyUCsTaskUCsLogonUCLockedLabel"), Gui(beforeKey), Gui(afterKey)), locked.Description);
		}

		[Fact]
		public void LogonUserThatIsNotCiphertext_GivesTheLogonErrorEntryAndTheOtherGroupsStillReport()
		{
			// The first side's user name is not base64, so decrypting it fails, while the second
			// side changes the speed.
			var differences = Compare(Make(change: p => p.LogonUsername = "not-base64!"), Make(change: p => p.TaskExecutionSpeed = 250));

			Assert.Equal(2, differences.Count);
			// The logon group gives one error entry naming its page, and the execution group still
			// reports its change.
			Support.Single(differences, string.Format(Word("DifferenceReportingErrorMessage"), Gui("PropertyUCsTaskUCsLogonUC")));
			Support.Single(differences, Gui("PropertyUCsTaskUCsExecutionUCTaskLabel"));
		}

		#endregion

		#region AML

		[Fact]
		public void Variables_AddedRemovedAndChanged_AreReported()
		{
			// Replacing count with total gives one removal and one addition rather than a rename.
			string aml = Edit(BaseAml, "<AMVARIABLE NAME=\"count\" ACCESS=\"private\" VALUE=\"5\" DESCRIPTION=\"Loop count\" />", "<AMVARIABLE NAME=\"total\" ACCESS=\"private\" />");
			// Variables pair by name ignoring case, so "Limit" is still "limit".
			aml = Edit(aml, "NAME=\"limit\" ACCESS=\"private\" VALUE=\"10\"", "NAME=\"Limit\" ACCESS=\"private\" VALUE=\"20\"");

			var differences = Compare(Make(), Make(aml));

			string variable = Support.Text("Revisions.Tasks", "CommonVariable");
			// The limit entry uses the first side's name, the initial value label, and the old and
			// new values 10 and 20.
			Descriptions(differences,
				Tasks("TaskComponentAddDeleteFormat", variable, "count", Word("Commonremoved")),
				Tasks("TaskComponentAddDeleteFormat", variable, "total", Word("Commonadded")),
				Tasks("TaskComponentChangeFromToFormat", variable, "limit", Support.Text("Revisions.Tasks", "CommonInitialValue"), "10", "20"));
			Assert.Contains(differences, d => d.PropertyName == "Removed Variable");
			Assert.Contains(differences, d => d.PropertyName == "Added Variable");
		}

		/// <summary>
		/// Attachments pair by UID, so a rename is a change. Content of another size and content of
		/// the same size with other bytes each give one content entry.
		/// </summary>
		[Theory]
		[InlineData("aGVsbE8=")]
		[InlineData("aGVsbG8gd29ybGQ=")]
		public void Attachment_RenamedWithOtherContent_ReportsNameAndContent(string content)
		{
			// The UID stays a1, so the same attachment keeps its identity while its name and
			// content change.
			string aml = Edit(BaseAml, "NAME=\"notes.txt\" SOURCE=\"C:\\files\\notes.txt\">aGVsbG8=", "NAME=\"readme.txt\" SOURCE=\"C:\\files\\notes.txt\">" + content);

			var differences = Compare(Make(), Make(aml));

			string attachment = Support.Text("Revisions.Tasks", "CommonAttachment");
			// The name entry carries the old name and the content entry the new one.
			Descriptions(differences,
				Tasks("TaskComponentChangeFromToFormat", attachment, "notes.txt", Support.Text("Revisions.Tasks", "CommonName"), "notes.txt", "readme.txt"),
				Tasks("TaskComponentChangeFormat", attachment, "readme.txt", Support.Text("Revisions.Tasks", "CommonContent")));
		}

		[Fact]
		public void FunctionAndParameterAdded_AreReported()
		{
			// Adds a retries parameter to Main and appends a Cleanup function at the end of the
			// AML.
			string aml = Edit(BaseAml, "<AMPARAMETER NAME=\"path\" VALUE=\"c:\\temp\" OPTIONAL=\"True\" />", "<AMPARAMETER NAME=\"path\" VALUE=\"c:\\temp\" OPTIONAL=\"True\" />\n  <AMPARAMETER NAME=\"retries\" VALUE=\"3\" />")
				+ "\n<AMFUNCTION NAME=\"Cleanup\" ACCESS=\"public\">\n  <AMSHOWMESSAGE ID=\"c1\" TEXT=\"bye\" />\n</AMFUNCTION>";

			var differences = Compare(Make(), Make(aml));

			string function = Support.Text("Revisions.Tasks", "CommonFunction");
			Descriptions(differences,
				Tasks("TaskComponentAddDeleteFormat", function, "Cleanup", Word("Commonadded")),
				Tasks("TaskChildComponentNamedAddRemoveFormat", function, "Main", Support.Text("Revisions.Tasks", "CommonParameter"), "retries", Word("Commonadded")));
			Assert.Contains(differences, d => d.PropertyName == "Added Function");
			Assert.Contains(differences, d => d.PropertyName == "Added Function Parameter");
		}

		/// <summary>
		/// One edit of Main's steps gives exactly one entry. Positions are 1-based StepIndex values,
		/// counted depth first through the loop block; the last argument is a Metadata word key or
		/// the position a step moved to.
		/// </summary>
		[Theory]
		[InlineData("<AMENDREGION ID=\"s4\" />", "<AMSHOWMESSAGE ID=\"s8\" TEXT=\"Bye\" />\n  <AMENDREGION ID=\"s4\" />", "Added Step", "StepBinaryFormat", 4, "Commonadded")]
		[InlineData("<AMSETVARIABLE ID=\"s7\" NAME=\"count\" VALUE=\"0\" DISABLED=\"True\" />", "", "Removed Step", "StepBinaryFormat", 7, "Commonremoved")]
		[InlineData("<AMSHOWMESSAGE ID=\"s3\" TEXT=\"Hello\" />\n  <AMENDREGION ID=\"s4\" />", "<AMENDREGION ID=\"s4\" />\n  <AMSHOWMESSAGE ID=\"s3\" TEXT=\"Hello\" />", "Moved Step", "StepMoveFormat", 3, 4)]
		[InlineData("<AMCOMMENT ID=\"s1\">Start of the task</AMCOMMENT>\n  <AMREGION ID=\"s2\" DESCRIPTION=\"Setup\" />\n  <AMSHOWMESSAGE ID=\"s3\" TEXT=\"Hello\" />", "<AMSHOWMESSAGE ID=\"s3\" TEXT=\"Hello\" />\n  <AMCOMMENT ID=\"s1\">Start of the task</AMCOMMENT>\n  <AMREGION ID=\"s2\" DESCRIPTION=\"Setup\" />", "Moved Step", "StepMoveFormat", 3, 1)]
		[InlineData("<AMSHOWMESSAGE ID=\"s6\" TEXT=\"in loop\" />", "<AMSHOWMESSAGE ID=\"s6\" TEXT=\"in loop\" DISABLED=\"True\" />", "Disabled Step", "StepBinaryFormat", 6, "Commondisabled")]
		[InlineData(" DISABLED=\"True\" />", " />", "Enabled Step", "StepBinaryFormat", 7, "Commonenabled")]
		[InlineData("TEXT=\"in loop\"", "TEXT=\"in the loop\"", "AML Changed", "StepModifiedFormat", 6, null)]
		[InlineData("EXPRESSION=\"count &gt; 0\"", "EXPRESSION=\"count &gt; 1\"", "AML Changed", "StepModifiedFormat", 5, null)]
		[InlineData("Start of the task", "Start of the import", "AML Changed", "StepModifiedFormat", 1, null)]
		[InlineData("DESCRIPTION=\"Setup\"", "DESCRIPTION=\"Set up\"", "AML Changed", "StepModifiedFormat", 2, null)]
		public void StepEdit_IsReportedOnceAtItsPosition(string find, string replace, string propertyName, string format, int position, object last)
		{
			// In the third case, s3 moves after s4: its StepIndex goes from 2 to 3, so it reads 3
			// to 4, and s4's shift to position 3 gives no entry of its own. In the first case, s8
			// takes position 4 and the later steps shift without entries.
			var differences = Compare(Make(), Make(Edit(BaseAml, find, replace)));

			// Disabling s6 gives only a disabled entry and no AML change, which fits Aml leaving
			// out the DISABLED flag. The expression edit is reported at 5 for the loop alone, not
			// for its children.
			var step = Assert.Single(differences);
			Assert.Equal(propertyName, step.PropertyName);
			// A string in last is a Metadata key looked up to its word; a number or null is passed
			// as is.
			Assert.Equal(Tasks(format, "Main", position, last is string word ? Word(word) : last), step.Description);
		}

		[Fact]
		public void TaskWithOneFunction_StillReportsFunctionParameterAndStepChanges()
		{
			string aml = Edit(OneFunctionAml, "ACCESS=\"private\"", "ACCESS=\"public\"");
			aml = Edit(aml, "<AMPARAMETER NAME=\"path\" VALUE=\"c:\\temp\" />", "<AMPARAMETER NAME=\"path\" VALUE=\"c:\\temp\" />\n  <AMPARAMETER NAME=\"retries\" />");
			// The three edits touch the function's access, its parameter list, and the text of its
			// only step.
			aml = Edit(aml, "TEXT=\"Hello\"", "TEXT=\"Hi\"");

			var differences = Compare(Make(OneFunctionAml), Make(aml));

			// The step is at position 1 because the parameters take no step index.
			Descriptions(differences,
				Tasks("FunctionPropertyChangeFormat", "Main", Support.Text("Revisions.Tasks", "CommonAccessibility"), "private", "public"),
				Tasks("TaskChildComponentNamedAddRemoveFormat", Support.Text("Revisions.Tasks", "CommonFunction"), "Main", Support.Text("Revisions.Tasks", "CommonParameter"), "retries", Word("Commonadded")),
				Tasks("StepModifiedFormat", "Main", 1));
		}

		/// <summary>
		/// The unreadable side also holds a step edit, so a reader that read part of it would show
		/// a step change; only the property change may be reported.
		/// </summary>
		[Theory]
		[InlineData(true, "</AMLOOP>", "")]
		[InlineData(false, ">aGVsbG8=<", ">not base64!<")]
		[InlineData(false, "NAME=\"limit\"", "NAME=\"limit\" XSIZE=\"99999999999\"")]
		public void UnreadableAmlOnOneSide_OnlyPropertyDifferencesAreReported(bool firstUnreadable, string find, string replace)
		{
			// Every unreadable side also changes s3's text. The breaks are: removing the loop's
			// end tag leaves malformed XML, the attachment text is not base64, and XSIZE is too
			// large for an int.
			string unreadable = Edit(Edit(BaseAml, "TEXT=\"Hello\"", "TEXT=\"Hi\""), find, replace);
			var first = Make(firstUnreadable ? unreadable : BaseAml);
			// The speed change is always on the second side, whichever side is unreadable.
			var second = Make(firstUnreadable ? BaseAml : unreadable, p => p.TaskExecutionSpeed = 250);

			var differences = Compare(first, second);

			// A single entry means the AML side reports nothing at all, not even the step edit.
			var speed = Assert.Single(differences);
			Assert.Contains(Gui("PropertyUCsTaskUCsExecutionUCTaskLabel"), speed.Description);
		}

		#endregion
	}
}
