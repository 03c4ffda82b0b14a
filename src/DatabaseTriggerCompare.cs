/*
 * Compares two database trigger constructs and adds a Difference record to the inherited
 * Differences collection for each setting that does not match. Every record is cloned from one
 * template that holds both object IDs and the type name, then filled with the two values and a
 * formatted description. A check on whether each side is empty comes first. Settings are compared
 * only when both sides hold data, in two groups, each inside its own try/catch, so a failure in
 * one group still lets the other group run. Behavior differences from the base class are added
 * last.
 */
using System;
using Exceptions = BelveNex.Utilities.v11.ExceptionManager;
using StringManager = BelveNex.Utilities.v11.StringManager;
using R = BelveNex.Resources.Revisions.Conditions.R;

namespace BelveNex.Revisions
{
	using Constructs = BelveNex.Constructs.v11;
	/// <summary>
	/// Trigger Revision Compare
	/// </summary>
	internal class DatabaseTriggerCompare:TriggerBaseCompare
	{
		#region Protected Methods

		/// <summary>
		/// Trigger Base Compare routine called by the final trigger types
		/// </summary>
		protected override void CompareFinalTypes()
		{
			// Both objects are cast with as, and the code below reads their members directly, so
			// it relies on each compared object being a database trigger construct.
			Constructs.DatabaseTriggerConstruct t1 = m_FirstObject as Constructs.DatabaseTriggerConstruct;
			Constructs.DatabaseTriggerConstruct t2 = m_SecondObject as Constructs.DatabaseTriggerConstruct;
			// Every difference below is a Clone of this template, so the two IDs and the type name
			// set here appear on every record added, error records included.
			Constructs.Difference dif = new Constructs.Difference();
			dif.FirstObjectID = t1.ID;
			dif.SecondObjectID = t2.ID;
			dif.TypeName = Constructs.ConstructType.DatabaseTrigger.ToString();
			// Declared outside the try blocks so that each catch handler can name the group that
			// was being compared when the exception was thrown.
			string groupName=string.Empty;
			string propertyName=string.Empty;
			// The template takes four arguments in this order: group name, property label, first
			// value, second value. For example, a Server change from A to B gives a description
			// built from the General group label, the Server label, A and B.
			string template=  R.ConditionPropertyChildPropertyChanged;

			// When exactly one side is empty, a single emptiness record is added, with the IDs as
			// its values. When both sides are empty, nothing is added and no settings are
			// compared.
			if (t1.Empty && !t2.Empty)
			{
				Constructs.Difference d2 = dif.Clone();
				d2.FirstValue = t1.ID;
				d2.SecondValue = t2.ID;
				d2.Description = R.ConditionPropertySetNotEmpty;
				Differences.Add(d2);
			}
			else if (!t1.Empty && t2.Empty)
			{
				Constructs.Difference d2 = dif.Clone();
				d2.FirstValue = t1.ID;
				d2.SecondValue = t2.ID;
				d2.Description = R.ConditionPropertySetEmpty;
				Differences.Add(d2);
			}
			else if (!t1.Empty && !t2.Empty) //Both sets are not empty
			{
				#region UI - General Section
				// An exception on any check ends the remaining checks of this group only; the
				// Prerequisites group below still runs.
				try
				{
					// groupName is reset at the start of each section, so the catch message names
					// the section in progress.
					groupName = GetR(Resources.Triggers.Database.R.UiGeneral);
					if (t1.DatabaseType != t2.DatabaseType)
					{
						propertyName = "Database Type";
						Constructs.Difference d2 = dif.Clone();
						// Database type is passed through a helper for its display text instead of
						// being shown with ToString like the other values.
						d2.FirstValue = DatabaseTriggerDatabaseType(t1.DatabaseType);
						d2.SecondValue = DatabaseTriggerDatabaseType(t2.DatabaseType);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.DatabaseType),d2.FirstValue,d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Server != t2.Server)
					{
						propertyName = "Server";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.Server.ToString();
						d2.SecondValue = t2.Server.ToString();
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Server), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Username != t2.Username)
					{
						propertyName = "Username";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.Username.ToString();
						d2.SecondValue = t2.Username.ToString();
						d2.Description = string.Format(template, groupName, GetR(Resources.Triggers.Database.R.Username), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Password != t2.Password)
					{
						propertyName = R.CommonPassword;
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.Password.ToString();
						d2.SecondValue = t2.Password.ToString();
						// Password is the only setting compared through the decryption helper
						// rather than by raw text, so two stored values that differ only in their
						// encrypted form but decrypt to the same text add no difference.
						if (StringManager.CompareDecyptedBelveNexString(d2.FirstValue , d2.SecondValue, 14, false) == false)
						{
							// This template takes only the group and property names, so the
							// password values are kept out of the description, although both
							// values remain on the record.
							d2.Description = string.Format(R.ConditionPropertyChildPropertyEncrypted, groupName, propertyName);
							Differences.Add(d2);
						}
					}

					if (t1.Database != t2.Database)
					{
						propertyName = "Database";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.Database.ToString();
						d2.SecondValue = t2.Database.ToString();
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Database), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.NotificationPort != t2.NotificationPort)
					{
						propertyName = "Notification Port";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.NotificationPort.ToString();
						d2.SecondValue = t2.NotificationPort.ToString();
						d2.Description = string.Format(template, groupName, GetR(Resources.Triggers.Database.R.NotificationPort), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

				}
				catch (Exception ex)
				{
					// The exception is wrapped and handed to the shared handler instead of being
					// rethrown, so the comparison carries on with the next section.
					RevisionsException e = new RevisionsException("BelveNex.Revisions.Condition.Database", ex);
					Exceptions.HandleException(e);
					Constructs.Difference d2 = dif.Clone();
					// The error record carries no values, only the template's IDs and type name
					// and a message naming the failed group.
					d2.Description = string.Format(Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage,groupName);
					Differences.Add(d2);
				}

				#endregion

				#region UI - Prerequisites Section
				try
				{
					// Same pattern as the General section: a table change is shown with ToString,
					// and the flags after it are rendered as enabled or disabled text.
					groupName = GetR(Resources.Triggers.Database.R.UiPrerequisites);
					if (t1.Table != t2.Table)
					{
						propertyName = "Table";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = t1.Table.ToString();
						d2.SecondValue = t2.Table.ToString();
						d2.Description = string.Format(template, groupName, GetR(Resources.Triggers.Database.R.Table), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Insert != t2.Insert)
					{
						propertyName = "Insert";
						Constructs.Difference d2 = dif.Clone();
						// BoolToEnabledString turns each flag into display text, so the
						// description shows both states in the same wording.
						d2.FirstValue = BoolToEnabledString(t1.Insert);
						d2.SecondValue = BoolToEnabledString(t2.Insert);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Insert), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Drop != t2.Drop)
					{
						propertyName = "Drop";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = BoolToEnabledString(t1.Drop);
						d2.SecondValue = BoolToEnabledString(t2.Drop);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Drop), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Delete != t2.Delete)
					{
						propertyName = "Delete";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = BoolToEnabledString(t1.Delete);
						d2.SecondValue = BoolToEnabledString(t2.Delete);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Delete), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Alter != t2.Alter)
					{
						propertyName = "Alter";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = BoolToEnabledString(t1.Alter);
						d2.SecondValue = BoolToEnabledString(t2.Alter);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Alter), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}

					if (t1.Update != t2.Update)
					{
						propertyName = "Update";
						Constructs.Difference d2 = dif.Clone();
						d2.FirstValue = BoolToEnabledString(t1.Update);
						d2.SecondValue = BoolToEnabledString(t2.Update);
						d2.Description = string.Format(template, groupName,GetR(Resources.Triggers.Database.R.Update), d2.FirstValue, d2.SecondValue);
						Differences.Add(d2);
					}
				}
				catch (Exception ex)
				{
					RevisionsException e = new RevisionsException("BelveNex.Revisions.Condition.Database", ex);
					Exceptions.HandleException(e);
					Constructs.Difference d2 = dif.Clone();
					d2.Description = string.Format(Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, groupName);
					Differences.Add(d2);
				}

				#endregion

				// Runs only when both sides are non-empty and after both setting groups, whether
				// or not either of them failed.
				AddBehaviorDifferences();
			}
		}

		#endregion
	}
}
