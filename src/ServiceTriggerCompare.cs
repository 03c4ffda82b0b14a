/*
 * Reports differences between two service triggers with the same template-and-clone pattern and
 * emptiness rules used for schedule triggers. When both sides hold data, the action, service name
 * and started flag are compared independently inside one try block. AddBehaviorDifferences then
 * adds the behavior and restart entries outside that block, so they are still produced after a
 * failure in the general section.
 */
using System;
using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Conditions.R;
using D = BelveNex.Resources.Revisions.Metadata.R;
using Service = BelveNex.Resources.Triggers.Service;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Supplies the service-specific step of TriggerBaseCompare, using the inherited objects and
    /// Differences list.
    /// </summary>
    class ServiceTriggerCompare : TriggerBaseCompare
    {
        protected override void CompareFinalTypes()
        {
            // The as casts give null for any other type, which would throw at X.ID outside the try
            // block.
            ServiceTriggerConstruct X = m_FirstObject as ServiceTriggerConstruct;
            ServiceTriggerConstruct Y = m_SecondObject as ServiceTriggerConstruct;
            Difference difference = new Difference();
            difference.FirstObjectID = X.ID;
            difference.SecondObjectID = Y.ID;
            difference.TypeName = ConstructType.ServiceTrigger.ToString();
            // Starts empty so the error entry can still be formatted if GetR throws before title
            // is set.
            string title = String.Empty;
            // All three general entries share this changed-value format.
            string format = R.ConditionPropertyChildPropertyChanged;
            if (X.Empty && !Y.Empty)
            {
                Difference nDifference = difference.Clone();
                nDifference.FirstValue = X.ID;
                nDifference.SecondValue = Y.ID;
                nDifference.Description = R.ConditionPropertySetNotEmpty;
                Differences.Add(nDifference);
            }
            else if (!X.Empty && Y.Empty)
            {
                Difference nDifference = difference.Clone();
                nDifference.FirstValue = X.ID;
                nDifference.SecondValue = Y.ID;
                nDifference.Description = R.ConditionPropertySetEmpty;
                Differences.Add(nDifference);
            }
            else if (!X.Empty && !Y.Empty)
            {
                //General UI
                try
                {
                    title = GetR(Service.R.UiGeneral);
                    if (X.Action != Y.Action)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = ServiceTriggerActionString(X.Action);
                        nDifference.SecondValue = ServiceTriggerActionString(Y.Action);
                        nDifference.Description = string.Format(format, title, GetR(Service.R.TriggersServiceAction),
                            nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                    if (X.ServiceName != Y.ServiceName)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = X.ServiceName;
                        nDifference.SecondValue = Y.ServiceName;
                        nDifference.Description = string.Format(format, title, GetR(Service.R.TriggersServiceGeneralName),
                            nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                    // The started flag is shown as enabled or disabled text.
                    if (X.Started != Y.Started)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = BoolToEnabledString(X.Started);
                        nDifference.SecondValue = BoolToEnabledString(Y.Started);
                        nDifference.Description = string.Format(format, title, GetR(Service.R.TriggersServiceGeneralStarted),
                            nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the schedule sections, the exception id is fixed and does not include
                    // the title.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.Service", ex);
                    ExceptionManager.HandleException(revEx);
                    Difference errorDifference = difference.Clone();
                    errorDifference.Description = string.Format(D.DifferenceReportingErrorMessage, title);
                    Differences.Add(errorDifference);
                }
                //Behavior and Restart
                AddBehaviorDifferences();
            }
        }
    }
}
