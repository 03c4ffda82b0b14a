using System;
using System.Collections.Generic;
using BelveNex.Constructs.v11;
using BelveNex.Revisions;

namespace BelveNex.Revisions.Example
{
	/// <summary>
	/// Builds two revisions of a task, a trigger and a workflow in two packages and prints what
	/// changed between them.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			PackageConstruct1100 first = Revision(1);
			PackageConstruct1100 second = Revision(2);

			// The caller's own look-up of records kept outside the packages.
			var records = new Dictionary<string, AutomationConstruct>
			{
				{ "u1", new UserConstruct { ID = "u1", Name = "Dana" } },
				{ "a1", new AgentConstruct { ID = "a1", Name = "Build server" } },
				{ "a2", new AgentConstruct { ID = "a2", Name = "File server" } }
			};
			var manager = new RevisionManager();
			manager.GetRecord = (id, type) => records.TryGetValue(id, out AutomationConstruct record) ? record : null;

			Print("Task", manager.GetDifferences(first.Tasks[0], first, second.Tasks[0], second));
			Print("Trigger", manager.GetDifferences(first.Triggers[0], first, second.Triggers[0], second));
			Print("Workflow", manager.GetDifferences(first.WorkFlows[0], first, second.WorkFlows[0], second));
		}

		private static void Print(string title, List<Difference> differences)
		{
			Console.WriteLine("{0}: {1} difference(s)", title, differences.Count);
			foreach (Difference difference in differences)
			{
				Console.WriteLine("  " + difference.Description);
			}
		}

		/// <summary>
		/// Revision 2 renames the task, slows it, edits one of its steps, stops the trigger
		/// watching subfolders, locks the workflow and moves one of its items to another agent.
		/// </summary>
		private static PackageConstruct1100 Revision(int revision)
		{
			var package = new PackageConstruct1100();

			package.Tasks.Add(new TaskConstruct
			{
				ID = "t1", Type = ConstructType.Task, Name = revision == 1 ? "Copy reports" : "Copy daily reports",
				AML = "<AMVARIABLE NAME=\"count\" VALUE=\"5\" />" +
					"<AMFUNCTION NAME=\"Main\">" +
					"<AMCOMMENT ID=\"s1\">Copy the reports</AMCOMMENT>" +
					"<AMFILECOPY ID=\"s2\" SOURCE=\"c:\\reports\" TARGET=\"" + (revision == 1 ? "d:\\backup" : "e:\\archive") + "\" />" +
					"</AMFUNCTION>"
			});
			package.TaskProperties.Add(new TaskPropertiesConstruct { ID = "tp1", ParentID = "t1", ExecutionPropertiesSpecified = true, TaskExecutionSpeed = revision == 1 ? 100 : 250 });

			package.Triggers.Add(new FileTriggerConstruct
			{
				ID = "c1", Type = ConstructType.Trigger, TriggerType = TriggerType.File, Name = "Reports arrive",
				Folder = "c:\\reports", SubFolders = revision == 1
			});

			var workflow = new WorkFlowConstruct { ID = "w1", Type = ConstructType.Workflow, Name = "Nightly", LockedBy = revision == 1 ? null : "u1" };
			workflow.Items.Add(new WorkFlowItemConstruct { ID = "i1", ConstructID = "t1", ConstructType = ConstructType.Task, AgentID = revision == 1 ? "a1" : "a2", X = 10, Y = 10 });
			workflow.Triggers.Add(new WorkFlowTriggerConstruct { ID = "i2", ConstructID = "c1", ConstructType = ConstructType.Trigger, TriggerType = TriggerType.File });
			workflow.Links.Add(new WorkFlowLinkConstruct { ID = "l1", SourceID = "i2", DestinationID = "i1", LinkType = LinkType.Success });
			package.WorkFlows.Add(workflow);

			return package;
		}
	}
}
