/*
 * Builds the list of reported differences between two SNMP trap trigger configurations, each entry
 * holding both values and a localized description. When one side is empty a single entry is
 * reported; only when both hold settings does the comparison walk the general section (agent
 * address range, community, enterprise, trap types, string-notation flags) and then the
 * authentication section. Credentials are paired by user name ignoring case, unpaired users are
 * reported as added or removed, and each pair is compared field by field. Entries go to the
 * inherited Differences collection, with behavior differences appended last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Constructs.v11;
using BelveNex.Resources.Triggers;
using BelveNex.Utilities.v11;
using Conditions = BelveNex.Resources.Revisions.Conditions.R;
using Metadata = BelveNex.Resources.Revisions.Metadata;

namespace BelveNex.Revisions
{
	#region SNMP Trigger
	/// <summary>
	/// Most steps clone one template Difference that holds both object IDs and the trigger type
	/// name, so those entries name the two compared constructs; the credential helpers build fresh
	/// entries without the IDs.
	/// </summary>
	internal class SNMPTriggerCompare : TriggerBaseCompare
	{
		protected override void CompareFinalTypes()
		{
			// Both objects must be SNMP trigger constructs: an as cast gives null for any other
			// type, and reading ID below then throws before any handler is entered.
			var firstConstruct = m_FirstObject as SNMPTriggerConstruct;
			var secondConstruct = m_SecondObject as SNMPTriggerConstruct;
			var difference = new Difference();
			difference.FirstObjectID = firstConstruct.ID;
			difference.SecondObjectID = secondConstruct.ID;
			difference.TypeName = ConstructType.Trigger.ToString();

			var heading = string.Empty;
			var changedFormat = Conditions.ConditionPropertyChildPropertyChanged;

			// Of the four emptiness cases, two report one set-empty or set-not-empty entry with
			// both IDs, both non-empty runs the full comparison, and both empty adds nothing, not
			// even behavior differences.
			if (firstConstruct.Empty && !secondConstruct.Empty)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstConstruct.ID;
				diff.SecondValue = secondConstruct.ID;
				diff.Description = Conditions.ConditionPropertySetNotEmpty;
				this.Differences.Add(diff);
			}
			else if (!firstConstruct.Empty && secondConstruct.Empty)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstConstruct.ID;
				diff.SecondValue = secondConstruct.ID;
				diff.Description = Conditions.ConditionPropertySetEmpty;
				this.Differences.Add(diff);
			}
			else if (!firstConstruct.Empty && !secondConstruct.Empty)
			{
				// The general and authentication sections have separate try blocks, so an
				// exception in one still lets the other run; each handler logs it and adds one
				// entry naming the heading that was current when it failed.
				try
				{
					heading = GetR(Resources.Triggers.SNMP.R.UiGeneral);

					// A change at either end of the range enters this block, but the switch to or
					// from Any is judged on the start address alone.
					if (firstConstruct.IPStart != secondConstruct.IPStart || firstConstruct.IPEnd != secondConstruct.IPEnd)
					{
						var diff = difference.Clone();
						diff.FirstValue = firstConstruct.IPStart.ToString();
						diff.SecondValue = secondConstruct.IPStart.ToString();

						// Example: a start of Any in the first construct and a specific address in
						// the second gives one entry reading from the any-type label to the
						// specific-host label, with the raw start strings kept as its values.
						if (diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
						{
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.AgentIP),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyType),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificHost)
								);

							this.Differences.Add(diff);
						}

						if (!diff.FirstValue.Equals("Any") && diff.SecondValue.Equals("Any"))
						{
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.AgentIP),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificHost),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyType)
								);
							this.Differences.Add(diff);
						}

						// This condition holds whenever neither start is "Any", and also whenever
						// neither end is "Any". A switch of the start to or from "Any" is reported
						// above only, so the raw start values are added only when neither is "Any".
						if (!(diff.FirstValue.Equals("Any") || diff.SecondValue.Equals("Any")) || (!firstConstruct.IPEnd.ToString().Equals("Any") && !secondConstruct.IPEnd.ToString().Equals("Any")))
						{
							// The Any checks keep a diff object that one of the switch branches
							// above already added from being described again and added a second
							// time; equal starts with a changed end skip straight to the end
							// comparison.
							if (!diff.FirstValue.Equals(diff.SecondValue) && !diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							{
								var label = $"{GetR(Resources.Triggers.SNMP.R.AgentIP)} {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.IPStart)}";
								diff.Description = string.Format(changedFormat, heading, label, diff.FirstValue, diff.SecondValue);
								this.Differences.Add(diff);
							}

							if (!firstConstruct.IPEnd.Equals(secondConstruct.IPEnd))
							{
								// A fresh clone keeps the end-address entry separate from the
								// start-address entry that may already be in the list.
								diff = difference.Clone();
								diff.FirstValue = firstConstruct.IPEnd.ToString();
								diff.SecondValue = secondConstruct.IPEnd.ToString();

								var label2 = $"{GetR(Resources.Triggers.SNMP.R.AgentIP)} {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.IPEnd)}";
								diff.Description = string.Format(changedFormat, heading, label2, diff.FirstValue, diff.SecondValue);
								this.Differences.Add(diff);
							}
						}
					}

					// Unlike the address block, one entry is added here whatever the case; the
					// three checks only choose its description, using the any/specific labels for
					// a move to or from Any and the raw community strings when both are specific.
					if (firstConstruct.Community != secondConstruct.Community)
					{
						var diff = difference.Clone();
						diff.FirstValue = firstConstruct.Community.ToString();
						diff.SecondValue = secondConstruct.Community.ToString();

						if (diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.Community),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyCommunity),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificCommunity)
								);

						if (!diff.FirstValue.Equals("Any") && diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.Community),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificCommunity),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyCommunity)
								);

						if (!diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.SpecificCommunity),
								diff.FirstValue,
								diff.SecondValue
								);

						this.Differences.Add(diff);
					}

					// Same pattern as community: one entry, with its description chosen by whether
					// either side is Any.
					if (firstConstruct.Enterprise != secondConstruct.Enterprise)
					{
						var diff = difference.Clone();
						diff.FirstValue = firstConstruct.Enterprise.ToString();
						diff.SecondValue = secondConstruct.Enterprise.ToString();

						if (diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.EnterpriseOID),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyEnterpriseOID),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificEnterpriseOID)
								);

						if (!diff.FirstValue.Equals("Any") && diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.EnterpriseOID),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificEnterpriseOID),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyEnterpriseOID)
								);

						if (!diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.SpecificOID),
								diff.FirstValue,
								diff.SecondValue
								);

						this.Differences.Add(diff);
					}

					if (firstConstruct.GenericType != secondConstruct.GenericType)
					{
						var diff = difference.Clone();
						// Both the values and the description use the helper's text for each
						// generic type rather than the raw value.
						diff.FirstValue = SNMPTriggerGenericType(firstConstruct.GenericType);
						diff.SecondValue = SNMPTriggerGenericType(secondConstruct.GenericType);
						diff.Description = string.Format(changedFormat,
							heading,
							GetR(Resources.Triggers.SNMP.R.TrapTypes),
							diff.FirstValue,
							diff.SecondValue);
						this.Differences.Add(diff);
					}

					// Same Any pattern again, labelled as a trap code change when both sides give
					// a specific code.
					if (firstConstruct.SpecificType != secondConstruct.SpecificType)
					{
						var diff = difference.Clone();
						diff.FirstValue = firstConstruct.SpecificType.ToString();
						diff.SecondValue = secondConstruct.SpecificType.ToString();

						if (diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.TrapSpecificTypes),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyCode),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificCode)
								);

						if (!diff.FirstValue.Equals("Any") && diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.TrapSpecificTypes),
								GetR(Resources.Triggers.SNMP.R.EnumLabelSpecificCode),
								GetR(Resources.Triggers.SNMP.R.EnumLabelAnyCode)
								);

						if (!diff.FirstValue.Equals("Any") && !diff.SecondValue.Equals("Any"))
							diff.Description = string.Format(changedFormat,
								heading,
								GetR(Resources.Triggers.SNMP.R.TrapCode),
								diff.FirstValue,
								diff.SecondValue
								);

						this.Differences.Add(diff);
					}

					if (firstConstruct.OIDStringNotation != secondConstruct.OIDStringNotation)
					{
						var diff = difference.Clone();
						diff.FirstValue = BoolToEnabledString(firstConstruct.OIDStringNotation);
						diff.SecondValue = BoolToEnabledString(secondConstruct.OIDStringNotation);
						// The enabled/disabled format takes only the second construct's state, so
						// the description states the new setting while both states stay in the
						// entry's values.
						diff.Description = string.Format(Conditions.ConditionPropertyChildPropertyEnabledDisabled,
							heading,
							GetR(Resources.Triggers.SNMP.R.OIDStringNotation),
							BoolToEnabledString(secondConstruct.OIDStringNotation));

						this.Differences.Add(diff);
					}

					if (firstConstruct.TimetickStringNotation != secondConstruct.TimetickStringNotation)
					{
						var diff = difference.Clone();
						diff.FirstValue = BoolToEnabledString(firstConstruct.TimetickStringNotation);
						diff.SecondValue = BoolToEnabledString(secondConstruct.TimetickStringNotation);
						diff.Description = string.Format(Conditions.ConditionPropertyChildPropertyEnabledDisabled,
							heading,
							GetR(Resources.Triggers.SNMP.R.TimetickStringNotation),
							BoolToEnabledString(secondConstruct.TimetickStringNotation));

						this.Differences.Add(diff);
					}
				}
				catch (Exception e)
				{
					var ex = new RevisionsException("BelveNex.Revisions.Condition.SNMP", e);
					ExceptionManager.HandleException(ex);

					var diff = difference.Clone();
					diff.Description = string.Format(Metadata.R.DifferenceReportingErrorMessage, heading);
					this.Differences.Add(diff);
				}

				try
				{
					// Heading is set first so that an error anywhere in this block is reported
					// under the authentication section rather than the general one.
					heading = GetR(Resources.Triggers.SNMP.R.UiAuthentication);

					// ToList copies the credentials into new lists that the pairing step shrinks,
					// leaving the constructs' own collections untouched; an element that is not an
					// SNMPCredential makes Cast throw, and the handler below reports it.
					var firstCredentials = firstConstruct.Credentials.Cast<SNMPCredential>().ToList();
					var secondCredentials = secondConstruct.Credentials.Cast<SNMPCredential>().ToList();

					HandleAuthenticationUsersComparison(firstCredentials, secondCredentials);

					if (firstConstruct.AcceptUnathenticatedTrap != secondConstruct.AcceptUnathenticatedTrap)
					{
						var diff = difference.Clone();
						diff.FirstValue = BoolToEnabledString(firstConstruct.AcceptUnathenticatedTrap);
						diff.SecondValue = BoolToEnabledString(secondConstruct.AcceptUnathenticatedTrap);
						diff.Description = string.Format(Conditions.ConditionPropertyChildPropertyEnabledDisabled,
							heading,
							GetR(Resources.Triggers.SNMP.R.UnathenticatedTrap),
							BoolToEnabledString(secondConstruct.AcceptUnathenticatedTrap));

						this.Differences.Add(diff);
					}
				}
				catch (Exception e)
				{
					var ex = new RevisionsException("BelveNex.Revisions.Condition.SNMP", e);
					ExceptionManager.HandleException(ex);

					var diff = difference.Clone();
					diff.Description = string.Format(Metadata.R.DifferenceReportingErrorMessage, heading);
					this.Differences.Add(diff);
				}

				// Reached whether or not either section failed, since both handlers swallow their
				// exceptions.
				AddBehaviorDifferences();
			}
		}

		/// <summary>
		/// Both lists are shrunk in place, so callers pass copies. Example: first [admin, Monitor]
		/// and second [MONITOR, ops] pair Monitor with MONITOR; admin is reported removed and ops
		/// added, and the pair then gives a user-name change because CompareCredentials compares
		/// names case-sensitively.
		/// </summary>
		private void HandleAuthenticationUsersComparison(List<SNMPCredential> firstCredentials, List<SNMPCredential> secondCredentials)
		{
			Dictionary<SNMPCredential, SNMPCredential> matchedCredentials = new Dictionary<SNMPCredential, SNMPCredential>();
			
			foreach (var first in firstCredentials)
			{
				foreach (var second in secondCredentials)
				{
					// Users that share a name apart from case are paired one to one, in list order.
					if (first.User.ToLower() == second.User.ToLower() && !matchedCredentials.ContainsValue(second)) 
					{
						matchedCredentials.Add(first, second);
						break;
					}
				}
			}

			// Removing the paired entries leaves only unmatched users in each list for the next
			// step.
			foreach (var first in matchedCredentials.Keys)
			{
				firstCredentials.Remove(first);
				secondCredentials.Remove(matchedCredentials[first]);
			}

			// Unmatched users are reported before any field changes of paired users, so added and
			// removed entries come first within this section.
			CompareNonmatchedCredentials(firstCredentials, secondCredentials);

			foreach (var first in matchedCredentials.Keys)
			{
				CompareCredentials(first, matchedCredentials[first]);
			}
		}

		/// <summary>
		/// First-only users are reported as removed and second-only users as added; the label
		/// places the quoted user name after the authentication heading and the
		/// unauthenticated-trap label.
		/// </summary>
		private void CompareNonmatchedCredentials(List<SNMPCredential> firstCredentials, List<SNMPCredential> secondCredentials)
		{
			if (firstCredentials.Count > 0)
			{
				foreach (var first in firstCredentials)
				{
					var diff = new Difference();
					diff.TypeName = ConstructType.Trigger.ToString();
					string binaryChange = $"'{GetR(Resources.Triggers.SNMP.R.UiAuthentication)} {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} {first.User}'";

					diff.Description = string.Format(Metadata.R.ObjectBinaryChange, binaryChange, StaticBoolToAddedRemoved(false));
					this.Differences.Add(diff);
				}
			}

			if (secondCredentials.Count > 0)
			{
				foreach (var second in secondCredentials)
				{
					var diff = new Difference();
					diff.TypeName = ConstructType.Trigger.ToString();
					string binaryChange = $"'{GetR(Resources.Triggers.SNMP.R.UiAuthentication)} {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} {second.User}'";

					diff.Description = string.Format(Metadata.R.ObjectBinaryChange, binaryChange, StaticBoolToAddedRemoved(true));
					this.Differences.Add(diff);
				}
			}
		}

		/// <summary>
		/// Since pairing ignores case, a user-name entry here can only come from a change in letter
		/// case. Every label names the first credential's user.
		/// </summary>
		private void CompareCredentials(SNMPCredential firstSNMPCredential, SNMPCredential secondSNMPCredential)
		{
			var difference = new Difference();
			string changedFormat = Conditions.ConditionPropertyChildPropertyChanged;
			string heading = GetR(Resources.Triggers.SNMP.R.UiAuthentication);

			if (firstSNMPCredential.User != secondSNMPCredential.User)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstSNMPCredential.User.ToString();
				diff.SecondValue = secondSNMPCredential.User.ToString();

				var label = $"{GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} '{firstSNMPCredential.User.ToString()}' {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.User)}";
				diff.Description = string.Format(changedFormat,
					heading,
					label,
					diff.FirstValue,
					diff.SecondValue
					);
				this.Differences.Add(diff);
			}

			if (firstSNMPCredential.AuthenticationAlgorithm != secondSNMPCredential.AuthenticationAlgorithm)
			{
				var diff = difference.Clone();
				diff.FirstValue = GetSNMPAuthenticationAlgorithms(firstSNMPCredential.AuthenticationAlgorithm);
				diff.SecondValue = GetSNMPAuthenticationAlgorithms(secondSNMPCredential.AuthenticationAlgorithm);

				string binaryChange = $"{GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} '{firstSNMPCredential.User.ToString()}' {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.Authentication)}";
				diff.Description = string.Format(changedFormat, heading, binaryChange, diff.FirstValue, diff.SecondValue);
				this.Differences.Add(diff);
			}

			if (firstSNMPCredential.EncryptionAlgorithm != secondSNMPCredential.EncryptionAlgorithm)
			{
				var diff = difference.Clone();
				diff.FirstValue = GetSNMPEncryptionAlgorithm(firstSNMPCredential.EncryptionAlgorithm);
				diff.SecondValue = GetSNMPEncryptionAlgorithm(secondSNMPCredential.EncryptionAlgorithm);

				string binaryChange = $"{GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} '{firstSNMPCredential.User.ToString()}' {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.Encryption)}";
				diff.Description = string.Format(changedFormat, heading, binaryChange, diff.FirstValue, diff.SecondValue);
				this.Differences.Add(diff);
			}

			// Password strings that differ as text are reported only when
			// CompareDecyptedBelveNexString returns false, so strings it counts as equal give no
			// entry. The encrypted format takes only heading and label, so neither password string
			// appears in the description.
			if (firstSNMPCredential.PrivacyPassword != secondSNMPCredential.PrivacyPassword)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstSNMPCredential.PrivacyPassword.ToString();
				diff.SecondValue = secondSNMPCredential.PrivacyPassword.ToString();

				if (StringManager.CompareDecyptedBelveNexString(diff.FirstValue, diff.SecondValue, 11, false) == false)
				{
					string binaryChange = $"{GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} '{firstSNMPCredential.User.ToString()}' {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.PrivatePassword)}";
					diff.Description = string.Format(Conditions.ConditionPropertyChildPropertyEncrypted, heading, binaryChange);

					this.Differences.Add(diff);
				}
			}

			// Same two-stage test and call arguments as the privacy password.
			if (firstSNMPCredential.AuthenticationPassword != secondSNMPCredential.AuthenticationPassword)
			{
				var diff = difference.Clone();
				diff.FirstValue = firstSNMPCredential.AuthenticationPassword.ToString();
				diff.SecondValue = secondSNMPCredential.AuthenticationPassword.ToString();

				if (StringManager.CompareDecyptedBelveNexString(diff.FirstValue, diff.SecondValue, 11, false) == false)
				{
					string binaryChange = $"{GetR(Resources.Triggers.SNMP.R.AcceptUnathenticatedTrap)} {Metadata.R.Separator} '{firstSNMPCredential.User.ToString()}' {Metadata.R.Separator} {GetR(Resources.Triggers.SNMP.R.AuthPassword)}";
					diff.Description = string.Format(Conditions.ConditionPropertyChildPropertyEncrypted, heading, binaryChange);

					this.Differences.Add(diff);
				}
			}
		}
	}
	#endregion
}
