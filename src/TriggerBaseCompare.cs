/*
 * Compares the behavior settings of two triggers held by the base comparer and adds one Difference
 * per changed setting to the shared Differences list. Each entry is a clone of a template that
 * carries both object IDs and the Condition type name. The timeout, at-startup and after-met
 * settings are compared only when both triggers wait. If only one of them waits, a single entry
 * for the wait flag covers the change. A failure while comparing is reported and leaves one error
 * entry in the list.
 */
using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using AC = BelveNex.Resources.Triggers.Idle.R;
using R = BelveNex.Resources.Revisions.Conditions.R;
using AM = BelveNex.Resources.Triggers.R;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Trigger compare
    /// </summary>
    internal abstract class TriggerBaseCompare : BaseCompare
    {
        /// <summary>
        /// This allows descendents to compare triggers' behaviors
        /// </summary>
        protected virtual void AddBehaviorDifferences()
        {
            TriggerConstruct first = m_FirstObject as TriggerConstruct;
            TriggerConstruct second = m_SecondObject as TriggerConstruct;
            var baseDiff = new Difference
            {
                FirstObjectID = first.ID,
                SecondObjectID = second.ID,
                TypeName = ConstructType.Condition.ToString()
            };

            // The localized behavior label is fetched before the try so the catch block can name
            // it in the error entry.
            var propName = GetR(AC.UiBehavior);
            try
            {
                // When the wait flags differ, the sub-settings are not compared; the entry shows
                // the wait or don't-wait label for each side.
                if (first.Wait != second.Wait)
                {
                    var diff = baseDiff.Clone();
                    diff.FirstValue = first.Wait ? GetR(AM.TriggersBehaviorWaitFor) : GetR(AM.TriggersBehaviorDontWait);
                    diff.SecondValue = second.Wait ? GetR(AM.TriggersBehaviorWaitFor) : GetR(AM.TriggersBehaviorDontWait);
                    diff.Description = string.Format(R.ConditionPropertyChanged,
                        propName, diff.FirstValue, diff.SecondValue);
                    Differences.Add(diff);
                }
                else if (first.Wait && second.Wait)
                {
                    // A difference in the unit alone is enough to add an entry, even when the
                    // numbers match.
                    if (first.Timeout != second.Timeout || first.TimeoutUnit != second.TimeoutUnit)
                    {
                        var diff = baseDiff.Clone();
                        var waitTimeoutProp = $"{GetR(AM.TriggersBehaviorWaitFor)} {R.CommonSeparator} {GetR(AM.TriggersBehaviorWaitTimeout)}";

                        // A timeout of zero counts as switched off. For example, 0 to 30 passes
                        // true and 30 to 0 passes false, so the change is reported as enabling or
                        // disabling. Negative values fall through to the value comparison.
                        if ((second.Timeout == 0 && first.Timeout >= 1) || (second.Timeout >= 1 && first.Timeout == 0))
                        {
                            diff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled,
                                propName, waitTimeoutProp, BoolToEnabledString(first.Timeout == 0));
                        }
                        else
                        {
                            // Reached when both timeouts are nonzero or both are zero with
                            // different units, for example 5 seconds to 5 minutes.
                            diff.FirstValue = GetTimeUnit((int)first.Timeout, first.TimeoutUnit);
                            diff.SecondValue = GetTimeUnit((int)second.Timeout, second.TimeoutUnit);
                            diff.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                propName, GetR(AM.TriggersBehaviorWaitTimeout), diff.FirstValue, diff.SecondValue);
                        }

                        Differences.Add(diff);
                    }

                    if (first.IgnoreExistingCondition != second.IgnoreExistingCondition)
                    {
                        var diff = baseDiff.Clone();
                        var atStartupProp = $"{GetR(AM.TriggersBehaviorWaitFor)} {R.CommonSeparator} {GetR(AM.TriggersBehaviorAtStartup)}";
                        // The flag is the inverse of the second trigger's ignore setting, so
                        // at-startup reads as enabled when the second trigger stops ignoring an
                        // existing condition.
                        diff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled,
                            propName, atStartupProp, BoolToEnabledString(!second.IgnoreExistingCondition));
                        Differences.Add(diff);
                    }

                    if (first.TriggerAfter != second.TriggerAfter)
                    {
                        var diff = baseDiff.Clone();
                        var triggerAfterProp = $"{GetR(AM.TriggersBehaviorWaitFor)} {R.CommonSeparator} {GetR(AM.TriggersBehaviorAfterMet)}";

                        // A count of 1 is treated as the off state. For example, 1 to 3 passes
                        // true and 3 to 1 passes false. Counts of 0 or less, or two counts above 1
                        // such as 2 and 5, are shown as "2 times" against "5 times".
                        if ((second.TriggerAfter == 1 && first.TriggerAfter > 1) || (second.TriggerAfter > 1 && first.TriggerAfter == 1))
                        {
                            diff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled,
                                propName, triggerAfterProp, BoolToEnabledString(first.TriggerAfter == 1));
                        }
                        else
                        {
                            diff.FirstValue = $"{first.TriggerAfter} {AM.CommonTimes}";
                            diff.SecondValue = $"{second.TriggerAfter} {AM.CommonTimes}";
                            diff.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                propName, GetR(AM.TriggersBehaviorAfterMet), diff.FirstValue, diff.SecondValue);
                        }

                        Differences.Add(diff);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The wrapper's key includes the trigger type. Entries added before the failure
                // stay in the list, and one more entry is added to mark the behavior comparison as
                // failed.
                var ex2 = new RevisionsException($"BelveNex.Revisions.Condition.{first.TriggerType}.Behavior", ex);
                ExceptionManager.HandleException(ex2);
                var diff = baseDiff.Clone();
                diff.Description = string.Format(Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, propName);
                Differences.Add(diff);
            }
        }
    }
}
