/*
 * Compares two automation constructs and turns their differences into localized, readable records.
 * Compare stores both objects in protected fields, records differences in the common properties,
 * and only when the IDs match hands over to the subclass's CompareFinalTypes. Both steps append to
 * one list that nothing in this class clears, so calling Compare again on the same instance adds
 * to the earlier results. Errors are logged and absorbed, not rethrown. Most of the class is
 * conversion helpers that map enum values and keywords to resource text, many of them cleaned
 * through GetR before use.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelveNex.Revisions
{
	/// <summary>
	/// Subclasses supply CompareFinalTypes for their own construct type and reuse the conversion
	/// helpers to build their descriptions.
	/// </summary>
	abstract internal class BaseCompare
	{
		#region Fields

		/// <summary>
		/// Event log source that Compare passes to the exception manager. It is protected and not
		/// readonly, so a subclass can reassign it before calling Compare.
		/// </summary>
		protected string m_EventLogSourceName = "BelveNex.Revisions";
		/// <summary>
		/// Assigned by Compare before any comparison runs. CompareAutomationConstructs and the
		/// subclass's CompareFinalTypes read these fields rather than taking parameters.
		/// </summary>
		protected BelveNex.Constructs.v11.AutomationConstruct m_FirstObject;
		protected BelveNex.Constructs.v11.AutomationConstruct m_SecondObject;
		/// <summary>
		/// The list is created once per instance and the reference never changes. Entries are only
		/// ever appended here, in the order the checks run.
		/// </summary>
		private readonly List<BelveNex.Constructs.v11.Difference> m_Differences = new List<BelveNex.Constructs.v11.Difference>();

		#endregion Fields

		#region Properties

		/// <summary>
		/// Returns the live list, not a snapshot, so anything a caller adds or removes changes this
		/// instance's results.
		/// </summary>
		public List<BelveNex.Constructs.v11.Difference> Differences
		{
			get
			{
				return m_Differences;
			}
		}

		#endregion Properties

		#region Methods

		#region Public

		/// <summary>
		/// The order matters: the fields must be set before either comparison step, because both
		/// steps read them. A null argument fails inside CompareAutomationConstructs, and the outer
		/// catch logs it. secondLockedByUsername is used only to word the lock difference.
		/// </summary>
		public void Compare(BelveNex.Constructs.v11.AutomationConstruct FirstObject, BelveNex.Constructs.v11.AutomationConstruct SecondObject, string secondLockedByUsername)
		{
			try
			{
				m_FirstObject = FirstObject;
				m_SecondObject = SecondObject;
				// The common checks run first, so their records come before any records the
				// subclass adds.
				CompareAutomationConstructs(secondLockedByUsername);
				// The ID test is repeated here because CompareAutomationConstructs returns early
				// on a mismatch without telling the caller.
				if (m_FirstObject.ID == m_SecondObject.ID)
				{
					CompareFinalTypes();
				}
			}
			catch (Exception Ex)
			{
				// The exception is logged and not rethrown. Differences keeps whatever was
				// appended before the failure.
				BelveNex.Utilities.v11.ExceptionManager.HandleException(m_EventLogSourceName, Ex);
			}
		}

		#endregion Public

		#region Compare Abstracts

		/// <summary>
		/// Runs after the common comparison, on the same m_FirstObject and m_SecondObject, only
		/// when their IDs are equal. It also runs when CompareAutomationConstructs recorded an error.
		/// </summary>
		protected abstract void CompareFinalTypes();

		/// <summary>
		/// Returns the list of differences common to all AutomationConstructs
		/// </summary>
		private void CompareAutomationConstructs(string secondLockedByUsername)
		{
			// This runs outside the inner try. A null m_FirstObject throws here and reaches
			// Compare's catch without leaving an error record. A ConstructType the switch does not
			// list gives an empty type name.
			string type_string = GetTypeString(m_FirstObject.Type);

			// Setup a common difference record
			BelveNex.Constructs.v11.Difference common = new BelveNex.Constructs.v11.Difference();
			// These three fields are the template. Every branch below fills a value from
			// common.Clone(), and common is not changed after these assignments.
			common.FirstObjectID = m_FirstObject.ID;
			common.SecondObjectID = m_SecondObject.ID;
			common.TypeName = type_string;

			try
			{
				// The mismatch record stores the two IDs as its values and uses the ObjectsNotSame
				// text with no formatting arguments.
				if (m_FirstObject.ID != m_SecondObject.ID)
				{
					var difference = common.Clone();
					difference.FirstValue = m_FirstObject.ID;
					difference.SecondValue = m_SecondObject.ID;
					difference.PropertyName = "ID";
					difference.Description = BelveNex.Resources.Revisions.Metadata.R.ObjectsNotSame;
					Differences.Add(difference);
					// Stop at an ID mismatch: two different objects are not compared property by
					// property, and Compare does not call CompareFinalTypes for them.
					return;
				}

				// The rename text is formatted from the type name, then the old value, then the
				// new value, in that order.
				if (m_FirstObject.Name != m_SecondObject.Name)
				{
					var difference = common.Clone();
					difference.FirstValue = m_FirstObject.Name;
					difference.SecondValue = m_SecondObject.Name;
					difference.PropertyName = "Name";
					difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectRename, type_string, difference.FirstValue, difference.SecondValue);
					Differences.Add(difference);
				}

				// Unlike ID and Name, completion states are stored as localized text rather than
				// raw values, so FirstValue and SecondValue already read as shown to the user. The
				// property label comes from a GUI resource, cleaned through GetR.
				if (m_FirstObject.CompletionState != m_SecondObject.CompletionState)
				{
					var difference = common.Clone();
					difference.FirstValue = GetCompletionStateString(m_FirstObject.CompletionState);
					difference.SecondValue = GetCompletionStateString(m_SecondObject.CompletionState);
					difference.PropertyName = "CompletionState";
					difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectPropertyChanged, type_string, GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsRepositoryUCsDetailsStageLabel), difference.FirstValue, difference.SecondValue);
					Differences.Add(difference);
				}

				// Notes are stored raw. The description repeats both full values, so long notes
				// give a long description.
				if (m_FirstObject.Notes != m_SecondObject.Notes)
				{
					var difference = common.Clone();
					difference.FirstValue = m_FirstObject.Notes;
					difference.SecondValue = m_SecondObject.Notes;
					difference.PropertyName = "Notes";
					difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectPropertyChanged, type_string, GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsRepositoryUCsNotes), difference.FirstValue, difference.SecondValue);
					Differences.Add(difference);
				}

				// Both raw LockedBy values are kept in FirstValue and SecondValue, even though the
				// description is worded from the second state only.
				if (m_FirstObject.LockedBy != m_SecondObject.LockedBy)
				{
					var difference = common.Clone();
					difference.FirstValue = m_FirstObject.LockedBy;
					difference.SecondValue = m_SecondObject.LockedBy;
					difference.PropertyName = "Lock";
					// A non-empty second LockedBy means the object is locked. The text then names
					// secondLockedByUsername, the name supplied by the caller, not the raw
					// LockedBy value.
					if (!string.IsNullOrEmpty(m_SecondObject.LockedBy))
					{
						// Two formatting steps: CommonlockedbyFormat takes the caller's user name,
						// and its result becomes the state argument of ObjectBinaryChange.
						difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectBinaryChange, type_string, string.Format(BelveNex.Resources.Revisions.Metadata.R.CommonlockedbyFormat, secondLockedByUsername));
					}
					else
					{
						// When the second LockedBy is null or empty, the same ObjectBinaryChange
						// text is given the unlocked label instead.
						difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectBinaryChange, type_string, BelveNex.Resources.Revisions.Metadata.R.Commonunlocked);
					}
					Differences.Add(difference);
				}

				// Enabled is a bool, so the stored values are "True" and "False". The description
				// describes only the new state, for example the enabled label when the second
				// object is enabled.
				if (m_FirstObject.Enabled != m_SecondObject.Enabled)
				{
					var difference = common.Clone();
					difference.FirstValue = m_FirstObject.Enabled.ToString();
					difference.SecondValue = m_SecondObject.Enabled.ToString();
					difference.PropertyName = "Enabled";
					difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.ObjectBinaryChange, type_string, StaticBoolToEnabledString(m_SecondObject.Enabled));
					Differences.Add(difference);
				}
			}
			catch (Exception Ex)
			{
				// The failure is wrapped with a fixed source string and logged. Records added
				// before the failure stay in the list, and one more record follows them.
				RevisionsException argEx = new RevisionsException("BelveNex.Revisions.MetadataCompare", Ex);
				BelveNex.Utilities.v11.ExceptionManager.HandleException(argEx);

				// The error record carries only the IDs and type name from the template. Its
				// description fills the message's placeholder with an empty string.
				BelveNex.Constructs.v11.Difference difference = common.Clone();
				difference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "");
				Differences.Add(difference);
			}
		}

		#endregion Compare Abstracts

		#region Conversion Methods

		/// <summary>
		/// Strips every underscore and apostrophe, then trims all trailing colons. For example
		/// "_Stage:" becomes "Stage" and "a::" becomes "a". Running it again on its own output
		/// changes nothing. A null resource throws.
		/// </summary>
		protected static string GetR(string resource)
		{
			return resource.Replace("_", "").Replace("'", "").TrimEnd(':');
		}

		/// <summary>
		/// true gives the overridden label and false the inherited label. The text is returned
		/// without GetR cleaning.
		/// </summary>
		static public string StaticBoolToInheritedOverride(bool State)
		{
			return State ? BelveNex.Resources.Revisions.Metadata.R.Commonoverridden : BelveNex.Resources.Revisions.Metadata.R.Commoninherited;
		}

		/// <summary>
		/// Compare uses this for the Enabled description, passing the second object's state.
		/// </summary>
		static public string StaticBoolToEnabledString(bool State)
		{
			return State ? BelveNex.Resources.Revisions.Metadata.R.Commonenabled : BelveNex.Resources.Revisions.Metadata.R.Commondisabled;
		}

		/// <summary>
		/// Same mapping as BoolToAddedRemoved below, available without an instance.
		/// </summary>
		static public string StaticBoolToAddedRemoved(bool State)
		{
			return State ? BelveNex.Resources.Revisions.Metadata.R.Commonadded : BelveNex.Resources.Revisions.Metadata.R.Commonremoved;
		}

		/// <summary>
		/// The text depends on both the run-as mode and whether isLoggedon is null, true or false.
		/// Current: true gives the logged-on label, false gives an empty string, and null gives the
		/// current-user label. Specified: true, false and null each pick a different label.
		/// Background: true gives one label, while false and null share the Run label. DontRun:
		/// false and null give the do-not-run label, and true gives an empty string. Any mode the
		/// switch does not list also gives an empty string.
		/// </summary>
		public static string StaticGetRunAsUserString(BelveNex.Constructs.v11.RunAsUser raUser, Nullable<bool> isLoggedon = null)
		{
			string run_as_string = string.Empty;
			switch (raUser)
			{
				case BelveNex.Constructs.v11.RunAsUser.Current:
					// With isLoggedon false, no branch assigns a value, so the result stays empty.
					if (isLoggedon.HasValue)
					{
						if (isLoggedon.Value)
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCLoggedonuserComboBox;
						}
					}
					else
					{
						run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCCurrentuserComboBox;
					}

					break;
				case BelveNex.Constructs.v11.RunAsUser.Specified:
					// Specified is the only mode where true, false and null each produce a
					// different label.
					if (isLoggedon.HasValue)
					{
						if (isLoggedon.Value)
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCSpecifieduserComboBox;
						}
						else
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCLogonComboBox;
						}
					}
					else
					{
						run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUnlockuserComboBox;
					}

					break;
				case BelveNex.Constructs.v11.RunAsUser.Background:
					// false and null fall to the same Run label for Background.
					if (isLoggedon.HasValue)
					{
						if (isLoggedon.Value)
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCBackgrounduserComboBox;
						}
						else
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCRunComboBox;
						}
					}
					else
					{
						run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCRunComboBox;
					}

					break;
				// The test is inverted here: only a false or null isLoggedon yields the label.
				case BelveNex.Constructs.v11.RunAsUser.DontRun:
					if (isLoggedon.HasValue)
					{
						if (!isLoggedon.Value)
						{
							run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCDonotrunComboBox;
						}
					}
					else
					{
						run_as_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCDonotrunComboBox;
					}

					break;
			}

			// GetR runs once, on whichever label was chosen. An empty string passes through it
			// unchanged.
			return GetR(run_as_string);
		}

		/// <summary>
		/// Each branch cleans its own label through GetR. A value the switch does not list returns
		/// an empty string without cleaning.
		/// </summary>
		public static string StaticGetAgentDistributionTypeString(BelveNex.Constructs.v11.AgentDistributionTypes agnetDistribution)
		{
			string distribution_string = string.Empty;

			switch (agnetDistribution)
			{
				case BelveNex.Constructs.v11.AgentDistributionTypes.RunEach:
					distribution_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsDistributionUCAllAgentsRadioButton);
					break;
				case BelveNex.Constructs.v11.AgentDistributionTypes.PerformaceBased:
					distribution_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsDistributionUCPerformaceRadioButton);
					break;
				case BelveNex.Constructs.v11.AgentDistributionTypes.RoundRobinIgnore:
					distribution_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsDistributionUCRoundrobinIgnoreRadioButton);
					break;
				case BelveNex.Constructs.v11.AgentDistributionTypes.RoundRobin:
					distribution_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsDistributionUCRoundrobinRadioButton);
					break;
				case BelveNex.Constructs.v11.AgentDistributionTypes.RunIndividual:
					distribution_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsDistributionUCEachAgentRadioButton);
					break;
			}

			return distribution_string;
		}

		/// <summary>
		/// The chosen label is cleaned once at the end. An unlisted value returns an empty string.
		/// </summary>
		public static string StaticGetCountLimitationTypeString(BelveNex.Constructs.v11.CountLimitationType concurrency)
		{
			string concurrency_string = string.Empty;

			switch (concurrency)
			{
				case BelveNex.Constructs.v11.CountLimitationType.Always:
					concurrency_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCAlwaysRadioButton;
					break;
				case BelveNex.Constructs.v11.CountLimitationType.Never:
					concurrency_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCThresholdRadioButton;
					break;
				case BelveNex.Constructs.v11.CountLimitationType.RunningTasks:
					concurrency_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCRunnigTaskRadioButton;
					break;
				case BelveNex.Constructs.v11.CountLimitationType.AgentTasks:
					concurrency_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCAgentRadioButton;
					break;
			}

			return GetR(concurrency_string);
		}

		/// <summary>
		/// Each branch already cleans its label, and the return cleans it again. Because GetR gives
		/// the same text when run twice, the result is the same as cleaning once.
		/// </summary>
		public static string StaticGetOnErrorActionTypeString(BelveNex.Constructs.v11.OnErrorActions onErrorAction)
		{
			string onErrorAction_string = string.Empty;

			switch (onErrorAction)
			{
				case BelveNex.Constructs.v11.OnErrorActions.Continue:
					onErrorAction_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCContinueRadioButton);
					break;
				case BelveNex.Constructs.v11.OnErrorActions.CurrentBranch:
					onErrorAction_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCCurrentBranchRadioButton);
					break;
				case BelveNex.Constructs.v11.OnErrorActions.OtherBranches:
					onErrorAction_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCOtherBranchesRadioButton);
					break;
				case BelveNex.Constructs.v11.OnErrorActions.Workflow:
					onErrorAction_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCWorkflowRadioButton);
					break;
				case BelveNex.Constructs.v11.OnErrorActions.Retry:
					onErrorAction_string = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsWorkFlowItemUCsErrorNotificationUCRetryRadioButton);
					break;
			}

			return GetR(onErrorAction_string);
		}

		/// <summary>
		/// Maps a priority action to its radio-button label. Labels are cleaned once at return, and
		/// unlisted values give an empty string.
		/// </summary>
		public static string StaticGetPriorityActionString(BelveNex.Constructs.v11.PriorityAction pa)
		{
			string pa_string = string.Empty;

			switch (pa)
			{
				case BelveNex.Constructs.v11.PriorityAction.Condition:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCConditionRadioButton;
					break;
				case BelveNex.Constructs.v11.PriorityAction.DontRun:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCDonotrunRadioButton;
					break;
				case BelveNex.Constructs.v11.PriorityAction.Interrupt:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCInterruptRadioButton;
					break;
				case BelveNex.Constructs.v11.PriorityAction.Abort:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCAbortRadioButton;
					break;
				case BelveNex.Constructs.v11.PriorityAction.Run:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCRunRadioButton;
					break;
				case BelveNex.Constructs.v11.PriorityAction.Task:
					pa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCTaskRadioButton;
					break;
			}

			return GetR(pa_string);
		}

		/// <summary>
		/// There are three failure actions, each mapped to a label and cleaned at return. Any other
		/// value gives an empty string.
		/// </summary>
		public static string StaticGetTaskFailureActionString(BelveNex.Constructs.v11.TaskFailureAction tfa)
		{
			string tfa_string = string.Empty;

			switch (tfa)
			{
				case BelveNex.Constructs.v11.TaskFailureAction.DontFail:
					tfa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskFailureSucessRadioButton;
					break;
				case BelveNex.Constructs.v11.TaskFailureAction.Fail:
					tfa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskFailureFailureRadioButton;
					break;
				case BelveNex.Constructs.v11.TaskFailureAction.GetState:
					tfa_string = BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskFailureReturnRadioButton;
					break;
			}

			return GetR(tfa_string);
		}

		/// <summary>
		/// The label is returned raw, not through GetR. Condition, WorkflowTrigger and BranchPoint
		/// all give the same label, and unlisted types give an empty string.
		/// </summary>
		protected string GetTypeString(BelveNex.Constructs.v11.ConstructType theType)
		{
			var type_string = string.Empty;
			switch (theType)
			{
				case BelveNex.Constructs.v11.ConstructType.WorkFlow:
					type_string = BelveNex.Resources.SMC.R.ConstructTypeWorkflow;
					break;
				case BelveNex.Constructs.v11.ConstructType.Task:
					type_string = BelveNex.Resources.SMC.R.ConstructTypeTask;
					break;
				case BelveNex.Constructs.v11.ConstructType.Process:
					type_string = BelveNex.Resources.SMC.R.ConstructTypeProcess;
					break;
				case BelveNex.Constructs.v11.ConstructType.Condition:
				// Workflow triggers and branch points share the condition label.
				case BelveNex.Constructs.v11.ConstructType.WorkflowTrigger:
				case BelveNex.Constructs.v11.ConstructType.BranchPoint:
					type_string = BelveNex.Resources.SMC.R.ConstructTypeCondition;
					break;
			}
			return type_string;
		}

		/// <summary>
		/// Compare uses this for the CompletionState values and description. An unlisted state
		/// gives an empty string.
		/// </summary>
		protected string GetCompletionStateString(BelveNex.Constructs.v11.CompletionState cState)
		{
			var cState_string = string.Empty;
			switch (cState)
			{
				case BelveNex.Constructs.v11.CompletionState.Archive:
					cState_string = BelveNex.Resources.SMC.R.CompletionStateArchive;
					break;
				case BelveNex.Constructs.v11.CompletionState.Develop:
					cState_string = BelveNex.Resources.SMC.R.CompletionStateInDevelopment;
					break;
				case BelveNex.Constructs.v11.CompletionState.Production:
					cState_string = BelveNex.Resources.SMC.R.CompletionStateProduction;
					break;
				case BelveNex.Constructs.v11.CompletionState.Test:
					cState_string = BelveNex.Resources.SMC.R.CompletionStateTesting;
					break;
			}
			return GetR(cState_string);
		}

		/// <summary>
		/// Unlike the schedule helpers, the process trigger labels are returned without GetR
		/// cleaning.
		/// </summary>
		public string ProcessTriggerActionString(BelveNex.Constructs.v11.ProcessTriggerAction pta)
		{
			string action_string = string.Empty;

			switch (pta)
			{
				case BelveNex.Constructs.v11.ProcessTriggerAction.Started:
					action_string = BelveNex.Resources.Triggers.Process.R.EnumLabelStarted;
					break;
				case BelveNex.Constructs.v11.ProcessTriggerAction.Ended:
					action_string = BelveNex.Resources.Triggers.Process.R.EnumLabelEnded;
					break;
				case BelveNex.Constructs.v11.ProcessTriggerAction.IsHung:
					action_string = BelveNex.Resources.Triggers.Process.R.EnumLabelHung;
					break;
			}

			return action_string;
		}

		/// <summary>
		/// Maps the late-task action to schedule trigger text and cleans it through GetR. Disable
		/// shares its resource with the Disable case of ScheduleTriggerReschedule.
		/// </summary>
		public string ScheduleTriggerOnTaskLate(BelveNex.Constructs.v11.OnTaskLateAction olta)
		{
			string action_string = string.Empty;

			switch (olta)
			{
				case BelveNex.Constructs.v11.OnTaskLateAction.RunLate:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingLateRun2;
					break;
				case BelveNex.Constructs.v11.OnTaskLateAction.Ignore:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingLateIgnore1;
					break;
				case BelveNex.Constructs.v11.OnTaskLateAction.Prompt:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingLatePrompt;
					break;
				case BelveNex.Constructs.v11.OnTaskLateAction.Disable:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingDisable;
					break;
			}

			return GetR(action_string);
		}

		/// <summary>
		/// There are three reschedule options. An unlisted value gives an empty string after GetR.
		/// </summary>
		public string ScheduleTriggerReschedule(BelveNex.Constructs.v11.OnTaskLateReschedule oltr)
		{
			string action_string = string.Empty;

			switch (oltr)
			{
				case BelveNex.Constructs.v11.OnTaskLateReschedule.Original:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingOriginal;
					break;
				case BelveNex.Constructs.v11.OnTaskLateReschedule.Fired:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingFired;
					break;
				case BelveNex.Constructs.v11.OnTaskLateReschedule.Disable:
					action_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleReschedulingDisable;
					break;
			}

			return GetR(action_string);
		}

		/// <summary>
		/// For the interval types, four parts are joined with single spaces: the type label, the
		/// "every" word, frequency, and the unit. For example, Minute with frequency "5" gives
		/// "&lt;minute label&gt; &lt;every&gt; 5 &lt;minutes&gt;". Custom and Holiday ignore
		/// frequency. GetR runs on the whole joined string, so underscores or apostrophes inside
		/// frequency are removed too.
		/// </summary>
		public string ScheduleTriggerScheduleEntry(BelveNex.Constructs.v11.ScheduleType st, string frequency)
		{
			string entry_string = string.Empty;

			switch (st)
			{
				case BelveNex.Constructs.v11.ScheduleType.Custom:
					entry_string = BelveNex.Resources.Triggers.Schedule.R.EnumLabelCustom;
					break;
				case BelveNex.Constructs.v11.ScheduleType.Second:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelSecond, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Seconds);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Minute:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelMinute, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Minutes);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Hour:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelHour, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Hours);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Day:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelDay, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Days);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Week:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelWeek, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Weeks);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Month:
					entry_string = string.Format("{0} {1} {2} {3}", BelveNex.Resources.Triggers.Schedule.R.EnumLabelMonth, BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralEvery, frequency, BelveNex.Resources.Triggers.Schedule.R.Months);
					break;
				case BelveNex.Constructs.v11.ScheduleType.Holiday:
					entry_string = BelveNex.Resources.Triggers.Schedule.R.EnumLabelHoliday;
					break;
			}

			return GetR(entry_string);
		}

		/// <summary>
		/// Day and Workday compare frequency with the literal "last", which is case-sensitive, and
		/// otherwise append frequency after the label, for example "&lt;day label&gt; 15". The
		/// weekday cases build "&lt;the&gt; &lt;ordinal&gt; &lt;weekday&gt;" from the two helpers
		/// below.
		/// </summary>
		public string ScheduleTriggerMonthEntry(BelveNex.Constructs.v11.MonthlyScheduleDay msd, string frequency)
		{
			string entry_string = string.Empty;

			switch (msd)
			{
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Day:
					// Only the exact lower-case "last" picks the last-day text. "Last" would be
					// treated as a number and appended as it is.
					if (frequency == "last")
					{
						entry_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralLastMonthDay;
					}
					else
					{
						entry_string = string.Format("{0} {1}", BelveNex.Resources.Triggers.Schedule.R.CommonDay, frequency);
					}
					break;
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Workday:
					if (frequency == "last")
					{
						entry_string = BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralLastMonthWorkday;
					}
					else
					{
						entry_string = string.Format("{0} {1}", BelveNex.Resources.Triggers.Schedule.R.CommonWorkDay, frequency);
					}

					break;
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Monday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Tuesday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Wednesday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Thursday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Friday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Saturday:
				case BelveNex.Constructs.v11.MonthlyScheduleDay.Sunday:
					// msd.ToString().ToLower() turns the enum name, such as Friday, into "friday",
					// which is the key form ScheduleTriggerWeekdayEntry matches. Friday with
					// frequency "second" therefore gives "<the> <second label> <friday label>".
					entry_string = string.Format("{0} {1} {2}", BelveNex.Resources.Triggers.Schedule.R.TriggersScheduleGeneralThe, ScheduleTriggerWeekdayFrequency(frequency), ScheduleTriggerWeekdayEntry(msd.ToString().ToLower()));
					break;
			}

			return GetR(entry_string);
		}

		/// <summary>
		/// Known lower-case ordinals are replaced by localized words. Any other value, such as "5",
		/// passes through unchanged, although it is still cleaned by GetR. A null frequency matches
		/// no case and reaches GetR as null, which throws.
		/// </summary>
		private string ScheduleTriggerWeekdayFrequency(string frequency)
		{
			var converted_frequency = frequency;

			switch (frequency)
			{
				case "first":
					converted_frequency = BelveNex.Resources.Triggers.Schedule.R.CommonFirst;
					break;
				case "second":
					converted_frequency = BelveNex.Resources.Triggers.Schedule.R.CommonSecond;
					break;
				case "third":
					converted_frequency = BelveNex.Resources.Triggers.Schedule.R.CommonThird;
					break;
				case "fourth":
					converted_frequency = BelveNex.Resources.Triggers.Schedule.R.CommonFourth;
					break;
				case "last":
					converted_frequency = BelveNex.Resources.Triggers.Schedule.R.CommonLast;
					break;
			}

			return GetR(converted_frequency);
		}

		/// <summary>
		/// Expects lower-case English weekday names. Anything else, including capitalized names,
		/// gives an empty string.
		/// </summary>
		public string ScheduleTriggerWeekdayEntry(string weekday)
		{
			string converted_weekday = string.Empty;

			switch (weekday)
			{
				case "monday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonMonday;
					break;
				case "tuesday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonTuesday;
					break;
				case "wednesday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonWednesday;
					break;
				case "thursday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonThursday;
					break;
				case "friday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonFriday;
					break;
				case "saturday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonSaturday;
					break;
				case "sunday":
					converted_weekday = BelveNex.Resources.Triggers.Schedule.R.CommonSunday;
					break;
			}

			return GetR(converted_weekday);
		}

		/// <summary>
		/// This string overload shares its name with the MonthlyScheduleDay version above. It
		/// expects lower-case English month names and returns an empty string for any other input.
		/// </summary>
		public string ScheduleTriggerMonthEntry(string month)
		{
			string converted_month = string.Empty;

			switch (month)
			{
				case "january":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonJanuary;
					break;
				case "february":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonFebruary;
					break;
				case "march":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonMarch;
					break;
				case "april":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonApril;
					break;
				case "may":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonMay;
					break;
				case "june":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonJune;
					break;
				case "july":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonJuly;
					break;
				case "august":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonAugust;
					break;
				case "september":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonSeptember;
					break;
				case "october":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonOctober;
					break;
				case "november":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonNovember;
					break;
				case "december":
					converted_month = BelveNex.Resources.Triggers.Schedule.R.CommonDecember;
					break;
			}

			return GetR(converted_month);
		}

		/// <summary>
		/// Maps the service trigger states to labels and returns them without GetR cleaning. An
		/// unlisted value gives an empty string.
		/// </summary>
		public string ServiceTriggerActionString(BelveNex.Constructs.v11.ServiceTriggerAction sta)
		{
			string action_string = string.Empty;

			switch (sta)
			{
				case BelveNex.Constructs.v11.ServiceTriggerAction.Hung:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelHung;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Installed:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelInstalled;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Paused:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelPaused;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Removed:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelRemoved;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Resumed:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelResumed;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Started:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelStarted;
					break;
				case BelveNex.Constructs.v11.ServiceTriggerAction.Stopped:
					action_string = BelveNex.Resources.Triggers.Service.R.EnumLabelStopped;
					break;
			}

			return action_string;
		}

		/// <summary>
		/// Window trigger labels are cleaned through GetR, unlike the process and service trigger
		/// helpers.
		/// </summary>
		public string WindowTriggerActionString(BelveNex.Constructs.v11.WindowAction wa)
		{
			string action_string = string.Empty;

			switch (wa)
			{
				case BelveNex.Constructs.v11.WindowAction.Open:
					action_string = BelveNex.Resources.Triggers.Window.R.EnumLabelOpen;
					break;
				case BelveNex.Constructs.v11.WindowAction.Closed:
					action_string = BelveNex.Resources.Triggers.Window.R.EnumLabelClosed;
					break;
				case BelveNex.Constructs.v11.WindowAction.Focused:
					action_string = BelveNex.Resources.Triggers.Window.R.EnumLabelFocused;
					break;
				case BelveNex.Constructs.v11.WindowAction.NotFocused:
					action_string = BelveNex.Resources.Triggers.Window.R.EnumLabelNotFocused;
					break;
			}

			return GetR(action_string);
		}

		/// <summary>
		/// For MSSQL, the case-sensitive substring " server" (with its leading space) is removed
		/// from the label, so "Abc server" becomes "Abc". The Oracle label is returned unchanged.
		/// </summary>
		public string DatabaseTriggerDatabaseType(BelveNex.Constructs.v11.DatabaseType databaseType)
		{
			string action_string = string.Empty;

			switch (databaseType)
			{
				case BelveNex.Constructs.v11.DatabaseType.MSSQL:
					action_string = BelveNex.Resources.Triggers.Database.R.EnumLabelMSSQL.Replace(" server", string.Empty);
					break;
				case BelveNex.Constructs.v11.DatabaseType.Oracle:
					action_string = BelveNex.Resources.Triggers.Database.R.EnumLabelOracle;
					break;
			}

			return action_string;
		}

		/// <summary>
		/// Maps the event log entry types directly to their labels, without GetR. An unlisted value
		/// gives an empty string.
		/// </summary>
		public string EventLogTriggerEventTypeString(BelveNex.Constructs.v11.EventType eventType)
		{
			string action_string = string.Empty;

			switch (eventType)
			{
				case BelveNex.Constructs.v11.EventType.Any:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelAny;
					break;
				case BelveNex.Constructs.v11.EventType.Error:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelError;
					break;
				case BelveNex.Constructs.v11.EventType.FailureAudit:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelFailureAudit;
					break;
				case BelveNex.Constructs.v11.EventType.Information:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelInformation;
					break;
				case BelveNex.Constructs.v11.EventType.SuccessAudit:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelSuccessAudit;
					break;
				case BelveNex.Constructs.v11.EventType.Warning:
					action_string = BelveNex.Resources.Triggers.EventLog.R.EnumLabelWarning;
					break;
			}

			return action_string;
		}

		/// <summary>
		/// Only HTTP and HTTPS are mapped, and the labels are returned raw.
		/// </summary>
		public string EmailTriggerHttpProtocol(BelveNex.Constructs.v11.HttpProtocol httpProtocol)
		{
			string result = String.Empty;

			switch (httpProtocol)
			{
				case BelveNex.Constructs.v11.HttpProtocol.HTTP:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelHttp;
					break;
				case BelveNex.Constructs.v11.HttpProtocol.HTTPS:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelHttps;
					break;
			}

			return result;
		}

		/// <summary>
		/// There are five proxy kinds, including both SOCKS4 variants. Labels are returned without
		/// cleaning, and an unlisted value gives an empty string.
		/// </summary>
		public string EmailTriggerProxyType(BelveNex.Constructs.v11.ProxyType proxyType)
		{
			string result = String.Empty;

			switch (proxyType)
			{
				case BelveNex.Constructs.v11.ProxyType.None:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelProxyNone;
					break;
				case BelveNex.Constructs.v11.ProxyType.HTTPType:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelProxyHttp;
					break;
				case BelveNex.Constructs.v11.ProxyType.Socks4:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelProxySocks4;
					break;
				case BelveNex.Constructs.v11.ProxyType.Socks4a:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelProxySocks4a;
					break;
				case BelveNex.Constructs.v11.ProxyType.Socks5:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelProxySocks5;
					break;
			}

			return result;
		}

		/// <summary>
		/// Maps each of the three mail retrieval protocols to its label, without GetR.
		/// </summary>
		public string EmailTriggerGetEmailProtocol(BelveNex.Constructs.v11.GetEmailProtocol getEmailProtocol)
		{
			string result = String.Empty;

			switch (getEmailProtocol)
			{
				case BelveNex.Constructs.v11.GetEmailProtocol.ExchangeWebServices:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelEWS;
					break;
				case BelveNex.Constructs.v11.GetEmailProtocol.WebDav:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelWebdav;
					break;
				case BelveNex.Constructs.v11.GetEmailProtocol.IMAP:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelImap;
					break;
			}

			return result;
		}

		/// <summary>
		/// Maps the WebDav authentication modes to labels. Default uses the resource suffixed 1.
		/// </summary>
		public string EmailTriggerWebDavAuthentication(BelveNex.Constructs.v11.WebDavAuthentication webDavAuthentication)
		{
			string result = String.Empty;

			switch (webDavAuthentication)
			{
				case BelveNex.Constructs.v11.WebDavAuthentication.Basic:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelBasic;
					break;
				case BelveNex.Constructs.v11.WebDavAuthentication.Default:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelDefault1;
					break;
				case BelveNex.Constructs.v11.WebDavAuthentication.Form:
					result = BelveNex.Resources.Triggers.Email.R.EnumLabelForm;
					break;
			}

			return result;
		}

		/// <summary>
		/// Maps the generic SNMP trap types to labels without GetR. Any uses the AnyType resource,
		/// not the plain Any resource that GetSNMPAuthenticationAlgorithms uses.
		/// </summary>
		public string SNMPTriggerGenericType(BelveNex.Constructs.v11.SNMPgenericType gt)
		{
			string result = String.Empty;

			switch (gt)
			{
				case BelveNex.Constructs.v11.SNMPgenericType.Any:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelAnyType;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.ColdStart:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelColdStart;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.WarmStart:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelWarmStart;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.LinkDown:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelLinkDown;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.LinkUp:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelLinkUp;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.AuthenticationFailure:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelAuthenticationFailure;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.EGPNeighborLoss:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelEGPNeighborLoss;
					break;
				case BelveNex.Constructs.v11.SNMPgenericType.EnterpriseSpecific:
					result = BelveNex.Resources.Triggers.SNMP.R.EnumLabelEnterpriseSpecific;
					break;
			}

			return result;
		}

		/// <summary>
		/// Other maps to the resource named for "this" user. The result is cleaned through GetR.
		/// </summary>
		public string FileTriggerUserString(BelveNex.Constructs.v11.FileTriggerUser ftu)
		{
			string user_string = string.Empty;

			switch (ftu)
			{
				case BelveNex.Constructs.v11.FileTriggerUser.None:
					user_string = BelveNex.Resources.Triggers.File.R.TriggersFileUserNone;
					break;
				case BelveNex.Constructs.v11.FileTriggerUser.Default:
					user_string = BelveNex.Resources.Triggers.File.R.TriggersFileUserDefault;
					break;
				case BelveNex.Constructs.v11.FileTriggerUser.Other:
					user_string = BelveNex.Resources.Triggers.File.R.TriggersFileUserThis;
					break;
				case BelveNex.Constructs.v11.FileTriggerUser.Undefined:
					user_string = BelveNex.Resources.Triggers.File.R.EnumLabelUndefined;
					break;
			}

			return GetR(user_string);
		}

		/// <summary>
		/// Web and List are the only scopes mapped. Any other value gives an empty string after
		/// GetR.
		/// </summary>
		public string ScopeTypeString(BelveNex.Constructs.v11.ScopeType st)
		{
			var scope_type_string = string.Empty;

			switch (st)
			{
				case BelveNex.Constructs.v11.ScopeType.Web:
					scope_type_string = BelveNex.Resources.Triggers.SharePoint.R.EnumLabelWeb;
					break;
				case BelveNex.Constructs.v11.ScopeType.List:
					scope_type_string = BelveNex.Resources.Triggers.SharePoint.R.EnumLabelList;
					break;
			}

			return GetR(scope_type_string);
		}

		/// <summary>
		/// Hot and Auto map to the hotkey and autokey labels, cleaned through GetR.
		/// </summary>
		public string KeyTypeString(BelveNex.Constructs.v11.KeyType kt)
		{
			string key_type_string = string.Empty;

			switch (kt)
			{
				case BelveNex.Constructs.v11.KeyType.Hot:
					key_type_string = BelveNex.Resources.Triggers.KeyEvent.R.TriggersKeyGeneralHotkey;
					break;
				case BelveNex.Constructs.v11.KeyType.Auto:
					key_type_string = BelveNex.Resources.Triggers.KeyEvent.R.TriggersKeyGeneralAutokey;
					break;
			}

			return GetR(key_type_string);
		}

		/// <summary>
		/// Negative values become an empty string and all others become plain digits. For example,
		/// -1 gives "", 0 gives "0" and 42 gives "42".
		/// </summary>
		protected string NegativeIntegerToEmpty(int intValue)
		{
			return (intValue < 0 ? string.Empty : intValue.ToString("G"));
		}

		/// <summary>
		/// Decimal's "G" format keeps the scale, so 12.50m gives "12.50%" and 5m gives "5%".
		/// </summary>
		protected string PercentageToString(decimal value)
		{
			return string.Format(@"{0}%", value.ToString("G"));
		}

		/// <summary>
		/// Instance wrapper over StaticBoolToInheritedOverride, so subclasses can call it without
		/// the class name.
		/// </summary>
		protected string BoolToInheritedOverride(bool State)
		{
			return StaticBoolToInheritedOverride(State);
		}

		protected string BoolToEnabledString(bool State)
		{
			return StaticBoolToEnabledString(State);
		}

		/// <summary>
		/// Gives the same result as StaticBoolToAddedRemoved. It is exposed publicly as an instance
		/// method.
		/// </summary>
		public string BoolToAddedRemoved(bool State)
		{
			return State ? BelveNex.Resources.Revisions.Metadata.R.Commonadded : BelveNex.Resources.Revisions.Metadata.R.Commonremoved;
		}

		/// <summary>
		/// Formats the coordinates with their default string form and no space after the comma, so
		/// (1.5, 2) gives "(1.5,2)".
		/// </summary>
		protected string PointToString(System.Drawing.PointF pos)
		{
			return string.Format("({0},{1})", pos.X, pos.Y);
		}

		/// <summary>
		/// Uses the general "G" format, which produces the shortest form, for example 2.5f gives
		/// "2.5".
		/// </summary>
		protected string FloatToString(float p)
		{
			return p.ToString("G");
		}

		#endregion Conversion Methods

		#region Utility Methods

		/// <summary>
		/// A null array gives "", and a single name is returned as it is. Two or more names are
		/// joined with the Separator resource padded by single spaces, for example "A &lt;sep&gt;
		/// B". A call with no arguments passes an empty array, and joining it gives "".
		/// </summary>
		protected string ConstructCompoundName(params string[] names)
		{
			if (names != null)
			{
				if (names.Length == 1)
				{
					return names[0];
				}
				else
				{
					string concat = " " + BelveNex.Resources.Revisions.Metadata.R.Separator + " ";
					return string.Join(concat, names);
				}
			}
			return "";
		}

		/// <summary>
		/// Serializes T to JSON and writes it to a file named from FileName and T's full type name.
		/// For example, FileName "cmp" with a string T gives "cmp_System.String.json". A null T
		/// throws at GetType.
		/// </summary>
		protected void Debug_writeToFile(object T, string FileName)
		{
			string type_str = T.GetType().ToString();

			string output_file_name = string.Format(@"{0}_{1}.json", FileName, type_str);
			StringBuilder sb = new StringBuilder();

			System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
			// The serializer writes straight into the StringBuilder, and the builder is then
			// written out as one line.
			oSerializer.Serialize(T, sb);

			var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
			// If no desktop folder is reported, the file goes to the root of drive C instead.
			folderPath = string.IsNullOrEmpty(folderPath) ? @"C:\" : folderPath;
			var desktopFile = System.IO.Path.Combine(folderPath, output_file_name);
			// StreamWriter with just a path replaces any existing file of that name. The using
			// block closes the file even if the write throws.
			using (System.IO.StreamWriter sw = new System.IO.StreamWriter(desktopFile))
			{
				sw.WriteLine(sb);
			}
		}

		/// <summary>
		/// string.Format with no arguments still parses the resource text, so "{{" comes out as
		/// "{". Undefined, and any unlisted value, gives an empty string.
		/// </summary>
		protected string GetGlobalDatatype(BelveNex.Constructs.v11.GlobalDataType globalDataType)
		{
			string result = string.Empty;
			switch (globalDataType)
			{
				case BelveNex.Constructs.v11.GlobalDataType.Array:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.DataTypeArray);
					break;
				case BelveNex.Constructs.v11.GlobalDataType.DataSet:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.DataTypeDataset);
					break;
				case BelveNex.Constructs.v11.GlobalDataType.Variable:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.DataTypeVariable);
					break;
				case BelveNex.Constructs.v11.GlobalDataType.Undefined:
					break;
			}
			return result;
		}

		/// <summary>
		/// Puts the number before the localized unit, so 30 with Minutes gives "30
		/// &lt;minutes&gt;". An unlisted unit gives an empty string and drops the number as well.
		/// </summary>
		protected string GetTimeUnit(int measure, BelveNex.Constructs.v11.TimeMeasure timeMeasure)
		{
			string result = string.Empty;
			switch (timeMeasure)
			{
				case BelveNex.Constructs.v11.TimeMeasure.Seconds:
					result = string.Format(@"{0} {1}", measure, BelveNex.Resources.Revisions.Metadata.R.CommonSeconds);
					break;
				case BelveNex.Constructs.v11.TimeMeasure.Minutes:
					result = string.Format(@"{0} {1}", measure, BelveNex.Resources.Revisions.Metadata.R.CommonMinutes);
					break;
				case BelveNex.Constructs.v11.TimeMeasure.Hours:
					result = string.Format(@"{0} {1}", measure, BelveNex.Resources.Revisions.Metadata.R.CommonHours);
					break;
				case BelveNex.Constructs.v11.TimeMeasure.Days:
					result = string.Format(@"{0} {1}", measure, BelveNex.Resources.Revisions.Metadata.R.CommonDays);
					break;
				case BelveNex.Constructs.v11.TimeMeasure.Milliseconds:
					result = string.Format(@"{0} {1}", measure, BelveNex.Resources.Revisions.Metadata.R.CommonMilliseconds);
					break;
			}
			return result;
		}

		/// <summary>
		/// Between is listed but left empty, so it returns "" just like an unlisted operator. Below
		/// and Above are cleaned through GetR.
		/// </summary>
		protected string GetPerformanceOperator(BelveNex.Constructs.v11.PerformanceOperator po)
		{
			string result = string.Empty;
			switch (po)
			{
				case BelveNex.Constructs.v11.PerformanceOperator.Below:
					result = GetR(BelveNex.Resources.Triggers.Performance.R.EnumLabelBelow);
					break;
				case BelveNex.Constructs.v11.PerformanceOperator.Above:
					result = GetR(BelveNex.Resources.Triggers.Performance.R.EnumLabelAbove);
					break;
				case BelveNex.Constructs.v11.PerformanceOperator.Between:
					break;
			}
			return result;
		}

		/// <summary>
		/// Each SNMP authentication label is cleaned through GetR. Any uses the plain Any resource.
		/// </summary>
		protected string GetSNMPAuthenticationAlgorithms(BelveNex.Constructs.v11.AuthenticationAlgorithms authenticationAlgorithms)
		{
			string result = string.Empty;

			switch (authenticationAlgorithms)
			{
				case BelveNex.Constructs.v11.AuthenticationAlgorithms.Any:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelAny);
					break;
				case BelveNex.Constructs.v11.AuthenticationAlgorithms.MD5:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelMD5);
					break;
				case BelveNex.Constructs.v11.AuthenticationAlgorithms.SHA:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelSHA);
					break;
				case BelveNex.Constructs.v11.AuthenticationAlgorithms.SHA2:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelSHA2);
					break;
			}

			return result;
		}

		/// <summary>
		/// None maps to the no-encryption label. The AES key-size variants each have their own
		/// label, and all of them are cleaned through GetR.
		/// </summary>
		protected string GetSNMPEncryptionAlgorithm(BelveNex.Constructs.v11.EncryptionAlgorithms encryptionAlgorithms)
		{
			string result = string.Empty;

			switch (encryptionAlgorithms)
			{
				case BelveNex.Constructs.v11.EncryptionAlgorithms.None:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelNoEncryption);
					break;
				case BelveNex.Constructs.v11.EncryptionAlgorithms.AES:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelAES);
					break;
				case BelveNex.Constructs.v11.EncryptionAlgorithms.DES:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelDES);
					break;
				case BelveNex.Constructs.v11.EncryptionAlgorithms.TripleDES:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelTripleDES);
					break;
				case BelveNex.Constructs.v11.EncryptionAlgorithms.AES192:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelAES192);
					break;
				case BelveNex.Constructs.v11.EncryptionAlgorithms.AES256:
					result = GetR(BelveNex.Resources.Triggers.SNMP.R.EnumLabelAES256);
					break;
			}

			return result;
		}

		/// <summary>
		/// Maps Auto, Numeric and Text to the revision variable-type labels, parsing each through
		/// string.Format with no arguments. Any other value gives an empty string.
		/// </summary>
		protected string GetVariableType(BelveNex.Constructs.v11.VariableType variableType)
		{
			string result = string.Empty;
			switch (variableType)
			{
				case BelveNex.Constructs.v11.VariableType.Auto:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.VarTypeAuto);
					break;
				case BelveNex.Constructs.v11.VariableType.Numeric:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.VarTypeNumber);
					break;
				case BelveNex.Constructs.v11.VariableType.Text:
					result = string.Format(BelveNex.Resources.Revisions.Metadata.R.VarTypeText);
					break;
			}
			return result;
		}

		#endregion Utility Methods

		#endregion Methods
	}
}
