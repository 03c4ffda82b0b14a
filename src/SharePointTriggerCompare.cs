/*
 * Compares two SharePoint trigger definitions and records each change it finds as a Difference in
 * the inherited Differences list. CompareFinalTypes first checks whether either side is empty.
 * Only when both sides hold settings does it walk three groups in order: general settings (site
 * URL, scope, list), the event flags, and the connection credentials, then it calls
 * AddBehaviorDifferences. Every difference is taken from template.Clone(), where the template
 * holds both object IDs and the type name, and the message text comes from resource strings looked
 * up through BaseCompare.GetR. Each group runs in its own try block, so a failure in one group is
 * logged and reported as one error entry while later groups still run.
 */
using System;

namespace BelveNex.Revisions
{
	#region Class SharePointTriggerCompare

	/// <summary>
	/// Comparer for the SharePoint trigger construct; it supplies only the type-specific step,
	/// CompareFinalTypes, and uses m_FirstObject, m_SecondObject, Differences and
	/// AddBehaviorDifferences from its base classes.
	/// </summary>
	internal class SharePointTriggerCompare : TriggerBaseCompare
	{
		/// <summary>
		/// Both stored objects are read as SharePointTriggerConstruct. The left one supplies every
		/// FirstValue and the right one every SecondValue, and the event messages describe the
		/// right side's state.
		/// </summary>
		protected override void CompareFinalTypes()
		{
			BelveNex.Constructs.v11.SharePointTriggerConstruct leftObject = m_FirstObject as BelveNex.Constructs.v11.SharePointTriggerConstruct;
			BelveNex.Constructs.v11.SharePointTriggerConstruct rightObject = m_SecondObject as BelveNex.Constructs.v11.SharePointTriggerConstruct;
			// The template itself is never added to Differences; each reported change is a
			// separate template.Clone(), so the IDs and the SharePointTrigger type name are set
			// once here.
			BelveNex.Constructs.v11.Difference template = new BelveNex.Constructs.v11.Difference();
			template.FirstObjectID = leftObject.ID;
			template.SecondObjectID = rightObject.ID;
			template.TypeName = BelveNex.Constructs.v11.ConstructType.SharePointTrigger.ToString();

			// When only one side is empty, a single difference says the property set became filled
			// or cleared, and no field-by-field comparison is made. When both sides are empty, no
			// branch matches, nothing is added and AddBehaviorDifferences is not called.
			if (leftObject.Empty && !rightObject.Empty)
			{
				BelveNex.Constructs.v11.Difference d = template.Clone();
				d.Description = BelveNex.Resources.Revisions.Conditions.R.ConditionPropertySetNotEmpty;
				this.Differences.Add(d);
			}
			else if (!leftObject.Empty && rightObject.Empty)
			{
				BelveNex.Constructs.v11.Difference d = template.Clone();
				d.Description = BelveNex.Resources.Revisions.Conditions.R.ConditionPropertySetEmpty;
				this.Differences.Add(d);
			}
			else if (!leftObject.Empty && !rightObject.Empty)
			{
				// The localized group name is read before the try so the catch block can use it in
				// both the exception key and the error entry.
				string uiGeneral = BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGeneral);
				try
				{
					// String inequality in C# is ordinal and case-sensitive, so a change only in
					// letter case, or between null and an empty string, is reported as a changed
					// URL.
					if (leftObject.SiteURL != rightObject.SiteURL)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.FirstValue = leftObject.SiteURL;
						d.SecondValue = rightObject.SiteURL;
						// The shared format receives the group name, the property name, then the
						// left and right values, in that order.
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyChanged, uiGeneral, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiSiteURL), d.FirstValue, d.SecondValue);
						this.Differences.Add(d);
					}
					// Scope is checked before the list. If the scopes differ, only the scope
					// change is reported and the list titles are not compared. For example, List
					// scope on the left and another scope on the right gives one difference, even
					// if the list titles also differ.
					if (leftObject.Scope != rightObject.Scope)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						// Scope values go through ScopeTypeString, so the stored difference holds
						// display text rather than the enum value.
						d.FirstValue = ScopeTypeString(leftObject.Scope);
						d.SecondValue = ScopeTypeString(rightObject.Scope);
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyChanged, uiGeneral, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiScope), d.FirstValue, d.SecondValue);
						this.Differences.Add(d);
					}
					else if (leftObject.Scope == BelveNex.Constructs.v11.ScopeType.List)
					{
						if (leftObject.List != rightObject.List)
						{
							BelveNex.Constructs.v11.Difference d = template.Clone();
							d.FirstValue = leftObject.List;
							d.SecondValue = rightObject.List;
							// The property name is built as a path of scope label, separator and
							// list title label, so the message shows the list title under the
							// scope setting. The separator is used as stored, not passed through
							// GetR.
							string propertyName = string.Format("{0} {1} {2}", BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiScope), BelveNex.Resources.Revisions.Conditions.R.CommonSeparator, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiListTitle));
							d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyChanged, uiGeneral, propertyName, d.FirstValue, d.SecondValue);
							this.Differences.Add(d);
						}
					}
				}
				catch (Exception ex)
				{
					// The new exception wraps the original as its inner exception. Its message is
					// a fixed prefix plus the localized group name, so the key text depends on the
					// UI language.
					RevisionsException ex2 = new RevisionsException("BelveNex.Revisions.Condition.Sharepoint." + uiGeneral, ex);
					BelveNex.Utilities.v11.ExceptionManager.HandleException(ex2);
					BelveNex.Constructs.v11.Difference d = template.Clone();
					// Only the description is set beyond the template fields; the entry tells the
					// reader that this group's differences could not be fully reported.
					d.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, uiGeneral);
					this.Differences.Add(d);
				}

				// Every event flag below is compared on its own, so toggling three events yields
				// three differences, in the order the checks appear.
				string uiEvents = BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiEvents);
				try
				{
					// Event differences set no FirstValue or SecondValue; the description alone
					// carries the change. It names the event and the right side's state through
					// BoolToEnabledString. For example, ItemAdded false on the left and true on
					// the right gives one entry built from the UiItemAdded text and
					// BoolToEnabledString(true).
					if (leftObject.ItemAdded != rightObject.ItemAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemAdded), BoolToEnabledString(rightObject.ItemAdded));
						this.Differences.Add(d);
					}
					if (leftObject.ItemUpdated != rightObject.ItemUpdated)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemUpdated), BoolToEnabledString(rightObject.ItemUpdated));
						this.Differences.Add(d);
					}
					if (leftObject.ItemDeleted != rightObject.ItemDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemDeleted), BoolToEnabledString(rightObject.ItemDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.ItemCheckedIn != rightObject.ItemCheckedIn)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemCheckedIn), BoolToEnabledString(rightObject.ItemCheckedIn));
						this.Differences.Add(d);
					}
					if (leftObject.ItemCheckedOut != rightObject.ItemCheckedOut)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemCheckedOut), BoolToEnabledString(rightObject.ItemCheckedOut));
						this.Differences.Add(d);
					}
					if (leftObject.ItemUncheckedOut != rightObject.ItemUncheckedOut)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemUncheckedOut), BoolToEnabledString(rightObject.ItemUncheckedOut));
						this.Differences.Add(d);
					}
					if (leftObject.ItemFileMoved != rightObject.ItemFileMoved)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemFileMoved), BoolToEnabledString(rightObject.ItemFileMoved));
						this.Differences.Add(d);
					}
					if (leftObject.ItemAttachmentAdded != rightObject.ItemAttachmentAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemAttachmentAdded), BoolToEnabledString(rightObject.ItemAttachmentAdded));
						this.Differences.Add(d);
					}
					if (leftObject.ItemAttachmentDeleted != rightObject.ItemAttachmentDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiItemAttachmentDeleted), BoolToEnabledString(rightObject.ItemAttachmentDeleted));
						this.Differences.Add(d);
					}
					// Field, workflow, list, group, role definition and role assignment flags use
					// the same comparison and message format as the item events above.
					if (leftObject.FieldAdded != rightObject.FieldAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiFieldAdded), BoolToEnabledString(rightObject.FieldAdded));
						this.Differences.Add(d);
					}
					if (leftObject.FieldUpdated != rightObject.FieldUpdated)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiFieldUpdated), BoolToEnabledString(rightObject.FieldUpdated));
						this.Differences.Add(d);
					}
					if (leftObject.FieldDeleted != rightObject.FieldDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiFieldDeleted), BoolToEnabledString(rightObject.FieldDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.WorkflowStarted != rightObject.WorkflowStarted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiWorkflowStarted), BoolToEnabledString(rightObject.WorkflowStarted));
						this.Differences.Add(d);
					}
					if (leftObject.WorkflowPostponed != rightObject.WorkflowPostponed)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiWorkflowPostponed), BoolToEnabledString(rightObject.WorkflowPostponed));
						this.Differences.Add(d);
					}
					if (leftObject.WorkflowCompleted != rightObject.WorkflowCompleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiWorkflowCompleted), BoolToEnabledString(rightObject.WorkflowCompleted));
						this.Differences.Add(d);
					}
					if (leftObject.ListAdded != rightObject.ListAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiListAdded), BoolToEnabledString(rightObject.ListAdded));
						this.Differences.Add(d);
					}
					if (leftObject.ListDeleted != rightObject.ListDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiListDeleted), BoolToEnabledString(rightObject.ListDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.GroupAdded != rightObject.GroupAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGroupAdded), BoolToEnabledString(rightObject.GroupAdded));
						this.Differences.Add(d);
					}
					if (leftObject.GroupUpdated != rightObject.GroupUpdated)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGroupUpdated), BoolToEnabledString(rightObject.GroupUpdated));
						this.Differences.Add(d);
					}
					if (leftObject.GroupDeleted != rightObject.GroupDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGroupDeleted), BoolToEnabledString(rightObject.GroupDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.GroupUserAdded != rightObject.GroupUserAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGroupUserAdded), BoolToEnabledString(rightObject.GroupUserAdded));
						this.Differences.Add(d);
					}
					if (leftObject.GroupUserDeleted != rightObject.GroupUserDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiGroupUserDeleted), BoolToEnabledString(rightObject.GroupUserDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.RoleDefinitionAdded != rightObject.RoleDefinitionAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiRoleDefinitionAdded), BoolToEnabledString(rightObject.RoleDefinitionAdded));
						this.Differences.Add(d);
					}
					if (leftObject.RoleDefinitionUpdated != rightObject.RoleDefinitionUpdated)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiRoleDefinitionUpdated), BoolToEnabledString(rightObject.RoleDefinitionUpdated));
						this.Differences.Add(d);
					}
					if (leftObject.RoleDefinitionDeleted != rightObject.RoleDefinitionDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiRoleDefinitionDeleted), BoolToEnabledString(rightObject.RoleDefinitionDeleted));
						this.Differences.Add(d);
					}
					if (leftObject.RoleAssignmentAdded != rightObject.RoleAssignmentAdded)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiRoleAssignmentAdded), BoolToEnabledString(rightObject.RoleAssignmentAdded));
						this.Differences.Add(d);
					}
					if (leftObject.RoleAssignmentDeleted != rightObject.RoleAssignmentDeleted)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEnabledDisabled, uiEvents, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiRoleAssignmentDeleted), BoolToEnabledString(rightObject.RoleAssignmentDeleted));
						this.Differences.Add(d);
					}
				}
				catch (System.Exception ex)
				{
					// If any check in this group throws, entries already added for earlier events
					// stay in Differences, the remaining event checks are skipped, and one error
					// entry for the whole group is appended after them.
					RevisionsException ex2 = new RevisionsException("BelveNex.Revisions.Condition.Sharepoint." + uiEvents, ex);
					BelveNex.Utilities.v11.ExceptionManager.HandleException(ex2);
					BelveNex.Constructs.v11.Difference d = template.Clone();
					d.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, uiEvents);
					this.Differences.Add(d);
				}

				// The connection group compares how the trigger authenticates: the user mode
				// first, then the credential fields.
				string uiConnection = BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.UiConnection);
				try
				{
					// A change of mode is reported on its own, with both modes shown as display
					// text. The user name, password and domain are not compared in that case.
					if (leftObject.UserMode != rightObject.UserMode)
					{
						BelveNex.Constructs.v11.Difference d = template.Clone();
						// The mode is shown as one of two resource strings. Any mode other than
						// Specified is shown with the TriggersFileUserDefault text.
						d.FirstValue = leftObject.UserMode == BelveNex.Constructs.v11.FileTriggerUser.Specified ? BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserThis) : BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserDefault);
						d.SecondValue = rightObject.UserMode == BelveNex.Constructs.v11.FileTriggerUser.Specified ? BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserThis) : BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserDefault);
						d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChanged, uiConnection, d.FirstValue, d.SecondValue);
						this.Differences.Add(d);
					}
					else if (leftObject.UserMode == BelveNex.Constructs.v11.FileTriggerUser.UserName
						&& rightObject.UserMode == BelveNex.Constructs.v11.FileTriggerUser.UserName)
					{
						// User name uses the same ordinal, case-sensitive comparison as the site
						// URL, so a case-only change is reported.
						if (leftObject.UserName != rightObject.UserName)
						{
							BelveNex.Constructs.v11.Difference d = template.Clone();
							d.FirstValue = leftObject.UserName;
							d.SecondValue = rightObject.UserName;
							// The credential property names use the TriggersFileUserThis label as
							// the parent, followed by the separator and the field label.
							string propertyName = string.Format("{0} {1} {2}", BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserThis), BelveNex.Resources.Revisions.Conditions.R.CommonSeparator, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserName));
							d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyChanged, uiConnection, propertyName, d.FirstValue, d.SecondValue);
							this.Differences.Add(d);
						}
						// The password is compared through
						// StringManager.CompareDecyptedBelveNexString rather than by direct string
						// inequality, and a difference is added when that call returns false.
						if (!BelveNex.Utilities.v11.StringManager.CompareDecyptedBelveNexString(leftObject.Password, rightObject.Password, 15, false))
						{
							BelveNex.Constructs.v11.Difference d = template.Clone();
							d.FirstValue = leftObject.Password;
							d.SecondValue = rightObject.Password;
							string propertyName = string.Format("{0} {1} {2}", BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserThis), BelveNex.Resources.Revisions.Conditions.R.CommonSeparator, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserPassword));
							// The encrypted-property message takes only the group and property
							// names. The description therefore shows no password value, even
							// though FirstValue and SecondValue are set from the stored strings.
							d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyEncrypted, uiConnection, propertyName);
							this.Differences.Add(d);
						}
						// Domain is compared with ordinal, case-sensitive string inequality, so
						// differing case is reported as a change.
						if (leftObject.Domain != rightObject.Domain)
						{
							BelveNex.Constructs.v11.Difference d = template.Clone();
							d.FirstValue = leftObject.Domain;
							d.SecondValue = rightObject.Domain;
							string propertyName = string.Format("{0} {1} {2}", BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserThis), BelveNex.Resources.Revisions.Conditions.R.CommonSeparator, BaseCompare.GetR(BelveNex.Resources.Triggers.SharePoint.R.TriggersFileUserDomain));
							d.Description = string.Format(BelveNex.Resources.Revisions.Conditions.R.ConditionPropertyChildPropertyChanged, uiConnection, propertyName, d.FirstValue, d.SecondValue);
							this.Differences.Add(d);
						}
					}
				}
				catch (Exception ex)
				{
					// This follows the same catch pattern as the other groups. The
					// RevisionsException key ends with the localized connection group name, the
					// exception goes to ExceptionManager.HandleException, and one error entry is
					// added.
					RevisionsException ex2 = new RevisionsException("BelveNex.Revisions.Condition.Sharepoint." + uiConnection, ex);
					BelveNex.Utilities.v11.ExceptionManager.HandleException(ex2);
					BelveNex.Constructs.v11.Difference d = template.Clone();
					d.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, uiConnection);
					this.Differences.Add(d);
				}

				// Behavior differences are collected last and only when both triggers are
				// non-empty, so they follow every SharePoint-specific entry in Differences.
				AddBehaviorDifferences();
			}
		}
	}

	#endregion Class SharePointTriggerCompare
}
