/*
 * Tests RevisionManager on items other than tasks, mostly process constructs built by Process().
 * Each test changes fields on one revision and compares the pair through Support.Compare, which
 * supplies the packages and a GetRecord look-up. Expected texts come from the library's string
 * tables. Other tests cover the type labels, pairs that give no result, the logged failure path,
 * and resolvers that look items up in the packages given to the last GetDifferences call.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelveNex.Constructs.v11;
using Xunit;

namespace BelveNex.Revisions.Tests
{
	/// <summary>
	/// The common metadata of any item, processes, the package resolvers, and the pairs that
	/// cannot be compared.
	/// </summary>
	public class RevisionManagerTests
	{
		/// <summary>
		/// Each call builds a new object, so a test can change one revision and keep the other as
		/// the baseline.
		/// </summary>
		private static ProcessConstruct Process() => new ProcessConstruct
		{
			ID = "p1", Name = "Backup", Type = ConstructType.Process, CompletionState = CompletionState.Develop,
			Notes = "nightly", Enabled = true, CommandLine = "backup.exe /all", WorkingDirectory = "c:\\backup"
		};

		[Fact]
		public void CommonMetadataChangesAreReported()
		{
			var first = Process();
			var second = Process();
			second.Name = "Full backup";
			second.CompletionState = CompletionState.Production;
			second.Notes = "weekly";
			second.LockedBy = "u1";
			second.Enabled = false;

			// records lets GetRecord find u1, so the lock entry can name the user holding the
			// lock.
			var differences = Support.Compare(first, second, records: new UserConstruct { ID = "u1", Name = "Dana" });

			// Assert.Equal on sequences also checks order, so this pins the order in which the
			// entries come back.
			Assert.Equal(new[] { "Name", "CompletionState", "Notes", "Lock", "Enabled" }, differences.Select(d => d.PropertyName));
			Assert.Contains("Full backup", differences[0].Description);
			// The value is the label from the SMC table, not the enum name.
			Assert.Equal(Support.Label("SMC", "CompletionStateProduction"), differences[1].SecondValue);
			Assert.Contains("weekly", differences[2].Description);
			Assert.Contains("Dana", differences[3].Description);
			// Enabled turning false is described with the disabled word.
			Assert.Contains(Support.Label("Revisions.Metadata", "Commondisabled"), differences[4].Description);
			Assert.All(differences, Support.Readable);
		}

		[Fact]
		public void ALockTakenHandedOverOrReleasedIsDescribedEvenForAnUnknownUser()
		{
			// No records are passed, so GetRecord finds neither u9 nor u2.
			var locked = Process();
			locked.LockedBy = "u9";
			var unlocked = Process();
			var handedOver = Process();
			handedOver.LockedBy = "u2";

			// Each direction gives exactly one entry: the lock taken, released, and handed over.
			var taken = Assert.Single(Support.Compare(unlocked, locked));
			var released = Assert.Single(Support.Compare(locked, unlocked));
			var passed = Assert.Single(Support.Compare(locked, handedOver));

			// With no record found, the description still holds the raw user ID.
			Assert.Contains("u9", taken.Description);
			Assert.Contains(Support.Label("Revisions.Metadata", "Commonunlocked"), released.Description);
			Assert.Contains("u2", passed.Description);
			// A hand-over from one user to another is not described as unlocking.
			Assert.DoesNotContain(Support.Label("Revisions.Metadata", "Commonunlocked"), passed.Description);
		}

		[Fact]
		public void AnotherIdMeansAnotherObjectAndNothingElseIsCompared()
		{
			var first = Process();
			var second = Process();
			second.ID = "p2";
			second.Name = "Other";
			second.CommandLine = "other.exe";

			// Name and CommandLine also differ, but another ID makes the pair two objects, so only
			// the ID entry appears.
			var difference = Assert.Single(Support.Compare(first, second));

			Assert.Equal("ID", difference.PropertyName);
			Assert.Equal(new[] { "p1", "p2" }, new[] { difference.FirstValue, difference.SecondValue });
		}

		[Fact]
		public void AFailureIsLoggedAndReportedNotShownAsNoChange()
		{
			var locked = Process();
			locked.LockedBy = "u1";
			var log = new StringWriter();
			var listener = new TextWriterTraceListener(log);
			// The listener captures Trace output, where ExceptionManager writes each exception it
			// is handed.
			Trace.Listeners.Add(listener);
			try
			{
				// The caller has not set GetRecord, so the lock holder cannot be named.
				var difference = Assert.Single(new RevisionManager().GetDifferences(Process(), new PackageConstruct1100(), locked, new PackageConstruct1100()));
				// The entry is the error message with an empty placeholder. The change is still
				// reported rather than giving an empty list.
				Assert.Equal(string.Format(Support.Text("Revisions.Metadata", "DifferenceReportingErrorMessage"), ""), difference.Description);
			}
			finally
			{
				// Removed in finally so the global listener list is restored even when an
				// assertion fails.
				Trace.Listeners.Remove(listener);
			}
			// ExceptionManager writes the source name before the exception, so the log names the
			// manager.
			Assert.Contains("BelveNex.Revisions.RevisionManager", log.ToString());
		}

		[Fact]
		public void ProcessSettingsAreReported()
		{
			var first = Process();
			var second = Process();
			second.CommandLine = "backup.exe /changed";
			second.RunProcessAs = RunAsUser.Background;

			var differences = Support.Compare(first, second);

			// The command line and the run-as setting each give one entry.
			Assert.Equal(2, differences.Count);
			Support.Single(differences, "backup.exe /all", "backup.exe /changed");
			Assert.Contains(differences, d => d.SecondValue == "Background");
			Assert.All(differences, Support.Readable);
		}

		// RevisionManager picks comparers by Workflow and Trigger, GetTypeString labels by WorkFlow
		// and Condition: each pair must be one value for the label to appear. A WorkflowTrigger
		// shares the condition label.
		[Theory]
		[InlineData(ConstructType.Workflow, "ConstructTypeWorkflow")]
		[InlineData(ConstructType.Task, "ConstructTypeTask")]
		[InlineData(ConstructType.Trigger, "ConstructTypeCondition")]
		[InlineData(ConstructType.WorkflowTrigger, "ConstructTypeCondition")]
		public void EachTypeIsNamedWithItsLabel(ConstructType type, string label)
		{
			AutomationConstruct Make(string name)
			{
				// The class follows the type. Trigger and WorkflowTrigger both use a file trigger,
				// so a trigger type other than None is set.
				AutomationConstruct item = type == ConstructType.Task ? new TaskConstruct() : type == ConstructType.Workflow ? (AutomationConstruct)new WorkFlowConstruct() : new FileTriggerConstruct { TriggerType = TriggerType.File };
				item.ID = "x1";
				item.Name = name;
				item.Type = type;
				return item;
			}

			// Only the name differs, so exactly one entry is expected.
			var difference = Assert.Single(Support.Compare(Make("Old"), Make("New")));

			// Checked first because Contains with an empty label would always pass.
			Assert.NotEmpty(Support.Label("SMC", label));
			Assert.Contains(Support.Label("SMC", label), difference.Description);
			Assert.Contains("New", difference.Description);
		}

		[Fact]
		public void PairsThatCannotBeComparedGiveAnEmptyList()
		{
			var process = Process();
			var task = new TaskConstruct { ID = "p1", Name = "Backup", Type = ConstructType.Task };
			var none = new FileTriggerConstruct { ID = "c1", Type = ConstructType.Trigger, TriggerType = TriggerType.None };
			var renamed = new FileTriggerConstruct { ID = "c1", Type = ConstructType.Trigger, TriggerType = TriggerType.None, Name = "x" };

			// A process and a task share the ID p1 but not the type, so nothing is compared.
			Assert.Empty(Support.Compare(process, task));
			// A trigger whose TriggerType is None gives no entries even though its name changed.
			Assert.Empty(Support.Compare(none, renamed));
		}

		[Fact]
		public void ResolversFindItemsAndPropertiesInAPackage()
		{
			var workflow = new WorkFlowConstruct { ID = "wf1", Type = ConstructType.Workflow };
			workflow.Items.Add(new WorkFlowItemConstruct { ID = "i1" });
			workflow.Triggers.Add(new WorkFlowTriggerConstruct { ID = "i2" });
			var package = new PackageConstruct1100();
			package.WorkFlows.Add(workflow);
			package.Processes.Add(Process());
			package.Folders.Add(new AutomationConstruct { ID = "f1" });
			package.WorkflowItemProperties.Add(new WorkflowItemPropertiesConstruct { ID = "ip", ParentID = "i1" });
			package.TaskProperties.Add(new TaskPropertiesConstruct { ID = "tp", ParentID = "t1" });
			var other = new PackageConstruct1100();
			other.WorkflowItemProperties.Add(new WorkflowItemPropertiesConstruct { ID = "ip2", ParentID = "i1" });
			var manager = new RevisionManager();
			// The call records which packages are first and second. The properties resolver below
			// picks a package by PackageIdentifier rather than taking one.
			manager.GetDifferences(Process(), package, Process(), other);

			Assert.Equal("i1", manager.ResolveWIConstructFromPackageByWIConstructId("i1", package).ID);
			Assert.IsType<WorkFlowTriggerConstruct>(manager.ResolveWIConstructFromPackageByWIConstructId("i2", package));
			// wf1 is the workflow itself, not one of its items.
			Assert.Null(manager.ResolveWIConstructFromPackageByWIConstructId("wf1", package));
			Assert.Equal("ip", manager.ResolveWIPropertiesConstructByWIConstructId("i1", RevisionManager.PackageIdentifier.FirstPackage).ID);
			// The same item ID finds a different properties construct in the second package.
			Assert.Equal("ip2", manager.ResolveWIPropertiesConstructByWIConstructId("i1", RevisionManager.PackageIdentifier.SecondPackage).ID);
			Assert.Equal("f1", manager.ResolveAutomationConstructFromPackageByAutomationConstructID("f1", package).ID);
			Assert.IsType<WorkFlowConstruct>(manager.ResolveAutomationConstructFromPackageByAutomationConstructID("wf1", package));
			// A blank ID finds nothing.
			Assert.Null(manager.ResolveAutomationConstructFromPackageByAutomationConstructID(" ", package));
			Assert.Equal("tp", manager.ResolveFromPackageByParentIDAndType("t1", ConstructType.TaskProperty, package).ID);
			// Both property type values find the task properties through their ParentID.
			Assert.Equal("tp", manager.ResolveFromPackageByParentIDAndType("t1", ConstructType.TaskPropertiesConstruct, package).ID);
			Assert.Equal("ip", manager.ResolveFromPackageByParentIDAndType("i1", ConstructType.WorkFlowItemPropertiesConstruct, package).ID);
			// Task is not a properties type, so the look-up by parent gives null.
			Assert.Null(manager.ResolveFromPackageByParentIDAndType("t1", ConstructType.Task, package));
		}
	}
}
