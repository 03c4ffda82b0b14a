/*
 * Compares two workflow constructs, one from each of the revision manager's packages, and appends
 * a Difference entry for every change it finds to the inherited Differences list.
 * CompareFinalTypes drives the run in a fixed order: workflow properties, task properties through
 * TaskCompare, default item properties, variables, items, triggers, per-item override properties,
 * link style and finally links. Items, triggers, variables and links are matched by ID into
 * removed, added and shared sets, and only shared pairs get a detail comparison. Each region runs
 * inside its own try/catch, and ProcessException turns a failure into a logged exception plus an
 * error entry, so one failing region does not stop the others. Display names for items and links
 * are built by GetInfoItem and the link-name helpers from whichever package the item lives in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Constructs.v11;
using System.Drawing;
using BelveNex.Utilities.v11;
using RWF = BelveNex.Resources.Revisions.Workflows.R;
using RExcl = BelveNex.Resources.Revisions.Exceptions.R;
using GUI = BelveNex.Resources.SMC.GUI;
using BelveNex.Resources.SMC;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Only CompareFinalTypes is overridden here; m_FirstObject, m_SecondObject, the Differences
    /// list and helpers such as ConstructCompoundName, BoolToEnabledString and
    /// BoolToInheritedOverride come from BaseCompare. Every Compare method below adds its entries
    /// directly to Differences rather than returning them, so the order of calls in
    /// CompareFinalTypes is the order of entries in the result.
    /// </summary>
    internal class WorkflowCompare : BaseCompare
    {
        #region ItemInfo
        /// <summary>
        /// This is for work items. Gets the basic name of the work item and type.
        /// </summary>
        private class ItemInfo
        {
            /// <summary>
            /// The name of the work item
            /// </summary>
            public string ItemName;
            /// <summary>
            /// The type of work item
            /// </summary>
            public string ItemType;
            /// <summary>
            /// Set by GetInfoItem whenever the item displays its label. FormattedName checks this
            /// flag first, so it wins over UsingValue if both were ever true.
            /// </summary>
            public bool UsingLabel = false;
            /// <summary>
            /// Set by GetInfoItem only for unbuilt condition items, so the condition expression is
            /// shown in parentheses instead of quotes. GetInfoItem clears it again when the item
            /// uses a label.
            /// </summary>
            public bool UsingValue = false;

            /// <summary>
            /// Returns the name of the work item inside quotes like 'AN Work Item'. This is appropriate to use when a type is directly preceding this.
            /// If the work item uses a label, then this will return Labled 'Labled Work Item'.
            /// </summary>
            public string FormattedName
            {
                // Three output shapes are chosen by the flags: labeled, expression in parentheses,
                // or plain quoted name. Callers insert this right after the item type in their
                // format strings.
                get
                {
                    if (UsingLabel)
                    {
                        // A labeled item keeps its quotes even when the label is blank, so an
                        // empty label yields the labeled text followed by a pair of empty quotes
                        // rather than nothing.
                        return string.Format("{0} '{1}'", RWF.WFItem_Labeled, string.IsNullOrWhiteSpace(ItemName) ? "" : ItemName);
                    }
                    else if (UsingValue)
                    {
                        // No blank check here: an unbuilt condition with no expression gets an
                        // empty ItemName from GetInfoItem and therefore renders as "()".
                        return string.Format("({0})", ItemName);
                    }
                    else
                    {
                        // A blank plain name returns an empty string, not "''". Callers then
                        // collapse the double space this leaves in their format strings with
                        // Replace("  ", " "), and ConstructLinkName removes any leftover " ''".
                        if (string.IsNullOrWhiteSpace(ItemName))
                        {
                            return "";
                        }
                        else
                        {
                            // Example: ItemName Backup gives 'Backup', which reads naturally after
                            // a type word such as Task.
                            return string.Format("'{0}'", ItemName);
                        }
                    }
                }
            }
        }
        #endregion

        #region private fields

        /// <summary>
        /// Gives access to both packages and is used to resolve property constructs, automation
        /// constructs and workflow item constructs by ID and to turn agent IDs into agent names.
        /// Every comparison depends on it, so it must not be null.
        /// </summary>
        private RevisionManager m_CompareManager;
        /// <summary>
        /// Template for entries that carry no pair of IDs up front: added or removed variables,
        /// items, triggers and links, and the error entries from ProcessException. The shown code
        /// only clones it and sets fields on the clones, so each clone starts out blank.
        /// </summary>
        private Difference BaseDiff = new Difference();

        /// <summary>
        /// Joined with a section name in ProcessException to name the exception, giving names of
        /// the form prefix.section.
        /// </summary>
        private string m_ExceptionPrefix = "BelveNex.Revisions.WorkflowCompare";

        #endregion

        /// <summary>
        /// Default Constructor
        /// </summary>
        public WorkflowCompare(RevisionManager manager)
        {
            // The manager is stored once; nothing here replaces it, and every comparison method
            // reads packages and lookups through it.
            m_CompareManager = manager;
        }

        #region Compare

        /// <summary>
        /// Entry point for comparing two workflows. Compare a First WorkFlowConstruct
        ///  to a Second WorkFlowConstruct.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // The as casts give null for any other construct type, and the ID reads below would
            // then throw; this method has no try/catch of its own, so such an exception leaves the
            // whole comparison.
            WorkFlowConstruct FirstWF = m_FirstObject as WorkFlowConstruct;
            WorkFlowConstruct SecondWF = m_SecondObject as WorkFlowConstruct;

            // This template carries both workflow IDs and the workflow's type name; in this method
            // it is cloned only for the link-style entry further down.
            Difference BaseCompareDiff = new Difference();
            BaseCompareDiff.FirstObjectID = FirstWF.ID;
            BaseCompareDiff.SecondObjectID = SecondWF.ID;
            BaseCompareDiff.TypeName = FirstWF.Type.ToString();

            // Property constructs are found by parent workflow ID, each in its own package. Either
            // result may be null when a side has none, and CompareDefaultWorkflowProperties
            // handles null on either side.
            WorkflowPropertiesConstruct FwflowProps = (WorkflowPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(FirstWF.ID, ConstructType.WorkFlowPropertiesConstruct, m_CompareManager.FirstPackage);
            WorkflowPropertiesConstruct SwflowProps = (WorkflowPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(SecondWF.ID, ConstructType.WorkFlowPropertiesConstruct, m_CompareManager.SecondPackage);
            // Workflow-level properties are compared first, so their entries come before task,
            // item and variable entries in Differences.
            CompareDefaultWorkflowProperties(FwflowProps, SwflowProps);

            TaskPropertiesConstruct FtaskProps = (TaskPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(FirstWF.ID, ConstructType.TaskPropertiesConstruct, m_CompareManager.FirstPackage);
            TaskPropertiesConstruct StaskProps = (TaskPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(SecondWF.ID, ConstructType.TaskPropertiesConstruct, m_CompareManager.SecondPackage);
            // Unlike the other comparisons, TaskCompare returns its entries, and they are appended
            // here in one step.
            this.Differences.AddRange(TaskCompare.CompareTaskProperties(FtaskProps, StaskProps, false));

            WorkflowItemPropertiesConstruct FwflowItemProps = (WorkflowItemPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(FirstWF.ID, ConstructType.WorkFlowItemPropertiesConstruct, m_CompareManager.FirstPackage);
            WorkflowItemPropertiesConstruct SwflowItemProps = (WorkflowItemPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(SecondWF.ID, ConstructType.WorkFlowItemPropertiesConstruct, m_CompareManager.SecondPackage);
            // The empty prefix marks these as the workflow-wide item defaults; the per-item
            // override comparison further down passes a prefix that names the item.
            CompareWorkflowItemProperties(FwflowItemProps, SwflowItemProps, "");

            // Variables are keyed by ID so the two sides can be matched. Dictionary.Add throws
            // ArgumentException on a duplicate ID, and nothing in this method catches it.
            Dictionary<string, VariableConstruct> FirstVariables = new Dictionary<string, VariableConstruct>();
            Dictionary<string, VariableConstruct> SecondVariables = new Dictionary<string, VariableConstruct>();

            foreach (VariableConstruct var in FirstWF.Variables)
            {
                FirstVariables.Add(var.ID, (var));
            }

            foreach (VariableConstruct var in SecondWF.Variables)
            {
                SecondVariables.Add(var.ID, (var));
            }

            // Name, value, description and type changes of shared variables are reported by this
            // call, as well as added and removed variables.
            CompareWorkflowVariablesArrsDatasets(FirstVariables, SecondVariables);
            // These dictionaries are handed to CompareWorkflowItems, which removes the unmatched
            // IDs from them while reporting added and removed items.
            Dictionary<string, WorkFlowItemConstruct> FirstWorkflowItems = new Dictionary<string, WorkFlowItemConstruct>();
            Dictionary<string, WorkFlowItemConstruct> SecondWorkflowItems = new Dictionary<string, WorkFlowItemConstruct>();

            foreach (WorkFlowItemConstruct wfitem in FirstWF.Items)
                FirstWorkflowItems.Add(wfitem.ID, wfitem);

            foreach (WorkFlowItemConstruct wfitem in SecondWF.Items)
                SecondWorkflowItems.Add(wfitem.ID, wfitem);

            // Items present on only one side are reported as added or removed; shared items go on
            // to CompareWorkflowItemDetails.
            CompareWorkflowItems(FirstWorkflowItems, SecondWorkflowItems);

            // Triggers get their own dictionaries and the same add, remove and detail pattern as
            // items.
            Dictionary<string, WorkFlowTriggerConstruct> FirstWorkFlowTriggers = new Dictionary<string, WorkFlowTriggerConstruct>();
            Dictionary<string, WorkFlowTriggerConstruct> SecondWorkFlowTriggers = new Dictionary<string, WorkFlowTriggerConstruct>();

            foreach (WorkFlowTriggerConstruct wfitem in FirstWF.Triggers)
                FirstWorkFlowTriggers.Add(wfitem.ID, wfitem);

            foreach (WorkFlowTriggerConstruct wfitem in SecondWF.Triggers)
                SecondWorkFlowTriggers.Add(wfitem.ID, wfitem);

            // Triggers are compared after items, so trigger entries follow all item entries in
            // Differences.
            CompareWorkflowTriggers(FirstWorkFlowTriggers, SecondWorkFlowTriggers);

            // Fresh dictionaries are built because the earlier ones were trimmed in place; these
            // hold items and triggers together so both kinds get their per-item override
            // properties compared.
            FirstWorkflowItems = GetWFItemConstructsDictionaryForProperties(FirstWF);
            SecondWorkflowItems = GetWFItemConstructsDictionaryForProperties(SecondWF);

            foreach (WorkFlowItemConstruct FirstWorkflowItem in FirstWorkflowItems.Values)
            {
                // Only IDs found on both sides are compared here, since an added or removed item
                // was already reported as a whole.
                if (SecondWorkflowItems.ContainsKey(FirstWorkflowItem.ID))
                {
                    // The item's type and name come from the first package, so an item renamed
                    // between revisions is identified by its old name in the override entries.
                    ItemInfo info = GetInfoItem(FirstWorkflowItem, m_CompareManager.FirstPackage);
                    // The prefix names the item for every override entry. Example: an item of type
                    // Task named Backup gives WFItem, Separator, Task 'Backup', Separator, then a
                    // trailing space so the following text starts cleanly.
                    string prefix = string.Format("{0} {1} {2} '{3}' {1} ", RWF.WFItem, RWF.Separator, info.ItemType, info.ItemName);

                    // Both lookups use the first item's ID; that is correct because the key
                    // matched in both dictionaries. Either side may have no override construct and
                    // come back null.
                    WorkflowItemPropertiesConstruct FirstOverride = m_CompareManager.ResolveWIPropertiesConstructByWIConstructId(FirstWorkflowItem.ID, RevisionManager.PackageIdentifier.FirstPackage);
                    WorkflowItemPropertiesConstruct SecondOverride = m_CompareManager.ResolveWIPropertiesConstructByWIConstructId(FirstWorkflowItem.ID, RevisionManager.PackageIdentifier.SecondPackage);
                    CompareWorkflowItemProperties(FirstOverride, SecondOverride, prefix);
                }
            }

            Dictionary<string, WorkFlowLinkConstruct> FirstWorkFlowLinks = new Dictionary<string, WorkFlowLinkConstruct>();
            Dictionary<string, WorkFlowLinkConstruct> SecondWorkFlowLinks = new Dictionary<string, WorkFlowLinkConstruct>();

            // Link style is a single workflow-level setting, so a change in it yields one entry
            // before any per-link comparison runs.
            if (FirstWF.LinkType != SecondWF.LinkType)
            {
                // Cloning the template gives the entry both workflow IDs without changing the
                // template.
                Difference styleDifference = BaseCompareDiff.Clone();
                styleDifference.FirstValue = GetLinkLayoutName(FirstWF.LinkType);
                styleDifference.SecondValue = GetLinkLayoutName(SecondWF.LinkType);
                // The description is filled with the display names just computed, not with the raw
                // enum values.
                styleDifference.Description = string.Format(RWF.FC_Arrow_StyleChanged, styleDifference.FirstValue, styleDifference.SecondValue);

                this.Differences.Add(styleDifference);
            }

            // The loop variables are named like items but hold links; links are keyed by ID like
            // the other collections.
            foreach (WorkFlowLinkConstruct FirstWorkflowItem in FirstWF.Links)
                FirstWorkFlowLinks.Add(FirstWorkflowItem.ID, FirstWorkflowItem);

            foreach (WorkFlowLinkConstruct SecondWorkflowItem in SecondWF.Links)
                SecondWorkFlowLinks.Add(SecondWorkflowItem.ID, SecondWorkflowItem);

            // Links are compared last, after every item and trigger has been reported.
            CompareWorkflowLinks(FirstWorkFlowLinks, SecondWorkFlowLinks);
        }

        /// <summary>
        /// Three sections are compared in order: default agent, error notification and timeout.
        /// Each follows one pattern: both null returns early, one side null reports the section as
        /// overridden or inherited, a differing Specified flag reports that switch, and only when
        /// both sides specify the section are its settings compared. Each section has its own
        /// try/catch so a failure in one still lets the next run.
        /// </summary>
        private void CompareDefaultWorkflowProperties(WorkflowPropertiesConstruct FirstObject, WorkflowPropertiesConstruct SecondObject)
        {
            Difference baseCompareDiff = new Difference();
            string key = string.Empty;
            string checkBoxKey = string.Empty;
            // Format used for on/off style changes; it is filled with a property name and a state.
            string strAbled = RWF.WF_Property_Abled_Quoted;
            // Format used for value changes; it is filled with a property name, the old value and
            // the new value.
            string strChanged = RWF.WF_Props_Changed_Generic;
            // The group title is used only to name the region when an exception is recorded.
            string workflowProperties = GetR(GUI.R.PropertiesGroupingWorkflowProperties);
            try
            {
                #region initializing

                // With neither side present there is nothing to report. Every section below relies
                // on this: one side may be null, but the final branches of each section assume
                // both are set.
                if (FirstObject == null
                    && SecondObject == null)
                    return;

                baseCompareDiff = new Difference();
                // Every entry cloned from this template gets the workflow properties construct
                // type as its TypeName and whichever IDs exist.
                baseCompareDiff.TypeName = ConstructType.WorkFlowPropertiesConstruct.ToString();
                if (FirstObject != null)
                    baseCompareDiff.FirstObjectID = FirstObject.ID;
                if (SecondObject != null)
                    baseCompareDiff.SecondObjectID = SecondObject.ID;

                #endregion
            }
            catch (Exception ex)
            {
                // If the template cannot be prepared, all three sections would fail the same way,
                // so the method records one error and stops.
                ProcessException(workflowProperties, ex);
                //don't continue in this run.
                return;
            }

            #region default agent props

            try
            {
                #region DefaultAgentProperties

                // The key doubles as the property name in the descriptions of this section.
                key = GetR(GUI.R.PropertyUCsWorkFlowUcsDefaultAgentUC);

                Difference dif = baseCompareDiff.Clone();
                // With only the second side present, a change is reported only if the second side
                // specifies the section; an unspecified section means both sides use the inherited
                // settings.
                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.DefaultAgentPropertiesSpecified)
                    {
                        //has a default agent id
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.DefaultAgentPropertiesSpecified);
                        // The state word comes straight from RWF.Overriden, since reaching this
                        // line means the second side specifies the section.
                        dif.Description = string.Format(strAbled, key, RWF.Overriden);

                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    // With the second construct missing, the section is described as inherited,
                    // and the first side's flag is kept as FirstValue.
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.DefaultAgentPropertiesSpecified);
                    dif.Description = string.Format(strAbled, key, RWF.Inherited);

                    Differences.Add(dif);
                }
                else if (FirstObject.DefaultAgentPropertiesSpecified != SecondObject.DefaultAgentPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.DefaultAgentPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.DefaultAgentPropertiesSpecified);
                    // The description shows the state on the second side, for example the
                    // overridden text when the second side now specifies the section.
                    dif.Description = string.Format(strAbled, key, dif.SecondValue);

                    Differences.Add(dif);
                }
                else
                {
                    //if both specified, compare the details
                    if (FirstObject.DefaultAgentPropertiesSpecified
                        && SecondObject.DefaultAgentPropertiesSpecified)
                    {
                        //just compare the agent id
                        if (FirstObject.DefaultAgentID != SecondObject.DefaultAgentID)
                        {
                            // The compound name is built from a single label, so the entry names
                            // only the default-agent field.
                            string propName = ConstructCompoundName(new string[] { GetR(GUI.R.PropertyUCsWorkFlowUcsDefaultAgentUCDefaultAgentLabel) });
                            dif.FirstValue = m_CompareManager.GetAgentName(FirstObject.DefaultAgentID);
                            dif.SecondValue = m_CompareManager.GetAgentName(SecondObject.DefaultAgentID);
                            dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);
                            Differences.Add(dif);
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                //append the property container name
                string propertyTitle = GetR(GUI.R.PropertiesDefaultAgentTitle);
                // The region name joins the workflow-properties group with this section's title,
                // so the logged name reads group then section.
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, propertyTitle });
                this.ProcessException(exceRegion, ex);
            }

            #endregion

            #region On Error

            try
            {
                // Same four-branch pattern as the default-agent section, applied to the error
                // notification flag.
                key = GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUC);

                // This first clone is used for the flag switch or the email enable/disable entry;
                // later entries in this section clone their own copy.
                Difference dif = baseCompareDiff.Clone();
                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.ErrorNotificationPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.ErrorNotificationPropertiesSpecified);
                        // Here the state word comes from the second side's flag, unlike the
                        // default-agent section, which uses RWF.Overriden directly.
                        dif.Description = string.Format(strAbled, key, dif.SecondValue);

                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.ErrorNotificationPropertiesSpecified);
                    // The missing second construct is again reported as inherited, with the first
                    // side's flag recorded as FirstValue.
                    dif.Description = string.Format(strAbled, key, RWF.Inherited);

                    Differences.Add(dif);
                }
                else if (FirstObject.ErrorNotificationPropertiesSpecified != SecondObject.ErrorNotificationPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.ErrorNotificationPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.ErrorNotificationPropertiesSpecified);
                    dif.Description = string.Format(strAbled, key, dif.SecondValue);

                    Differences.Add(dif);
                }
                else
                {
                    //if both specified, compare the details
                    if (FirstObject.ErrorNotificationPropertiesSpecified
                        && SecondObject.ErrorNotificationPropertiesSpecified)
                    {
                        // The email label is shared by the enable, disable and address entries
                        // below.
                        string emailKey = GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCEmailLabel);

                        // Stays true unless the To address switched between empty and set. When it
                        // switched, one enabled or disabled entry is reported and both address
                        // comparisons below are skipped. Example: To goes from empty to an
                        // address, giving one enabled entry, and a From change in the same
                        // revision is not reported.
                        bool skip = true;

                        if (FirstObject.ErrorNotifyEmailToAddress != SecondObject.ErrorNotifyEmailToAddress)
                        {
                            // An empty To address on the first side and a set one on the second
                            // means email notification was switched on.
                            if (string.IsNullOrEmpty(FirstObject.ErrorNotifyEmailToAddress))
                            {
                                dif.FirstValue = FirstObject.ErrorNotifyEmailToAddress;
                                dif.SecondValue = SecondObject.ErrorNotifyEmailToAddress;
                                dif.Description = string.Format(RWF.WF_Props_changed_Def_Email, key, emailKey, RWF.Enabled);

                                Differences.Add(dif);

                                skip = false;
                            }
                            else if (string.IsNullOrEmpty(SecondObject.ErrorNotifyEmailToAddress))
                            {
                                dif.FirstValue = FirstObject.ErrorNotifyEmailToAddress;
                                dif.SecondValue = SecondObject.ErrorNotifyEmailToAddress;
                                dif.Description = string.Format(RWF.WF_Props_changed_Def_Email, key, emailKey, RWF.Disabled);

                                Differences.Add(dif);

                                skip = false;
                            }
                        }

                        if (skip)
                        {
                            // Reached when both To addresses are set and differ, or are equal. The
                            // raw addresses go into the entry.
                            if (FirstObject.ErrorNotifyEmailToAddress != SecondObject.ErrorNotifyEmailToAddress)
                            {
                                // A fresh clone is needed because the first dif may already be in
                                // Differences; changing it would change that recorded entry.
                                dif = baseCompareDiff.Clone();

                                string propName = ConstructCompoundName(new string[] { key, emailKey, RWF.EmailToAddress });
                                dif.FirstValue = FirstObject.ErrorNotifyEmailToAddress;
                                dif.SecondValue = SecondObject.ErrorNotifyEmailToAddress;
                                dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }

                            // The From address is compared only on this path, so it is reported
                            // only when To did not switch between empty and set.
                            if (FirstObject.ErrorNotifyEmailFromAddress != SecondObject.ErrorNotifyEmailFromAddress)
                            {
                                dif = baseCompareDiff.Clone();

                                string propName = ConstructCompoundName(new string[] { key, emailKey, RWF.EmailFromAddress });
                                dif.FirstValue = FirstObject.ErrorNotifyEmailFromAddress;
                                dif.SecondValue = SecondObject.ErrorNotifyEmailFromAddress;
                                dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }

                        // Each checkbox below re-clones the template so previously added entries
                        // are never changed through a shared reference.
                        dif = baseCompareDiff.Clone();
                        if (FirstObject.ResumeFromFailure != SecondObject.ResumeFromFailure)
                        {
                            string propName = ConstructCompoundName(new string[] { key, GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCResume) });
                            dif.FirstValue = BoolToEnabledString(FirstObject.ResumeFromFailure);
                            dif.SecondValue = BoolToEnabledString(SecondObject.ResumeFromFailure);
                            // The description uses the second side's enabled text, so it says what
                            // the setting is now.
                            dif.Description = string.Format(strAbled, propName, BoolToEnabledString(SecondObject.ResumeFromFailure));

                            Differences.Add(dif);
                        }

                        dif = baseCompareDiff.Clone();
                        if (FirstObject.DisableOnFailure != SecondObject.DisableOnFailure)
                        {
                            // Same shape as the resume entry, for the disable-on-failure checkbox.
                            string propName = ConstructCompoundName(new string[] { key, GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCDisable) });
                            dif.FirstValue = BoolToEnabledString(FirstObject.DisableOnFailure);
                            dif.SecondValue = BoolToEnabledString(SecondObject.DisableOnFailure);
                            dif.Description = string.Format(strAbled, propName, BoolToEnabledString(SecondObject.DisableOnFailure));

                            Differences.Add(dif);
                        }

                        dif = baseCompareDiff.Clone();
                        if (FirstObject.RetryOnFailure != SecondObject.RetryOnFailure)
                        {
                            // Same shape again, for retry-on-failure; when this flag differs, the
                            // retry count and delay are not compared.
                            string propName = ConstructCompoundName(new string[] { key, GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCRetry) });
                            dif.FirstValue = BoolToEnabledString(FirstObject.RetryOnFailure);
                            dif.SecondValue = BoolToEnabledString(SecondObject.RetryOnFailure);
                            dif.Description = string.Format(strAbled, propName, BoolToEnabledString(SecondObject.RetryOnFailure));

                            Differences.Add(dif);
                        }
                        else if (FirstObject.RetryOnFailure)
                        {
                            //because it's always detected false in the subs if it's disabled.
                            dif = baseCompareDiff.Clone();
                            // The count is shown with ToString, so 3 against 5 gives FirstValue 3
                            // and SecondValue 5.
                            if (FirstObject.RetryCount != SecondObject.RetryCount)
                            {
                                string propName = ConstructCompoundName(new string[] { key, GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCRetryTimes) });
                                dif.FirstValue = FirstObject.RetryCount.ToString();
                                dif.SecondValue = SecondObject.RetryCount.ToString();
                                dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }

                            dif = baseCompareDiff.Clone();
                            // The delay is compared and shown the same way as the count, as the
                            // raw number.
                            if (FirstObject.RetryDelay != SecondObject.RetryDelay)
                            {
                                string propName = ConstructCompoundName(new string[] { key, GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCRetryDelay) });
                                dif.FirstValue = FirstObject.RetryDelay.ToString();
                                dif.SecondValue = SecondObject.RetryDelay.ToString();
                                dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }//no else here
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string propertyTitle = GetR(GUI.R.PropertiesOnWorkflowErrorTitle);
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, propertyTitle });
                this.ProcessException(exceRegion, ex);
            }

            #endregion

            #region Timeout

            try
            {
                // The section title serves as the key for this section's descriptions.
                key = GetR(GUI.R.PropertiesTimeoutTitle);

                Difference dif = baseCompareDiff.Clone();

                // Same four-branch pattern as the two sections above, applied to the timeout flag.
                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.TimeoutPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.TimeoutPropertiesSpecified);
                        dif.Description = string.Format(strAbled, key, dif.SecondValue);

                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.TimeoutPropertiesSpecified);
                    // A missing second construct is reported as inherited, as in the other
                    // sections.
                    dif.Description = string.Format(strAbled, key, RWF.Inherited);

                    Differences.Add(dif);
                }
                else if (FirstObject.TimeoutPropertiesSpecified != SecondObject.TimeoutPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.TimeoutPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.TimeoutPropertiesSpecified);
                    dif.Description = string.Format(strAbled, key, dif.SecondValue);

                    Differences.Add(dif);
                }
                else
                {
                    //if both are specified, compare the details
                    if (FirstObject.TimeoutPropertiesSpecified
                        && SecondObject.TimeoutPropertiesSpecified)
                    {
                        // The checkbox label is combined with the section key to name the
                        // timeout-enabled setting.
                        checkBoxKey = GetR(GUI.R.PropertyUCsWorkFlowUcsTimeoutUCUseTimeoutCheckBox);

                        // Turning the timeout off uses the fixed disabled text; the reverse case
                        // is handled by the next branch with the second side's enabled text.
                        if (FirstObject.TimeoutEnabled
                            && !SecondObject.TimeoutEnabled)
                        {
                            string propName = ConstructCompoundName(new string[] { key, checkBoxKey });
                            dif.FirstValue = BoolToEnabledString(FirstObject.TimeoutEnabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TimeoutEnabled);
                            dif.Description = string.Format(strAbled, propName, RWF.Disabled);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.TimeoutEnabled != SecondObject.TimeoutEnabled)
                        {
                            string propName = ConstructCompoundName(new string[] { key, checkBoxKey });
                            dif.FirstValue = BoolToEnabledString(FirstObject.TimeoutEnabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TimeoutEnabled);
                            dif.Description = string.Format(strAbled, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }
                        else
                        {
                            // Reached when both enabled flags match, whether both on or both off.
                            // Value and unit are checked together, so a change of either yields
                            // one entry whose values are built by GetTimeUnit.
                            if (FirstObject.Timeout != SecondObject.Timeout
                                || FirstObject.TimeoutUnit != SecondObject.TimeoutUnit)
                            {
                                string timeAfter = GetR(GUI.R.PropertyUCsWorkFlowUcsTimeoutUCTimeafterLabel);
                                string propName = ConstructCompoundName(new string[] { key, checkBoxKey, timeAfter });

                                dif = baseCompareDiff.Clone();
                                // GetTimeUnit combines the amount and unit for display, so a unit
                                // change with an equal amount still shows two different values.
                                dif.FirstValue = GetTimeUnit(FirstObject.Timeout, FirstObject.TimeoutUnit);
                                dif.SecondValue = GetTimeUnit(SecondObject.Timeout, SecondObject.TimeoutUnit);
                                dif.Description = string.Format(strChanged, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string propertyTitle = GetR(GUI.R.PropertiesWorkflowTimeoutTitle);
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, propertyTitle });
                this.ProcessException(exceRegion, ex);
            }

            #endregion
        }

        /// <summary>
        /// Compares item-level properties, either the workflow-wide defaults (empty prefix) or one
        /// item's overrides (prefix naming the item). Four sections run in order, error causes,
        /// error actions, distribution and timeout, each with the same four-branch pattern as the
        /// workflow properties and each in its own try/catch. The formats used here take the prefix
        /// as their first argument, which is why it is passed to every description.
        /// </summary>
        private void CompareWorkflowItemProperties(WorkflowItemPropertiesConstruct FirstObject, WorkflowItemPropertiesConstruct SecondObject, string prefix)
        {
            // Set before each section's try so that section's catch can name the region in its
            // error entry.
            string section = string.Empty;
            string key = string.Empty;

            Difference baseCompareDiff = new Difference();
            // These formats take the prefix, a property name and a state.
            string strAbled = RWF.WFI_Property_Abled_Quoted;
            // These formats take the prefix, a property name, the old value and the new value.
            string strChanged = RWF.WFI_Props_Changed_Generic;
            string workflowProperties = GetR(GUI.R.PropertiesGroupingDefaultWorkflowItemProperties);
            try
            {
                #region initializing

                // Both sides missing means nothing to compare; later branches assume at least one
                // side is set.
                if (FirstObject == null
                    && SecondObject == null)
                    return;

                baseCompareDiff.TypeName = ConstructType.WorkFlowItemPropertiesConstruct.ToString();
                if (FirstObject != null)
                    baseCompareDiff.FirstObjectID = FirstObject.ID;
                if (SecondObject != null)
                    baseCompareDiff.SecondObjectID = SecondObject.ID;
                #endregion
            }
            catch (Exception ex)
            {
                //append the property container name
                ProcessException(workflowProperties, ex);
                //don't continue this run
                return;
            }

            #region On Error Causes

            // Assigned outside the try so the catch below still has the section name if the body
            // throws.
            section = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUC);
            try
            {
                Difference dif = baseCompareDiff.Clone();
                // With only the second side present, a change is reported only if it specifies
                // error causes itself.
                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.ErrorCausesPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.ErrorCausesPropertiesSpecified);
                        // The description uses RWF.Overriden directly, matching the workflow-level
                        // default-agent section.
                        dif.Description = string.Format(strAbled, prefix, section, RWF.Overriden);
                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.ErrorCausesPropertiesSpecified);
                    // A missing second construct is reported as inherited.
                    dif.Description = string.Format(strAbled, prefix, section, RWF.Inherited);
                    Differences.Add(dif);
                }
                else if (FirstObject.ErrorCausesPropertiesSpecified != SecondObject.ErrorCausesPropertiesSpecified)
                {
                    // Both sides exist here; only the Specified flag differs, so the detail
                    // checkboxes are not compared.
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.ErrorCausesPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.ErrorCausesPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);
                    Differences.Add(dif);
                }
                else
                {
                    //if both specified, compare the details
                    if (FirstObject.ErrorCausesPropertiesSpecified
                        && SecondObject.ErrorCausesPropertiesSpecified)
                    {
                        // The task header groups the task checkboxes below; it is the middle part
                        // of each compound property name.
                        string nameKey = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCTaskHeader);

                        // Each checkbox below is compared on its own and gets a fresh clone, so
                        // several changes to one item yield several entries.
                        if (FirstObject.TaskDisabled != SecondObject.TaskDisabled)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCDisabledCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TaskDisabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TaskDisabled);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape as the task-disabled check, for the unbuilt checkbox of the
                        // task group.
                        if (FirstObject.TaskUnbuilt != SecondObject.TaskUnbuilt)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCUnbuiltCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TaskUnbuilt);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TaskUnbuilt);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the runtime-failure checkbox of the task group.
                        if (FirstObject.TaskRuntimeFailure != SecondObject.TaskRuntimeFailure)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCRuntimeCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TaskRuntimeFailure);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TaskRuntimeFailure);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the stopped checkbox of the task group.
                        if (FirstObject.TaskStopped != SecondObject.TaskStopped)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCStopCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TaskStopped);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TaskStopped);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the excluded checkbox of the task group; this ends the
                        // task group.
                        if (FirstObject.TaskExcluded != SecondObject.TaskExcluded)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCExcludedCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TaskExcluded);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TaskExcluded);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The header is switched to the condition group; the trigger checkboxes
                        // below are named under it.
                        nameKey = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditonHeader);
                        // The condition group compares TriggerDisabled first, using the same
                        // single-checkbox shape as the task group.
                        if (FirstObject.TriggerDisabled != SecondObject.TriggerDisabled)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionDisabledCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerDisabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerDisabled);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the unbuilt checkbox of the condition group.
                        if (FirstObject.TriggerUnbuilt != SecondObject.TriggerUnbuilt)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionUnbuiltCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerUnbuilt);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerUnbuilt);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The evaluation-failure flag is named with the condition group's negative
                        // checkbox label.
                        if (FirstObject.TriggerEvaluationFailure != SecondObject.TriggerEvaluationFailure)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionNegativeCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerEvaluationFailure);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerEvaluationFailure);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the stopped checkbox of the condition group.
                        if (FirstObject.TriggerStopped != SecondObject.TriggerStopped)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionStopCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerStopped);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerStopped);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the timed-out checkbox of the condition group.
                        if (FirstObject.TriggerTimedOut != SecondObject.TriggerTimedOut)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionTimeoutCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerTimedOut);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerTimedOut);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the excluded checkbox of the condition group; this ends
                        // that group.
                        if (FirstObject.TriggerExcluded != SecondObject.TriggerExcluded)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCConditionExcludedCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.TriggerExcluded);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TriggerExcluded);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The header is switched to the agent group; the agent checkboxes below
                        // are named under it.
                        nameKey = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentHeader);
                        // The agent group starts with the disabled checkbox, compared like the
                        // others.
                        if (FirstObject.AgentDisabled != SecondObject.AgentDisabled)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentDisabledCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentDisabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentDisabled);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the unavailable checkbox of the agent group.
                        if (FirstObject.AgentUnavailable != SecondObject.AgentUnavailable)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentUnavailableCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentUnavailable);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentUnavailable);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the staging checkbox of the agent group.
                        if (FirstObject.AgentStaging != SecondObject.AgentStaging)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentStagingCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentStaging);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentStaging);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the incompatible checkbox of the agent group.
                        if (FirstObject.AgentIncompatible != SecondObject.AgentIncompatible)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentIncompatibleCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentIncompatible);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentIncompatible);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the excluded checkbox of the agent group; this ends that
                        // group.
                        if (FirstObject.AgentExcluded != SecondObject.AgentExcluded)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentExcludedCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentExcluded);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentExcluded);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The header is switched to the agent-group header; its disabled and empty
                        // checkboxes and the subset setting follow.
                        nameKey = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupHeader);
                        // Same shape as the checkboxes above, for the agent-group disabled flag.
                        if (FirstObject.AgentGroupDisabled != SecondObject.AgentGroupDisabled)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupDisabledCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentGroupDisabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentGroupDisabled);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the agent-group empty flag.
                        if (FirstObject.AgentGroupEmpty != SecondObject.AgentGroupEmpty)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupEmptyCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.AgentGroupEmpty);
                            dif.SecondValue = BoolToEnabledString(SecondObject.AgentGroupEmpty);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Subset error handling has three states: turned on from Off, turned off
                        // to Off, or a new mode, count or percentage while on. Staying Off on both sides
                        // produces nothing.
                        if (FirstObject.AgentGroupSubsetErrors == SubsetErrorCauses.Off
                            && SecondObject.AgentGroupSubsetErrors != SubsetErrorCauses.Off)
                        {
                            //on
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetCheckBox) });
                            // The enum names themselves are recorded as values, so FirstValue
                            // holds the Off name and SecondValue the newly chosen mode.
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = FirstObject.AgentGroupSubsetErrors.ToString();
                            dif.SecondValue = SecondObject.AgentGroupSubsetErrors.ToString();
                            dif.Description = string.Format(strAbled, prefix, propName, RWF.Enabled);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.AgentGroupSubsetErrors != SubsetErrorCauses.Off
                            && SecondObject.AgentGroupSubsetErrors == SubsetErrorCauses.Off)
                        {
                            //off
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetCheckBox) });
                            // The reverse switch records the old mode name and the Off name, with
                            // the fixed disabled text in the description.
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = FirstObject.AgentGroupSubsetErrors.ToString();
                            dif.SecondValue = SecondObject.AgentGroupSubsetErrors.ToString();
                            dif.Description = string.Format(strAbled, prefix, propName, RWF.Disabled);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.AgentGroupSubsetErrors != SubsetErrorCauses.Off
                            && SecondObject.AgentGroupSubsetErrors != SubsetErrorCauses.Off
                            && GetAgentGroupSubsetErrorText(FirstObject) != GetAgentGroupSubsetErrorText(SecondObject))
                        {
                            //on and settings changed
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetCheckBox) });
                            // The values are the readable texts from GetAgentGroupSubsetErrorText,
                            // so a count change shows both counts.
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = GetAgentGroupSubsetErrorText(FirstObject);
                            dif.SecondValue = GetAgentGroupSubsetErrorText(SecondObject);
                            // Unlike the other subset branches, this one uses the changed-from-to
                            // format with old and new text.
                            dif.Description = string.Format(strChanged, prefix, propName, dif.FirstValue, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The header is switched to the subset group, which has its own set of
                        // agent checkboxes.
                        nameKey = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetHeader);
                        // Same single-checkbox shape as above, for the subset disabled flag.
                        if (FirstObject.SubsetAgentDisabled != SecondObject.SubsetAgentDisabled)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetDisabledCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.SubsetAgentDisabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.SubsetAgentDisabled);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the subset unavailable flag.
                        if (FirstObject.SubsetAgentUnavailable != SecondObject.SubsetAgentUnavailable)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetUnavailablecheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.SubsetAgentUnavailable);
                            dif.SecondValue = BoolToEnabledString(SecondObject.SubsetAgentUnavailable);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the subset staging flag.
                        if (FirstObject.SubsetAgentStaging != SecondObject.SubsetAgentStaging)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetStagingCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.SubsetAgentStaging);
                            dif.SecondValue = BoolToEnabledString(SecondObject.SubsetAgentStaging);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // Same shape, for the subset incompatible flag.
                        if (FirstObject.SubsetAgentIncompatible != SecondObject.SubsetAgentIncompatible)
                        {
                            string propName = ConstructCompoundName(new string[] { section, nameKey, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAgentGroupSubsetIncompatibleCheckBox) });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.SubsetAgentIncompatible);
                            dif.SecondValue = BoolToEnabledString(SecondObject.SubsetAgentIncompatible);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        if (FirstObject.SubsetAgentExcluded != SecondObject.SubsetAgentExcluded)
                        {
                            // This one property is named with RWF.TimeExclusion instead of a GUI
                            // label fetched through GetR.
                            string propName = ConstructCompoundName(new string[] { section, nameKey, RWF.TimeExclusion });
                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.SubsetAgentExcluded);
                            dif.SecondValue = BoolToEnabledString(SecondObject.SubsetAgentExcluded);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, section });
                // The region name joins the default-item-properties group with the current
                // section, so the logged error points at error causes.
                this.ProcessException(exceRegion, ex);
            }

            #endregion

            #region On Error Actions

            // The section title for the error-action settings names both the entries and any
            // recorded error.
            section = GetR(GUI.R.PropertiesOnWorkflowItemErrorTitle);
            try
            {
                Difference dif = baseCompareDiff.Clone();

                // Same four-branch pattern as the error-causes section, applied to the OnError
                // flag.
                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.OnErrorPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.OnErrorPropertiesSpecified);
                        dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);
                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.OnErrorPropertiesSpecified);
                    // A missing second construct is reported as inherited.
                    dif.Description = string.Format(strAbled, prefix, section, RWF.Inherited);
                    Differences.Add(dif);

                }
                else if (FirstObject.OnErrorPropertiesSpecified != SecondObject.OnErrorPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.OnErrorPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.OnErrorPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);
                    Differences.Add(dif);
                }
                else
                {
                    if (FirstObject.OnErrorPropertiesSpecified
                        && SecondObject.OnErrorPropertiesSpecified)
                    {
                        // The action taken before start is compared first; both actions are shown
                        // through StaticGetOnErrorActionTypeString.
                        if (FirstObject.OnBeforeErrorAction != SecondObject.OnBeforeErrorAction)
                        {
                            string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUcsErrorNotificationUCBeforeStart) });

                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = StaticGetOnErrorActionTypeString(FirstObject.OnBeforeErrorAction);
                            dif.SecondValue = StaticGetOnErrorActionTypeString(SecondObject.OnBeforeErrorAction);
                            dif.Description = string.Format(strChanged, prefix, propName, dif.FirstValue, dif.SecondValue);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.OnBeforeErrorAction == OnErrorActions.Retry)
                        {
                            // The count is shown as the raw number on each side.
                            if (FirstObject.BeforeRetryCount != SecondObject.BeforeRetryCount)
                            {
                                string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUcsErrorNotificationUCBeforeStart), GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCRetryTimes) });
                                dif = baseCompareDiff.Clone();
                                dif.FirstValue = FirstObject.BeforeRetryCount.ToString();
                                dif.SecondValue = SecondObject.BeforeRetryCount.ToString();
                                dif.Description = string.Format(strChanged, prefix, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }

                            // The delay is shown as the raw number on each side, like the count.
                            if (FirstObject.BeforeRetryDelay != SecondObject.BeforeRetryDelay)
                            {
                                string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUcsErrorNotificationUCBeforeStart), GetR(GUI.R.PropertyUCsWorkFlowUcsErrorNotificationUCRetryDelay) });
                                dif = baseCompareDiff.Clone();
                                dif.FirstValue = FirstObject.BeforeRetryDelay.ToString();
                                dif.SecondValue = SecondObject.BeforeRetryDelay.ToString();
                                dif.Description = string.Format(strChanged, prefix, propName, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }

                        // The end action is compared whatever the before-start result was, so both
                        // can be reported for one item.
                        if (FirstObject.OnErrorAction != SecondObject.OnErrorAction)
                        {
                            string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUcsErrorNotificationUCBeforeEnd) });

                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = StaticGetOnErrorActionTypeString(FirstObject.OnErrorAction);
                            dif.SecondValue = StaticGetOnErrorActionTypeString(SecondObject.OnErrorAction);
                            dif.Description = string.Format(strChanged, prefix, propName, dif.FirstValue, dif.SecondValue);

                            Differences.Add(dif);
                        }

                        // The fail-workflow checkbox is compared next; when it differs, the
                        // unhandled-failure setting under it is not compared.
                        if (FirstObject.FailWorkflow != SecondObject.FailWorkflow)
                        {
                            string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCFailCheckBox) });

                            dif = baseCompareDiff.Clone();
                            dif.FirstValue = BoolToEnabledString(FirstObject.FailWorkflow);
                            dif.SecondValue = BoolToEnabledString(SecondObject.FailWorkflow);
                            dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.FailWorkflow)
                        {
                            // Reached only when fail-workflow is on in both revisions, so the
                            // nested unhandled-failure checkbox is meaningful on both sides.
                            if (FirstObject.ErrorOnUnhandledFailure != SecondObject.ErrorOnUnhandledFailure)
                            {
                                // The property name nests three levels: section, fail checkbox,
                                // unhandled checkbox.
                                string propName = ConstructCompoundName(new string[] { section, GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCFailCheckBox), GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCFailUnhandledCheckBox) });

                                dif = baseCompareDiff.Clone();
                                dif.FirstValue = BoolToEnabledString(FirstObject.ErrorOnUnhandledFailure);
                                dif.SecondValue = BoolToEnabledString(SecondObject.ErrorOnUnhandledFailure);
                                dif.Description = string.Format(strAbled, prefix, propName, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, section });
                // The region name now names the error-actions section.
                this.ProcessException(exceRegion, ex);
            }

            #endregion

            #region Distribution

            // Distribution follows the same four-branch pattern with a single setting to compare.
            section = GetR(GUI.R.PropertyUCsWorkFlowItemUCsDistributionUC);
            try
            {
                Difference dif = baseCompareDiff.Clone();

                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.DistributionPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.DistributionPropertiesSpecified);
                        // As in the error-causes section, a second side that specifies
                        // distribution is described with RWF.Overriden.
                        dif.Description = string.Format(strAbled, prefix, section, RWF.Overriden);

                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.DistributionPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, RWF.Inherited);

                    Differences.Add(dif);
                }
                else if (FirstObject.DistributionPropertiesSpecified != SecondObject.DistributionPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.DistributionPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.DistributionPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);

                    Differences.Add(dif);
                }
                else
                {
                    if (FirstObject.DistributionPropertiesSpecified
                        && SecondObject.DistributionPropertiesSpecified)
                    {
                        // The first clone is reused for the type change since this section yields
                        // at most one entry.
                        if (FirstObject.DistributionType != SecondObject.DistributionType)
                        {
                            // The distribution types are turned into display text by
                            // StaticGetAgentDistributionTypeString.
                            dif.FirstValue = StaticGetAgentDistributionTypeString(FirstObject.DistributionType);
                            dif.SecondValue = StaticGetAgentDistributionTypeString(SecondObject.DistributionType);
                            dif.Description = string.Format(strChanged, prefix, section, dif.FirstValue, dif.SecondValue);
                            Differences.Add(dif);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, section });
                // The region name now names the distribution section.
                this.ProcessException(exceRegion, ex);
            }

            #endregion

            #region Timeout

            // The item-level timeout uses the workflow timeout control's label as its section
            // name.
            section = GetR(GUI.R.PropertyUCsWorkFlowUcsTimeoutUC);
            try
            {
                // Same four-branch pattern as the other sections, applied to the item timeout
                // flag.
                Difference dif = baseCompareDiff.Clone();

                if (FirstObject == null && SecondObject != null)
                {
                    if (SecondObject.TimeoutPropertiesSpecified)
                    {
                        dif.SecondValue = BoolToInheritedOverride(SecondObject.TimeoutPropertiesSpecified);
                        dif.Description = string.Format(strAbled, prefix, section, RWF.Overriden);

                        Differences.Add(dif);
                    }
                }
                else if (FirstObject != null && SecondObject == null)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.TimeoutPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, RWF.Inherited);

                    Differences.Add(dif);
                }
                else if (FirstObject.TimeoutPropertiesSpecified != SecondObject.TimeoutPropertiesSpecified)
                {
                    dif.FirstValue = BoolToInheritedOverride(FirstObject.TimeoutPropertiesSpecified);
                    dif.SecondValue = BoolToInheritedOverride(SecondObject.TimeoutPropertiesSpecified);
                    dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);

                    Differences.Add(dif);

                }
                else
                {
                    if (FirstObject.TimeoutPropertiesSpecified
                        && SecondObject.TimeoutPropertiesSpecified)
                    {
                        // An enabled-flag change is reported with the second side's state and the
                        // values are not compared.
                        if (FirstObject.TimeoutEnabled != SecondObject.TimeoutEnabled)
                        {
                            dif.FirstValue = BoolToEnabledString(FirstObject.TimeoutEnabled);
                            dif.SecondValue = BoolToEnabledString(SecondObject.TimeoutEnabled);
                            dif.Description = string.Format(strAbled, prefix, section, dif.SecondValue);

                            Differences.Add(dif);
                        }
                        else if (FirstObject.TimeoutEnabled && SecondObject.TimeoutEnabled)
                        {
                            if (FirstObject.Timeout != SecondObject.Timeout
                                || FirstObject.TimeoutUnit != SecondObject.TimeoutUnit)
                            {
                                dif = baseCompareDiff.Clone();
                                // The property name joins the section with RWF.TimeoutAfter.
                                string timeAfter = ConstructCompoundName(new string[] { section, RWF.TimeoutAfter });

                                dif.FirstValue = GetTimeUnit(FirstObject.Timeout, FirstObject.TimeoutUnit);
                                dif.SecondValue = GetTimeUnit(SecondObject.Timeout, SecondObject.TimeoutUnit);
                                dif.Description = string.Format(strChanged, prefix, timeAfter, dif.FirstValue, dif.SecondValue);

                                Differences.Add(dif);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //append the property container name
                string exceRegion = ConstructCompoundName(new string[] { workflowProperties, section });
                // The region name now names the timeout section.
                this.ProcessException(exceRegion, ex);
            }

            #endregion
        }

        /// <summary>
        /// Reports removed variables from the first loop, then added variables and detail changes
        /// of shared ones from the second loop, so each shared variable is compared once. Both
        /// loops share one try, so an exception ends the remaining variables and adds a single
        /// error entry.
        /// </summary>
        private void CompareWorkflowVariablesArrsDatasets(Dictionary<string, VariableConstruct> FirstObjectVariables, Dictionary<string, VariableConstruct> SecondObjectVariables)
        {
            string section = RWF.Var_RegionName;
            try
            {
                foreach (VariableConstruct var in FirstObjectVariables.Values)
                {
                    // A variable ID absent from the second dictionary means the variable was
                    // removed.
                    if (!SecondObjectVariables.ContainsKey(var.ID))
                    {
                        //missing
                        Difference diff = BaseDiff.Clone();
                        // Only the first side's ID is set; TypeName stays empty on these entries
                        // since BaseDiff clones start blank.
                        diff.FirstObjectID = var.ID;

                        // The variable's data type is turned into display text by
                        // GetGlobalDatatype so the description names the kind of variable.
                        diff.Description = string.Format(RWF.Shared_Var_AddedRemoved, GetGlobalDatatype(var.DataType), var.Name, RWF.Removed);

                        Differences.Add(diff);
                    }
                }

                foreach (VariableConstruct var in SecondObjectVariables.Values)
                {
                    // An ID absent from the first dictionary means the variable was added in the
                    // second revision.
                    if (!FirstObjectVariables.ContainsKey(var.ID))
                    {
                        //missing
                        Difference diff = BaseDiff.Clone();
                        // The added variable's ID is stored as FirstObjectID, and TypeName marks
                        // it as a workflow variable.
                        diff.FirstObjectID = var.ID;
                        diff.TypeName = ConstructType.WorkFlowVariableConstruct.ToString();

                        diff.Description = string.Format(RWF.Shared_Var_AddedRemoved, GetGlobalDatatype(var.DataType), var.Name, RWF.Added);

                        Differences.Add(diff);
                    }
                    else
                    {
                        // Both sides have the ID, so the first side's variable is fetched by that
                        // key and the pair is compared in detail.
                        VariableConstruct variable = FirstObjectVariables[var.ID];
                        //in both, compare details
                        CompareVariablePropertyDetails(variable, var);
                    }
                }


            }
            catch (Exception ex)
            {
                ProcessException(section, ex);
            }
        }

        /// <summary>
        /// The caller passes only pairs found in both dictionaries, so both arguments are non-null
        /// there; the guard covers only the case of both being null.
        /// </summary>
        private void CompareVariablePropertyDetails(VariableConstruct FirstObject, VariableConstruct SecondObject)
        {
            if (FirstObject == null
                && SecondObject == null)
                return;

            Difference BCPropDiff = new Difference();
            BCPropDiff.FirstObjectID = FirstObject.ID;
            BCPropDiff.SecondObjectID = SecondObject.ID;
            // Every entry from this method takes its TypeName from the first variable's data type.
            BCPropDiff.TypeName = FirstObject.DataType.ToString();

            string key = string.Empty;

            // The second side's data type labels the variable in every description.
            string globalDataType = GetGlobalDatatype(SecondObject.DataType);

            // The first side's name labels every property entry, so a renamed variable is named by
            // its old name in those entries.
            string name = FirstObject.Name;



            string strChanged = RWF.Shared_Var_PropertyChanged;
            // A rename gets its own entry with old and new names as values.
            if (FirstObject.Name != SecondObject.Name)
            {
                Difference dif = BCPropDiff.Clone();
                dif.FirstValue = FirstObject.Name;
                dif.SecondValue = SecondObject.Name;
                dif.Description = string.Format(RWF.Shared_Var_Renamed, globalDataType, dif.FirstValue, dif.SecondValue);

                Differences.Add(dif);
            }

            // Initial values are compared as strings, so any textual difference counts.
            if (FirstObject.InitalValue != SecondObject.InitalValue)
            {
                key = RWF.InitialValue;

                Difference dif = BCPropDiff.Clone();
                dif.FirstValue = FirstObject.InitalValue;
                dif.SecondValue = SecondObject.InitalValue;
                dif.Description = string.Format(strChanged, globalDataType, name, key, dif.FirstValue, dif.SecondValue);

                Differences.Add(dif);
            }

            // The description text is compared and recorded as-is, old and new.
            if (FirstObject.Description != SecondObject.Description)
            {
                key = RWF.Description;

                Difference dif = BCPropDiff.Clone();
                dif.FirstValue = FirstObject.Description;
                dif.SecondValue = SecondObject.Description;
                dif.Description = string.Format(strChanged, globalDataType, name, key, dif.FirstValue, dif.SecondValue);

                Differences.Add(dif);
            }

            // The variable type is shown by enum name, for example the names of the two types on
            // each side.
            if (FirstObject.VariableType != SecondObject.VariableType)
            {
                key = RWF.Type;

                Difference dif = BCPropDiff.Clone();
                dif.FirstValue = FirstObject.VariableType.ToString();
                dif.SecondValue = SecondObject.VariableType.ToString();
                dif.Description = string.Format(strChanged, globalDataType, name, key, dif.FirstValue, dif.SecondValue);

                Differences.Add(dif);
            }

            // The check uses the second side's data type, so the pass-from-parent and
            // pass-to-parent flags are compared only when the second variable is of the Variable
            // kind.
            if (SecondObject.DataType == GlobalDataType.Variable)
            {
                //for now this is the only type that has the following:

                if (FirstObject.Parameter != SecondObject.Parameter)
                {
                    // Parameter changes are described with the pass-from-parent text and the
                    // second side's enabled state.
                    key = RWF.PassFromParent;

                    Difference dif = BCPropDiff.Clone();
                    dif.FirstValue = BoolToEnabledString(FirstObject.Parameter);
                    dif.SecondValue = BoolToEnabledString(SecondObject.Parameter);
                    dif.Description = string.Format(RWF.Shared_Var_PropertyAbled, globalDataType, name, key, dif.SecondValue);

                    Differences.Add(dif);
                }

                if (FirstObject.Private != SecondObject.Private)
                {
                    // Private changes are described with the pass-to-parent text and the second
                    // side's enabled state.
                    key = RWF.PassToParent;

                    Difference dif = BCPropDiff.Clone();
                    dif.FirstValue = BoolToEnabledString(FirstObject.Private);
                    dif.SecondValue = BoolToEnabledString(SecondObject.Private);
                    dif.Description = string.Format(RWF.Shared_Var_PropertyAbled, globalDataType, name, key, dif.SecondValue);

                    Differences.Add(dif);
                }
            }
        }

        /// <summary>
        /// Changes the caller's dictionaries: unmatched IDs are removed from both while added and
        /// removed items are reported, so the final loop sees only IDs present on both sides and
        /// its index lookup into the second dictionary finds every key.
        /// </summary>
        private void CompareWorkflowItems(Dictionary<string, WorkFlowItemConstruct> FirstObjectWorkflowItems, Dictionary<string, WorkFlowItemConstruct> SecondObjectWorkflowItems)
        {
            #region Workflow Items

            string section = RWF.ItemProp_RegionName;
            try
            {
                Dictionary<string, WorkFlowItemConstruct> FirstObjectItems;
                #region handle removed

                // A copy is iterated because removing from a Dictionary while enumerating that
                // same dictionary throws InvalidOperationException.
                FirstObjectItems = new Dictionary<string, WorkFlowItemConstruct>(FirstObjectWorkflowItems);
                foreach (var wf in FirstObjectItems.Values)
                {
                    if (!SecondObjectWorkflowItems.ContainsKey(wf.ID))
                    {
                        //missing
                        FirstObjectWorkflowItems.Remove(wf.ID);

                        Difference dif = BaseDiff.Clone();
                        dif.FirstObjectID = wf.ID;
                        dif.TypeName = ConstructType.WorkFlowItemConstruct.ToString();

                        // A removed item exists only in the first package, so its name and type
                        // are resolved there.
                        ItemInfo item = GetInfoItem(wf, m_CompareManager.FirstPackage);
                        // Replace collapses the double space left when FormattedName is empty, for
                        // example an unbuilt wait item, which has no name.
                        dif.Description = string.Format(RWF.WFItem_OfTypeAddRemove, item.ItemType, item.FormattedName, RWF.Removed).Replace("  ", " ");


                        this.Differences.Add(dif);
                    }
                }

                #endregion

                #region handle added

                // The same local is reused to hold a copy of the second side for the added pass.
                FirstObjectItems = new Dictionary<string, WorkFlowItemConstruct>(SecondObjectWorkflowItems);
                foreach (var wf in FirstObjectItems.Values)
                {
                    // The first dictionary now holds only shared IDs plus none of the removed
                    // ones, so any second-side ID missing from it was added.
                    if (!FirstObjectWorkflowItems.ContainsKey(wf.ID))
                    {
                        //missing
                        SecondObjectWorkflowItems.Remove(wf.ID);

                        Difference dif = BaseDiff.Clone();
                        dif.FirstObjectID = wf.ID;
                        dif.TypeName = ConstructType.WorkFlowItemConstruct.ToString();

                        // An added item exists only in the second package, so its name and type
                        // are resolved there.
                        ItemInfo item = GetInfoItem(wf, m_CompareManager.SecondPackage);
                        dif.Description = string.Format(RWF.WFItem_OfTypeAddRemove, item.ItemType, item.FormattedName, RWF.Added).Replace("  ", " ");

                        this.Differences.Add(dif);
                    }
                }

                #endregion

                // Only shared IDs remain in both dictionaries, so each first item has a partner
                // under the same key.
                foreach (var fWFItem in FirstObjectWorkflowItems.Values)
                {
                    WorkFlowItemConstruct sWFitem = SecondObjectWorkflowItems[fWFItem.ID];
                    CompareWorkflowItemDetails(fWFItem, sWFitem);
                }

            }
            catch (Exception ex)
            {
                ProcessException(section, ex);
            }

            #endregion
        }

        /// <summary>
        /// Same removal-then-comparison scheme as CompareWorkflowItems, applied to triggers, and it
        /// also trims the caller's dictionaries.
        /// </summary>
        private void CompareWorkflowTriggers(Dictionary<string, WorkFlowTriggerConstruct> FirstWorkFlowTriggers, Dictionary<string, WorkFlowTriggerConstruct> SecondWorkFlowTriggers)
        {
            #region Workflow Triggers

            string section = RWF.Trigger_RegionName;
            try
            {
                Dictionary<string, WorkFlowTriggerConstruct> FirstObjectItems;

                #region handle removed

                // A copy is iterated so entries can be removed from the caller's dictionary during
                // the loop.
                FirstObjectItems = new Dictionary<string, WorkFlowTriggerConstruct>(FirstWorkFlowTriggers);
                foreach (var wf in FirstObjectItems.Values)
                {
                    if (!SecondWorkFlowTriggers.ContainsKey(wf.ID))
                    {
                        //missing
                        FirstWorkFlowTriggers.Remove(wf.ID);

                        Difference dif = BaseDiff.Clone();
                        dif.FirstObjectID = wf.ID;
                        // Trigger entries take their TypeName from the trigger type rather than a
                        // fixed construct type.
                        dif.TypeName = wf.TriggerType.ToString();

                        ItemInfo item = GetInfoItem(wf, m_CompareManager.FirstPackage);
                        // The trigger is named with item info from the first package, the only one
                        // it exists in.
                        dif.Description = string.Format(RWF.WFItem_OfTypeAddRemove, item.ItemType, item.FormattedName, RWF.Removed);

                        this.Differences.Add(dif);
                    }
                }

                #endregion

                #region handle added

                FirstObjectItems = new Dictionary<string, WorkFlowTriggerConstruct>(SecondWorkFlowTriggers);
                foreach (var wf in FirstObjectItems.Values)
                {
                    // A trigger ID missing from the trimmed first dictionary was added in the
                    // second revision.
                    if (!FirstWorkFlowTriggers.ContainsKey(wf.ID))
                    {
                        //missing
                        SecondWorkFlowTriggers.Remove(wf.ID);

                        Difference dif = BaseDiff.Clone();
                        dif.FirstObjectID = wf.ID;
                        dif.TypeName = wf.TriggerType.ToString();

                        ItemInfo item = GetInfoItem(wf, m_CompareManager.SecondPackage);
                        // Trigger names come from the second package here, since the trigger
                        // exists only there.
                        dif.Description = string.Format(RWF.WFItem_OfTypeAddRemove, item.ItemType, item.FormattedName, RWF.Added);

                        this.Differences.Add(dif);
                    }
                }

                #endregion

                // Triggers go through the same detail comparison as items. CompareWorkflowItemDetails
                // takes WorkFlowTriggerConstruct values as workflow items.
                foreach (var fWFItem in FirstWorkFlowTriggers.Values)
                {
                    // Only shared trigger IDs remain, so this lookup finds a partner for each
                    // first-side trigger.
                    WorkFlowTriggerConstruct sWFitem = SecondWorkFlowTriggers[fWFItem.ID];
                    CompareWorkflowItemDetails(fWFItem, sWFitem);
                }

            }
            catch (Exception ex)
            {
                ProcessException(section, ex);
            }

            #endregion
        }

        /// <summary>
        /// Compares one matched pair of items or triggers: label or name, enabled flag, position,
        /// size, associated object, agent and, for conditions, the expression. The whole body
        /// shares one try, so a failure drops the remaining checks for this pair only; the caller's
        /// loop goes on with the next pair.
        /// </summary>
        private void CompareWorkflowItemDetails(WorkFlowItemConstruct FirstObject, WorkFlowItemConstruct SecondObject)
        {
            string section = RWF.ItemProp_RegionName;
            try
            {
                Difference baseDif = new Difference();
                baseDif.FirstObjectID = FirstObject.ID;
                baseDif.SecondObjectID = SecondObject.ID;
                // Every entry from this method carries both IDs and the first item's type name.
                baseDif.TypeName = FirstObject.Type.ToString();
                string key = string.Empty;
                string strChanged = RWF.WFItem_ChangedFromTo;

                // Each item is described from its own package, so names resolve against the
                // revision the item belongs to.
                ItemInfo info1 = GetInfoItem(FirstObject, m_CompareManager.FirstPackage);
                ItemInfo info2 = GetInfoItem(SecondObject, m_CompareManager.SecondPackage);

                // A change of the use-label flag is reported as one entry; labels and names are
                // not compared in that case.
                if (FirstObject.UseLabel != SecondObject.UseLabel)
                {
                    key = RWF.UseLabel;

                    Difference dif = baseDif.Clone();
                    dif.FirstValue = BoolToEnabledString(FirstObject.UseLabel);
                    dif.SecondValue = BoolToEnabledString(SecondObject.UseLabel);
                    dif.Description = string.Format(RWF.WFItem_NamedItemPropertyAbled, info1.ItemType, info1.FormattedName, key, dif.SecondValue).Replace("  ", " ");

                    Differences.Add(dif);
                }
                else if (SecondObject.UseLabel)
                {
                    //both using label, compare
                    if (FirstObject.Label != SecondObject.Label)
                    {
                        Difference dif = baseDif.Clone();
                        dif.FirstValue = FirstObject.Label;
                        dif.SecondValue = SecondObject.Label;
                        // The description names the item by its first-side label and shows only
                        // the new label.
                        dif.Description = string.Format(RWF.WFItem_LabelChanged, info1.ItemType, info1.FormattedName, dif.SecondValue);
                        Differences.Add(dif);
                    }
                }
                else
                {

                    // add unbuilt name comparison
                    if ((FirstObject.ConstructType != ConstructType.WorkFlowConditionConstruct) && (info1.ItemName != info2.ItemName))
                    {
                        Difference dif = baseDif.Clone();
                        dif.FirstValue = info1.ItemName;
                        dif.SecondValue = info2.ItemName;
                        dif.Description = string.Format(RWF.WFItem_NameChanged, info1.ItemType, dif.FirstValue, dif.SecondValue);
                        Differences.Add(dif);
                    }
                }

                // Enabled changes are described with the second side's state.
                if (FirstObject.Enabled != SecondObject.Enabled)
                {
                    key = RWF.Property_Enabled;

                    Difference dif = baseDif.Clone();
                    dif.FirstValue = BoolToEnabledString(FirstObject.Enabled);
                    dif.SecondValue = BoolToEnabledString(SecondObject.Enabled);
                    dif.Description = string.Format(RWF.WFItem_NamedItemAbled, info1.ItemType, info1.FormattedName, dif.SecondValue).Replace("  ", " ");

                    Differences.Add(dif);
                }

                // The positions are compared as PointF values, so any difference in X or Y,
                // however small, counts as a move.
                PointF PF1 = new PointF(FirstObject.X, FirstObject.Y);
                PointF PF2 = new PointF(SecondObject.X, SecondObject.Y);
                if (PF1 != PF2)
                {
                    // Example: first (10, 50), second (30, 20) gives up combined with right
                    // through RWF.Direction_And, since Y fell and X rose.
                    string movement = GetPositionMovement(PF1, PF2);

                    Difference dif = baseDif.Clone();
                    dif.FirstValue = PointToString(PF1);
                    dif.SecondValue = PointToString(PF2);
                    dif.Description = string.Format(RWF.WFItem_Moved, info1.ItemType, info1.FormattedName, movement).Replace("  ", " ");

                    Differences.Add(dif);
                }

                // A change in either dimension gives one resize entry; FirstValue and SecondValue
                // hold the widths.
                if ((FirstObject.Width != SecondObject.Width) || (FirstObject.Height != SecondObject.Height))
                {
                    Difference dif = baseDif.Clone();
                    dif.FirstValue = FloatToString(FirstObject.Width);
                    dif.SecondValue = FloatToString(SecondObject.Width);
                    dif.Description = string.Format(RWF.WFItem_Resized, info1.ItemType, info1.FormattedName).Replace("  ", " ");

                    Differences.Add(dif);
                }

                if (FirstObject.ConstructID != SecondObject.ConstructID)
                {
                    Difference dif = baseDif.Clone();
                    key = RWF.Property_AssociatedObject;

                    // An empty first ConstructID means an object was attached, and an empty second
                    // one means it was removed. When both are set, names are looked up in their
                    // own package and cast to ObjectConstruct; one not found there shows its ID.
                    if (string.IsNullOrWhiteSpace(FirstObject.ConstructID))
                    {
                        dif.SecondValue = SecondObject.ConstructID;
                        dif.Description = string.Format(RWF.WFItem_NamedItemPropertyAbled, info1.ItemType, info1.FormattedName, key, RWF.Added).Replace("  ", " ");

                        Differences.Add(dif);
                    }
                    else if (string.IsNullOrWhiteSpace(SecondObject.ConstructID))
                    {
                        dif.FirstValue = FirstObject.ConstructID;
                        dif.Description = string.Format(RWF.WFItem_NamedItemPropertyAbled, info1.ItemType, info1.FormattedName, key, RWF.Removed).Replace("  ", " ");

                        Differences.Add(dif);
                    }
                    else
                    {
                        dif.FirstValue = ((ObjectConstruct)m_CompareManager.ResolveAutomationConstructFromPackageByAutomationConstructID(FirstObject.ConstructID, m_CompareManager.FirstPackage))?.Name ?? FirstObject.ConstructID;
                        dif.SecondValue = ((ObjectConstruct)m_CompareManager.ResolveAutomationConstructFromPackageByAutomationConstructID(SecondObject.ConstructID, m_CompareManager.SecondPackage))?.Name ?? SecondObject.ConstructID;
                        dif.Description = string.Format(strChanged, info1.ItemType, info1.FormattedName, key, dif.FirstValue, dif.SecondValue).Replace("  ", " ");

                        Differences.Add(dif);
                    }
                }

                // Blank agent IDs are shown as empty text without a name lookup; set ones are
                // turned into agent names by the manager.
                if (FirstObject.AgentID != SecondObject.AgentID)
                {
                    Difference dif = baseDif.Clone();
                    key = RWF.Property_Agent;

                    dif.FirstValue = string.IsNullOrWhiteSpace(FirstObject.AgentID) ? "" : m_CompareManager.GetAgentName(FirstObject.AgentID);
                    dif.SecondValue = string.IsNullOrWhiteSpace(SecondObject.AgentID) ? "" : m_CompareManager.GetAgentName(SecondObject.AgentID);
                    dif.Description = string.Format(strChanged, info1.ItemType, info1.FormattedName, key, dif.FirstValue, dif.SecondValue).Replace("  ", " ");

                    Differences.Add(dif);
                }

                #region Work Item Condition

                // Both items must be conditions before either is cast, so the casts below cannot
                // fail for type reasons.
                if ((FirstObject.ConstructType == ConstructType.WorkFlowConditionConstruct) && (SecondObject.ConstructType == ConstructType.WorkFlowConditionConstruct))
                {
                    if (((WorkFlowConditionConstruct)FirstObject).Expression != ((WorkFlowConditionConstruct)SecondObject).Expression)
                    {
                        Difference dif = baseDif.Clone();
                        key = RWF.Property_Expression;

                        dif.FirstValue = ((WorkFlowConditionConstruct)FirstObject).Expression;
                        dif.SecondValue = ((WorkFlowConditionConstruct)SecondObject).Expression;

                        // An empty old expression uses the changed-to format with the new value
                        // only; otherwise both old and new are shown.
                        if (string.IsNullOrWhiteSpace(dif.FirstValue))
                        {
                            dif.Description = string.Format(RWF.WFItem_ChangedTo, info1.ItemType, info1.FormattedName, key, dif.SecondValue).Replace("  ", " ");
                        }
                        else
                        {
                            dif.Description = string.Format(RWF.WFItem_ChangedFromTo, info1.ItemType, info1.FormattedName, key, dif.FirstValue, dif.SecondValue).Replace("  ", " ");
                        }


                        Differences.Add(dif);
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // The error entry names the item-properties region, not the individual item.
                ProcessException(section, ex);
            }
        }

        /// <summary>
        /// Same removal-then-comparison scheme as items and triggers, applied to links, and it also
        /// trims the caller's dictionaries. Link descriptions are built from the arrow type text,
        /// an optional parenthesized decision result and a name made of the source and destination
        /// items.
        /// </summary>
        private void CompareWorkflowLinks(Dictionary<string, WorkFlowLinkConstruct> FirstObjectLinks, Dictionary<string, WorkFlowLinkConstruct> SecondObjectLinks)
        {
            #region Work Flow Links

            string section = RWF.Links_RegionName;
            try
            {
                Dictionary<string, WorkFlowLinkConstruct> FirstObjectItems;
                string arrowType = string.Empty;
                string arrowValue = string.Empty;
                #region handle removed

                // A copy is iterated so removed links can be taken out of the caller's dictionary
                // during the loop.
                FirstObjectItems = new Dictionary<string, WorkFlowLinkConstruct>(FirstObjectLinks);
                foreach (var wf in FirstObjectItems.Values)
                {
                    if (!SecondObjectLinks.ContainsKey(wf.ID))
                    {
                        // Only success, error and decision links get a type word; any other link
                        // type gives an empty string.
                        arrowType = GetFlowControlArrowTypeString(wf.LinkType);
                        // For a decision link with result Yes this gives " (Yes)"; for other links
                        // it gives an empty string.
                        arrowValue = ParenthesizeItemName((GetDecisionArrowResultString(wf)));

                        //missing
                        FirstObjectLinks.Remove(wf.ID);
                        string key = RWF.Removed;

                        Difference dif = BaseDiff.Clone();
                        dif.FirstObjectID = wf.ID;
                        dif.TypeName = ConstructType.WorkFlowLinkConstruct.ToString();

                        //construct arrow name from item info
                        string const_arrow_name = ConstructLinkNameFromWFLinkConstruct(wf, m_CompareManager.FirstPackage);
                        // The link name is built from the first package, the only one where a
                        // removed link's endpoints exist.
                        dif.Description = string.Format(RWF.FC_Arrow_addremove_Generic, arrowType, arrowValue, const_arrow_name, key);

                        this.Differences.Add(dif);
                    }
                }

                #endregion

                #region handle added

                FirstObjectItems = new Dictionary<string, WorkFlowLinkConstruct>(SecondObjectLinks);

                foreach (var wf in FirstObjectItems.Values)
                {
                    // A link ID missing from the trimmed first dictionary was added in the second
                    // revision.
                    if (!FirstObjectLinks.ContainsKey(wf.ID))
                    {
                        arrowType = GetFlowControlArrowTypeString(wf.LinkType);
                        arrowValue = ParenthesizeItemName((GetDecisionArrowResultString(wf)));

                        //missing
                        SecondObjectLinks.Remove(wf.ID);
                        string key = RWF.Added;

                        Difference dif = BaseDiff.Clone();
                        // Added links record their ID as SecondObjectID, while removed ones use
                        // FirstObjectID.
                        dif.SecondObjectID = wf.ID;
                        dif.TypeName = ConstructType.WorkFlowLinkConstruct.ToString();

                        //construct arrow name from item info
                        string const_arrow_name = ConstructLinkNameFromWFLinkConstruct(wf, m_CompareManager.SecondPackage);
                        dif.Description = string.Format(RWF.FC_Arrow_addremove_Generic, arrowType, arrowValue, const_arrow_name, key);

                        this.Differences.Add(dif);
                    }
                }

                #endregion

                foreach (var fline in FirstObjectLinks.Values)
                {
                    // Only shared IDs remain, so each first link has a partner under the same key.
                    WorkFlowLinkConstruct wline = SecondObjectLinks[fline.ID];
                    CompareWorkflowLinkDetails(fline, wline);
                }

            }
            catch (Exception ex)
            {
                ProcessException(section, ex);
            }

            #endregion
        }

        /// <summary>
        /// Compares one matched pair of links. Every description identifies the link by the first
        /// link's type, result and endpoint names, so a link whose type changed is still named as
        /// it was.
        /// </summary>
        private void CompareWorkflowLinkDetails(WorkFlowLinkConstruct FirstObject, WorkFlowLinkConstruct SecondObject)
        {
            Difference baseDif = new Difference();
            baseDif.FirstObjectID = FirstObject.ID;
            baseDif.SecondObjectID = SecondObject.ID;
            baseDif.TypeName = FirstObject.Type.ToString();

            // These identifying parts come from the first link only and are reused in every
            // description below.
            string const_arrow_type = GetFlowControlArrowTypeString(FirstObject.LinkType);
            string const_arrow_value = ParenthesizeItemName(GetDecisionArrowResultString(FirstObject));

            //construct arrow name from item info
            string const_arrow_name1 = ConstructLinkNameFromWFLinkConstruct(FirstObject, m_CompareManager.FirstPackage);
            // The second link's name is built with asIdentifier false and appears only in the
            // connection-changed text, as the new connection.
            string const_arrow_name2 = ConstructLinkNameFromWFLinkConstruct(SecondObject, m_CompareManager.SecondPackage, false);

            // Set when the link type changes; the result comparison is then skipped, since the
            // result text depends on the type and would change with it.
            bool skipOnce = false;

            //arrow type comparison
            if (FirstObject.LinkType != SecondObject.LinkType)
            {
                // Both type texts are recorded so the entry shows old and new type.
                Difference dif = baseDif.Clone();
                dif.FirstValue = GetFlowControlArrowTypeString(FirstObject.LinkType);
                dif.SecondValue = GetFlowControlArrowTypeString(SecondObject.LinkType);
                dif.Description = string.Format(RWF.FC_Arrow_type_changed, const_arrow_type, const_arrow_value, const_arrow_name1, dif.FirstValue, dif.SecondValue);

                Differences.Add(dif);

                skipOnce = true;
            }

            //arrow result comparison
            if (!skipOnce && (FirstObject.ResultType != SecondObject.ResultType || FirstObject.Value != SecondObject.Value))
            {
                // Compares result type and value together, so a switch between default and a
                // value, or a new value, gives one entry.
                Difference dif = baseDif.Clone();
                dif.FirstValue = GetDecisionArrowResultString(FirstObject);
                dif.SecondValue = GetDecisionArrowResultString(SecondObject);
                dif.Description = string.Format(RWF.FC_Arrow_ValueChanged, const_arrow_type, const_arrow_value, const_arrow_name1, dif.SecondValue);

                Differences.Add(dif);
            }

            //arrow source comparison
            if (FirstObject.SourceID != SecondObject.SourceID || FirstObject.DestinationID != SecondObject.DestinationID)
            {
                // A change of either end item gives one entry that shows the link's new
                // connection.
                Difference dif = baseDif.Clone();
                dif.Description = string.Format(RWF.FC_Arrow_ConnectionChanged, const_arrow_type, const_arrow_value, const_arrow_name1, const_arrow_name2);

                Differences.Add(dif);
            }

            //arrow source position comparison
            if (string.IsNullOrWhiteSpace(FirstObject.SourceID) && string.IsNullOrWhiteSpace(SecondObject.SourceID) && FirstObject.SourcePoint != SecondObject.SourcePoint)
            {
                // Only endpoints without a source item on either side are compared by position; a
                // connected endpoint is judged by its item ID above.
                Difference dif = baseDif.Clone();
                // Example: a source point moving from (5, 5) to (5, 20) gives the down direction
                // only, since X is unchanged.
                string movement = GetLinkEndpointMovement(FirstObject.SourcePoint, SecondObject.SourcePoint);
                dif.Description = string.Format(RWF.FC_Arrow_endpoint_moved, const_arrow_type, const_arrow_value, const_arrow_name1, RWF.FC_Arrow_Source, movement);

                Differences.Add(dif);
            }

            //arrow destination position comparison
            if (string.IsNullOrWhiteSpace(FirstObject.DestinationID) && string.IsNullOrWhiteSpace(SecondObject.DestinationID) && FirstObject.DestinationPoint != SecondObject.DestinationPoint)
            {
                // The destination end follows the same rule: its position is compared only when
                // neither side has a destination item.
                Difference dif = baseDif.Clone();
                string movement = GetLinkEndpointMovement(FirstObject.DestinationPoint, SecondObject.DestinationPoint);
                dif.Description = string.Format(RWF.FC_Arrow_endpoint_moved, const_arrow_type, const_arrow_value, const_arrow_name1, RWF.FC_Arrow_Destination, movement);

                Differences.Add(dif);
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Merges items and triggers into one dictionary so their override properties can be
        /// compared in a single loop. Dictionary.Add throws if an item and a trigger share an ID.
        /// </summary>
        private Dictionary<string, WorkFlowItemConstruct> GetWFItemConstructsDictionaryForProperties(WorkFlowConstruct wfConstruct)
        {
            Dictionary<string, WorkFlowItemConstruct> ret = new Dictionary<string, WorkFlowItemConstruct>();
            foreach (var wfItem in wfConstruct.Items)
                ret.Add(wfItem.ID, wfItem);

            // Triggers are stored as WorkFlowItemConstruct values, the same element type the items
            // use.
            foreach (var wfItem in wfConstruct.Triggers)
                ret.Add(wfItem.ID, wfItem);

            return ret;
        }

        /// <summary>
        /// Resolves both link ends by item ID in the given package; an end that cannot be resolved,
        /// such as one with no item attached, gives null info and is shown as unconnected by
        /// ConstructLinkName.
        /// </summary>
        private string ConstructLinkNameFromWFLinkConstruct(WorkFlowLinkConstruct link, PackageConstruct1100 thePackage, bool asIdentifier = true)
        {
            ItemInfo srcInfo = null;
            ItemInfo dstInfo = null;

            var srcConstruct = m_CompareManager.ResolveWIConstructFromPackageByWIConstructId(link.SourceID, thePackage);
            if (srcConstruct != null)
            {
                srcInfo = GetInfoItem(srcConstruct, thePackage);
            }

            var dstConstruct = m_CompareManager.ResolveWIConstructFromPackageByWIConstructId(link.DestinationID, thePackage);
            if (dstConstruct != null)
            {
                dstInfo = GetInfoItem(dstConstruct, thePackage);
            }

            // asIdentifier only matters when both ends are unresolved; it picks between two texts
            // for a fully unconnected link.
            return ConstructLinkName(srcInfo, dstInfo, asIdentifier);
        }

        /// <summary>
        /// Builds a quoted name of the form source type and name, connector, destination type and
        /// name, with a fixed unconnected text for a missing end and a separate text when both ends
        /// are missing.
        /// </summary>
        private string ConstructLinkName(ItemInfo source, ItemInfo destination, bool asIdentifier)
        {
            string linkName = "";

            if (source == null && destination == null)
            {
                if (asIdentifier)
                {
                    linkName = RWF.FC_Arrow_unconnectedArrowNameAsIdentifier;
                }
                else
                {
                    linkName = RWF.FC_Arrow_unconnectedArrowName;
                }
            }
            else if (source == null)
            {
                // Only the destination is known, so the unconnected-end text stands in for the
                // source.
                linkName = string.Format("'{0} {1} {2} {3}'", RWF.FC_Arrow_unconnectedEndName, RWF.FC_Arrow_nameConnector, destination.ItemType, destination.FormattedName);
            }
            else if (destination == null)
            {
                // Only the source is known, so the unconnected-end text stands in for the
                // destination.
                linkName = string.Format("'{0} {1} {2} {3}'", source.ItemType, source.FormattedName, RWF.FC_Arrow_nameConnector, RWF.FC_Arrow_unconnectedEndName);
            }
            else
            {
                // Example: source Task 'Load' and destination Wait with empty FormattedName give
                // 'Task 'Load' connector Wait ' before cleanup; an empty quoted name elsewhere is
                // removed by the Replace below.
                linkName = string.Format("'{0} {1} {2} {3} {4}'", source.ItemType, source.FormattedName, RWF.FC_Arrow_nameConnector, destination.ItemType, destination.FormattedName);
            }

            // replace empty sets of quotes (i.e. '') with an empty string.
            linkName = linkName.Replace(" ''", string.Empty);

            return linkName;
        }

        /// <summary>
        /// Gets the name and type of the workflow item.
        /// An unbuilt item gets an UnbuiltItem string, otherwise the actual construct Name and Type are used.
        /// </summary>
        /// <param name="_item">This is the currently selected parent item.</param>
        /// <returns>ItemInfo (Name, Type)</returns>
        private ItemInfo GetInfoItem(WorkFlowItemConstruct _item, PackageConstruct1100 package)
        {
            // Three paths fill the info: unbuilt item (blank ConstructID), built item resolved in
            // the given package, or built item that cannot be resolved. A label, when used, then
            // replaces the name from any of them.
            ItemInfo info = new ItemInfo();

            // A null or empty ConstructID means no automation construct is attached, so the name
            // and type must come from the item itself.
            if (string.IsNullOrEmpty(_item.ConstructID))
            {//Unbuild Construct

                // Holds the fallback type text for unbuilt items other than conditions and waits.
                string type = string.Empty;
                // Unbuilt conditions are named by their expression and flagged UsingValue, so
                // FormattedName shows the expression in parentheses.
                if (_item.ConstructType == ConstructType.WorkFlowConditionConstruct)
                {
                    info.ItemType = RWF.WFItem_Evaluation;
                    info.UsingValue = true;

                    WorkFlowConditionConstruct condition = _item as WorkFlowConditionConstruct;
                    // A blank expression becomes an empty name, which FormattedName renders as
                    // "()".
                    if (string.IsNullOrWhiteSpace(condition.Expression))
                    {
                        info.ItemName = string.Empty;
                    }
                    else
                    {
                        info.ItemName = string.Format("{0}", condition.Expression);
                    }
                }
                else if (_item.ConstructType == ConstructType.WorkFlowWaitConstruct)
                {
                    // Unbuilt waits get an empty name, so FormattedName returns an empty string
                    // and callers collapse the leftover double space.
                    info.ItemType = RWF.WFItem_Wait;
                    info.ItemName = "";
                }
                else
                {
                    // Any other unbuilt item is typed by its construct type's enum name.
                    type = _item.ConstructType.ToString();

                    //temp hack for conditional wait
                    if (type.Equals(ConstructType.WorkFlowConstruct.ToString()))
                        type = R.ConstructTypeCondition;

                    // RWF.Item is the fallback when the type text is empty.
                    info.ItemType = string.IsNullOrEmpty(type) ? RWF.Item : type;
                    // The name is the unbuilt text formatted with the item type, so two unbuilt
                    // items of the same type get the same name.
                    info.ItemName = string.Format(RWF.UnbiltItem, info.ItemType);
                }
            }
            else
            {//Works on established Construct

                // The automation construct is looked up by ID in the package this item belongs to,
                // not in both.
                AutomationConstruct ac = m_CompareManager.ResolveAutomationConstructFromPackageByAutomationConstructID(_item.ConstructID, package);

                if (ac != null)
                {
                    // The type is turned into display text by GetTypeString; RWF.Unknown is used
                    // when that text is empty.
                    string type = GetTypeString(ac.Type);

                    info.ItemType = string.IsNullOrEmpty(type) ? RWF.Unknown : type;
                    info.ItemName = ac.Name;
                }
                else
                {
                    // A ConstructID that cannot be resolved in this package is named like an
                    // unbuilt item, using the enum name of the item's construct type.
                    info.ItemType = _item.ConstructType.ToString();

                    //temp hack for conditional wait
                    if (info.ItemType.Equals(ConstructType.WorkFlowConstruct.ToString()))
                        info.ItemType = R.ConstructTypeCondition;

                    // As with unbuilt items, the name is the unbuilt text formatted with the type.
                    info.ItemName = string.Format(RWF.UnbiltItem, info.ItemType);
                }
            }


            // The label replaces whatever name the paths above found, and UsingValue is cleared so
            // FormattedName uses the labeled form even for conditions.
            if (_item.UseLabel)
            {
                info.ItemName = _item.Label;
                info.UsingLabel = true;
                info.UsingValue = false;
            }

            return info;
        }

        /// <summary>
        /// Helper method for obtaining the position movement direction.
        /// </summary>
        /// <param name="object1"></param>
        /// <param name="object2"></param>
        /// <returns></returns>
        private string GetPositionMovement(PointF object1, PointF object2)
        {
            // Y rising is read as moving down and X rising as moving right, so the directions
            // follow screen coordinates. Equal points give an empty string; the caller calls this
            // only when the points differ.
            string movement = string.Empty;

            if (object1.Y > object2.Y)
                movement = RWF.Direction_Up;
            else if (object1.Y < object2.Y)
                movement = RWF.Direction_Down;

            // When both axes changed the two directions are joined with RWF.Direction_And, for
            // example up and left; otherwise the single direction is used.
            if (object1.X > object2.X)
                movement = movement == string.Empty ? RWF.Direction_Left : string.Format(RWF.Direction_And, movement, RWF.Direction_Left);
            else if (object1.X < object2.X)
                movement = movement == string.Empty ? RWF.Direction_Right : string.Format(RWF.Direction_And, movement, RWF.Direction_Right);

            return movement;
        }

        /// <summary>
        /// Helper method for obtaining the link endpoint movement directions.
        /// </summary>
        /// <param name="firstPoint"></param>
        /// <param name="secondPoint"></param>
        /// <returns></returns>
        public string GetLinkEndpointMovement(PointF firstPoint, PointF secondPoint)
        {
            // Works like GetPositionMovement but keeps the two axes apart and joins them with
            // RWF.FC_Arrow_DirectionConnection. Example: (0, 10) to (8, 4) gives up combined with
            // right.
            string horizontalDirection = string.Empty;
            string verticalDirection = string.Empty;

            if (firstPoint.Y > secondPoint.Y)
                verticalDirection = RWF.Direction_Up;
            else if (firstPoint.Y < secondPoint.Y)
                verticalDirection = RWF.Direction_Down;

            if (firstPoint.X > secondPoint.X)
                horizontalDirection = RWF.Direction_Left;
            else if (firstPoint.X < secondPoint.X)
                horizontalDirection = RWF.Direction_Right;

            string direction = "";
            // Both axes changed, so both directions appear in the combined text.
            if (verticalDirection != string.Empty && horizontalDirection != string.Empty)
            {
                direction = string.Format(RWF.FC_Arrow_DirectionConnection, verticalDirection, horizontalDirection);
            }
            else if (verticalDirection != string.Empty)
            {
                direction = verticalDirection;
            }
            else if (horizontalDirection != string.Empty)
            {
                direction = horizontalDirection;
            }

            // Equal points give an empty string; callers reach this only when the endpoints
            // differ.
            return direction;
        }

        /// <summary>
        /// Each failure is logged with the class prefix plus the section, for example
        /// "BelveNex.Revisions.WorkflowCompare.&lt;section&gt;". A visible difference entry is also
        /// added, so the history shows that the region could not be compared.
        /// </summary>
        private void ProcessException(string errSectionName, Exception ex)
        {
            // The exception is wrapped with a name of the form prefix.section and passed to
            // ExceptionManager.
            RevisionsException rawWfCompareE = new RevisionsException(m_ExceptionPrefix + "." + errSectionName, ex);
            ExceptionManager.HandleException(rawWfCompareE);

            // The error entry is cloned from BaseDiff, so it carries no object IDs or type name,
            // only the description naming the section.
            Difference diff = BaseDiff.Clone();
            diff.Description = string.Format(RWF.WorkflowCompareErrorMessage, errSectionName);

            this.Differences.Add(diff);
        }

        /// <summary>
        /// Returns display text for the subset error mode, or null for Off and any other value. The
        /// caller compares these texts, so two Greater settings with counts 3 and 5 differ while
        /// equal settings give equal text.
        /// </summary>
        private string GetAgentGroupSubsetErrorText(WorkflowItemPropertiesConstruct wipc)
        {
            string errorText = null;

            if (wipc.AgentGroupSubsetErrors == SubsetErrorCauses.Any)
            {
                errorText = GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAnyErrorsRadioButton);
            }
            else if (wipc.AgentGroupSubsetErrors == SubsetErrorCauses.Greater)
            {
                // Example: Greater with ErrorsCount 3 gives the greater-than label, 3 and the
                // errors label, joined by single spaces.
                errorText = string.Format("{0} {1} {2}", GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCGreaterRadioButton), wipc.ErrorsCount.ToString(), GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCErrorsLabel));
            }
            else if (wipc.AgentGroupSubsetErrors == SubsetErrorCauses.Percentage)
            {
                // The percentage mode also starts with the greater-than label, followed by the
                // percentage and the percentage label.
                errorText = string.Format("{0} {1} {2}", GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCGreaterRadioButton), wipc.ErrorsPercentage.ToString(), GetR(GUI.R.PropertyUCsWorkFlowItemUCsErrorCauseUCAnyPercentageErrorsLabel));
            }

            return errorText;
        }

        /// <summary>
        /// Maps the three handled link types to display text; any other link type falls through to
        /// an empty string, which then leaves a gap in the link descriptions.
        /// </summary>
        private string GetFlowControlArrowTypeString(LinkType LinkType)
        {
            string retVal = string.Empty;

            switch (LinkType)
            {
                case LinkType.Success:
                    retVal = RWF.FC_Arrow_Success;
                    break;

                case LinkType.Error:
                    retVal = RWF.FC_Arrow_Failure;
                    break;

                case LinkType.ConditionResult:
                    retVal = RWF.FC_Arrow_Decision;
                    break;

                default:
                    break;


            }

            return retVal;
        }

        private string GetDecisionArrowResultString(WorkFlowLinkConstruct wfLinkconstruct)
        {
            string strVal = "";

            // Only decision links carry a result; every other link type returns an empty string.
            if (wfLinkconstruct.LinkType == LinkType.ConditionResult)
            {
                if (wfLinkconstruct.ResultType == ResultType.Default)
                {
                    // The default result is shown with the literal text Default rather than RWF
                    // text.
                    strVal = "Default";
                }
                else
                {
                    // A null value becomes an empty string, so a decision link with no value
                    // yields no parenthesized part.
                    strVal = string.Format("{0}",
                        wfLinkconstruct.Value == null ? "" : wfLinkconstruct.Value);
                }
            }

            return strVal;
        }

        /// <summary>
        /// Returns the trimmed input in parentheses with a leading space, or an empty string for
        /// null or empty input. Example: "  Yes " becomes " (Yes)", which can be appended directly
        /// after the arrow type.
        /// </summary>
        private string ParenthesizeItemName(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return string.Empty;
            }
            else
            {
                return string.Format(" ({0})", inputString.Trim());
            }

        }

        /// <summary>
        /// Only the Model layout is shown as straight; every other layout value is shown as bent.
        /// </summary>
        private string GetLinkLayoutName(LinkLayouts linkLayouts)
        {
            if (linkLayouts == LinkLayouts.Model)
            {
                return RWF.FC_Arrow_StyleStraight;
            }
            else
            {
                return RWF.FC_Arrow_StyleBent;
            }
        }

        #endregion
    }
}
