/*
 * Compares the idle period of two idle trigger constructs and appends Difference entries for any
 * change, cloned from a template that carries both IDs and the IdleTrigger type name. An
 * empty/non-empty mismatch gives one entry, and two empty triggers give none. For two non-empty
 * triggers, delay and measure are checked together in a try block, and then AddBehaviorDifferences
 * runs.
 */
using BelveNex.Constructs.v11;
using Idle = BelveNex.Resources.Triggers.Idle;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Conditions.R;
namespace BelveNex.Revisions
{
    /// <summary>
    /// Compare Idle Triggers
    /// </summary>
    class IdleTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// Compare properties of the condition
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both objects must be IdleTriggerConstruct; otherwise the as cast gives null and
            // reading ID throws outside the try.
            IdleTriggerConstruct idleTrigger1 = this.m_FirstObject as IdleTriggerConstruct;
            IdleTriggerConstruct idleTrigger2 = this.m_SecondObject as IdleTriggerConstruct;

            Difference difference = new Difference();
            difference.FirstObjectID = idleTrigger1.ID;
            difference.SecondObjectID = idleTrigger2.ID;
            difference.TypeName = ConstructType.IdleTrigger.ToString();

            string type = string.Empty;
            string format = R.ConditionPropertyChildPropertyChanged;

            // Empty-state changes record the IDs as values and skip the period comparison and
            // behavior comparison.
            if (idleTrigger1.Empty && !idleTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = idleTrigger1.ID;
                newDiff.SecondValue = idleTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetNotEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!idleTrigger1.Empty && idleTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = idleTrigger1.ID;
                newDiff.SecondValue = idleTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!idleTrigger1.Empty && !idleTrigger2.Empty)
            {
                try
                {
                    // type is assigned inside the try, so if GetR throws, the error entry is
                    // formatted with the empty initial value.
                    type = GetR(Idle.R.UiGeneral);

                    //Delay
                    if (idleTrigger1.Delay != idleTrigger2.Delay || idleTrigger1.Measure != idleTrigger2.Measure)
                    {
                        // Delay and Measure form one period, so a change in either yields one
                        // entry; FirstValue and SecondValue hold only Delay, so with Delay 5 on
                        // both sides and a different Measure both values read "5" and the change
                        // appears only in the description built from GetTimeUnit.
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = idleTrigger1.Delay.ToString();
                        newDiff.SecondValue = idleTrigger2.Delay.ToString();
                        string tu1 = GetTimeUnit(idleTrigger1.Delay, idleTrigger1.Measure);
                        string tu2 = GetTimeUnit(idleTrigger2.Delay, idleTrigger2.Measure);
                        newDiff.Description = string.Format(format, type, GetR(Idle.R.TriggersIdleGeneralPeriod), tu1, tu2);
                        this.Differences.Add(newDiff);
                    }
                }
                catch (System.Exception ex)
                {
                    // Logs the failure with a fixed context string and records one error entry
                    // without values.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.Idle", ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, type);
                    this.Differences.Add(newDiff);
                }
                // Runs only for two non-empty triggers, after the period check has completed or
                // failed.
                this.AddBehaviorDifferences();
            }
        }
    }
}
