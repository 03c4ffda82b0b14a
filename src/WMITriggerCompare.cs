/*
 * Compares two WMI trigger constructs and records each detected change as a Difference in the
 * Differences collection. CompareFinalTypes casts both compared objects and builds a template
 * Difference that carries both IDs and the type name. Each recorded entry starts as a clone of
 * that template. When exactly one side is empty, a single emptiness difference is recorded. When
 * both are empty, nothing is recorded. Only when both are non-empty are the individual properties
 * compared, after which AddBehaviorDifferences runs.
 */
using System;
using BelveNex.Utilities.v11;
using ConditionsR = BelveNex.Resources.Revisions.Conditions.R;
using Metadata = BelveNex.Resources.Revisions.Metadata.R;
using R = BelveNex.Resources.Triggers.WMI.R;
using BelveNex.Constructs.v11;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Relies on m_FirstObject, m_SecondObject, Differences, GetR and StaticBoolToAddedRemoved,
    /// none of which are declared here, so they must come from TriggerBaseCompare.
    /// </summary>
    class WMITriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// Produces no return value; every result is appended to Differences, so the caller reads
        /// that collection after this runs.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both objects must be WMITriggerConstruct; otherwise the as casts yield null and
            // reading ID below throws before the try block is reached.
            WMITriggerConstruct WMI1 = m_FirstObject as WMITriggerConstruct;
            WMITriggerConstruct WMI2 = m_SecondObject as WMITriggerConstruct;
            // The template's IDs and TypeName are shared by every difference recorded in this
            // call, while values and descriptions are set on each clone.
            var metaTemplate = new BelveNex.Constructs.v11.Difference();
            metaTemplate.FirstObjectID = WMI1.ID;
            metaTemplate.SecondObjectID = WMI2.ID;
            metaTemplate.TypeName = BelveNex.Constructs.v11.ConstructType.WMITrigger.ToString();
            string baseDescription = string.Empty;
            // This format receives four arguments in order: the base description, the property
            // label, the first value and the second value.
            string defaultFormat = ConditionsR.ConditionPropertyChildPropertyChanged;

            // In the emptiness cases the recorded values are the two construct IDs, not property
            // values.
            if (WMI1.Empty && !WMI2.Empty)
            {
                BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                diff.FirstValue = WMI1.ID;
                diff.SecondValue = WMI2.ID;
                diff.Description = ConditionsR.ConditionPropertySetNotEmpty;
                Differences.Add(diff);
            }
            else if(!WMI1.Empty && WMI2.Empty)
            {
                BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                diff.FirstValue = WMI1.ID;
                diff.SecondValue = WMI2.ID;
                diff.Description = ConditionsR.ConditionPropertySetEmpty;
                Differences.Add(diff);
            }
            else if (!WMI1.Empty && !WMI2.Empty)
            {
                try
                {
                    // Assigned inside the try so the catch message can reuse it; if GetR throws
                    // here, the error message is formatted with the empty string.
                    baseDescription = GetR(R.UiGeneral);
                    if (WMI1.WQLQuery != WMI2.WQLQuery)
                    {
                        BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                        diff.FirstValue = WMI1.WQLQuery.ToString();
                        diff.SecondValue = WMI2.WQLQuery.ToString();
                        diff.Description = string.Format
                        (
                            defaultFormat
                            , baseDescription
                            , GetR(R.WQL)
                            , diff.FirstValue
                            , diff.SecondValue
                        );
                        Differences.Add(diff);
                    }
                    if (WMI1.Namespace != WMI2.Namespace)
                    {
                        BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                        diff.FirstValue = WMI1.Namespace.ToString();
                        diff.SecondValue = WMI2.Namespace.ToString();
                        diff.Description = string.Format
                        (
                            defaultFormat
                            , baseDescription
                            , GetR(R.Namespace)
                            , diff.FirstValue
                            , diff.SecondValue
                        );
                        Differences.Add(diff);
                    }
                    // MachineName is a string, and != compares text, so a change in letter case
                    // alone counts as a difference.
                    if (WMI1.MachineName != WMI2.MachineName)
                    {
                        BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                        diff.FirstValue = WMI1.MachineName;
                        diff.SecondValue = WMI2.MachineName;
                        string description = $"'{baseDescription} {Metadata.Separator} {GetR(R.UseRemote)}'";
                        // Three branches classify the change. "" to "SRV01" is reported as added,
                        // "SRV01" to "" as removed, and two different non-empty names as a value
                        // change. A null on one side and "" on the other passes != but matches no
                        // branch, so that difference is added with whatever Description the clone
                        // carries.
                        if (string.IsNullOrEmpty(WMI1.MachineName) && !string.IsNullOrEmpty(WMI2.MachineName))
                        {
                            diff.Description = string.Format
                                (
                                    Metadata.ObjectBinaryChange
                                    , description
                                    , StaticBoolToAddedRemoved(true)
                                );
                        }
                        if (!string.IsNullOrEmpty(WMI1.MachineName) && string.IsNullOrEmpty(WMI2.MachineName))
                        {
                            diff.Description = string.Format
                                (
                                    Metadata.ObjectBinaryChange
                                    , description
                                    , StaticBoolToAddedRemoved(false)
                                );
                        }
                        if (!string.IsNullOrEmpty(WMI1.MachineName) && !string.IsNullOrEmpty(WMI2.MachineName))
                        {
                            diff.Description = string.Format
                                (
                                    defaultFormat
                                    , baseDescription
                                    , GetR(R.UseRemote)
                                    , diff.FirstValue
                                    , diff.SecondValue
                                );
                        }
                        Differences.Add(diff);
                    }
                    if (WMI1.Username != WMI2.Username)
                    {
                        BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                        diff.FirstValue = WMI1.Username;
                        diff.SecondValue = WMI2.Username;
                        string description = $"'{baseDescription} {Metadata.Separator} {GetR(R.UseSpecifiedUser)}'";
                        // Username is classified with the same added, removed and changed scheme
                        // as MachineName, including the null-versus-empty case that matches no
                        // branch.
                        if (string.IsNullOrEmpty(WMI1.Username) && !string.IsNullOrEmpty(WMI2.Username))
                        {
                            diff.Description = string.Format(
                                    Metadata.ObjectBinaryChange
                                    , description
                                    , StaticBoolToAddedRemoved(true));
                        }
                        if (!string.IsNullOrEmpty(WMI1.Username) && string.IsNullOrEmpty(WMI2.Username))
                        {
                            diff.Description = string.Format(
                                    Metadata.ObjectBinaryChange
                                    , description
                                    , StaticBoolToAddedRemoved(false)
                                );
                        }
                        if (!string.IsNullOrEmpty(WMI1.Username) && !string.IsNullOrEmpty(WMI2.Username))
                        {
                            // The label joins two resource strings, so the description names the
                            // username as a child of the specified-user setting.
                            string userPropertyName = $"{GetR(R.UseSpecifiedUser)} {Metadata.Separator} {GetR(R.Username)}";
                            diff.Description = string.Format
                                (
                                    defaultFormat
                                    , baseDescription
                                    , userPropertyName
                                    , diff.FirstValue
                                    , diff.SecondValue
                                );
                        }
                        Differences.Add(diff);
                    }
                    // A password change is considered only when both sides have a username, so a
                    // password that differs while either username is empty is never reported.
                    if (WMI1.Password != WMI2.Password)
                    {
                        if (!string.IsNullOrEmpty(WMI1.Username) && !string.IsNullOrEmpty(WMI2.Username))
                        {
                            BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                            diff.FirstValue = WMI1.Password.ToString();
                            diff.SecondValue = WMI2.Password.ToString();
                            // The stored strings differ at this point, but the difference is added
                            // only when StringManager.CompareDecyptedBelveNexString returns false;
                            // the 12 and false arguments are passed as given.
                            if (!StringManager.CompareDecyptedBelveNexString(diff.FirstValue, diff.SecondValue, 12, false))
                            {
                                string userPropertyName = $"{GetR(R.UseSpecifiedUser)} {Metadata.Separator} {GetR(R.Password)}";
                                // This format takes only the base description and the label, so no
                                // password values appear in the description text.
                                diff.Description = string.Format(ConditionsR.ConditionPropertyChildPropertyEncrypted, baseDescription, userPropertyName);
                                Differences.Add(diff);
                            }
                        }
                    }
                    // The interval values are recorded as text through ToString, so the
                    // description shows them in their default string form.
                    if (WMI1.IntervalInSeconds != WMI2.IntervalInSeconds)
                    {
                        BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                        diff.FirstValue = WMI1.IntervalInSeconds.ToString();
                        diff.SecondValue = WMI2.IntervalInSeconds.ToString();
                        diff.Description = string.Format
                        (
                            defaultFormat
                            , baseDescription
                            , GetR(R.Interval)
                            , diff.FirstValue
                            , diff.SecondValue
                        );
                        Differences.Add(diff);
                    }

                }
                catch (Exception ex)
                {
                    // Any exception in the property checks is handed to ExceptionManager and
                    // replaced by one generic error difference. Differences added before the
                    // failure stay in the collection, and the checks after the failing one are
                    // skipped.
                    ExceptionManager.HandleException(new RevisionsException("BelveNex.Revisions.Condition.WMI", ex));
                    BelveNex.Constructs.v11.Difference diff = metaTemplate.Clone();
                    diff.Description = string.Format(Metadata.DifferenceReportingErrorMessage, baseDescription);
                    Differences.Add(diff);
                }
                // Placed after the try/catch, so behavior differences are still added when a
                // property check fails, but only when both constructs are non-empty.
                AddBehaviorDifferences();
            }
        }
    }
}
