/*
 * Reports how two schedule triggers differ by adding Difference entries to Differences, each
 * cloned from one template that holds both object IDs and the type name. When only one side is
 * empty, a single set-empty or set-not-empty entry is written, and two empty triggers give no
 * entries. When both hold data, three sections compare the schedule, the end date and the
 * rescheduling options. Each section runs in its own try block, so a failure is logged and turned
 * into an error entry while the later sections still run. Which schedule fields are compared
 * depends on the schedule type the two sides share.
 */
using System;
using System.Collections.Generic;
using BelveNex.Utilities.v11;
using BelveNex.Constructs.v11;
using R = BelveNex.Resources.Revisions.Conditions.R;
using D = BelveNex.Resources.Revisions.Metadata.R;
using Schedule = BelveNex.Resources.Triggers.Schedule;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Supplies the schedule-specific step of TriggerBaseCompare: it reads the inherited
    /// m_FirstObject and m_SecondObject and writes into the inherited Differences.
    /// </summary>
    class ScheduleTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        /// X is the first object and fills FirstValue, Y is the second and fills SecondValue;
        /// entries are added in section order: schedule, end date, rescheduling.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // The as casts give null for any other type, which would throw at X.ID outside every
            // try block, so both objects must be ScheduleTriggerConstruct.
            ScheduleTriggerConstruct X = m_FirstObject as ScheduleTriggerConstruct;
            ScheduleTriggerConstruct Y = m_SecondObject as ScheduleTriggerConstruct;
            // Template with only the shared identity fields; each reported entry starts from a
            // Clone of it and then gets its own values and description.
            Difference difference = new Difference();
            difference.FirstObjectID = X.ID;
            difference.SecondObjectID = Y.ID;
            difference.TypeName = ConstructType.TriggerSchedule.ToString();
            // Emptiness is checked before any field, so when either side is empty no property
            // entries are produced.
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
                //Schedule UI
                string title = GetR(Schedule.R.UiGeneral);

                #region Schedule
                try
                {
                    // A changed schedule type gives a single interval entry, and none of the
                    // per-type checks below run, including next launch. Monthly schedules show
                    // MonthInterval as their interval text and every other type shows Frequency,
                    // so a Weekly-to-Monthly change pairs the weekly Frequency with the monthly
                    // MonthInterval.
                    if (X.ScheduleType != Y.ScheduleType)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = ScheduleTriggerScheduleEntry(X.ScheduleType, X.ScheduleType == ScheduleType.Monthly ? X.MonthInterval.ToString() : X.Frequency);
                        nDifference.SecondValue = ScheduleTriggerScheduleEntry(Y.ScheduleType, Y.ScheduleType == ScheduleType.Monthly ? Y.MonthInterval.ToString() : Y.Frequency);
                        nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                            title, GetR(Schedule.R.TriggersScheduleGeneralInterval), nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                    else
                    {
                        // Frequency is compared here only for types outside the four below,
                        // because Weekly and Monthly compare it in their own branches and
                        // CustomTasks and Holiday never compare it.
                        if (X.Frequency != Y.Frequency &&
                            X.ScheduleType != ScheduleType.CustomTasks && X.ScheduleType != ScheduleType.Holiday && X.ScheduleType != ScheduleType.Monthly &&
                            X.ScheduleType != ScheduleType.Weekly)
                        {
                            Difference nDifference = difference.Clone();
                            nDifference.FirstValue = ScheduleTriggerScheduleEntry(X.ScheduleType, X.Frequency);
                            nDifference.SecondValue = ScheduleTriggerScheduleEntry(Y.ScheduleType, Y.Frequency);
                            nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                title, GetR(Schedule.R.TriggersScheduleGeneralInterval), nDifference.FirstValue, nDifference.SecondValue);
                            Differences.Add(nDifference);
                        }
                        else if (X.ScheduleType == ScheduleType.Weekly)
                        {
                            // The weekly interval entry, if any, comes before the per-day entries.
                            if (X.Frequency != Y.Frequency)
                            {
                                Difference nDifference = difference.Clone();
                                nDifference.FirstValue = ScheduleTriggerScheduleEntry(X.ScheduleType, X.Frequency);
                                nDifference.SecondValue = ScheduleTriggerScheduleEntry(Y.ScheduleType, Y.Frequency);
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                    title, GetR(Schedule.R.TriggersScheduleGeneralInterval), nDifference.FirstValue, nDifference.SecondValue);
                                Differences.Add(nDifference);
                            }

                            // Days are visited in this fixed Monday-to-Sunday order, so day
                            // entries come out in that order however each side stores Day; only
                            // these seven lowercase names are checked.
                            List<string> days = new List<string>() { "monday","tuesday","wednesday","thursday","friday","saturday","sunday" };

                            foreach (string day in days)
                            {
                                // A day found only in Y is reported as enabled and one found only
                                // in X as disabled; a day on both sides or on neither gives
                                // nothing. These entries set a description but no FirstValue or
                                // SecondValue.
                                if (!X.Day.Contains(day) && Y.Day.Contains(day))
                                {
                                    Difference nDifference = difference.Clone();
                                    // The parameter text is week label, separator and the day name
                                    // from ScheduleTriggerWeekdayEntry.
                                    string param = string.Format("{0} {1} {2}", GetR(Schedule.R.EnumLabelWeek), R.CommonSeparator, ScheduleTriggerWeekdayEntry(day));
                                    nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToEnabledString(true));
                                    Differences.Add(nDifference);
                                }
                                else if (X.Day.Contains(day) && !Y.Day.Contains(day))
                                {
                                    Difference nDifference = difference.Clone();
                                    string param = string.Format("{0} {1} {2}", GetR(Schedule.R.EnumLabelWeek), R.CommonSeparator, ScheduleTriggerWeekdayEntry(day));
                                    nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToEnabledString(false));
                                    Differences.Add(nDifference);
                                }
                            }
                        }
                        else if (X.ScheduleType == ScheduleType.Monthly)
                        {
                            if (X.MonthInterval != Y.MonthInterval)
                            {
                                Difference nDifference = difference.Clone();
                                nDifference.FirstValue = ScheduleTriggerScheduleEntry(X.ScheduleType, X.MonthInterval.ToString());
                                nDifference.SecondValue = ScheduleTriggerScheduleEntry(Y.ScheduleType, Y.MonthInterval.ToString());
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                    title, GetR(Schedule.R.TriggersScheduleGeneralInterval), nDifference.FirstValue, nDifference.SecondValue);
                                Differences.Add(nDifference);
                            }
                            // ScheduleTriggerMonthEntry shows Measure and Frequency together, so a
                            // Measure change gives one entry that already shows both Frequencies.
                            // A Frequency change alone is reported only when Measure is equal, and
                            // a change to both still gives one entry.
                            if (X.Measure != Y.Measure)
                            {
                                Difference nDifference = difference.Clone();
                                nDifference.FirstValue = ScheduleTriggerMonthEntry(X.Measure, X.Frequency);
                                nDifference.SecondValue = ScheduleTriggerMonthEntry(Y.Measure, Y.Frequency);
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                    title, GetR(Schedule.R.EnumLabelMonth), nDifference.FirstValue, nDifference.SecondValue);
                                Differences.Add(nDifference);
                            }
                            else if (X.Frequency != Y.Frequency)
                            {
                                Difference nDifference = difference.Clone();
                                nDifference.FirstValue = ScheduleTriggerMonthEntry(X.Measure, X.Frequency);
                                nDifference.SecondValue = ScheduleTriggerMonthEntry(Y.Measure, Y.Frequency);
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                    title, GetR(Schedule.R.EnumLabelMonth), nDifference.FirstValue, nDifference.SecondValue);
                                Differences.Add(nDifference);
                            }

                            // An empty Month list on either side stands for all twelve months, so
                            // an empty list and a full list compare as equal. For example, X empty
                            // against Y holding only "january" gives eleven disabled entries
                            // (february to december) and no enabled entry.
                            List<string> monthsY = new List<string>() { "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" };
                            if (Y.Month.Count > 0)
                            {
                                monthsY.Clear();
                                foreach (string month in Y.Month)
                                {
                                    monthsY.Add(month);
                                }
                            }
                            // Both sides are copied into local lists because monthsY is consumed
                            // by the loop below; the constructs' own Month lists are never
                            // modified.
                            List<string> monthsX = new List<string>() { "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" };
                            if (X.Month.Count > 0)
                            {
                                monthsX.Clear();
                                foreach (string month in X.Month)
                                {
                                    monthsX.Add(month);
                                }
                            }

                            // Each X month found in monthsY removes one matching occurrence, so
                            // afterwards monthsY holds only months that Y has beyond X. X months
                            // with no match are reported disabled. Matching is exact,
                            // case-sensitive string equality.
                            foreach (string month in monthsX)
                            {
                                if (monthsY.Contains(month))
                                {
                                    monthsY.Remove(month);
                                }
                                else
                                {
                                    Difference nDifference = difference.Clone();
                                    string param = string.Format("{0} {1} {2} {1} {3}", GetR(Schedule.R.EnumLabelMonth), R.CommonSeparator, GetR(Schedule.R.SelectMonths), ScheduleTriggerMonthEntry(month));
                                    nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToEnabledString(false));
                                    Differences.Add(nDifference);
                                }
                            }
                            // Months left in Y are reported enabled, after all the disabled
                            // entries.
                            foreach (string month in monthsY)
                            {
                                Difference nDifference = difference.Clone();
                                string param = string.Format("{0} {1} {2} {1} {3}", GetR(Schedule.R.EnumLabelMonth), R.CommonSeparator, GetR(Schedule.R.SelectMonths), ScheduleTriggerMonthEntry(month));
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToEnabledString(true));
                                Differences.Add(nDifference);
                            }
                        }
                        else if (X.ScheduleType == ScheduleType.CustomTasks)
                        {
                            // Custom task entries live in Day and are compared like months, by
                            // removing one match at a time, but with no empty-means-all default
                            // and labelled added or removed. An entry listed twice in Y and once
                            // in X gives one added entry.
                            var tasksY = new List<string>();
                            foreach (string day in Y.Day) {
                                tasksY.Add(day);
                            }

                            foreach (var day in X.Day) {
                                if (tasksY.Contains(day)) {
                                    tasksY.Remove(day);
                                } else {
                                    var nDifference = difference.Clone();
                                    // The raw Day text is shown here rather than a weekday name.
                                    var param = $"{GetR(Schedule.R.EnumLabelCustom)} {R.CommonSeparator} {day}";
                                    nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToAddedRemoved(false));
                                    Differences.Add(nDifference);
                                }

                            }

                            foreach (var day in tasksY) {
                                var nDifference = difference.Clone();
                                var param = $"{GetR(Schedule.R.EnumLabelCustom)} {R.CommonSeparator} {day}";
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToAddedRemoved(true));
                                Differences.Add(nDifference);
                            }
                        }
                        else if (X.ScheduleType == ScheduleType.Holiday) {
                            // Holidays are matched the same way over HolidayList: X-only entries
                            // are reported removed first, then Y-only entries are reported added.
                            var holidaysY = new List<string>();
                            foreach (var holiday in Y.HolidayList)
                                holidaysY.Add(holiday);

                            foreach( var holiday in X.HolidayList ) {
                                if ( holidaysY.Contains(holiday) )
                                    holidaysY.Remove(holiday);
                                else {
                                    var nDifference = difference.Clone();
                                    var param = $"{GetR(Schedule.R.EnumLabelHoliday)} {R.CommonSeparator} {holiday}";
                                    nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToAddedRemoved(false));
                                    Differences.Add(nDifference);
                                }
                            }

                            foreach ( var holiday in holidaysY ) {
                                var nDifference = difference.Clone();
                                var param = $"{GetR(Schedule.R.EnumLabelHoliday)} {R.CommonSeparator} {holiday}";
                                nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled, title, param, BoolToAddedRemoved(true));
                                Differences.Add(nDifference);
                            }
                        }
                        // Next launch is checked for every shared type except CustomTasks, after
                        // the per-type entries, and both values are shown through ToString.
                        if (X.ScheduleType != ScheduleType.CustomTasks && X.NextLaunchDate != Y.NextLaunchDate)
                        {
                            Difference nDifference = difference.Clone();
                            nDifference.FirstValue = X.NextLaunchDate.ToString();
                            nDifference.SecondValue = Y.NextLaunchDate.ToString();
                            nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                title, GetR(Schedule.R.TriggersScheduleGeneralNext), nDifference.FirstValue, nDifference.SecondValue);
                            Differences.Add(nDifference);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception goes to ExceptionManager and an error entry naming the section
                    // is added; entries added before the throw stay in Differences.
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.Schedule." + title, ex);
                    ExceptionManager.HandleException(revEx);
                    Difference errorDifference = difference.Clone();
                    errorDifference.Description = string.Format(D.DifferenceReportingErrorMessage, title);
                    Differences.Add(errorDifference);
                }
                #endregion

                //End Date UI
                title = GetR(Schedule.R.UiEndDate);
                #region End Date
                try
                {
                    // The end date counts as set when End is non-null and non-empty; the texts
                    // themselves are compared only when both sides have one.
                    bool XEnabled = !string.IsNullOrEmpty(X.End);
                    bool YEnabled = !string.IsNullOrEmpty(Y.End);
                    if (XEnabled != YEnabled)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = BoolToEnabledString(XEnabled);
                        nDifference.SecondValue = BoolToEnabledString(YEnabled);
                        // The description shows only the second side's state, while FirstValue and
                        // SecondValue keep both states.
                        nDifference.Description = string.Format(R.ConditionPropertyChildPropertyEnabledDisabled,
                            title, GetR(Schedule.R.TriggersScheduleEndDateEnd), nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                    else if (XEnabled && YEnabled)
                    {
                        // Compared as raw strings with ordinal equality, and the stored text is
                        // shown unchanged.
                        if (X.End != Y.End)
                        {
                            Difference nDifference = difference.Clone();
                            nDifference.FirstValue = X.End;
                            nDifference.SecondValue = Y.End;
                            nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                                title, GetR(Schedule.R.TriggersScheduleEndDateEnd), nDifference.FirstValue, nDifference.SecondValue);
                            Differences.Add(nDifference);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.Schedule." + title, ex);
                    ExceptionManager.HandleException(revEx);
                    Difference errorDifference = difference.Clone();
                    errorDifference.Description = string.Format(D.DifferenceReportingErrorMessage, title);
                    Differences.Add(errorDifference);
                }
                #endregion

                //Rescheduling UI
                title = GetR(Schedule.R.UiRescheduling);
                #region Rescheduling
                try
                {
                    // Late-task handling and rescheduling are checked independently, so each can
                    // add its own entry.
                    if (X.OnTaskLate != Y.OnTaskLate)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = ScheduleTriggerOnTaskLate(X.OnTaskLate);
                        nDifference.SecondValue = ScheduleTriggerOnTaskLate(Y.OnTaskLate);
                        nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                            title, GetR(Schedule.R.TriggersScheduleReschedulingLate), nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                    if (X.Reschedule != Y.Reschedule)
                    {
                        Difference nDifference = difference.Clone();
                        nDifference.FirstValue = ScheduleTriggerReschedule(X.Reschedule);
                        nDifference.SecondValue = ScheduleTriggerReschedule(Y.Reschedule);
                        nDifference.Description = string.Format(R.ConditionPropertyChildPropertyChanged,
                            title, GetR(Schedule.R.TriggersScheduleReschedulingReschedule), nDifference.FirstValue, nDifference.SecondValue);
                        Differences.Add(nDifference);
                    }
                }
                catch (Exception ex)
                {
                    RevisionsException revEx = new RevisionsException("BelveNex.Revisions.Condition.Schedule." + title, ex);
                    ExceptionManager.HandleException(revEx);
                    Difference errorDifference = difference.Clone();
                    errorDifference.Description = string.Format(D.DifferenceReportingErrorMessage, title);
                    Differences.Add(errorDifference);
                }
                #endregion
            }
        }
    }
}
