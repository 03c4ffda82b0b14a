/*
 * Each test builds two independent copies of one workflow revision with Revision(), changes one or
 * both copies, and passes the workflows, their packages and the shared Records list to
 * Support.Compare. The assertions check the returned differences by their values, object IDs and
 * descriptions. Expected description text is fetched through Support.Label, so the tests follow
 * whatever those labels resolve to rather than fixed wording. Exact counts and Assert.Single
 * checks make sure that no extra difference appears beside the expected ones.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelveNex.Constructs.v11;
using Xunit;

namespace BelveNex.Revisions.Tests
{
	public class WorkflowTests
	{
		/// <summary>
		/// Used both as the workflow's ID and as the ParentID of the workflow-level property sets;
		/// the item-level override instead uses the item ID "i1" as its parent.
		/// </summary>
		private const string WorkflowId = "wf1";

		/// <summary>
		/// One revision of a workflow: a task item "Copy" linked to a condition trigger, one
		/// variable, and the workflow's default and per-item property sets in its package.
		/// </summary>
		private static (WorkFlowConstruct Workflow, PackageConstruct1100 Package) Revision()
		{
			var workflow = new WorkFlowConstruct { ID = WorkflowId, Name = "Nightly", Type = ConstructType.Workflow, Enabled = true };
			workflow.Variables.Add(new VariableConstruct { ID = "v1", Name = "count", DataType = GlobalDataType.Variable, InitalValue = "5" });
			// The item refers to task "t1" through ConstructID, and the tests expect descriptions
			// to name it 'Copy' by looking that task up in the package.
			workflow.Items.Add(new WorkFlowItemConstruct { ID = "i1", Type = ConstructType.WorkFlowItemConstruct, ConstructID = "t1", ConstructType = ConstructType.Task, X = 10, Y = 20, Width = 100, Height = 40, Enabled = true });
			workflow.Triggers.Add(new WorkFlowTriggerConstruct { ID = "i2", Type = ConstructType.WorkflowTrigger, ConstructID = "c1", ConstructType = ConstructType.Trigger, TriggerType = TriggerType.File, Enabled = true });
			// Links the trigger item "i2" to the task item "i1"; the tests match this link by its
			// own ID "l1".
			workflow.Links.Add(new WorkFlowLinkConstruct { ID = "l1", SourceID = "i2", DestinationID = "i1", LinkType = LinkType.Success });

			// Tests index these lists by position: WorkflowItemProperties[0] is the workflow
			// default "dp" and [1] is the override "ip" for item "i1", so the order of the Add
			// calls matters.
			var package = new PackageConstruct1100();
			package.WorkFlows.Add(workflow);
			package.Tasks.Add(new TaskConstruct { ID = "t1", Name = "Copy", Type = ConstructType.Task });
			package.Triggers.Add(new FileTriggerConstruct { ID = "c1", Name = "Inbox", Type = ConstructType.Trigger, TriggerType = TriggerType.File });
			package.WorkFlowProperties.Add(new WorkflowPropertiesConstruct { ID = "wp", ParentID = WorkflowId, DefaultAgentPropertiesSpecified = true, DefaultAgentID = "a1" });
			package.TaskProperties.Add(new TaskPropertiesConstruct { ID = "tp", ParentID = WorkflowId, ExecutionPropertiesSpecified = true, TaskExecutionSpeed = 100 });
			package.WorkflowItemProperties.Add(new WorkflowItemPropertiesConstruct { ID = "dp", ParentID = WorkflowId, TimeoutPropertiesSpecified = true, TimeoutEnabled = true, Timeout = 5, TimeoutUnit = TimeMeasure.Minutes });
			package.WorkflowItemProperties.Add(new WorkflowItemPropertiesConstruct { ID = "ip", ParentID = "i1", ErrorCausesPropertiesSpecified = true });
			return (workflow, package);
		}

		/// <summary>
		/// Turns agent IDs into names for the comparison ("a1" becomes "Build server", "a2" becomes
		/// "File server"); no test changes this shared array.
		/// </summary>
		private static readonly AutomationConstruct[] Records =
		{
			new AgentConstruct { ID = "a1", Name = "Build server" },
			new AgentConstruct { ID = "a2", Name = "File server" }
		};

		/// <summary>
		/// Makes one edit in each region, so exactly one difference per region is expected, which
		/// gives the total of 9 checked at the end.
		/// </summary>
		[Fact]
		public void EveryRegionOfAWorkflowReportsItsChange()
		{
			var first = Revision();
			var second = Revision();
			second.Package.WorkFlowProperties[0].DefaultAgentID = "a2";
			second.Package.TaskProperties[0].TaskExecutionSpeed = 250;
			second.Package.WorkflowItemProperties[0].Timeout = 10;
			second.Workflow.Variables[0].InitalValue = "6";
			second.Workflow.Items[0].X = 60;
			second.Workflow.Triggers[0].Enabled = false;
			second.Package.WorkflowItemProperties[1].TaskStopped = true;
			second.Workflow.Links[0].LinkType = LinkType.Error;
			// The added item "i3" exists only in the second revision, yet the test expects its ID
			// to be reported as FirstObjectID.
			second.Workflow.Items.Add(new WorkFlowItemConstruct { ID = "i3", ConstructType = ConstructType.WorkFlowWaitConstruct });

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Contains(differences, d => d.FirstValue == "Build server" && d.SecondValue == "File server");
			// StartsWith is used because these values carry text after the number.
			Assert.Contains(differences, d => d.FirstValue.StartsWith("100") && d.SecondValue.StartsWith("250"));
			// The trailing space keeps the timeout value "5 …" apart from the variable's bare
			// value "5".
			Assert.Contains(differences, d => d.FirstValue.StartsWith("5 ") && d.SecondValue.StartsWith("10 "));
			Assert.Contains(differences, d => d.FirstValue == "5" && d.SecondValue == "6" && d.Description.Contains("count"));
			// Positions are shown as "(X,Y)", so moving X from 10 to 60 gives "(10,20)" and
			// "(60,20)".
			Assert.Contains(differences, d => d.FirstValue == "(10,20)" && d.SecondValue == "(60,20)" && d.Description.Contains("'Copy'"));
			Assert.Contains(differences, d => d.SecondObjectID == "i2" && d.Description.Contains("'Inbox'") && d.Description.Contains(Support.Label("Revisions.Metadata", "Commondisabled")));
			Assert.Contains(differences, d => d.SecondObjectID == "ip" && d.Description.Contains("'Copy'") && d.Description.Contains(Support.Label("SMC.GUI", "PropertyUCsWorkFlowItemUCsErrorCauseUCStopCheckBox")));
			Assert.Contains(differences, d => d.FirstObjectID == "l1" && d.Description.Contains(Support.Label("Revisions.Workflows", "FC_Arrow_Failure")));
			Assert.Contains(differences, d => d.FirstObjectID == "i3" && d.Description.Contains(Support.Label("Revisions.Workflows", "WFItem_Wait")));
			Assert.Equal(9, differences.Count);
			Assert.All(differences, Support.Readable);
		}

		[Fact]
		public void IdenticalRevisionsReportNothing()
		{
			var first = Revision();
			var second = Revision();

			Assert.Empty(Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records));
		}

		/// <summary>
		/// The renamed task and the changed override are reported as separate differences, and the
		/// override's description still uses the name 'Copy'.
		/// </summary>
		[Fact]
		public void AnItemOverrideIsNamedAfterEachRevisionsOwnObject()
		{
			var first = Revision();
			var second = Revision();
			second.Package.Tasks[0].Name = "Copy files";
			second.Package.WorkflowItemProperties[1].TaskStopped = true;

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			var overrideChange = Assert.Single(differences, d => d.SecondObjectID == "ip");
			Assert.Contains("'Copy'", overrideChange.Description);
			Assert.DoesNotContain("Copy files", overrideChange.Description);
			Assert.Contains(differences, d => d.FirstValue == "Copy" && d.SecondValue == "Copy files");
		}

		[Fact]
		public void AgentAndAgentGroupErrorCausesHaveTheirOwnLabels()
		{
			var first = Revision();
			var second = Revision();
			second.Package.WorkflowItemProperties[1].AgentDisabled = true;
			var third = Revision();
			third.Package.WorkflowItemProperties[1].AgentGroupDisabled = true;

			// Each altered revision is compared with the unaltered first one on its own, and each
			// comparison must yield exactly one difference.
			var agent = Assert.Single(Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records));
			var group = Assert.Single(Support.Compare(first.Workflow, third.Workflow, first.Package, third.Package, Records));

			Assert.Contains(Support.Label("SMC.GUI", "PropertyUCsWorkFlowItemUCsErrorCauseUCAgentDisabledCheckBox"), agent.Description);
			Assert.Contains(Support.Label("SMC.GUI", "PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupDisabledCheckBox"), group.Description);
			Assert.NotEqual(agent.Description, group.Description);
		}

		[Fact]
		public void ANewErrorCountUnderTheSameSubsetModeIsReported()
		{
			var first = Revision();
			var second = Revision();
			// Both revisions use the same subset mode, so the only change is the error count from
			// 3 to 5, which must appear with a space on each side of the number.
			first.Package.WorkflowItemProperties[1].AgentGroupSubsetErrors = second.Package.WorkflowItemProperties[1].AgentGroupSubsetErrors = SubsetErrorCauses.Greater;
			first.Package.WorkflowItemProperties[1].ErrorsCount = 3;
			second.Package.WorkflowItemProperties[1].ErrorsCount = 5;

			var change = Assert.Single(Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records));

			Assert.Contains(" 3 ", change.FirstValue);
			Assert.Contains(" 5 ", change.SecondValue);
		}

		[Fact]
		public void SystemAgentsAreNamedWithoutTheCallersLookUp()
		{
			var first = Revision();
			var second = Revision();
			// This ID is absent from Records, yet the value is expected to be the
			// SystemDefaultAgent label rather than a name from the lookup.
			second.Package.WorkFlowProperties[0].DefaultAgentID = "{CC3AD52F-C1DC-4d24-B6BE-32467159C86C}";

			var change = Assert.Single(Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records));

			Assert.Equal(Support.Label("Revisions.Metadata", "SystemDefaultAgent"), change.SecondValue);
		}

		[Fact]
		public void PropertySetsSwitchBetweenInheritedAndOverridden()
		{
			var first = Revision();
			var second = Revision();
			// Clearing the Specified flag switches the default-agent group from overridden to
			// inherited, while removing "ip" gives a difference whose SecondObjectID is null.
			second.Package.WorkFlowProperties[0].DefaultAgentPropertiesSpecified = false;
			second.Package.WorkflowItemProperties.RemoveAt(1);

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Contains(differences, d => d.FirstValue == Support.Label("Revisions.Metadata", "Commonoverridden") && d.SecondValue == Support.Label("Revisions.Metadata", "Commoninherited"));
			Assert.Contains(differences, d => d.FirstObjectID == "ip" && d.SecondObjectID == null);
		}

		[Fact]
		public void ARemovedBlockIsReportedAsInheritedForEachGroupItOverrode()
		{
			var first = Revision();
			var second = Revision();
			// The first revision overrides three groups in "wp" (default agent, error
			// notification, timeout) and two in "ip" (error causes, on error). Removing both
			// blocks therefore yields 3 + 2 = 5 differences that start from overridden.
			first.Package.WorkFlowProperties[0].ErrorNotificationPropertiesSpecified = first.Package.WorkFlowProperties[0].TimeoutPropertiesSpecified = true;
			first.Package.WorkflowItemProperties[1].OnErrorPropertiesSpecified = true;
			second.Package.WorkFlowProperties.Clear();
			second.Package.WorkflowItemProperties.RemoveAt(1);

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Equal(5, differences.Count(d => d.FirstValue == Support.Label("Revisions.Metadata", "Commonoverridden")));
			Assert.All(differences, d => Assert.Contains(Support.Label("Revisions.Workflows", "Inherited"), d.Description));
		}

		[Fact]
		public void FailureSwitchesCarryEnabledAndDisabledAsTheirValues()
		{
			var first = Revision();
			var second = Revision();
			// The error-notification group is overridden in both revisions, so its flag is not
			// reported. Only the three switches that turn on in the second revision are reported,
			// each going from disabled to enabled.
			first.Package.WorkFlowProperties[0].ErrorNotificationPropertiesSpecified = true;
			var changed = second.Package.WorkFlowProperties[0];
			changed.ErrorNotificationPropertiesSpecified = changed.ResumeFromFailure = changed.DisableOnFailure = changed.RetryOnFailure = true;

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Equal(3, differences.Count);
			Assert.All(differences, d => Assert.Equal(new[] { Support.Label("Revisions.Metadata", "Commondisabled"), Support.Label("Revisions.Metadata", "Commonenabled") }, new[] { d.FirstValue, d.SecondValue }));
		}

		[Fact]
		public void VariablesAreMatchedByIdSoARenameIsAChange()
		{
			var first = Revision();
			var second = Revision();
			second.Workflow.Variables[0].Name = "total";
			// Matching is by ID, so renaming "v1" is a change of value, and "v2" appears as an
			// added variable whose description includes its data type label.
			second.Workflow.Variables.Add(new VariableConstruct { ID = "v2", Name = "rows", DataType = GlobalDataType.Array });

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Contains(differences, d => d.FirstValue == "count" && d.SecondValue == "total");
			Assert.Contains(differences, d => d.FirstObjectID == "v2" && d.Description.Contains("rows") && d.Description.Contains(Support.Label("Revisions.Metadata", "DataTypeArray")));
			Assert.Equal(2, differences.Count);
		}

		[Fact]
		public void AnItemPointingToAMissingObjectIsStillComparedToTheEnd()
		{
			var first = Revision();
			var second = Revision();
			// "gone" names no object in the package, so the raw ID is shown as the new value. The
			// agent change on the same item is still reported afterwards, and no difference uses
			// the region-name label.
			second.Workflow.Items[0].ConstructID = "gone";
			second.Workflow.Items[0].AgentID = "a2";

			var differences = Support.Compare(first.Workflow, second.Workflow, first.Package, second.Package, Records);

			Assert.Contains(differences, d => d.FirstValue == "Copy" && d.SecondValue == "gone" && d.Description.Contains(Support.Label("Revisions.Workflows", "Property_AssociatedObject")));
			Assert.Contains(differences, d => d.SecondValue == "File server");
			Assert.DoesNotContain(differences, d => d.Description.Contains(Support.Label("Revisions.Workflows", "ItemProp_RegionName")));
		}
	}
}
