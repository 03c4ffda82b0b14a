/*
 * Compares two event log trigger constructs taken from m_FirstObject and m_SecondObject, and
 * appends one Difference to Differences for each change it finds. A template Difference holding
 * both IDs and the type name is cloned for every entry. If exactly one trigger is Empty, a single
 * set-empty or set-not-empty entry is recorded. If both are Empty, nothing is recorded. Otherwise
 * log type, source, event type, category and description are compared inside one try block, and
 * AddBehaviorDifferences runs afterwards, even when that block failed.
 */
using BelveNex.Constructs.v11;
using EventLog = BelveNex.Resources.Triggers.EventLog;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Conditions.R;
namespace BelveNex.Revisions
{
    /// <summary>
    /// Compare Event Log Triggers
    /// </summary>
    class EventLogTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// Compare properties of the condition
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both objects must be EventLogTriggerConstruct: if either is not, the as cast yields
            // null, and reading ID below throws outside any try block.
            EventLogTriggerConstruct eventLogTrigger1 = this.m_FirstObject as EventLogTriggerConstruct;
            EventLogTriggerConstruct eventLogTrigger2 = this.m_SecondObject as EventLogTriggerConstruct;

            // Template that every recorded difference is cloned from, so each entry carries both
            // object IDs and the EventLogTrigger type name without setting them again.
            Difference difference = new Difference();
            difference.FirstObjectID = eventLogTrigger1.ID;
            difference.SecondObjectID = eventLogTrigger2.ID;
            difference.TypeName = ConstructType.EventLogTrigger.ToString();

            // type is filled inside the try, so if GetR throws first, the error entry in the catch
            // is formatted with an empty section name; format is the four-argument pattern
            // (section, property, old value, new value) shared by every property check.
            string type = string.Empty;
            string format = R.ConditionPropertyChildPropertyChanged;

            // An empty-to-filled or filled-to-empty change is reported as one entry whose values
            // are the IDs, and property comparison is skipped; when both are empty, no branch
            // matches and no entry or behavior comparison follows.
            if (eventLogTrigger1.Empty && !eventLogTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = eventLogTrigger1.ID;
                newDiff.SecondValue = eventLogTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetNotEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!eventLogTrigger1.Empty && eventLogTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = eventLogTrigger1.ID;
                newDiff.SecondValue = eventLogTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!eventLogTrigger1.Empty && !eventLogTrigger2.Empty)
            {
                // Entries added before an exception stay in Differences; the catch only appends
                // one extra error entry, so a failure partway through gives partial results plus
                // the error.
                try
                {
                    type = GetR(EventLog.R.UiGeneral);

                    //Log Type
                    if (eventLogTrigger1.LogType != eventLogTrigger2.LogType)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = eventLogTrigger1.LogType.ToString();
                        newDiff.SecondValue = eventLogTrigger2.LogType.ToString();
                        newDiff.Description = string.Format(format, type, GetR(EventLog.R.Log), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Event Source
                    if (eventLogTrigger1.EventSource != eventLogTrigger2.EventSource)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = eventLogTrigger1.EventSource.ToString();
                        newDiff.SecondValue = eventLogTrigger2.EventSource.ToString();
                        newDiff.Description = string.Format(format, type, GetR(EventLog.R.Source), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Event Type
                    if (eventLogTrigger1.EventType != eventLogTrigger2.EventType)
                    {
                        Difference newDiff = difference.Clone();
                        // Event type goes through EventLogTriggerEventTypeString for display,
                        // while the other properties use plain ToString.
                        newDiff.FirstValue = this.EventLogTriggerEventTypeString(eventLogTrigger1.EventType);
                        newDiff.SecondValue = this.EventLogTriggerEventTypeString(eventLogTrigger2.EventType);
                        newDiff.Description = string.Format(format, type, GetR(EventLog.R.Type), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Category
                    if (eventLogTrigger1.EventCategory != eventLogTrigger2.EventCategory)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = eventLogTrigger1.EventCategory.ToString();
                        newDiff.SecondValue = eventLogTrigger2.EventCategory.ToString();
                        newDiff.Description = string.Format(format, type, GetR(EventLog.R.Category), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Description
                    if (eventLogTrigger1.EventDescription != eventLogTrigger2.EventDescription)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = eventLogTrigger1.EventDescription.ToString();
                        newDiff.SecondValue = eventLogTrigger2.EventDescription.ToString();
                        newDiff.Description = string.Format(format, type, GetR(EventLog.R.Description), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }
                }
                catch (System.Exception ex)
                {
                    // The fixed context string identifies this comparer in the exception passed to
                    // ExceptionManager.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.EventLog", ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    // The error entry has IDs and type name from the template but no FirstValue or
                    // SecondValue.
                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, type);
                    this.Differences.Add(newDiff);
                }

                // Called only when both triggers are non-empty, after the property block has
                // finished or failed.
                this.AddBehaviorDifferences();
            }
        }
    }
}
