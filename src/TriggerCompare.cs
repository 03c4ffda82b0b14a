/*
 * Builds the list of readable differences between two revisions of a key, performance or process
 * trigger. Each class overrides CompareFinalTypes from TriggerBaseCompare, casts m_FirstObject and
 * m_SecondObject to its own construct type, and appends Difference entries to the shared
 * Differences collection. Every entry is cloned from one template that holds both object IDs and
 * the Trigger type name, then given values and a description built from resource strings. A change
 * between empty and non-empty is reported alone. When both sides hold data, the field checks run
 * inside a try that turns any exception into one error entry, and behavior differences are then
 * appended through AddBehaviorDifferences, except after an exception in the key comparer.
 */
#region References

#endregion

namespace BelveNex.Revisions
{
	#region References

	using System;

	using BelveNex.Constructs.v11;
	using BelveNex.Resources.Revisions.Conditions;
	using BelveNex.Utilities.v11;

	using KeyEventR = BelveNex.Resources.Triggers.KeyEvent.R;
	using PerformanceR = BelveNex.Resources.Triggers.Performance.R;
	using ProcessR = BelveNex.Resources.Triggers.Process.R;

	#endregion

	/// <summary>
	/// Methods to compare two revisionable objects.
	/// </summary>
	internal class KeyTriggerCompare : TriggerBaseCompare
	{
		#region Methods

		/// <summary>
		/// When both constructs are empty, none of the three branches matches, so nothing is
		/// reported and AddBehaviorDifferences is not called either.
		/// </summary>
		protected override void CompareFinalTypes()
		{
			//Trigger Construct
			KeyTriggerConstruct firstConstruct = m_FirstObject as KeyTriggerConstruct;
			// The as casts give null for an object of another type, and the ID reads below sit
			// outside the try, so both objects must be KeyTriggerConstruct instances.
			KeyTriggerConstruct secondConstruct = m_SecondObject as KeyTriggerConstruct;

			// default difference construct
			Difference diff = new Difference();
			// Each entry is a Clone of this template, so every Difference added here carries both
			// object IDs and the Trigger type name.
			diff.FirstObjectID = firstConstruct.ID;
			diff.SecondObjectID = secondConstruct.ID;
			diff.TypeName = ConstructType.Trigger.ToString();

			if (firstConstruct.Empty && !secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				// For an emptiness change the values are the construct IDs, not any setting,
				// because no field comparison is made in this case.
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetNotEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && !secondConstruct.Empty)
			{
				// get the generic property name
				string propertyName = GetR(KeyEventR.UiGeneral);

				try
				{
					// Key type
					if (firstConstruct.KeyType != secondConstruct.KeyType)
					{
						// A changed key type is reported on its own. Keys and the per-type flags
						// are not compared, because the else branches below run only when both
						// types match.
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = KeyTypeString(firstConstruct.KeyType);
						newDiff.SecondValue = KeyTypeString(secondConstruct.KeyType);
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, R.CommonType, newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}
					else if (secondConstruct.KeyType == KeyType.Global) // Key type the same
					{
						// Only the Global and Active key types get a Keys comparison. For any
						// other matching type, only the Process checks below run.
						if (firstConstruct.Keys != secondConstruct.Keys)
						{
							// Keys
							Difference newDiff = diff.Clone();
							newDiff.FirstValue = firstConstruct.Keys;
							newDiff.SecondValue = secondConstruct.Keys;
							// The child-property label joins the type caption, the separator and
							// the key type text with single spaces, so the description names the
							// key mode the keys belong to.
							string type = string.Format("{0} {1} {2}", R.CommonType, R.CommonSeparator, KeyTypeString(firstConstruct.KeyType));
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, type, newDiff.FirstValue, newDiff.SecondValue);
							Differences.Add(newDiff);
						}

						if (firstConstruct.PassThrough != secondConstruct.PassThrough)
						{
							// PassThrough
							Difference newDiff = diff.Clone();
							string type = string.Format("{0} {1} {2}", R.CommonType, R.CommonSeparator, GetR(KeyEventR.TriggersKeyGeneralContinue));
							// Enabled/disabled entries carry no FirstValue or SecondValue. The
							// description states only the second construct's PassThrough state,
							// which means the first construct held the opposite state.
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, type, BoolToEnabledString(secondConstruct.PassThrough));
							Differences.Add(newDiff);
						}
					}
					else if (secondConstruct.KeyType == KeyType.Active) // Key type the same
					{
						if (firstConstruct.Keys != secondConstruct.Keys)
						{
							// Keys
							Difference newDiff = diff.Clone();
							newDiff.FirstValue = firstConstruct.Keys;
							newDiff.SecondValue = secondConstruct.Keys;
							string type = string.Format("{0} {1} {2}", R.CommonType, R.CommonSeparator, KeyTypeString(firstConstruct.KeyType));
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, type, newDiff.FirstValue, newDiff.SecondValue);
							Differences.Add(newDiff);
						}

						// Active mode checks EraseText where Global mode checks PassThrough. Apart
						// from that flag and its label, the two blocks are the same.
						if (firstConstruct.EraseText != secondConstruct.EraseText)
						{
							// Erase text
							Difference newDiff = diff.Clone();
							string type = string.Format("{0} {1} {2}", R.CommonType, R.CommonSeparator, GetR(KeyEventR.TriggersKeyGeneralEraseText));
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, type, BoolToEnabledString(secondConstruct.EraseText));
							Differences.Add(newDiff);
						}
					}

					// Process has changed
					if (firstConstruct.Process != secondConstruct.Process)
					{
						// Process
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = firstConstruct.Process;
						newDiff.SecondValue = secondConstruct.Process;
						// If exactly one side is null or empty, the change is reported as the
						// process filter being enabled or disabled; for example, null to "app.exe"
						// gives enabled. Two different non-empty names use the changed form. Null
						// against "" also reaches the changed form, because != treats them as
						// unequal even though neither side counts as set.
						if ((string.IsNullOrEmpty(secondConstruct.Process) && !string.IsNullOrEmpty(firstConstruct.Process)) || (!string.IsNullOrEmpty(secondConstruct.Process) && string.IsNullOrEmpty(firstConstruct.Process)))
						{
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, GetR(KeyEventR.TriggersKeyGeneralActiveProcess), BoolToEnabledString(!string.IsNullOrEmpty(secondConstruct.Process)));
						}
						else
						{
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(KeyEventR.TriggersKeyGeneralActiveProcess), newDiff.FirstValue, newDiff.SecondValue);
						}
						Differences.Add(newDiff);
					}
					else if (!string.IsNullOrEmpty(firstConstruct.Process)) // Process wasn't changed, but there's data
					{
						// Foreground is compared only when both sides name the same non-empty
						// process, so a changed or absent process hides any foreground change.
						if (firstConstruct.Foreground != secondConstruct.Foreground)
						{
							// Foreground
							Difference newDiff = diff.Clone();
							string type = string.Format("{0} {1} {2}", R.CommonType, R.CommonSeparator, GetR(KeyEventR.TriggersKeyGeneralFocused));
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, type, BoolToEnabledString(secondConstruct.Foreground));
							Differences.Add(newDiff);
						}
					}
				}
				catch (Exception ex)
				{
					// The exception name joins a fixed prefix with the localized property name
					// before it is passed to ExceptionManager. The error entry keeps only the
					// template's IDs and type name.
					RevisionsException rex = new RevisionsException("BelveNex.Revisions.Condition.Key." + propertyName, ex);
					ExceptionManager.HandleException(rex);
					Difference newDiff = diff.Clone();
					newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, propertyName);
					// Because of this return, AddBehaviorDifferences is also skipped for the key
					// comparer, unlike the performance and process comparers.
					Differences.Add(newDiff);
					// Any exception ends the comparison with a single error entry. Later checks,
					// such as Process and Foreground, are skipped.
					return;
				}

				// add difference for behavior
				AddBehaviorDifferences();
			}
		}
		#endregion
	}
	/// <summary>
	/// Methods to compare two revisionable objects.
	/// </summary>
	internal class PerformanceTriggerCompare : TriggerBaseCompare
	{
		#region Methods

		/// <summary>
		/// Uses the same empty/non-empty rules as the key comparer, but every field check here is
		/// independent, so one pair of constructs can produce several entries.
		/// </summary>
		protected override void CompareFinalTypes()
		{
			//Trigger Construct
			PerformanceTriggerConstruct firstConstruct = m_FirstObject as PerformanceTriggerConstruct;
			PerformanceTriggerConstruct secondConstruct = m_SecondObject as PerformanceTriggerConstruct;

			// default difference construct
			Difference diff = new Difference();
			diff.FirstObjectID = firstConstruct.ID;
			diff.SecondObjectID = secondConstruct.ID;
			diff.TypeName = ConstructType.Trigger.ToString();

			if (firstConstruct.Empty && !secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetNotEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && !secondConstruct.Empty)
			{
				// get the generic property name
				string propertyName = GetR(PerformanceR.UiGeneral);

				try
				{
					// MachineName
					if (firstConstruct.MachineName != secondConstruct.MachineName)
					{
						Difference newDiff = diff.Clone();
						// Two different non-empty machine names are shown as they are, under the
						// remote label.
						if (!string.IsNullOrEmpty(firstConstruct.MachineName) && !string.IsNullOrEmpty(secondConstruct.MachineName) && firstConstruct.MachineName != secondConstruct.MachineName)
						{
							newDiff.FirstValue = firstConstruct.MachineName;
							newDiff.SecondValue = secondConstruct.MachineName;
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(PerformanceR.TriggersPerformanceGeneralRemote), newDiff.FirstValue, newDiff.SecondValue);
						}
						else
						{
							// Otherwise at least one side is empty or null. Each side maps to the
							// local label when its name is empty or null and to the remote label
							// otherwise, so "" against "srv01" gives local then remote. Null
							// against "" maps both sides to local, so that entry shows two equal
							// values.
							newDiff.FirstValue = string.IsNullOrEmpty(firstConstruct.MachineName) ? GetR(PerformanceR.TriggersPerformanceGeneralLocal) : GetR(PerformanceR.TriggersPerformanceGeneralRemote);
							newDiff.SecondValue = string.IsNullOrEmpty(secondConstruct.MachineName) ? GetR(PerformanceR.TriggersPerformanceGeneralLocal) : GetR(PerformanceR.TriggersPerformanceGeneralRemote);
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, R.PerformanceGeneralMonitor, newDiff.FirstValue, newDiff.SecondValue);
						}
						Differences.Add(newDiff);
					}

					// Category
					if (firstConstruct.CategoryName != secondConstruct.CategoryName)
					{
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = firstConstruct.CategoryName;
						newDiff.SecondValue = secondConstruct.CategoryName;
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(PerformanceR.TriggersPerformanceGeneralCategory), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}

					// Counter
					if (firstConstruct.CounterName != secondConstruct.CounterName)
					{
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = firstConstruct.CounterName;
						newDiff.SecondValue = secondConstruct.CounterName;
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(PerformanceR.TriggersPerformanceGeneralCounter), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}

					// Instance
					if (firstConstruct.InstanceName != secondConstruct.InstanceName)
					{
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = firstConstruct.InstanceName;
						newDiff.SecondValue = secondConstruct.InstanceName;
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(PerformanceR.TriggersPerformanceGeneralInstance), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}

					// Trigger
					if (firstConstruct.Operator != secondConstruct.Operator || firstConstruct.Amount != secondConstruct.Amount || firstConstruct.TimePeriod != secondConstruct.TimePeriod ||
						firstConstruct.TimePeriodUnit != secondConstruct.TimePeriodUnit)
					{
						// Operator, amount, time period and unit share one entry. A change in any
						// of them reports the whole rule for both sides, written as operator,
						// amount, the more-than caption and the time text, in that order.
						Difference newDiff = diff.Clone();
						// TimePeriod is cast to int before GetTimeUnit formats it together with
						// its unit.
						newDiff.FirstValue = string.Format("{0} {1} {2} {3}", GetPerformanceOperator(firstConstruct.Operator), firstConstruct.Amount,
							GetR(PerformanceR.TriggersPerformanceGeneralMoreThan), GetTimeUnit((int)firstConstruct.TimePeriod, firstConstruct.TimePeriodUnit));
						newDiff.SecondValue = string.Format("{0} {1} {2} {3}", GetPerformanceOperator(secondConstruct.Operator), secondConstruct.Amount,
							GetR(PerformanceR.TriggersPerformanceGeneralMoreThan), GetTimeUnit((int)secondConstruct.TimePeriod, secondConstruct.TimePeriodUnit));
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(PerformanceR.TriggersPerformanceGeneralTrigger), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}
				}
				catch (Exception ex)
				{
					RevisionsException rex = new RevisionsException("BelveNex.Revisions.Condition.Performance." + propertyName, ex);
					ExceptionManager.HandleException(rex);
					Difference newDiff = diff.Clone();
					newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, propertyName);
					// No return follows this catch, so behavior differences are still added after
					// the error entry.
					Differences.Add(newDiff);
				}

				// add difference for behavior
				AddBehaviorDifferences();
			}
		}

		#endregion
	}
	/// <summary>
	/// Methods to compare two revisionable objects.
	/// </summary>
	internal class ProcessTriggerCompare : TriggerBaseCompare
	{
		/// <summary>
		/// Handles empty constructs the same way as the other comparers. Inside the try, the action
		/// checks form one if/else chain, and the process name is compared separately after it.
		/// </summary>
		protected override void CompareFinalTypes()
		{
			//Trigger Construct
			ProcessTriggerConstruct firstConstruct = m_FirstObject as ProcessTriggerConstruct;
			ProcessTriggerConstruct secondConstruct = m_SecondObject as ProcessTriggerConstruct;

			// default difference construct
			Difference diff = new Difference();
			diff.FirstObjectID = firstConstruct.ID;
			diff.SecondObjectID = secondConstruct.ID;
			diff.TypeName = ConstructType.Trigger.ToString();

			if (firstConstruct.Empty && !secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetNotEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && secondConstruct.Empty)
			{
				Difference newDiff = diff.Clone();
				newDiff.FirstValue = firstConstruct.ID;
				newDiff.SecondValue = secondConstruct.ID;
				newDiff.Description = R.ConditionPropertySetEmpty;
				Differences.Add(newDiff);
			}
			else if (!firstConstruct.Empty && !secondConstruct.Empty)
			{
				// get the generic property name
				string propertyName = GetR(ProcessR.UiGeneral);

				try
				{
					// Process Action
					if (firstConstruct.Action != secondConstruct.Action)
					{
						// A changed action is reported alone and skips the flag checks, because
						// the meaning of those flags depends on the action.
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = ProcessTriggerActionString(firstConstruct.Action);
						newDiff.SecondValue = ProcessTriggerActionString(secondConstruct.Action);
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(ProcessR.TriggersProcessGeneralAction), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}
					// First Run
					else if (firstConstruct.Action == ProcessTriggerAction.FirstRun)
					{
						// For FirstRun, TriggerOnce is reported under the first-start label.
						if (firstConstruct.TriggerOnce != secondConstruct.TriggerOnce)
						{
							Difference newDiff = diff.Clone();
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, GetR(ProcessR.TriggersProcessGeneralFirstStart), BoolToEnabledString(secondConstruct.TriggerOnce));
							Differences.Add(newDiff);
						}
					}
					// Running
					else if (firstConstruct.Action == ProcessTriggerAction.Running)
					{
						if (firstConstruct.Started != secondConstruct.Started)
						{
							Difference newDiff = diff.Clone();
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, GetR(ProcessR.TriggersProcessGeneralRunning), BoolToEnabledString(secondConstruct.Started));
							Differences.Add(newDiff);
						}
						// Under Running, the same TriggerOnce field is reported under the ends
						// label instead. Actions other than FirstRun and Running compare neither
						// flag.
						if (firstConstruct.TriggerOnce != secondConstruct.TriggerOnce)
						{
							Difference newDiff = diff.Clone();
							newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, propertyName, GetR(ProcessR.TriggersProcessGeneralEnds), BoolToEnabledString(secondConstruct.TriggerOnce));
							Differences.Add(newDiff);
						}
					}

					// Process Name
					if (firstConstruct.ProcessName != secondConstruct.ProcessName)
					{
						// The process name is compared whatever happened to the action, so an
						// action change together with a rename produces two entries.
						Difference newDiff = diff.Clone();
						newDiff.FirstValue = firstConstruct.ProcessName;
						newDiff.SecondValue = secondConstruct.ProcessName;
						newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, propertyName, GetR(ProcessR.TriggersProcessGeneralName), newDiff.FirstValue, newDiff.SecondValue);
						Differences.Add(newDiff);
					}
				}
				catch (Exception ex)
				{
					RevisionsException rex = new RevisionsException("BelveNex.Revisions.Condition.Process." + propertyName, ex);
					ExceptionManager.HandleException(rex);
					Difference newDiff = diff.Clone();
					newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, propertyName);
					// As in the performance comparer, execution continues to
					// AddBehaviorDifferences after this error entry.
					Differences.Add(newDiff);
				}

				// add difference for behavior
				AddBehaviorDifferences();
			}
		}
	}
}
