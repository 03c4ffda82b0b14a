/*
 * Compares two file trigger constructs and appends a Difference for every changed setting, cloning
 * each entry from a template that holds both IDs and the FileTrigger type name. Empty triggers are
 * handled first: an empty/non-empty mismatch yields one entry and skips the rest, and two empty
 * triggers yield nothing. For two non-empty triggers the settings are checked in four sections
 * (general, prerequisites, filters, users), each in its own try block. A failure in one section is
 * logged and recorded as a single error entry, and the later sections still run.
 * AddBehaviorDifferences runs after all four sections.
 */
using BelveNex.Constructs.v11;
using File = BelveNex.Resources.Triggers.File;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Conditions.R;
namespace BelveNex.Revisions
{
    /// <summary>
    /// Compare File Triggers
    /// </summary>
    class FileTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// Compare properties of the condition
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both objects must be FileTriggerConstruct; a failed as cast leaves null, and reading
            // ID throws before any try block.
            FileTriggerConstruct fileTrigger1 = this.m_FirstObject as FileTriggerConstruct;
            FileTriggerConstruct fileTrigger2 = this.m_SecondObject as FileTriggerConstruct;

            // Every entry below is a clone of this template, so only values and description differ
            // per entry.
            Difference difference = new Difference();
            difference.FirstObjectID = fileTrigger1.ID;
            difference.SecondObjectID = fileTrigger2.ID;
            difference.TypeName = ConstructType.FileTrigger.ToString();

            // The empty/non-empty checks record IDs as values with a fixed description; when both
            // are empty, no branch matches and no section or behavior comparison runs.
            if (fileTrigger1.Empty && !fileTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = fileTrigger1.ID;
                newDiff.SecondValue = fileTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetNotEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!fileTrigger1.Empty && fileTrigger2.Empty)
            {
                Difference newDiff = difference.Clone();
                newDiff.FirstValue = fileTrigger1.ID;
                newDiff.SecondValue = fileTrigger2.ID;
                newDiff.Description = R.ConditionPropertySetEmpty;
                this.Differences.Add(newDiff);
            }
            else if (!fileTrigger1.Empty && !fileTrigger2.Empty)
            {
                //General
                string general = GetR(File.R.UiGeneral);
                // Each section's localized name is used three ways: as the first format argument
                // of its descriptions, in the exception context string, and in the error entry, so
                // a failure report points to the section that broke.
                try
                {

                    //Folder to be Monitored
                    if (fileTrigger1.Folder != fileTrigger2.Folder)
                    {
                        Difference newDiff = difference.Clone();
                        // Folder paths are stored and shown as-is, and are compared by string
                        // equality, so a case-only difference counts as a change.
                        newDiff.FirstValue = fileTrigger1.Folder;
                        newDiff.SecondValue = fileTrigger2.Folder;
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, general, GetR(File.R.TriggersFileGeneralFolder), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Monitor Sub Folders
                    if (fileTrigger1.SubFolders != fileTrigger2.SubFolders)
                    {
                        Difference newDiff = difference.Clone();
                        // Boolean settings use the enabled/disabled format, which receives only
                        // the new state (SecondValue); for example, SubFolders false to true
                        // passes just BoolToEnabledString(true), while FirstValue still keeps the
                        // old state on the entry.
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.SubFolders);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.SubFolders);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, general, GetR(File.R.TriggersFileGeneralSubfolders), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Wait For File Access
                    if (fileTrigger1.WaitForAccess != fileTrigger2.WaitForAccess)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.WaitForAccess);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.WaitForAccess);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, general, GetR(File.R.TriggersFileGeneralAccessible), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }
                }
                catch (System.Exception ex)
                {
                    // The context string is a fixed prefix plus the localized section name, so its
                    // text depends on the current resources.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.File." + general, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    // The error entry carries no values, and entries added earlier in the same
                    // section remain in Differences.
                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, general);
                    this.Differences.Add(newDiff);
                }

                //Prerequisites
                string prerequisites = GetR(File.R.UiPrerequisites);
                // The prerequisite flags are eight independent booleans, each reported as its own
                // enabled/disabled entry, so toggling several flags gives several entries.
                try
                {

                    //File Added
                    if (fileTrigger1.FileAdded != fileTrigger2.FileAdded)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FileAdded);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FileAdded);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.Added), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //File Removed
                    if (fileTrigger1.FileRemoved != fileTrigger2.FileRemoved)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FileRemoved);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FileRemoved);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.Removed), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //File Renamed
                    if (fileTrigger1.FileRenamed != fileTrigger2.FileRenamed)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FileRenamed);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FileRenamed);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.Renamed), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //File Modified
                    if (fileTrigger1.FileModified != fileTrigger2.FileModified)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FileModified);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FileModified);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.Modified), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Added
                    if (fileTrigger1.FolderAdded != fileTrigger2.FolderAdded)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FolderAdded);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FolderAdded);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.FolderAdded), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Removed
                    if (fileTrigger1.FolderRemoved != fileTrigger2.FolderRemoved)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FolderRemoved);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FolderRemoved);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.FolderRemoved), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Renamed
                    if (fileTrigger1.FolderRenamed != fileTrigger2.FolderRenamed)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FolderRenamed);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FolderRenamed);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.FolderRenamed), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Modified
                    if (fileTrigger1.FolderModified != fileTrigger2.FolderModified)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = BoolToEnabledString(fileTrigger1.FolderModified);
                        newDiff.SecondValue = BoolToEnabledString(fileTrigger2.FolderModified);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, prerequisites, GetR(File.R.FolderModified), newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //File Count
                    if (fileTrigger1.FileCount != fileTrigger2.FileCount)
                    {
                        Difference newDiff = difference.Clone();
                        // Counts are compared as raw integers, and NegativeIntegerToEmpty is
                        // applied only to the displayed values; these use the four-argument
                        // changed format with both old and new values, unlike the flags above.
                        newDiff.FirstValue = this.NegativeIntegerToEmpty(fileTrigger1.FileCount);
                        newDiff.SecondValue = this.NegativeIntegerToEmpty(fileTrigger2.FileCount);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, prerequisites, GetR(File.R.FileCount), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Count
                    if (fileTrigger1.FolderCount != fileTrigger2.FolderCount)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = this.NegativeIntegerToEmpty(fileTrigger1.FolderCount);
                        newDiff.SecondValue = this.NegativeIntegerToEmpty(fileTrigger2.FolderCount);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, prerequisites, GetR(File.R.FolderCount), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //File Size Condition
                    if (fileTrigger1.FileSize != fileTrigger2.FileSize)
                    {
                        Difference newDiff = difference.Clone();
                        // File and folder size conditions follow the same raw-compare,
                        // converted-display pattern as the counts.
                        newDiff.FirstValue = this.NegativeIntegerToEmpty(fileTrigger1.FileSize);
                        newDiff.SecondValue = this.NegativeIntegerToEmpty(fileTrigger2.FileSize);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, prerequisites, GetR(File.R.FileSize), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Folder Size Condition
                    if (fileTrigger1.FolderSize != fileTrigger2.FolderSize)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = this.NegativeIntegerToEmpty(fileTrigger1.FolderSize);
                        newDiff.SecondValue = this.NegativeIntegerToEmpty(fileTrigger2.FolderSize);
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, prerequisites, GetR(File.R.FolderSize), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }
                }
                catch (System.Exception ex)
                {
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.File." + prerequisites, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, prerequisites);
                    this.Differences.Add(newDiff);
                }

                //Filters
                string filters = GetR(File.R.UiFilters);
                // Include and exclude filter text are compared as plain strings and reported with
                // both old and new text.
                try
                {
                    //Include Filter Text
                    if (fileTrigger1.Include != fileTrigger2.Include)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = fileTrigger1.Include;
                        newDiff.SecondValue = fileTrigger2.Include;
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, filters, GetR(File.R.TriggersFileFiltersInclude), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }

                    //Exclude Filter Text
                    if (fileTrigger1.Exclude != fileTrigger2.Exclude)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = fileTrigger1.Exclude;
                        newDiff.SecondValue = fileTrigger2.Exclude;
                        newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, filters, GetR(File.R.TriggersFileFiltersExclude), newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }
                }
                catch (System.Exception ex)
                {
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.File." + filters, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, filters);
                    this.Differences.Add(newDiff);
                }

                //Users
                string users = GetR(File.R.UiUsers);
                // The user mode check comes first: if the modes differ, only the mode change is
                // reported, with the three-argument changed format (section, old, new), and the
                // account details are not compared.
                try
                {
                    //File Trigger
                    if (fileTrigger1.UserMode != fileTrigger2.UserMode)
                    {
                        Difference newDiff = difference.Clone();
                        newDiff.FirstValue = this.FileTriggerUserString(fileTrigger1.UserMode);
                        newDiff.SecondValue = this.FileTriggerUserString(fileTrigger2.UserMode);

                        newDiff.Description = string.Format(R.ConditionPropertyChanged, users, newDiff.FirstValue, newDiff.SecondValue);
                        this.Differences.Add(newDiff);
                    }
                    else if (fileTrigger1.UserMode == FileTriggerUser.OtherUserAccount && fileTrigger2.UserMode == FileTriggerUser.OtherUserAccount)
                    {
                        //Other User (Username)
                        if (fileTrigger1.UserName != fileTrigger2.UserName)
                        {
                            Difference newDiff = difference.Clone();
                            newDiff.FirstValue = fileTrigger1.UserName;
                            newDiff.SecondValue = fileTrigger2.UserName;
                            // The property label joins the other-account mode text, a separator
                            // and the field name, for example "<mode> <separator> <user name
                            // label>", so the entry reads as a field of that account.
                            string propertyName = string.Format("{0} {1} {2}", this.FileTriggerUserString(FileTriggerUser.OtherUserAccount), R.CommonSeparator, GetR(File.R.TriggersFileUserName));

                            newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, users, propertyName, newDiff.FirstValue, newDiff.SecondValue);
                            this.Differences.Add(newDiff);
                        }

                        //Other User (Password)
                        if (!StringManager.CompareDecyptedBelveNexString(fileTrigger1.Password, fileTrigger2.Password, 8, false))
                        {
                            Difference newDiff = difference.Clone();
                            // The stored password values are kept on the entry's FirstValue and
                            // SecondValue.
                            newDiff.FirstValue = fileTrigger1.Password;
                            newDiff.SecondValue = fileTrigger2.Password;

                            string propertyName = string.Format("{0} {1} {2}", GetR(File.R.TriggersFileUserThis), R.CommonSeparator, GetR(File.R.TriggersFileUserPassword));

                            // The encrypted-property format receives only the section and label,
                            // so the description states that the password changed without
                            // including either value.
                            newDiff.Description = string.Format(R.ConditionPropertyChildPropertyEncrypted, users, propertyName);
                            this.Differences.Add(newDiff);
                        }

                        //Other User (Domain)
                        if (fileTrigger1.Domain != fileTrigger2.Domain)
                        {
                            Difference newDiff = difference.Clone();
                            newDiff.FirstValue = fileTrigger1.Domain;
                            newDiff.SecondValue = fileTrigger2.Domain;
                            // Domain uses the same label pattern as user name and reports both old
                            // and new domain text.
                            string propertyName = string.Format("{0} {1} {2}", this.FileTriggerUserString(FileTriggerUser.OtherUserAccount), R.CommonSeparator, GetR(File.R.TriggersFileUserDomain));

                            newDiff.Description = string.Format(R.ConditionPropertyChildPropertyChanged, users, propertyName, newDiff.FirstValue, newDiff.SecondValue);
                            this.Differences.Add(newDiff);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception in the user comparisons, including from the password
                    // comparison, lands here and becomes one error entry for the users section.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.File." + users, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(revEx);

                    Difference newDiff = difference.Clone();
                    newDiff.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, users);
                    this.Differences.Add(newDiff);
                }

                // Runs after all four sections, whether or not any of them reported an error.
                this.AddBehaviorDifferences();
            }
        }
    }
}
