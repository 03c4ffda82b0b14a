/*
 * Compares two window-trigger constructs and appends one Difference entry to the inherited
 * Differences list for each setting that changed between them. CompareFinalTypes is the entry
 * point: it first handles the cases where one side is empty. For two non-empty constructs it then
 * runs three separately guarded sections (window matching, contained controls, advanced delay)
 * before AddBehaviorDifferences. For contained controls, copies of both control lists are paired
 * by ID in HandleWindowControlsComparison. Unpaired leftovers are reported through
 * CompareNonmatchedWindowControls, which uses GetWindowDescription for their text, and each pair
 * is compared setting by setting in CompareWindowControls. Every entry is cloned from one template
 * that carries both construct IDs and the type name.
 */
using System;
using AC = BelveNex.Constructs.v11;
using US = BelveNex.Utilities.v11;
using UR = BelveNex.Resources.Revisions.Conditions.R;
using UT = BelveNex.Resources.Triggers.Window.R;
using RR = BelveNex.Resources.Revisions.Metadata.R;
using System.Collections.Generic;
using System.Linq;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Window Trigger Compare
    /// </summary>
    class WindowTriggerCompare : TriggerBaseCompare
    {
        /// <summary>
        ///  Compares the two WindowTriggerConstructs with one another.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both inputs must be WindowTriggerConstructs. The as casts give null for any other
            // type, and the first ID read below would then throw before any difference is
            // recorded.
            AC.WindowTriggerConstruct constructA = m_FirstObject as AC.WindowTriggerConstruct;
            AC.WindowTriggerConstruct constructB = m_SecondObject as AC.WindowTriggerConstruct;

            // basic differences
            AC.Difference baseDifference = new AC.Difference();
            // This template is never added itself; every reported entry is a clone of it, so each
            // one carries both construct IDs without setting them again.
            baseDifference.FirstObjectID = constructA.ID;
            baseDifference.SecondObjectID = constructB.ID;
            // The enum member name, for example Window_Trigger, becomes the type name on every
            // entry derived from this template.
            baseDifference.TypeName = AC.ConstructType.Window_Trigger.ToString();

            // different types of objects
            if (constructA.Empty && !constructB.Empty)
            {
                // Only the first side is empty here, so the entry records the two IDs as its
                // values and uses the not-empty wording. If both sides are empty, none of the
                // three branches match, nothing is reported and behaviors are not compared.
                AC.Difference difference = baseDifference.Clone();
                difference.FirstValue = constructA.ID;
                difference.SecondValue = constructB.ID;
                difference.Description = UR.ConditionPropertySetNotEmpty;
                Differences.Add(difference);
            }
            else if (!constructA.Empty && constructB.Empty)
            {
                // This is the mirror case: the second side is empty while the first is not, so the
                // set-empty wording is used.
                AC.Difference difference = baseDifference.Clone();
                difference.FirstValue = constructA.ID;
                difference.SecondValue = constructB.ID;
                difference.Description = UR.ConditionPropertySetEmpty;
                Differences.Add(difference);
            }
            else if (!constructA.Empty && !constructB.Empty)
            {
                // Window
                var winTitle = GetR(UT.UiGeneral);
                // Each section has its own try block. An exception here is logged and turned into
                // a single error entry, and the contents and advanced sections still run. Entries
                // added before the failure stay in the list.
                try
                {
                    //action
                    if (constructA.Action != constructB.Action)
                    {
                        // When the action itself changed, only the action is reported. The
                        // per-action options in the else branch are skipped because they belong to
                        // different actions, and the child-window check further down also needs
                        // equal actions.
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = WindowTriggerActionString(constructA.Action);
                        difference.SecondValue = WindowTriggerActionString(constructB.Action);
                        difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winTitle, GetR(UT.UiCondition), difference.FirstValue, difference.SecondValue);
                        Differences.Add(difference);
                    }
                    else
                    {
                        // The actions are equal on this path, so switching on the second action is
                        // the same as switching on the first. Any action other than the three
                        // listed compares no extra option.
                        switch (constructB.Action)
                        {
                            //open
                            case AC.WindowAction.Opens:
                                // Opens and Closes both compare the same TriggerOnce flag and
                                // differ only in the label used for the description.
                                if (constructA.TriggerOnce != constructB.TriggerOnce)
                                {
                                    AC.Difference difference = baseDifference.Clone();
                                    difference.FirstValue = BoolToEnabledString(constructA.TriggerOnce);
                                    difference.SecondValue = BoolToEnabledString(constructB.TriggerOnce);
                                    // The enabled/disabled wording receives only the new state.
                                    // The old state is kept in FirstValue but is not placed in the
                                    // text.
                                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.UiOnlyWhenTheWindowOpens), difference.SecondValue);
                                    Differences.Add(difference);
                                }
                                break;
                            //close
                            case AC.WindowAction.Closes:
                                if (constructA.TriggerOnce != constructB.TriggerOnce)
                                {
                                    AC.Difference difference = baseDifference.Clone();
                                    difference.FirstValue = BoolToEnabledString(constructA.TriggerOnce);
                                    difference.SecondValue = BoolToEnabledString(constructB.TriggerOnce);
                                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.UiOnlyWhenTheWindowClosed), difference.SecondValue);
                                    Differences.Add(difference);
                                }
                                break;
                            //has focus
                            case AC.WindowAction.HasFocus:
                                // Under HasFocus the option compared is HoldFocus rather than
                                // TriggerOnce.
                                if (constructA.HoldFocus != constructB.HoldFocus)
                                {
                                    AC.Difference difference = baseDifference.Clone();
                                    difference.FirstValue = BoolToEnabledString(constructA.HoldFocus);
                                    difference.SecondValue = BoolToEnabledString(constructB.HoldFocus);
                                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.HoldFocus), difference.SecondValue);
                                    Differences.Add(difference);
                                }
                                break;
                        }
                    }

                    // Title Checked
                    bool originalTitle = constructA.CheckTitle || constructA.Title != "*";
                    // Title matching counts as active when the flag is set or the title is
                    // anything but the wildcard. For example, CheckTitle false with Title "*"
                    // gives false, while CheckTitle false with Title "Main" gives true.
                    bool newTitle = constructB.CheckTitle || constructB.Title != "*";

                    // A change in whether title matching is active is reported on its own, and the
                    // title text is not compared in that case. The text is compared only when both
                    // sides are active, so a switch from "*" to "Main" appears as enabled, not as
                    // a text change.
                    if (originalTitle != newTitle)
                    {
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = BoolToEnabledString(originalTitle);
                        difference.SecondValue = BoolToEnabledString(newTitle);
						difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.MatchByWindowTitle1),difference.SecondValue);
                        Differences.Add(difference);
                    }
                    else if (originalTitle && newTitle) // if both are true    
                    {
                        // Title String differ
                        if (constructA.Title != constructB.Title)
                        {
                            AC.Difference difference = baseDifference.Clone();
                            difference.FirstValue = constructA.Title;
                            difference.SecondValue = constructB.Title;
                            difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winTitle, GetR(UT.MatchByWindowTitle1), difference.FirstValue, difference.SecondValue);
                            Differences.Add(difference);
                        }
                    }

                    // Class Checked
                    bool originalClass = constructA.CheckClass || constructA.Class != "*";
                    // Class matching uses the same rule as the title: it is active when flagged or
                    // when the class differs from "*".
                    bool newClass = constructB.CheckClass || constructB.Class != "*";

                    // As with the title, the presence of class matching is reported first. The
                    // class strings are compared only when both sides match by class.
                    if (originalClass != newClass)
                    {
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = BoolToEnabledString(originalClass);
                        difference.SecondValue = BoolToEnabledString(newClass);
                        	difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                         winTitle, GetR(UT.MatchByWindowClass1), difference.SecondValue);
                        Differences.Add(difference);
                    }
                    else if (originalClass && newClass)
                    {                        // Class String differ
                        if (constructA.Class != constructB.Class)
                        {
                            AC.Difference difference = baseDifference.Clone();
                            difference.FirstValue = constructA.Class;
                            difference.SecondValue = constructB.Class;
                            difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winTitle, GetR(UT.MatchByWindowClass1), difference.FirstValue, difference.SecondValue);
                            Differences.Add(difference);
                        }
                    }

                    // Handle Checked
                    bool originalHandle = constructA.CheckHandle || constructA.Handle != 0;
                    // For the handle, any non-zero value counts as active even when CheckHandle is
                    // false. A handle of 0 with the flag off is treated as not matching by handle.
                    bool newHandle = constructB.CheckHandle || constructB.Handle != 0;

                    // A change in whether handle matching is active produces the enabled/disabled
                    // entry. When both sides are active, the numbers are compared in the branch
                    // below.
                    if (originalHandle != newHandle)
                    {
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = BoolToEnabledString(originalHandle);
                        difference.SecondValue = BoolToEnabledString(newHandle);
                        		difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.MatchByWindowHandle1),difference.SecondValue);
                        Differences.Add(difference);
                    }
                    else if (originalHandle && newHandle)
                    {
                        // Handle Integers differ
                        if (constructA.Handle != constructB.Handle)
                        {
                            AC.Difference difference = baseDifference.Clone();
                            // Both handle values pass through NegativeIntegerToEmpty before they
                            // are stored, so the stored values are display text rather than the
                            // raw integers.
                            difference.FirstValue = NegativeIntegerToEmpty(constructA.Handle);
                            difference.SecondValue = NegativeIntegerToEmpty(constructB.Handle);
                            difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winTitle, GetR(UT.MatchByWindowHandle1), difference.FirstValue, difference.SecondValue);
                            Differences.Add(difference);
                        }
                    }

                    // ChildWindow is compared only when both constructs use HasFocus. It sits
                    // after the title, class and handle checks, so its entry comes last in this
                    // section.
                    if (constructA.Action == constructB.Action && constructB.Action == AC.WindowAction.HasFocus)
                    {
                        if (constructA.ChildWindow != constructB.ChildWindow)
                        {
                            AC.Difference difference = baseDifference.Clone();
                            difference.FirstValue = BoolToEnabledString(constructA.ChildWindow);
                            difference.SecondValue = BoolToEnabledString(constructB.ChildWindow);
                            difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        winTitle, GetR(UT.UiWindowIsChild), difference.SecondValue);
                            Differences.Add(difference);
                        }
                    }

                }
                catch (Exception ex)
                {
                    //log error
                    Exception rex = new RevisionsException("BelveNex.Revisions.Condition.Window." + winTitle, ex);
                    // The exception is wrapped with a context name made from a fixed prefix plus
                    // the localized section title and handed to ExceptionManager. Then one entry
                    // holding only an error description, with no values, marks the section as not
                    // fully compared.
                    US.ExceptionManager.HandleException(rex);
                    AC.Difference difference = baseDifference.Clone();
                    difference.Description = string.Format(RR.DifferenceReportingErrorMessage, winTitle);
                    Differences.Add(difference);
                }

                // Window Contents
                var windowContent = GetR(UT.UiContents);
                // The contents section follows the same try pattern, so a failure while pairing
                // controls, including a failed Cast, is reported only for this section.
                try
                {
                    // WindowControl created or removed
                    if (constructA.ContainsControls != constructB.ContainsControls)
                    {
                        // When ContainsControls was toggled, only the toggle is reported and the
                        // control lists are not compared. The lists are compared only when both
                        // sides contain controls.
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = BoolToEnabledString(constructA.ContainsControls);
                        difference.SecondValue = BoolToEnabledString(constructB.ContainsControls);
                        difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                                        windowContent, GetR(UT.WindowMustContainObjects), difference.SecondValue);
                        Differences.Add(difference);
                    }
                    else if (constructA.ContainsControls && constructB.ContainsControls)
                    {
                        // create lists of all controls
                        List<AC.WindowControl> originalList = new List<AC.WindowControl>(constructA.WindowControl.Cast<AC.WindowControl>());

                        // Both lists are new copies. HandleWindowControlsComparison removes
                        // matched controls from the lists it receives, and the copies keep the
                        // constructs' own WindowControl collections unchanged.
                        List<AC.WindowControl> newList = new List<AC.WindowControl>(constructB.WindowControl.Cast<AC.WindowControl>());

                        HandleWindowControlsComparison(originalList, newList, baseDifference);
                    }
                }
                catch (Exception ex)
                {
                    //log error 
                    Exception rex = new RevisionsException("BelveNex.Revisions.Condition.Window." + windowContent, ex);
                    US.ExceptionManager.HandleException(rex);
                    AC.Difference difference = baseDifference.Clone();
                    difference.Description = string.Format(RR.DifferenceReportingErrorMessage, windowContent);
                    Differences.Add(difference);
                }

                // Advanced
                var advanced = GetR(UT.UiAdvanced);
                // The advanced section compares only Delay, using a plain integer comparison. Both
                // values pass through NegativeIntegerToEmpty for display.
                try
                {
                    // Delay (set to a number)
                    if (constructA.Delay != constructB.Delay)
                    {
                        AC.Difference difference = baseDifference.Clone();
                        difference.FirstValue = NegativeIntegerToEmpty(constructA.Delay);
                        difference.SecondValue = NegativeIntegerToEmpty(constructB.Delay);
                        difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, 
                            advanced, GetR(UT.TriggersWindowAdvancedDelay), difference.FirstValue, difference.SecondValue);
                        Differences.Add(difference);
                    }
                }
                catch (Exception ex)
                {
                    //log error 
                    Exception rex = new RevisionsException("BelveNex.Revisions.Condition.Window." + advanced, ex);
                    // Error handling mirrors the other sections, using the advanced title as the
                    // context suffix and in the error description.
                    US.ExceptionManager.HandleException(rex);
                    AC.Difference difference = baseDifference.Clone();
                    difference.Description = string.Format(RR.DifferenceReportingErrorMessage, advanced);
                    Differences.Add(difference);
                }

                //behaviors
                AddBehaviorDifferences();

            }
        }

        /// <summary>
        /// Gets WindowControl and compare
        /// </summary>
        /// <param name="firstObjectControls">First Object WindowControl</param>
        /// <param name="SecondObjectControls">Second Object WindowControl</param>
        /// <param name="BaseDiff">Base difference</param>
        private void HandleWindowControlsComparison(List<AC.WindowControl> firstObjectControls, List<AC.WindowControl> SecondObjectControls, AC.Difference BaseDiff)
        {
            // Keys are controls from the first list and values are their partners from the second
            // list. The dictionary holds only paired controls; everything left over is handled as
            // added or removed.
            Dictionary<AC.WindowControl, AC.WindowControl> listMatchedWindowControls = new Dictionary<AC.WindowControl, AC.WindowControl>();
            // Controls are paired by ID alone. The nested loop compares each control in the first
            // list with the controls in the second list, so the cost grows with the product of
            // the two list sizes.
            foreach (AC.WindowControl con1 in firstObjectControls)
            {
                // The inner scan stops at the first unclaimed control with the same ID. For
                // example, first [a(ID 1), b(ID 2)] and second [c(ID 2), d(ID 3)] pair b with c
                // only.
                foreach (AC.WindowControl con2 in SecondObjectControls)
                {
                    // Two controls with null IDs also compare equal here and are paired with each
                    // other. Controls that share an ID are paired one to one, in list order.
                    if (con1.ID == con2.ID && !listMatchedWindowControls.ContainsValue(con2))
                    {
                        // The ContainsValue check above keeps a second-list control from being
                        // claimed by two first-list controls that share its ID.
                        listMatchedWindowControls.Add(con1, con2);
                        break;
                    }
                }
            }

            // Removing the paired controls leaves only unmatched ones in both lists. In the
            // example above, first becomes [a] and second becomes [d].
            foreach (AC.WindowControl con in listMatchedWindowControls.Keys)
            {
                firstObjectControls.Remove(con);
                SecondObjectControls.Remove(listMatchedWindowControls[con]);
            }

            // Unmatched controls are reported before the paired comparisons, so Differences lists
            // the first-side leftovers, then the second-side leftovers, then the per-pair changes
            // in the dictionary's enumeration order.
            CompareNonmatchedWindowControls(firstObjectControls, SecondObjectControls, BaseDiff);

            foreach (AC.WindowControl con in listMatchedWindowControls.Keys)
            {
                // Each pair is compared field by field. Both controls in a pair share the same ID,
                // which CompareWindowControls uses in its labels.
                CompareWindowControls(con, listMatchedWindowControls[con], BaseDiff);
            }
        }

        /// <summary>
        /// Reports controls that have no partner with the same ID. Leftovers from the first list
        /// pass false to BoolToAddedRemoved and leftovers from the second list pass true, so the
        /// two sides get opposite wording. These entries set only a description and no values.
        /// </summary>
        private void CompareNonmatchedWindowControls(List<AC.WindowControl> firstObjectControls, List<AC.WindowControl> SecondObjectControls, AC.Difference BaseDiff)
        {
            var winContent = GetR(UT.UiContents);
            // An empty list adds nothing, so when every control was paired this method reports
            // nothing.
            if (firstObjectControls.Count > 0)
            {
                foreach (AC.WindowControl control in firstObjectControls)
                {

                    AC.Difference diff = BaseDiff.Clone();
                    // Index 1, the separator, appears twice, giving the label "must contain
                    // objects, separator, object, separator, control description". The control is
                    // identified by the text from GetWindowDescription because it has no partner
                    // to compare against.
                    string sub = string.Format("{0} {1} {2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                UR.CommonObject,
                                GetWindowDescription(control));

                    diff.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub, BoolToAddedRemoved(false));

                    Differences.Add(diff);
                }
            }

            // Second-list leftovers use the same label layout as the first list. Only the
            // added/removed flag passed to the description differs.
            if (SecondObjectControls.Count > 0)
            {
                foreach (AC.WindowControl control in SecondObjectControls)
                {
                    AC.Difference diff = BaseDiff.Clone();
                    string sub = string.Format("{0} {1} {2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                UR.CommonObject,
                                GetWindowDescription(control));

                    diff.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                            winContent, sub, BoolToAddedRemoved(true));

                    Differences.Add(diff);
                }
            }
        }

        /// <summary>
        /// Get WindowControl Description
        /// </summary>
        /// <param name="windowControl">WindowControl object</param>
        /// <returns>WindowControl description</returns>
        private string GetWindowDescription(AC.WindowControl windowControl)
        {
            // Builds a readable identity for a control from every field that is neither null nor
            // empty, always in the order ID, Name, Value, Class, X, Y, Type. ID, X and Y use
            // literal labels, and the other labels come from GetR.
            List<string> winDescription = new List<string>();
            if (!string.IsNullOrEmpty(windowControl.ID))
            {
                // ID <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, "ID", windowControl.ID));
            }
            if (!string.IsNullOrEmpty(windowControl.Name))
            {
                // Name <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, GetR(UT.TriggersWindowContentsName), windowControl.Name));
            }
            if (!string.IsNullOrEmpty(windowControl.Value))
            {
                // Value <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, GetR(UT.TriggersWindowContentsValue), windowControl.Value));
            }
            if (!string.IsNullOrEmpty(windowControl.Class))
            {
                // Class <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, GetR(UT.TriggersWindowContentsClass), windowControl.Class));
            }
            if (!string.IsNullOrEmpty(windowControl.Xpos))
            {
                // X <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, "X", windowControl.Xpos));
            }
            if (!string.IsNullOrEmpty(windowControl.Ypos))
            {
                // Y <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, "Y", windowControl.Ypos));
            }
            if (!string.IsNullOrEmpty(windowControl.Type))
            {
                // Type <separator> {0}
                winDescription.Add(string.Format(UT.PropertyIsEqualTo_f, GetR(UT.TriggersWindowContentsType), windowControl.Type));
            }
            // The parts are joined with a comma and a space, so a control with only ID "7" and X
            // "10" yields two parts in that order. The joined text is passed through GetR before
            // it is returned.
            return GetR(string.Join(", ", winDescription));
        }

        /// <summary>
        /// Compares two controls that were paired by equal IDs. Each setting follows the same
        /// pattern: a change in its Check flag is reported as enabled/disabled, and the values are
        /// compared only when both flags are on. Unlike the window-level title and class, a value
        /// is never treated as active just because it is not a wildcard.
        /// </summary>
        private void CompareWindowControls(AC.WindowControl window1, AC.WindowControl window2, AC.Difference BaseDiff)
        {
            // ContainsControl is always true here 
            var winContent = GetR(UT.UiContents);

            // A change in CheckName alone produces the enabled/disabled entry. Names are compared
            // only when both sides check the name.
            if (window1.CheckName != window2.CheckName)
            {
                AC.Difference difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckName);
                difference.SecondValue = BoolToEnabledString(window2.CheckName);

                // The label names the control by window1.ID, which equals window2.ID because
                // pairing required equal IDs, followed by the localized property name.
                string sub = string.Format("{0} {1} ID={2} {1} {3}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            window1.ID,
                            GetR(UT.TriggersWindowContentsName));

                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub, difference.SecondValue);
                Differences.Add(difference);
            }
            else if (window1.CheckName && window2.CheckName)  // if both are true
            {
                // CheckName String differ
                if (window1.Name != window2.Name)
                {
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Name;
                    difference.SecondValue = window2.Name;

                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                GetR(UT.TriggersWindowContentsName));
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }
            }

            // Value
            if (window1.CheckValue != window2.CheckValue)
            {
                // Value follows the same flag-then-text rule as Name, with the Value label.
                AC.Difference difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckValue);
                difference.SecondValue = BoolToEnabledString(window2.CheckValue);
                string sub = string.Format("{0} {1} ID={2} {1} {3}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            window1.ID,
                            GetR(UT.TriggersWindowContentsValue));
                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled, winContent, sub, difference.SecondValue);
                Differences.Add(difference);
            }
            else if (window1.CheckValue && window2.CheckValue)  // if both are true
            {
                // CheckValue String differ
                if (window1.Value != window2.Value)
                {
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Value;
                    difference.SecondValue = window2.Value;
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                GetR(UT.TriggersWindowContentsValue));
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }
            }

            // Class
            if (window1.CheckClass != window2.CheckClass)
            {
                // Class follows the same flag-then-text rule, with the localized Class label.
                AC.Difference difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckClass);
                difference.SecondValue = BoolToEnabledString(window2.CheckClass);
                string sub = string.Format("{0} {1} ID={2} {1} {3}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            window1.ID,
                            GetR(UT.TriggersWindowContentsClass));
                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub, difference.SecondValue);
                Differences.Add(difference);
            }
            else if (window1.CheckClass && window2.CheckClass)
            {
                // CheckClass String differ
                if (window1.Class != window2.Class)
                {
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Class;
                    difference.SecondValue = window2.Class;
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                GetR(UT.TriggersWindowContentsClass));
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged,
                        winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }
            }

            // Position
            if (window1.CheckPosition != window2.CheckPosition)
            {
                // A change in the position flag covers both coordinates, so two entries are added,
                // one labelled X and one labelled Y, with the same enabled/disabled values.
                AC.Difference difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckPosition);
                difference.SecondValue = BoolToEnabledString(window2.CheckPosition);
                string sub = string.Format("{0} {1} ID={2} {1} {3}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            window1.ID,
                            "X");
                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub, difference.SecondValue);
                Differences.Add(difference);

                difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckPosition);
                difference.SecondValue = BoolToEnabledString(window2.CheckPosition);
                string sub1 = string.Format("{0} {1} ID={2} {1} {3}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            window1.ID,
                            "Y");
                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub1, difference.SecondValue);
                Differences.Add(difference);
            }
            else if (window1.CheckPosition && window2.CheckPosition)
            {
                // When both versions check position but only one coordinate is set, presence is
                // reported instead of comparing the text. This avoids reporting a change from an
                // empty value as if it were a new coordinate.
                if (string.IsNullOrEmpty(window1.Xpos) != string.IsNullOrEmpty(window2.Xpos))
                {
                    // This entry's values are presence flags, not coordinate text. For example, ""
                    // against "12" reports X as disabled then enabled, rather than as a text
                    // change from empty.
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = BoolToEnabledString(!string.IsNullOrEmpty(window1.Xpos));
                    difference.SecondValue = BoolToEnabledString(!string.IsNullOrEmpty(window2.Xpos));
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                "X");
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                            winContent, sub, difference.SecondValue);
                    Differences.Add(difference);
                }
                else if (!string.IsNullOrEmpty(window1.Xpos) && window1.Xpos != window2.Xpos)
                {
                    // This runs only when both X values are present and differ, for example "10"
                    // against "12". If both are null or empty, nothing is reported.
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Xpos;
                    difference.SecondValue = window2.Xpos;
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                "X");
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }

                // Y is checked independently of X, so one pair of controls can produce entries for
                // both coordinates.
                if (string.IsNullOrEmpty(window1.Ypos) != string.IsNullOrEmpty(window2.Ypos))
                {
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = BoolToEnabledString(!string.IsNullOrEmpty(window1.Ypos));
                    difference.SecondValue = BoolToEnabledString(!string.IsNullOrEmpty(window2.Ypos));
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                "Y");
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                            winContent, sub, difference.SecondValue);
                    Differences.Add(difference);
                }
                else if (!string.IsNullOrEmpty(window1.Ypos) && window1.Ypos != window2.Ypos)
                {
                    // Both Y values are present and differ, so the coordinate text itself is
                    // reported.
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Ypos;
                    difference.SecondValue = window2.Ypos;
                    string sub = string.Format("{0} {1} ID={2} {1} {3}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                window1.ID,
                                "Y");
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }
            }

            // Type
            if (window1.CheckType != window2.CheckType)
            {
                // The Type label has three parts and no ID segment, so it reads as the contents
                // heading, the separator and the Type label.
                AC.Difference difference = BaseDiff.Clone();
                difference.FirstValue = BoolToEnabledString(window1.CheckType);
                difference.SecondValue = BoolToEnabledString(window2.CheckType);
                string sub = string.Format("{0} {1} {2}",
                            GetR(UT.WindowMustContainObjects),
                            UR.CommonSeparator,
                            GetR(UT.TriggersWindowContentsType));
                difference.Description = string.Format(UR.ConditionPropertyChildPropertyEnabledDisabled,
                        winContent, sub, difference.SecondValue);
                Differences.Add(difference);
            }
            else if (window1.CheckType && window2.CheckType)
            {
                // CheckType String differ
                if (window1.Type != window2.Type)
                {
                    // Type strings are compared only when both controls check the type, and the
                    // same three-part label is used for the description.
                    AC.Difference difference = BaseDiff.Clone();
                    difference.FirstValue = window1.Type;
                    difference.SecondValue = window2.Type;
                    string sub = string.Format("{0} {1} {2}",
                                GetR(UT.WindowMustContainObjects),
                                UR.CommonSeparator,
                                GetR(UT.TriggersWindowContentsType));
                    difference.Description = string.Format(UR.ConditionPropertyChildPropertyChanged, winContent, sub, difference.FirstValue, difference.SecondValue);
                    Differences.Add(difference);
                }
            }
        }
    }
}
