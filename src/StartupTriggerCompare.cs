/*
 * Reports differences between two startup trigger configurations as entries holding both values
 * and a localized description. A move between empty and non-empty gives one entry and returns
 * early, and two empty constructs give nothing; otherwise the service-start flag and the
 * specific-user list are compared in one guarded block and the behavior differences are appended.
 * An exception in that block is logged and turned into one error entry under the general heading,
 * after which behavior differences are still added.
 */
using System;
using System.Linq;
using BelveNex.Constructs.v11;
using BelveNex.Resources.Triggers;
using BelveNex.Utilities.v11;
using Conditions = BelveNex.Resources.Revisions.Conditions.R;
using Metadata = BelveNex.Resources.Revisions.Metadata;

namespace BelveNex.Revisions
{
	#region OS Logon Trigger
	internal class StartupTriggerCompare : TriggerBaseCompare
	{
		protected override void CompareFinalTypes()
		{
			var firstConstruct = m_FirstObject as StartupTriggerConstruct;
			var secondConstruct = m_SecondObject as StartupTriggerConstruct;
			var difference = new Difference();
			difference.FirstObjectID = firstConstruct.ID;
			difference.SecondObjectID = secondConstruct.ID;
			difference.TypeName = ConstructType.Trigger.ToString();

			var heading = string.Empty;
			var changedFormat = Conditions.ConditionPropertyChildPropertyChanged;

			// This entry ends the comparison, so no field or behavior differences follow it.
			if (firstConstruct.Empty && !secondConstruct.Empty)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstConstruct.ID;
				diff.SecondValue = secondConstruct.ID;
				diff.Description = Conditions.ConditionPropertySetNotEmpty;
				this.Differences.Add(diff);
				return;
			}

			if (!firstConstruct.Empty && secondConstruct.Empty)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstConstruct.ID;
				diff.SecondValue = secondConstruct.ID;
				diff.Description = Conditions.ConditionPropertySetEmpty;
				this.Differences.Add(diff);
				return;
			}

			// Both empty: nothing is reported, not even behavior differences.
			if (firstConstruct.Empty || secondConstruct.Empty) return;

			try
			{
				heading = GetR(Resources.Triggers.Startup.R.UiGeneral);

				if (firstConstruct.ServiceStarts != secondConstruct.ServiceStarts)
				{
					var diff = difference.Clone();
					// The flag is shown as enabled/disabled text but through the general changed
					// format, so the description holds both old and new states.
					diff.FirstValue = BoolToEnabledString(firstConstruct.ServiceStarts);
					diff.SecondValue = BoolToEnabledString(secondConstruct.ServiceStarts);
					diff.Description = string.Format(changedFormat, heading, GetR(Resources.Triggers.Startup.R.TriggersLogonGeneralTaskService),
						diff.FirstValue, diff.SecondValue);
					this.Differences.Add(diff);
				}

				// A user list going from empty to non-empty, or back, gives one added or removed
				// entry for the specific-user setting without listing any names.
				if (firstConstruct.User.Count == 0 && secondConstruct.User.Count != 0)
				{
					var diff = difference.Clone();
					diff.FirstValue = firstConstruct.ID;
					diff.SecondValue = secondConstruct.ID;

					var label = $"'{heading} {Metadata.R.Separator} {GetR(Resources.Triggers.Startup.R.TriggersLogonGeneralSpecificUser)}'";
					diff.Description = string.Format(Metadata.R.ObjectBinaryChange, label, StaticBoolToAddedRemoved(true));
					this.Differences.Add(diff);
				}

				if (firstConstruct.User.Count != 0 && secondConstruct.User.Count == 0)
				{
					var diff = difference.Clone();
					diff.FirstValue = firstConstruct.ID;
					diff.SecondValue = secondConstruct.ID;

					var label = $"'{heading} {Metadata.R.Separator} {GetR(Resources.Triggers.Startup.R.TriggersLogonGeneralSpecificUser)}'";
					diff.Description = string.Format(Metadata.R.ObjectBinaryChange, label, StaticBoolToAddedRemoved(false));
					this.Differences.Add(diff);
				}

				if (firstConstruct.User.Count != 0 && secondConstruct.User.Count != 0)
				{
					// Users are joined with semicolons and compared as text, so order and case
					// matter: [a, b] against [b, a] gives a;b against b;a and is reported as
					// changed.
					string firstUsers = string.Join(";", firstConstruct.User.ToArray(typeof(string)) as string[]);
					string secondUsers = string.Join(";", secondConstruct.User.ToArray(typeof(string)) as string[]);

					if (!firstUsers.Equals(secondUsers))
					{
						var diff = difference.Clone();
						diff.FirstValue = firstUsers;
						diff.SecondValue = secondUsers;
						diff.Description = string.Format(changedFormat, heading, GetR(Resources.Triggers.Startup.R.TriggersLogonGeneralSpecificUser),
							diff.FirstValue, diff.SecondValue);
						this.Differences.Add(diff);
					}
				}
			}
			catch (Exception e)
			{
				var ex = new RevisionsException("BelveNex.Revisions.Condition.Logon", e);
				ExceptionManager.HandleException(ex);

				var diff = difference.Clone();
				diff.Description = string.Format(Metadata.R.DifferenceReportingErrorMessage, heading);
				this.Differences.Add(diff);
			}

			AddBehaviorDifferences();
		}
	}
	#endregion
}
