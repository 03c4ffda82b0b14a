/*
 * Compares two revisions of a task construct and records each change as a Difference.
 * CompareFinalTypes compares the task property constructs found by parent ID in each package. It
 * then deserializes each construct's AML into a Task and compares its variables, attachments and
 * functions. Each collection is paired by a case-insensitive key and stripped of its pairs in
 * place. Leftovers are reported as removed or added and pairs property by property, while
 * functions continue into parameters and flattened steps, whose reordering is reported as moves.
 * Most sections catch exceptions, hand them to ExceptionManager and add an error Difference, so
 * later sections still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelveNex.Constructs.v11;
using BelveNex.Tasks;
using BelveNex.Tasks.Serializers;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Task-specific comparer. The compared objects (m_FirstObject, m_SecondObject), the
    /// Differences list that every instance method appends to and the Bool-to-text helpers used in
    /// descriptions are all inherited. The Handle and Compare methods below remove items from the
    /// lists they are handed and clear step blocks. They are given only the lists of the Task
    /// objects deserialized in CompareFinalTypes.
    /// </summary>
    class TaskCompare : BaseCompare
    {
        #region Constructor

        /// <summary>
        /// Keeps the RevisionManager whose packages and parent-ID lookup CompareFinalTypes uses to
        /// find each task's property construct. The argument is not checked here, so a null manager
        /// only fails at that first lookup.
        /// </summary>
        public TaskCompare(RevisionManager manager)
        {
            m_CompareManager = manager;
        }

        #endregion

        #region BaseCompare Overrides

        /// <summary>
        /// Runs the whole task comparison in a fixed order: task properties, then variables,
        /// attachments and functions. Property differences come from separate constructs, so they
        /// are added even when the AML does not yield two Task objects. The task-body comparisons
        /// run only when both deserializations return a Task.
        /// </summary>
        protected override void CompareFinalTypes()
        {
            // Both compared objects are expected to be TaskConstruct. 'as' gives null for any
            // other type, and reading ID a few lines down would then throw before any difference
            // is recorded.
            TaskConstruct firstFinalConstruct = this.m_FirstObject as TaskConstruct;
            TaskConstruct secondFinalConstruct = this.m_SecondObject as TaskConstruct;

            // Each side's properties are looked up in its own package (first in FirstPackage,
            // second in SecondPackage) by the task's ID and the TaskProperty type. A null result
            // passes through the cast and is handled by CompareTaskProperties' null branches. A
            // result of another type makes the cast throw.
            TaskPropertiesConstruct firstFinalConstructProperties = (TaskPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(firstFinalConstruct.ID, ConstructType.TaskProperty, m_CompareManager.FirstPackage);
            TaskPropertiesConstruct secondFinalConstructProperties = (TaskPropertiesConstruct)m_CompareManager.ResolveFromPackageByParentIDAndType(secondFinalConstruct.ID, ConstructType.TaskProperty, m_CompareManager.SecondPackage);
            // CompareTaskProperties is static and returns its own list. Appending it here puts
            // property changes ahead of every task-body difference in Differences.
            Differences.AddRange(CompareTaskProperties(firstFinalConstructProperties, secondFinalConstructProperties));

            // One coordinator instance is shared by both Deserialize calls below.
            BelveNex.Tasks.PluginCoordinator coordinator = new BelveNex.Tasks.PluginCoordinator();

            BelveNex.Tasks.Task firstFinalConstructTask;
            BelveNex.Tasks.Task secondFinalConstructTask;

            // The reader is disposed as soon as both tasks are read. The Task objects outlive it,
            // and they are what the later comparisons work on.
            using (ITaskReader reader = TaskSerializer.DefaultReader)
            {
                // Each construct's AML string becomes a separate Task. The comparison methods
                // below remove items from these tasks' lists and clear their step blocks while
                // comparing.
                firstFinalConstructTask = reader.Deserialize(firstFinalConstruct.AML, coordinator);
                secondFinalConstructTask = reader.Deserialize(secondFinalConstruct.AML, coordinator);
            }

            // If either side's AML yields null, no variable, attachment or function difference is
            // produced. Only the property differences added above remain.
            if (firstFinalConstructTask != null && secondFinalConstructTask != null)
            {
                // Each section sits in its own try, so an exception in variables does not stop
                // attachments and functions from being compared. Differences the section added
                // before the throw stay in Differences.
                try
                {
                    HandleTaskVariablesComparison(firstFinalConstructTask.Variables, secondFinalConstructTask.Variables);
                }
                catch (Exception ex)
                {
                    // The wrapped exception is built from the class prefix joined directly to the
                    // section name, with no separator. Here that gives
                    // "BelveNex.Revisions.TaskCompareTaskVariables".
                    RevisionsException taskVariablesException = new RevisionsException(m_ExceptionPrefix + "TaskVariables", ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(taskVariablesException);

                    // The error Difference carries only a Description, formatted from
                    // DifferenceReportingErrorMessage with the section name as its argument.
                    // TypeName, PropertyName and the two values keep their defaults.
                    Difference errorDifference = new Difference();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "TaskVariables");
                    Differences.Add(errorDifference);
                }

                try
                {
                    // Attachments are matched by Uid rather than by name. A renamed attachment is
                    // therefore reported as a name change, not as a removal plus an addition.
                    HandleAttachmentsComparison(firstFinalConstructTask.Attachments, secondFinalConstructTask.Attachments);
                }
                catch (Exception ex)
                {
                    RevisionsException taskAttachmentsException = new RevisionsException(m_ExceptionPrefix + "TaskAttachments", ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(taskAttachmentsException);

                    Difference errorDifference = new Difference();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "TaskAttachments");
                    Differences.Add(errorDifference);
                }

                // Function comparison has no try here. CompareFunction guards its own stages, but
                // an exception while pairing or reporting unmatched functions leaves
                // CompareFinalTypes.
                HandleFunctionsComparison(firstFinalConstructTask.Functions, secondFinalConstructTask.Functions);
            }
        }

        #endregion

        #region HandleComparisons

        /// <summary>
        /// Pairs first-side and second-side variables by name ignoring case and strips the paired
        /// ones from both input lists. What is left is reported as removed (first list) or added
        /// (second list), and then each pair is compared. Both lists are changed in place, so after
        /// the call they hold only the unmatched variables.
        /// </summary>
        private void HandleTaskVariablesComparison(List<Variable> firstTaskVariables, List<Variable> secondTaskVariables)
        {
            // Lookup dictionary of all variables that match between first and second tasks.
            Dictionary<Variable, Variable> matchingTaskVariables = new Dictionary<Variable, Variable>();

            // Create a dictionary lookup.
            foreach (Variable v1 in firstTaskVariables)
            {
                // Every second-side variable is checked against v1; the continue only advances
                // this inner loop, so scanning goes on after a match. If v1 matches two
                // second-side names ignoring case, the second Add repeats the key and throws
                // ArgumentException. The caller's catch then records a TaskVariables error
                // Difference.
                foreach (Variable v2 in secondTaskVariables)
                {
                    if (v1.Name.ToLower() == v2.Name.ToLower())
                    {
                        // The key is the first-side Variable, so the later lookups and removals go
                        // through Variable's own equality. Pairing looks only one way: two
                        // first-side variables such as "Count" and "count" can both pair with the
                        // same second-side variable.
                        matchingTaskVariables.Add(v1, v2);
                        continue;
                    }
                }
            }

            // We removed the variables from the list we iterated over to avoid the negative effects of List.Remove() on looped elements.
            foreach (Variable variableKey in matchingTaskVariables.Keys)
            {
                // List.Remove drops the first equal element and returns false, without throwing,
                // when none is left. A second-side variable paired twice is therefore removed
                // once, and the second attempt does nothing.
                firstTaskVariables.Remove(variableKey);
                secondTaskVariables.Remove(matchingTaskVariables[variableKey]);
            }

            // Run comparisons.  
            CompareNonmatchedTaskVariables(firstTaskVariables, secondTaskVariables);

            // Paired variables are compared only after the unmatched ones are reported, so
            // removals and additions come first in Differences. The pairs follow the dictionary's
            // enumeration order.
            foreach (Variable tVar1 in matchingTaskVariables.Keys)
            {
                CompareTaskVariable(tVar1, matchingTaskVariables[tVar1]);
            }
        }

        /// <summary>
        /// Reports one Difference per leftover variable, with TypeName from ConstructType.Task and
        /// the variable's name in TaskComponentAddDeleteFormat. Empty lists add nothing.
        /// </summary>
        private void CompareNonmatchedTaskVariables(List<Variable> firstTaskVariables, List<Variable> secondTaskVariables)
        {
            if (firstTaskVariables.Count > 0)
            {
                foreach (Variable tVar in firstTaskVariables)
                {
                    // First-list leftovers pass false to BoolToAddedRemoved under PropertyName
                    // "Removed Variable". The second-list loop below passes true under "Added
                    // Variable".
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Removed Variable";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                    tVar.Name,
                                                    BoolToAddedRemoved(false));
                    Differences.Add(d);
                }
            }

            if (secondTaskVariables.Count > 0)
            {
                foreach (Variable tVar in secondTaskVariables)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Added Variable";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                    tVar.Name,
                                                    BoolToAddedRemoved(true));
                    Differences.Add(d);
                }
            }
        }

        /// <summary>
        /// Compares one name-matched variable pair and may add up to four Differences. They cover
        /// accessibility; then either the type or, when the type is unchanged, the default value or
        /// array dimensions; then the description. Every message labels the variable with
        /// variable1.Name, the first side's spelling.
        /// </summary>
        private void CompareTaskVariable(Variable variable1, Variable variable2)
        {
            // Accessibility
            if (variable1.Accessibility != variable2.Accessibility)
            {
                // Accessibility values are formatted straight into
                // TaskComponentChangeFromToFormat. The text shows whatever their ToString gives,
                // and FirstValue and SecondValue are left unset.
                Difference accessibilityDifference = new Difference();
                accessibilityDifference.TypeName = ConstructType.Task.ToString();
                accessibilityDifference.PropertyName = "Task Variable";
                accessibilityDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                        variable1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonAccessibility,
                                                        variable1.Accessibility,
                                                        variable2.Accessibility);
                Differences.Add(accessibilityDifference);
            }

            // Variable Type
            if (variable1.Type != variable2.Type)
            {
                // A type change fills FirstValue and SecondValue with GetAMVariableTypeString text
                // and reuses them in the description. Because this is the if branch, a type change
                // also skips the default-value and dimension checks.
                Difference typeDifference = new Difference();
                typeDifference.TypeName = ConstructType.Task.ToString();
                typeDifference.PropertyName = "Task Variable";
                typeDifference.FirstValue = GetAMVariableTypeString(variable1.Type);
                typeDifference.SecondValue = GetAMVariableTypeString(variable2.Type);
                typeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                        variable1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonType,
                                                        typeDifference.FirstValue,
                                                        typeDifference.SecondValue);
                Differences.Add(typeDifference);
            }
            else
            {
                // Reached only when both types are equal, so this branch handles two plain
                // variables and the next one handles two arrays. Dataset and None pairs get no
                // content check beyond the description.
                if (variable1.Type == AMVariableType.Variable && variable2.Type == AMVariableType.Variable)
                {
                    // Plain string inequality: case matters, and a null default differs from an
                    // empty one.
                    if (variable1.DefaultValue != variable2.DefaultValue)
                    {
                        Difference defaultValueDifference = new Difference();
                        defaultValueDifference.TypeName = ConstructType.Task.ToString();
                        defaultValueDifference.PropertyName = "Task Variable";

                        // Three branches pick the wording. An empty first value reads as an added
                        // default showing the second value, an empty second value as a removed
                        // default showing the first, and anything else as a from-to change. For
                        // example, null against "" takes this first branch and reports an added
                        // default with an empty value.
                        if (string.IsNullOrEmpty(variable1.DefaultValue))
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                        variable1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonInitialValue,
                                                        variable2.DefaultValue,
                                                        BoolToAddedRemoved(true));
                        }
                        else if (string.IsNullOrEmpty(variable2.DefaultValue))
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                        variable1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonInitialValue,
                                                        variable1.DefaultValue,
                                                        BoolToAddedRemoved(false));
                        }
                        else
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                        variable1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonInitialValue,
                                                    variable1.DefaultValue,
                                                    variable2.DefaultValue);
                        }

                        Differences.Add(defaultValueDifference);
                    }
                }
                else if (variable1.Type == AMVariableType.Array && variable2.Type == AMVariableType.Array)
                {
                    // All three sizes are checked in one condition. Changing XSize from 3 to 4 and
                    // YSize from 2 to 5 still yields a single Difference.
                    if(variable1.XSize != variable2.XSize || variable1.YSize != variable2.YSize || variable1.ZSize != variable2.ZSize)
                    {
                        Difference sizeDifference = new Difference();
                        sizeDifference.TypeName = ConstructType.Task.ToString();
                        sizeDifference.PropertyName = "Task Variable";
                        // The dimension message gives only the variable's name and
                        // CommonDimensions; neither the old nor the new sizes appear in it.
                        sizeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                variable1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDimensions);
                        Differences.Add(sizeDifference);
                    } 
                }
            }

            // Description
            if (variable1.Description != variable2.Description) 
            {
                // Description changes use the same added, removed or changed wording as default
                // values, chosen by which side is null or empty. This check runs for every pair,
                // whatever its type.
                Difference descriptionDifference = new Difference();
                descriptionDifference.TypeName = ConstructType.Task.ToString();
                descriptionDifference.PropertyName = "Task Variable";

                if (string.IsNullOrEmpty(variable1.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                variable1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                variable2.Description,
                                                BoolToAddedRemoved(true));
                }
                else if (string.IsNullOrEmpty(variable2.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                                variable1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                variable1.Description,
                                                BoolToAddedRemoved(false));
                }
                else
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                            BelveNex.Resources.Revisions.Tasks.R.CommonVariable,
                                            variable1.Name,
                                            BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                            variable1.Description,
                                            variable2.Description);
                }

                Differences.Add(descriptionDifference);
            }
        }

        /// <summary>
        /// Uses the same pairing scheme as the variables, keyed by Uid ignoring case. Both lists
        /// lose their matched entries in place, leftovers are reported as removed or added, and
        /// pairs go to CompareAttachment. A null Uid on either side throws at ToLower, and the
        /// caller turns that into a TaskAttachments error Difference.
        /// </summary>
        private void HandleAttachmentsComparison(List<Attachment> firstTaskAttachments, List<Attachment> secondTaskAttachments)
        {
            // Lookup dictionary of all attachments that match between first and second tasks.
            Dictionary<Attachment, Attachment> matchingTaskAttachments = new Dictionary<Attachment, Attachment>();

            // Create a dictionary lookup.
            foreach (Attachment a1 in firstTaskAttachments)
            {
                foreach (Attachment a2 in secondTaskAttachments)
                {
                    if (a1.Uid.ToLower() == a2.Uid.ToLower())
                    {
                        // If one first-side Uid matches two second-side Uids ignoring case, this
                        // Add repeats the key and throws. That ends the attachment section with an
                        // error Difference.
                        matchingTaskAttachments.Add(a1, a2);
                        continue;
                    }
                }
            }

            // We removed the attachments from the list we iterated over to avoid the negative effects of List.Remove() on looped elements.
            foreach (Attachment attachmentKey in matchingTaskAttachments.Keys)
            {
                // Removal waits until the matching loops are done because changing a List while a
                // foreach walks it throws InvalidOperationException.
                firstTaskAttachments.Remove(attachmentKey);
                secondTaskAttachments.Remove(matchingTaskAttachments[attachmentKey]);
            }

            // Run comparisons.  
            CompareNonmatchedAttachments(firstTaskAttachments, secondTaskAttachments);

            // Each pair is compared in dictionary order, after all additions and removals have
            // been listed.
            foreach (Attachment attachment1 in matchingTaskAttachments.Keys)
            {
                CompareAttachment(attachment1, matchingTaskAttachments[attachment1]);
            }
        }

        /// <summary>
        /// Leftover attachments are named by Name, not by the Uid they were matched on. They use
        /// PropertyName "Removed Attachment" or "Added Attachment".
        /// </summary>
        private void CompareNonmatchedAttachments(List<Attachment> firstTaskAttachments, List<Attachment> secondTaskAttachments)
        {
            if (firstTaskAttachments.Count > 0)
            {
                foreach (Attachment tAttach in firstTaskAttachments)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Removed Attachment";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                    tAttach.Name,
                                                    BoolToAddedRemoved(false));
                    Differences.Add(d);
                }
            }

            if (secondTaskAttachments.Count > 0)
            {
                foreach (Attachment tAttach in secondTaskAttachments)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Added Attachment";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                    tAttach.Name,
                                                    BoolToAddedRemoved(true));
                    Differences.Add(d);
                }
            }
        }

        /// <summary>
        /// Compares one Uid-matched attachment pair on name, source path, content and description,
        /// each adding at most one Difference. Name, path and description messages are labelled
        /// with attachment1.Name. Content messages use attachment2.Name, so a renamed attachment
        /// shows its new name there.
        /// </summary>
        private void CompareAttachment(Attachment attachment1, Attachment attachment2)
        {
            // Attachment Name
            if (attachment1.Name != attachment2.Name)
            {
                // A rename uses the old name both as the label and as the "from" value.
                Difference nameDifference = new Difference();
                nameDifference.TypeName = ConstructType.Task.ToString();
                nameDifference.PropertyName = "Task Attachment";
                nameDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                        attachment1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonName,
                                                        attachment1.Name,
                                                        attachment2.Name);
                Differences.Add(nameDifference);
            }

            // Original File Path
            if (attachment1.SourceUri.OriginalString != attachment2.SourceUri.OriginalString)
            {
                // Paths are compared by SourceUri.OriginalString, the text the Uri was created
                // from. Two Uris written differently count as a change even when they point to the
                // same place. A null SourceUri on either side throws, and the caller records the
                // section's error Difference.
                Difference originalFilePathDifference = new Difference();
                originalFilePathDifference.TypeName = ConstructType.Task.ToString();
                originalFilePathDifference.PropertyName = "Task Attachment";
                originalFilePathDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                        attachment1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonFile,
                                                        attachment1.SourceUri.OriginalString,
                                                        attachment2.SourceUri.OriginalString);
                Differences.Add(originalFilePathDifference);
            }

            // Content
            if(attachment1.ContentSize != attachment2.ContentSize)
            {
                // A differing ContentSize is reported at once without looking at any elements, and
                // the message carries neither size.
                Difference contentSizeDifference = new Difference();
                contentSizeDifference.TypeName = ConstructType.Task.ToString();
                contentSizeDifference.PropertyName = "Task Attachment";
                contentSizeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                        attachment2.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonContent);
                Differences.Add(contentSizeDifference);
            }else
            {
                // Equal sizes lead to an element-by-element scan up to ContentSize, so both
                // Content collections must hold at least that many entries. For example, with
                // ContentSize 3 and contents {1,2,3} against {1,9,3}, index 1 differs and one
                // Difference is added.
                for (int i = 0; i < attachment1.ContentSize; i++)
                {
                    if (attachment1.Content[i] != attachment2.Content[i])
                    {
                        Difference contentSizeDifference = new Difference();
                        contentSizeDifference.TypeName = ConstructType.Task.ToString();
                        contentSizeDifference.PropertyName = "Task Attachment";
                        contentSizeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFormat,
                                                            BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                            attachment2.Name,
                                                            BelveNex.Resources.Revisions.Tasks.R.CommonContent);
                        Differences.Add(contentSizeDifference);
                        // Only the first differing position is reported, so a pair with many
                        // changed elements still yields a single content Difference.
                        break;
                    }
                }
            }

            // Description
            if (attachment1.Description != attachment2.Description)
            {
                // Follows the same null-or-empty rule as variable descriptions. An empty first
                // side means added, an empty second side means removed, and otherwise the
                // description changed from first to second.
                Difference descriptionDifference = new Difference();
                descriptionDifference.TypeName = ConstructType.Task.ToString();
                descriptionDifference.PropertyName = "Task Attachment";

                if (string.IsNullOrEmpty(attachment1.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                attachment1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                attachment2.Description,
                                                BoolToAddedRemoved(true));
                }
                else if (string.IsNullOrEmpty(attachment2.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                                attachment1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                attachment1.Description,
                                                BoolToAddedRemoved(false));
                }
                else
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentChangeFromToFormat,
                                            BelveNex.Resources.Revisions.Tasks.R.CommonAttachment,
                                            attachment1.Name,
                                            BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                            attachment1.Description,
                                            attachment2.Description);
                }

                Differences.Add(descriptionDifference);
            }
        }

        /// <summary>
        /// The same pairing scheme again, with functions matched by Name ignoring case and removed
        /// in place from both lists. Each pair goes to CompareFunction, which in turn empties their
        /// parameter lists of matches and clears their step blocks.
        /// </summary>
        private void HandleFunctionsComparison(List<Function> firstTaskFunctions, List<Function> secondTaskFunctions)
        {
            // Lookup dictionary of all functions that match between first and second tasks.
            Dictionary<Function, Function> matchingFunctions = new Dictionary<Function, Function>();

            // Create a dictionary lookup.
            foreach (Function f1 in firstTaskFunctions)
            {
                foreach (Function f2 in secondTaskFunctions)
                {
                    // A null function name on either side throws here. Because this method runs
                    // outside any try in CompareFinalTypes, that exception leaves the comparison.
                    if (f1.Name.ToLower() == f2.Name.ToLower())
                    {
                        matchingFunctions.Add(f1, f2);
                        continue;
                    }
                }
            }

            // We removed the functions from the list we iterated over to avoid the negative effects of List.Remove() on looped elements.
            foreach (Function functionKey in matchingFunctions.Keys)
            {
                firstTaskFunctions.Remove(functionKey);
                secondTaskFunctions.Remove(matchingFunctions[functionKey]);
            }

            // Run comparisons.  
            CompareNonmatchedFunctions(firstTaskFunctions, secondTaskFunctions);

            foreach (Function function1 in matchingFunctions.Keys)
            {
                CompareFunction(function1, matchingFunctions[function1]);
            }
        }

        /// <summary>
        /// Unmatched functions are reported through TaskComponentAddDeleteFormat under PropertyName
        /// "Removed Function" or "Added Function". Their parameters and steps are not listed.
        /// </summary>
        private void CompareNonmatchedFunctions(List<Function> firstTaskFunctions, List<Function> secondTaskFunctions)
        {
            if (firstTaskFunctions.Count > 0)
            {
                foreach (Function tFunc in firstTaskFunctions)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Removed Function";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    tFunc.Name,
                                                    BoolToAddedRemoved(false));
                    Differences.Add(d);
                }
            }

            if (secondTaskFunctions.Count > 0)
            {
                foreach (Function tFunc in secondTaskFunctions)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Added Function";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    tFunc.Name,
                                                    BoolToAddedRemoved(true));
                    Differences.Add(d);
                }
            }
        }

        /// <summary>
        /// Compares one name-matched function pair in three guarded stages: accessibility and
        /// return type, then parameters, then steps. Each stage has its own try, so a failure adds
        /// an error Difference for that stage (FunctionMeta, FunctionParameter or FunctionSteps)
        /// and the next stage still runs. The parameter and step stages change function1 and
        /// function2 in place.
        /// </summary>
        private void CompareFunction(Function function1, Function function2)
        {
            try
            {
                // Accessibility
                if (function1.Accessibility != function2.Accessibility)
                {
                    // Both metadata checks use FunctionPropertyChangeFormat with the function
                    // name, a label and the two values as their ToString gives them. FirstValue
                    // and SecondValue are left unset.
                    Difference accessibilityDifference = new Difference();
                    accessibilityDifference.TypeName = ConstructType.Task.ToString();
                    accessibilityDifference.PropertyName = "Function Accessibility";
                    accessibilityDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.FunctionPropertyChangeFormat,
                                                            function1.Name,
                                                            BelveNex.Resources.Revisions.Tasks.R.CommonAccessibility,
                                                            function1.Accessibility,
                                                            function2.Accessibility);
                    Differences.Add(accessibilityDifference);
                }

                // Return Type
                if (function1.ReturnType != function2.ReturnType)
                {
                    Difference returnTypeDifference = new Difference();
                    returnTypeDifference.TypeName = ConstructType.Task.ToString();
                    returnTypeDifference.PropertyName = "Function ReturnType";
                    returnTypeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.FunctionPropertyChangeFormat,
                                                            function1.Name,
                                                            BelveNex.Resources.Revisions.Tasks.R.CommonReturnType,
                                                            function1.ReturnType,
                                                            function2.ReturnType);
                    Differences.Add(returnTypeDifference);
                }
            }
            catch (Exception ex)
            {
                // An accessibility Difference added before the throw stays in the list next to
                // this FunctionMeta error.
                RevisionsException functionMetaException = new RevisionsException(m_ExceptionPrefix + "FunctionMeta", ex);
                BelveNex.Utilities.v11.ExceptionManager.HandleException(functionMetaException);

                Difference errorDifference = new Difference();
                errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "FunctionMeta");
                Differences.Add(errorDifference);
            }

            // Parameters are paired by name ignoring case within this one function. A parameter
            // name that matches two on the other side throws on the repeated Add, ending this
            // stage with a FunctionParameter error Difference.
            try
            {
                // Lookup dictionary of all function parameters that match between first and second functions.
                Dictionary<FunctionParameter, FunctionParameter> matchingFunctionParameters = new Dictionary<FunctionParameter, FunctionParameter>();

                // Create a dictionary lookup.
                foreach (FunctionParameter p1 in function1.Parameters)
                {
                    foreach (FunctionParameter p2 in function2.Parameters)
                    {
                        if (p1.Name.ToLower() == p2.Name.ToLower())
                        {
                            matchingFunctionParameters.Add(p1, p2);
                            continue;
                        }
                    }
                }

                // We removed the parameters from the list we iterated over to avoid the negative effects of List.Remove() on looped elements.
                foreach (FunctionParameter parameterKey in matchingFunctionParameters.Keys)
                {
                    // These removals change the functions' own Parameters lists. After this stage,
                    // function1.Parameters and function2.Parameters hold only unmatched
                    // parameters.
                    function1.Parameters.Remove(parameterKey);
                    function2.Parameters.Remove(matchingFunctionParameters[parameterKey]);
                }

                // Run comparisons. 
                CompareNonmatchedParameters(function1.Parameters, function2.Parameters, function1.Name);

                // Pairs are reported under the first function's name, so messages use the first
                // side's spelling even when the names differ in case.
                foreach (FunctionParameter parameter1 in matchingFunctionParameters.Keys)
                {
                    CompareParameter(parameter1, matchingFunctionParameters[parameter1], function1.Name);
                }
            }
            catch (Exception ex)
            {
                RevisionsException functionParameterException = new RevisionsException(m_ExceptionPrefix + "FunctionParameter", ex);
                BelveNex.Utilities.v11.ExceptionManager.HandleException(functionParameterException);

                Difference errorDifference = new Difference();
                errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "FunctionParameter");
                Differences.Add(errorDifference);
            }

            // Steps are flattened, nested block contents included, then keyed by VersionId and
            // compared. A VersionId repeated on one side makes GetFunctionStepsDictionary throw,
            // and the catch below handles it.
            try
            {
                // Compare Steps
                CompareSteps(GetFunctionStepsDictionary(StepsFromFunction(function1)),
                    GetFunctionStepsDictionary(StepsFromFunction(function2)), function1.Name);
            }
            catch (Exception ex)
            {
                // Step Differences added before a failure stay in the list alongside this
                // FunctionSteps error.
                RevisionsException functionStepsException = new RevisionsException(m_ExceptionPrefix + "FunctionSteps", ex);
                BelveNex.Utilities.v11.ExceptionManager.HandleException(functionStepsException);

                Difference errorDifference = new Difference();
                errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, "FunctionSteps");
                Differences.Add(errorDifference);
            }
        }

        /// <summary>
        /// Unmatched parameters use TaskChildComponentNamedAddRemoveFormat with the function name,
        /// CommonParameter and the parameter's name. First-list entries are reported as removed and
        /// second-list entries as added.
        /// </summary>
        private void CompareNonmatchedParameters(List<FunctionParameter> function1Parameters, List<FunctionParameter> function2Parameters, string functionName)
        {
            if (function1Parameters.Count > 0)
            {
                foreach (FunctionParameter fParam in function1Parameters)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Removed Function Parameter";

                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    functionName,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                    fParam.Name,
                                                    BoolToAddedRemoved(false));

                    Differences.Add(d);

                }
            }

            if (function2Parameters.Count > 0)
            {
                foreach (FunctionParameter fParam in function2Parameters)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Added Function Parameter";

                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskChildComponentNamedAddRemoveFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    functionName,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                    fParam.Name,
                                                    BoolToAddedRemoved(true));

                    Differences.Add(d);

                }
            }
        }

        /// <summary>
        /// Compares one name-matched parameter pair on type, on the default value when both are
        /// plain variables, and then on IsOptional and description. Messages use the nested formats
        /// with the function name, CommonParameter and parameter1.Name.
        /// </summary>
        private void CompareParameter(FunctionParameter parameter1, FunctionParameter parameter2, string functionName)
        {
            // Type
            if (parameter1.Type != parameter2.Type)
            {
                Difference typeDifference = new Difference();
                typeDifference.TypeName = ConstructType.Task.ToString();
                typeDifference.PropertyName = "Function Parameter";
                // A parameter type change shows the AMVariableType values as their ToString gives
                // them, not GetAMVariableTypeString text. No FirstValue or SecondValue is set.
                typeDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildModifyFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                        functionName,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                        parameter1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonType,
                                                        parameter1.Type,
                                                        parameter2.Type);
                Differences.Add(typeDifference);
            }
            else{
                // Only plain-variable pairs compare default values; array and dataset parameters
                // get no content check here.
                if (parameter1.Type == AMVariableType.Variable && parameter2.Type == AMVariableType.Variable)
                {
                    // Default Value
                    if (parameter1.DefaultValue != parameter2.DefaultValue)
                    {
                        Difference defaultValueDifference = new Difference();
                        defaultValueDifference.TypeName = ConstructType.Task.ToString();
                        defaultValueDifference.PropertyName = "Function Parameter";

                        // An empty first side reads as an added default showing the second value,
                        // and an empty second side as a removed one showing the first. Anything
                        // else becomes a from-to change in TaskComponentNestedChildModifyFormat.
                        if (string.IsNullOrEmpty(parameter1.DefaultValue))
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildAddDeleteFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                        functionName,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                        parameter1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonDefaultValue,
                                                        parameter2.DefaultValue,
                                                        BoolToAddedRemoved(true));
                        }
                        else if (string.IsNullOrEmpty(parameter2.DefaultValue))
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildAddDeleteFormat,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                        functionName,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                        parameter1.Name,
                                                        BelveNex.Resources.Revisions.Tasks.R.CommonDefaultValue,
                                                        parameter1.DefaultValue,
                                                        BoolToAddedRemoved(false));
                        }
                        else
                        {
                            defaultValueDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildModifyFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    functionName,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                    parameter1.Name,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonDefaultValue,
                                                        parameter1.DefaultValue,
                                                        parameter2.DefaultValue);
                        }

                        Differences.Add(defaultValueDifference);
                    }
                }
            }

            // IsOptional
            if (parameter1.IsOptional != parameter2.IsOptional)
            {
                // The optional flag is reported by its new state only. For example, going from
                // false to true passes BoolToEnabledString(true).
                Difference isOptionalDifference = new Difference();
                isOptionalDifference.TypeName = ConstructType.Task.ToString();
                isOptionalDifference.PropertyName = "Function Parameter";
                isOptionalDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNamedChildAddDeleteFormat,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                    functionName,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                    parameter1.Name,
                                                    BelveNex.Resources.Revisions.Tasks.R.CommonIsOptional,
                                                    BoolToEnabledString(parameter2.IsOptional));
                Differences.Add(isOptionalDifference);
            }

            // Description
            if (parameter1.Description != parameter2.Description)
            {
                // Description changes follow the same added, removed or changed choice as default
                // values, based on which side is null or empty.
                Difference descriptionDifference = new Difference();
                descriptionDifference.TypeName = ConstructType.Task.ToString();
                descriptionDifference.PropertyName = "Function Parameter";

                if (string.IsNullOrEmpty(parameter1.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildAddDeleteFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                functionName,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                parameter1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                parameter2.Description,
                                                BoolToAddedRemoved(true));
                }
                else if (string.IsNullOrEmpty(parameter2.Description))
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildAddDeleteFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                functionName,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                parameter1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                parameter1.Description,
                                                BoolToAddedRemoved(false));
                }
                else
                {
                    descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskComponentNestedChildModifyFormat,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonFunction,
                                                functionName,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonParameter,
                                                parameter1.Name,
                                                BelveNex.Resources.Revisions.Tasks.R.CommonDescription,
                                                        parameter1.Description,
                                                        parameter2.Description);
                }

                Differences.Add(descriptionDifference);
            }
        }

        /// <summary>
        /// Pairs steps whose VersionId keys match ignoring case and removes those pairs from both
        /// dictionaries. The remainder is reported as removed or added steps, and the pairs are
        /// then checked for moves, enable state and content. Both dictionaries lose their matched
        /// keys, so afterwards they hold only unmatched steps.
        /// </summary>
        private void CompareSteps(Dictionary<string, IStep> function1Steps, Dictionary<string, IStep> function2Steps, string functionName)
        {
            // Lookup dictionary of all steps by version id that match between the two functions.
            Dictionary<IStep, IStep> matchedSteps = new Dictionary<IStep, IStep>();

            // Create a dictionary lookup.
            foreach (string id1 in function1Steps.Keys)
            {
                foreach (string id2 in function2Steps.Keys)
                {
                    // If one first-side id matches two second-side ids ignoring case, such as "a1"
                    // and "A1", the second Add repeats the same key and throws. The FunctionSteps
                    // catch records that.
                    if (id1.ToLower() == id2.ToLower())
                    {
                        matchedSteps.Add(function1Steps[id1], function2Steps[id2]);
                        continue;
                    }
                }
            }

            // We removed the steps from the list we iterated over to avoid the negative effects of List.Remove() on looped elements.
            foreach (IStep stepKey in matchedSteps.Keys)
            {
                // Each step is removed under its own VersionId, which is exactly the key it was
                // stored under. The exact-case removal therefore succeeds even though matching
                // ignored case.
                function1Steps.Remove(stepKey.VersionId);
                function2Steps.Remove(matchedSteps[stepKey].VersionId);
            }

            // Run comparisons.  
            CompareNonmatchedSteps(function1Steps, function2Steps, functionName);

            // Matched steps are handled after unmatched ones, so added and removed steps come
            // before moves, enable changes and content changes in Differences.
            CompareMatchedSteps(matchedSteps, functionName);
        }

        /// <summary>
        /// Leftover steps are reported by function name and one-based position: a step with
        /// StepIndex 0 is shown as step 1.
        /// </summary>
        private void CompareNonmatchedSteps(Dictionary<string, IStep> function1Steps, Dictionary<string, IStep> function2Steps, string functionName)
        {
            if (function1Steps.Count > 0)
            {
                foreach (IStep s in function1Steps.Values)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Removed Step";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepBinaryFormat, functionName, s.StepIndex + 1, BoolToAddedRemoved(false));
                    Differences.Add(d);
                }
            }

            if (function2Steps.Count > 0)
            {
                foreach (IStep s in function2Steps.Values)
                {
                    Difference d = new Difference();
                    d.TypeName = ConstructType.Task.ToString();
                    d.PropertyName = "Added Step";
                    d.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepBinaryFormat, functionName, s.StepIndex + 1, BoolToAddedRemoved(true));
                    Differences.Add(d);
                }
            }
        }

        /// <summary>
        /// Detects reordering among matched steps first, then enable-state changes, then content
        /// changes. The move pass walks two lists sorted by StepIndex, one per side, and always
        /// starts from the head of the first list. If that head's partner heads the second list,
        /// both are dropped silently; otherwise one move is reported and one pair is dropped. Each
        /// pass removes one pair, so matchedSteps.Count passes empty both lists.
        /// </summary>
        private void CompareMatchedSteps(Dictionary<IStep, IStep> matchedSteps, string functionName)
        {
            // Query all steps for indexes.
            List<IStep> step1Steps = matchedSteps.Keys.OrderBy(s => s.StepIndex).ToList();
            // Sorting each side by its own StepIndex gives the order the steps had in that
            // revision. Both lists hold the same pairs, only in each side's order.
            List<IStep> step2Steps = matchedSteps.Values.OrderBy(s => s.StepIndex).ToList();

            // Nested step configuration.
            for (int i = 0; i < matchedSteps.Count; i++)
            {
                // We are comparing the first step index to find the matching second step.
                IStep actualF1 = step1Steps[0];
                // Every pair dropped in this loop leaves both lists together, so actualF1's
                // partner is always still in step2Steps.
                IStep actualF2 = matchedSteps[actualF1];

                // f2Index is how far the partner sits from the head of the second list. A value of
                // 0 means the two heads are partners, so nothing moved relative to the steps that
                // remain.
                int f2Index = step2Steps.IndexOf(actualF2);

                // Example with first order A,B,C and second order C',A',B'. A' is at position 1,
                // and the second head is C', whose partner C sits at position 2 in the first list.
                // Since 2 > 1, C is reported as moved and dropped, and A,B then pair off with
                // A',B' with no further moves. With second order B',C',A', A' is at 2 and B sits
                // at 1, so A itself is reported as moved.
                if (f2Index != 0)
                {
                    Difference moveDifference = new Difference();
                    moveDifference.TypeName = ConstructType.Task.ToString();
                    moveDifference.PropertyName = "Moved Step";

                    // Get the 2nd step at that index, I should be able to find that pair and the matched step in the second list.
                    IStep f2AtIndex = step2Steps[0];
                    // The scan below finds the first-side partner of the second list's head. Its
                    // == test is on IStep operands, so it compares references.
                    IStep f1AtIndexPair = null;

                    foreach (IStep s in matchedSteps.Keys)
                    {
                        if (matchedSteps[s] == f2AtIndex)
                        {
                            f1AtIndexPair = s;
                            break;
                        }
                    }

                    // Get index of the first step that is a pair of the target second list step..
                    int secondFirstIndex = step1Steps.IndexOf(f1AtIndexPair);

                    // Depending on where the pair step is we, decide whether we should moved the target match from the second step list or move the source from the first step list.
                    if (secondFirstIndex > f2Index)
                    {
                        // We are going to move the paired f2 step to the highest index and call it a day for the rest of it all.
                        moveDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepMoveFormat,
                                                                    functionName,
                                                                    f1AtIndexPair.StepIndex + 1,
                                                                    f2AtIndex.StepIndex + 1);

                        // Remove docile indexing match and then restart the process for the next step.
                        step1Steps.Remove(f1AtIndexPair);
                        // Dropping the second list's head pair instead of the first list's head
                        // means actualF1 is examined again on the next pass, against the shortened
                        // lists.
                        step2Steps.Remove(f2AtIndex);
                    }
                    else
                    {
                        // We are moving the actual f1 step since in the future second list it exist at a lower index and we have relocated that step in the second list.
                        moveDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepMoveFormat,
                                                                    functionName,
                                                                    actualF1.StepIndex + 1,
                                                                    actualF2.StepIndex + 1);

                        // Remove docile indexing match and then restart the process for the next step.
                        step1Steps.Remove(actualF1);
                        // Here actualF1 is the step reported as moved, from its first-side
                        // position to its partner's second-side position, both one-based. Dropping
                        // this pair leaves the old second-list head to be examined again.
                        step2Steps.Remove(actualF2);
                    }

                    // One move Difference is added per mismatched pass. For example, A,B,C,D,E
                    // against E',A',B',C',D' gives a single move for E, not one per shifted step.
                    Differences.Add(moveDifference);
                }
                else
                {
                    // Remove docile indexing match and then restart the process for the next step.
                    step1Steps.Remove(actualF1);
                    // Heads that are partners are dropped without adding a Difference.
                    step2Steps.Remove(actualF2);
                }
            }

            // Disabled State
            foreach (IStep first in matchedSteps.Keys)
            {
                // Enable state is reported from the second side's view. The PropertyName and text
                // say whether the step is now disabled or enabled, at the second-side StepIndex
                // plus one.
                if (first.IsDisabled != matchedSteps[first].IsDisabled)
                {
                    Difference disableDifference = new Difference();
                    disableDifference.TypeName = ConstructType.Task.ToString();

                    if (matchedSteps[first].IsDisabled)
                    {
                        disableDifference.PropertyName = "Disabled Step";
                        disableDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepBinaryFormat, functionName, matchedSteps[first].StepIndex + 1, BoolToEnabledString(false));
                    }
                    else
                    {
                        disableDifference.PropertyName = "Enabled Step";
                        disableDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepBinaryFormat, functionName, matchedSteps[first].StepIndex + 1, BoolToEnabledString(true));
                    }

                    Differences.Add(disableDifference);
                }
            }

            // AML By Step Type
            foreach (IStep first in matchedSteps.Keys)
            {
                // Comment
                if (first is BelveNex.Tasks.Comment && matchedSteps[first] is BelveNex.Tasks.Comment)
                {
                    // Content is compared only when both steps pass the same type test, and the
                    // else-if chain tries Comment, Region, ExecutableStep and EndRegion in that
                    // order. A pair whose steps are of different kinds gets no content Difference.
                    // Equals is called on the first side's value, so a null Body there throws and
                    // the FunctionSteps catch records an error.
                    if (((BelveNex.Tasks.Comment)first).Body.Equals(((BelveNex.Tasks.Comment)matchedSteps[first]).Body) == false)
                    {
                        Difference bodyDifference = new Difference();
                        bodyDifference.TypeName = ConstructType.Task.ToString();
                        bodyDifference.PropertyName = "AML Changed";
                        bodyDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepModifiedFormat, functionName, matchedSteps[first].StepIndex + 1);

                        Differences.Add(bodyDifference);
                    }
                }
                // Region
                else if (first is BelveNex.Tasks.Region && matchedSteps[first] is BelveNex.Tasks.Region)
                {
                    // Regions compare their Description text, case included, and are reported
                    // under the same "AML Changed" PropertyName as the other step kinds.
                    if (((BelveNex.Tasks.Region)first).Description.Equals(((BelveNex.Tasks.Region)matchedSteps[first]).Description) == false)
                    {
                        Difference descriptionDifference = new Difference();
                        descriptionDifference.TypeName = ConstructType.Task.ToString();
                        descriptionDifference.PropertyName = "AML Changed";
                        descriptionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepModifiedFormat, functionName, matchedSteps[first].StepIndex + 1);

                        Differences.Add(descriptionDifference);
                    }
                }
                // Executable
                else if (first is BelveNex.Tasks.ExecutableStep && matchedSteps[first] is BelveNex.Tasks.ExecutableStep)
                {
                    // Executable steps compare their Aml string. Any textual difference,
                    // whitespace included, is reported as a modification at the second-side
                    // position.
                    if (((BelveNex.Tasks.ExecutableStep)first).Aml.Equals(((BelveNex.Tasks.ExecutableStep)matchedSteps[first]).Aml) == false)
                    {
                        Difference amlDifference = new Difference();
                        amlDifference.TypeName = ConstructType.Task.ToString();
                        amlDifference.PropertyName = "AML Changed";
                        amlDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepModifiedFormat, functionName, matchedSteps[first].StepIndex + 1);
                        Differences.Add(amlDifference);
                    }
                }
                // EndRegion
                else if (first is BelveNex.Tasks.EndRegion && matchedSteps[first] is BelveNex.Tasks.EndRegion)
                {
                    // EndRegion also compares Aml. As the last test in the chain, it is reached
                    // only for pairs that are not both Comment, both Region or both
                    // ExecutableStep.
                    if (((BelveNex.Tasks.EndRegion)first).Aml.Equals(((BelveNex.Tasks.EndRegion)matchedSteps[first]).Aml) == false)
                    {
                        Difference amlDifference = new Difference();
                        amlDifference.TypeName = ConstructType.Task.ToString();
                        amlDifference.PropertyName = "AML Changed";
                        amlDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.StepModifiedFormat, functionName, matchedSteps[first].StepIndex + 1);

                        Differences.Add(amlDifference);
                    }
                }
            } // End Foreach
        }

        /// <summary>
        /// Builds the VersionId-keyed lookup that CompareSteps matches on, in the order the steps
        /// are given.
        /// </summary>
        private Dictionary<string, IStep> GetFunctionStepsDictionary(List<IStep> functionSteps)
        {
            Dictionary<string, IStep> stepDictionary = new Dictionary<string, IStep>();

            foreach (IStep s in functionSteps)
            {
                // Dictionary.Add throws ArgumentException on a repeated VersionId and
                // ArgumentNullException on a null one, so each step needs a distinct, non-null id.
                stepDictionary.Add(s.VersionId, s);
            }

            return stepDictionary;
        }

        /// <summary>
        /// Flattens a function's steps depth-first, so each top-level step is followed immediately
        /// by everything nested in it, at any depth. After a block's children are copied, the
        /// block's own Steps list is cleared. The blocks in function1 hold no children after this
        /// call.
        /// </summary>
        private List<IStep> StepsFromFunction(Function function1)
        {
            List<IStep> stepsFromFunction = new List<IStep>();

            foreach (IStep s in function1.Steps)
            {
                stepsFromFunction.Add(s);

                // The nested steps are copied before Clear runs; doing it the other way round
                // would lose them.
                if (s is IStepBlock)
                {
                    stepsFromFunction.AddRange(StepsFromIStepBlock(s));
                    ((IStepBlock)s).Steps.Clear();
                }
            }

            return stepsFromFunction;
        }

        /// <summary>
        /// Recursive helper for one block. It returns the block's children in order, each followed
        /// by its own flattened descendants, and empties every nested block it descends into. The
        /// block passed in is cleared by its caller.
        /// </summary>
        private List<IStep> StepsFromIStepBlock(IStep step)
        {
            List<IStep> blockedSteps = new List<IStep>();

            // Callers only pass steps already tested as IStepBlock; any other step would make this
            // cast throw InvalidCastException.
            IStepBlock convertedOwner = (IStepBlock)step;

            foreach (IStep s in convertedOwner.Steps)
            {
                blockedSteps.Add(s);

                // Nested blocks are recursed into before their own Steps are cleared, so deeper
                // steps are collected depth-first.
                if (s is IStepBlock)
                {
                    blockedSteps.AddRange(StepsFromIStepBlock(s));
                    ((IStepBlock)s).Steps.Clear();
                }
            }

            return blockedSteps;
        }

        /// <summary>
        /// Compares two task property constructs and returns a new list instead of writing to
        /// Differences, which lets it be static. Both null gives an empty list, and a single null
        /// reports each section the other side specifies. Two objects are compared section by
        /// section (logon, execution, error notification, priority), each in its own try, so a
        /// failing section adds an error Difference and the rest still run.
        /// </summary>
        public static List<Difference> CompareTaskProperties(TaskPropertiesConstruct FirstObject, TaskPropertiesConstruct SecondObject, bool isWorkFlowDefaultTaskProperty = false)
        {
            List<Difference> differences = new List<Difference>();
            //Both null - return empty list
            if (FirstObject == null && SecondObject == null)
                return differences;
            // Only the second object exists. Each section flagged as specified there gets a
            // Difference with an empty first-side ID and value, plus the second ID. Its
            // SecondValue and description come from StaticBoolToInheritedOverride(true). Sections
            // the second object doesn't specify add nothing.
            if (FirstObject == null && SecondObject != null)
            {
                // genDifference holds the fields shared by this branch and is cloned for each
                // section. Each clone has SecondObjectID set again, to the same value.
                Difference genDifference = new Difference();
                genDifference.FirstObjectID = string.Empty;
                genDifference.SecondObjectID = SecondObject.ID;
                genDifference.FirstValue = string.Empty;
                if (SecondObject.LogonPropertiesSpecified)
                {
                    Difference logonDifference = genDifference.Clone();
                    logonDifference.SecondObjectID = SecondObject.ID;
                    logonDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.LogonPropertiesSpecified);
                    logonDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUC),
                                                                            logonDifference.SecondValue);
                    differences.Add(logonDifference);
                }
                if (SecondObject.ExecutionPropertiesSpecified)
                {
                    Difference executionDifference = genDifference.Clone();
                    executionDifference.SecondObjectID = SecondObject.ID;
                    executionDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.ExecutionPropertiesSpecified);
                    executionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUC),
                                                                            executionDifference.SecondValue);
                    differences.Add(executionDifference);
                }
                if (SecondObject.ErrorNotificationPropertiesSpecified)
                {
                    Difference errorDifference = genDifference.Clone();
                    errorDifference.SecondObjectID = SecondObject.ID;
                    errorDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.ErrorNotificationPropertiesSpecified);
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUC),
                                                                            errorDifference.SecondValue);
                    differences.Add(errorDifference);
                }
                if (SecondObject.PriorityPropertiesSpecified)
                {
                    Difference priorityDifference = genDifference.Clone();
                    priorityDifference.SecondObjectID = SecondObject.ID;
                    priorityDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.PriorityPropertiesSpecified);
                    priorityDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUC),
                                                                            priorityDifference.SecondValue);
                    differences.Add(priorityDifference);
                }
            }
            else if (FirstObject != null && SecondObject == null)
            {
                // Only the first object exists. Each section it specifies is reported with the
                // first ID, an empty second side and FirstValue from
                // StaticBoolToInheritedOverride(true). The description uses
                // StaticBoolToInheritedOverride(false), just as the other branches describe the
                // second side's flag.
                Difference genDifference = new Difference();
                genDifference.FirstObjectID = FirstObject.ID;
                genDifference.SecondObjectID = string.Empty;
                genDifference.SecondValue = string.Empty;
                if (FirstObject.LogonPropertiesSpecified)
                {
                    Difference logonDifference = genDifference.Clone();
                    logonDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.LogonPropertiesSpecified);
                    logonDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUC),
                                                                            StaticBoolToInheritedOverride(false));
                    differences.Add(logonDifference);
                }
                if (FirstObject.ExecutionPropertiesSpecified)
                {
                    Difference executionDifference = genDifference.Clone();
                    executionDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.ExecutionPropertiesSpecified);
                    executionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUC),
                                                                            StaticBoolToInheritedOverride(false));
                    differences.Add(executionDifference);
                }
                if (FirstObject.ErrorNotificationPropertiesSpecified)
                {
                    Difference errorDifference = genDifference.Clone();
                    errorDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.ErrorNotificationPropertiesSpecified);
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUC),
                                                                            StaticBoolToInheritedOverride(false));
                    differences.Add(errorDifference);
                }
                if (FirstObject.PriorityPropertiesSpecified)
                {
                    Difference priorityDifference = genDifference.Clone();
                    priorityDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.PriorityPropertiesSpecified);
                    priorityDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                           GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUC),
                                                                           StaticBoolToInheritedOverride(false));
                    differences.Add(priorityDifference);
                }
            }
            else
            {
                // Both objects exist, and every difference here starts from genDifference.Clone().
                // Each section compares its Specified flag first. A changed flag yields one
                // Difference and skips that section's details, which are compared only when both
                // sides specify the section.
                Difference genDifference = new Difference();
                genDifference.FirstObjectID = FirstObject.ID;
                genDifference.SecondObjectID = SecondObject.ID;
                // The section's display name is fetched before its try so that the catch can name
                // the failing section in both the exception and the error Difference.
                string logonPageGenName = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUC);
                try
                {
                    #region LogonProperties

                    // A changed flag is described by the second side's state alone, while the
                    // first side's state is kept in FirstValue.
                    if (FirstObject.LogonPropertiesSpecified != SecondObject.LogonPropertiesSpecified)
                    {
                        Difference logonDifference = genDifference.Clone();
                        logonDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.LogonPropertiesSpecified);
                        logonDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.LogonPropertiesSpecified);
                        logonDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            logonPageGenName,
                                                                            logonDifference.SecondValue);
                        differences.Add(logonDifference);
                    }
                    else
                    {
                        // This test separates the both-specified case from the both-unspecified
                        // case, which adds nothing for the section.
                        if (FirstObject.LogonPropertiesSpecified && SecondObject.LogonPropertiesSpecified)
                        {
                            // OnLogged and OnLogoff are turned into text by
                            // StaticGetRunAsUserString with true and with false respectively,
                            // while OnLocked uses the method's default argument.
                            if (FirstObject.OnLogged != SecondObject.OnLogged)
                            {
                                Difference onLoggedDifference = genDifference.Clone();
                                onLoggedDifference.FirstValue = StaticGetRunAsUserString(FirstObject.OnLogged, true);
                                onLoggedDifference.SecondValue = StaticGetRunAsUserString(SecondObject.OnLogged, true);
                                onLoggedDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                               logonPageGenName,
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCLoggedOnLabel),
                                                                               onLoggedDifference.FirstValue,
                                                                               onLoggedDifference.SecondValue);
                                differences.Add(onLoggedDifference);
                            }
                            if (FirstObject.OnLogoff != SecondObject.OnLogoff)
                            {
                                Difference onLoggoffDifference = genDifference.Clone();
                                onLoggoffDifference.FirstValue = StaticGetRunAsUserString(FirstObject.OnLogoff, false);
                                onLoggoffDifference.SecondValue = StaticGetRunAsUserString(SecondObject.OnLogoff, false);
                                onLoggoffDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                               logonPageGenName,
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCLoggedOffLabel),
                                                                               onLoggoffDifference.FirstValue,
                                                                               onLoggoffDifference.SecondValue);
                                differences.Add(onLoggoffDifference);
                            }
                            if (FirstObject.OnLocked != SecondObject.OnLocked)
                            {
                                Difference onLockedDifference = genDifference.Clone();
                                onLockedDifference.FirstValue = StaticGetRunAsUserString(FirstObject.OnLocked);
                                onLockedDifference.SecondValue = StaticGetRunAsUserString(SecondObject.OnLocked);
                                onLockedDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                               logonPageGenName,
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCLockedLabel),
                                                                               onLockedDifference.FirstValue,
                                                                               onLockedDifference.SecondValue);
                                differences.Add(onLockedDifference);
                            }
                            // UseLogonDefault selects the default-user or user-account label for
                            // each side. The account details below are compared only when this
                            // setting is unchanged.
                            if (FirstObject.UseLogonDefault != SecondObject.UseLogonDefault)
                            {
                                Difference situationDifference = genDifference.Clone();
                                situationDifference.FirstValue = (FirstObject.UseLogonDefault) ?
                                    GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCDefaultUserLabel) : GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUserAccountLabel);
                                situationDifference.SecondValue = (SecondObject.UseLogonDefault) ?
                                    GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCDefaultUserLabel) : GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUserAccountLabel);
                                situationDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                logonPageGenName,
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCSpecifieduserLabel),
                                                                               situationDifference.FirstValue,
                                                                               situationDifference.SecondValue);
                                differences.Add(situationDifference);
                            }
                            else
                            {
                                // Account details are compared only when both sides use a specific
                                // account. If both use the default user, username, password and
                                // domain are skipped.
                                if (!(FirstObject.UseLogonDefault) && !(SecondObject.UseLogonDefault))
                                {
                                    // Usernames are stored encrypted and compared with
                                    // IsSameEncryptedValues rather than !=. Only when they differ
                                    // are both decrypted into FirstValue and SecondValue.
                                    if (!BelveNex.Utilities.v11.StringManager.IsSameEncryptedValues(FirstObject.LogonUsername, SecondObject.LogonUsername))
                                    {
                                        Difference userDifference = genDifference.Clone();
                                        // Builds a three-part label from the specified-user,
                                        // user-account and username labels, joined by
                                        // CommonSeparator. For labels L1, L2, L3 and separator S,
                                        // the pattern "{0} {1} {2} {1} {3}" gives "L1 S L2 S L3".
                                        string combinedNameString = string.Format("{0} {1} {2} {1} {3}",
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCSpecifieduserLabel),
                                                                                BelveNex.Resources.Revisions.Tasks.R.CommonSeparator,
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUserAccountLabel),
                                                                               GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUsernameLabel));
                                        userDifference.FirstValue = BelveNex.Utilities.v11.StringManager.DecryptWithMostAdvanced(FirstObject.LogonUsername);
                                        userDifference.SecondValue = BelveNex.Utilities.v11.StringManager.DecryptWithMostAdvanced(SecondObject.LogonUsername);
                                        userDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                               logonPageGenName,
                                                                               combinedNameString,
                                                                               userDifference.FirstValue,
                                                                               userDifference.SecondValue);
                                        differences.Add(userDifference);
                                    }

                                    // A password change is reported through
                                    // TaskPropertyChildPropertyEncrypted with the label only. No
                                    // FirstValue or SecondValue is set, so neither password is
                                    // decrypted or shown.
                                    if (!BelveNex.Utilities.v11.StringManager.IsSameEncryptedValues(FirstObject.LogonPassword, SecondObject.LogonPassword))
                                    {

                                        Difference passwordDifference = genDifference.Clone();
                                        string combinedPasswordString = string.Format("{0} {1} {2} {1} {3}",
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCSpecifieduserLabel),
                                                                                BelveNex.Resources.Revisions.Tasks.R.CommonSeparator,
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUserAccountLabel),
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCPasswordLabel));
                                        passwordDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyEncrypted,
                                                                               logonPageGenName,
                                                                               combinedPasswordString);
                                        differences.Add(passwordDifference);
                                    }

                                    // The domain is compared and shown as plain text using
                                    // ordinary, case-sensitive inequality.
                                    if (FirstObject.LogonDomain != SecondObject.LogonDomain)
                                    {
                                        Difference domainDifference = genDifference.Clone();
                                        string combinedDomainString = string.Format("{0} {1} {2} {1} {3}",
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCSpecifieduserLabel),
                                                                                BelveNex.Resources.Revisions.Tasks.R.CommonSeparator,
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCUserAccountLabel),
                                                                                GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCDomainNameLabel));
                                        domainDifference.FirstValue = FirstObject.LogonDomain;
                                        domainDifference.SecondValue = SecondObject.LogonDomain;
                                        domainDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                               logonPageGenName,
                                                                               combinedDomainString,
                                                                               domainDifference.FirstValue,
                                                                               domainDifference.SecondValue);
                                        differences.Add(domainDifference);
                                    }
                                }
                            }
                            // RunAsElevated is checked whenever both sides specify logon
                            // properties, whatever UseLogonDefault is. The text gives only the
                            // second side's state, through StaticBoolToEnabledString.
                            if (FirstObject.RunAsElevated != SecondObject.RunAsElevated)
                            {
                                Difference runDifference = genDifference.Clone();
                                runDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyEnabledDisabled,
                                                                            logonPageGenName,
                                                                           GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsLogonUCRunLabel),
                                                                           StaticBoolToEnabledString(SecondObject.RunAsElevated));
                                differences.Add(runDifference);
                            }
                        }
                    }

                    #endregion LogonProperties
                }
                catch (Exception ex)
                {
                    // The exception text is the prefix joined directly to the section's display
                    // name. Logon differences added before the throw stay in the list.
                    RevisionsException logonPropertyException = new RevisionsException(m_ExceptionPrefix + logonPageGenName, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(logonPropertyException);

                    Difference errorDifference = genDifference.Clone();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, logonPageGenName);
                    differences.Add(errorDifference);
                }

                // The execution section follows the same flag-then-details pattern as logon; its
                // details are the task execution speed and CanStopTask.
                string executionPageGenName = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUC);
                try
                {
                    #region ExecutionProperties

                    if (FirstObject.ExecutionPropertiesSpecified != SecondObject.ExecutionPropertiesSpecified)
                    {
                        Difference executionDifference = genDifference.Clone();
                        executionDifference = genDifference.Clone();
                        executionDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.ExecutionPropertiesSpecified);
                        executionDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.ExecutionPropertiesSpecified);
                        executionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            executionPageGenName,
                                                                            executionDifference.SecondValue);
                        differences.Add(executionDifference);
                    }
                    else
                    {
                        if (FirstObject.ExecutionPropertiesSpecified && SecondObject.ExecutionPropertiesSpecified)
                        {
                            // These two differences are built with new Difference, and both IDs
                            // are set directly instead of cloning genDifference.
                            if (FirstObject.TaskExecutionSpeed != SecondObject.TaskExecutionSpeed)
                            {
                                Difference taskTimeOutDifference = new Difference();
                                taskTimeOutDifference.FirstObjectID = FirstObject.ID;
                                taskTimeOutDifference.SecondObjectID = SecondObject.ID;
                                // The speed gets the ExecutionUCmsLabel text appended with no
                                // space by "{0}{1}". A speed of 500, for example, gives "500"
                                // followed immediately by that text.
                                taskTimeOutDifference.FirstValue = string.Format("{0}{1}",
                                                                                 FirstObject.TaskExecutionSpeed,
                                                                                 BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUCmsLabel);
                                taskTimeOutDifference.SecondValue = string.Format("{0}{1}",
                                                                                  SecondObject.TaskExecutionSpeed,
                                                                                  BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUCmsLabel);
                                taskTimeOutDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                  executionPageGenName,
                                                                                  GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUCTaskLabel),
                                                                                  taskTimeOutDifference.FirstValue,
                                                                                  taskTimeOutDifference.SecondValue);
                                differences.Add(taskTimeOutDifference);
                            }
                            // CanStopTask fills both values through StaticBoolToEnabledString, but
                            // the description carries only the second side's state.
                            if (FirstObject.CanStopTask != SecondObject.CanStopTask)
                            {
                                Difference userDifference = new Difference();
                                userDifference.FirstObjectID = FirstObject.ID;
                                userDifference.SecondObjectID = SecondObject.ID;
                                userDifference.FirstValue = StaticBoolToEnabledString(FirstObject.CanStopTask);
                                userDifference.SecondValue = StaticBoolToEnabledString(SecondObject.CanStopTask);
                                userDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyEnabledDisabled,
                                                                                  executionPageGenName,
                                                                                  GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsExecutionUCUserLabel),
                                                                                  userDifference.SecondValue);
                                differences.Add(userDifference);
                            }
                        }
                    }

                    #endregion ExecutionProperties
                }
                catch (Exception ex)
                {
                    RevisionsException executionPropertyException = new RevisionsException(m_ExceptionPrefix + executionPageGenName, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(executionPropertyException);

                    Difference errorDifference = genDifference.Clone();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, executionPageGenName);
                    differences.Add(errorDifference);
                }

                // The error notification section compares the To and From addresses. An empty To
                // address is reported as the email option being disabled.
                string errorNotificationPageGenName = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUC);
                try
                {
                    #region ErrorNotificationProperties

                    if (FirstObject.ErrorNotificationPropertiesSpecified != SecondObject.ErrorNotificationPropertiesSpecified)
                    {
                        Difference errorNotificationDifference = genDifference.Clone();
                        errorNotificationDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.ErrorNotificationPropertiesSpecified);
                        errorNotificationDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.ErrorNotificationPropertiesSpecified);
                        errorNotificationDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            errorNotificationPageGenName,
                                                                            errorNotificationDifference.SecondValue);
                        differences.Add(errorNotificationDifference);
                    }
                    else
                    {
                        if (FirstObject.ErrorNotificationPropertiesSpecified && SecondObject.ErrorNotificationPropertiesSpecified)
                        {
                            // When the To addresses differ and one of them is exactly "", the
                            // change is reported as enabling or disabling the email option based
                            // on whether the second To is non-empty. From is not checked in that
                            // case.
                            if (FirstObject.ErrorNotifyEmailToAddress != SecondObject.ErrorNotifyEmailToAddress)
                            {
                                if (FirstObject.ErrorNotifyEmailToAddress == "" || SecondObject.ErrorNotifyEmailToAddress == "")
                                {
                                    Difference userDifference = genDifference.Clone();
                                    userDifference.FirstValue = FirstObject.ErrorNotifyEmailToAddress;
                                    userDifference.SecondValue = SecondObject.ErrorNotifyEmailToAddress;
                                    userDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyEnabledDisabled,
                                                                                  errorNotificationPageGenName,
                                                                                  GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUCEmailLabel),
                                                                                  StaticBoolToEnabledString(SecondObject.ErrorNotifyEmailToAddress != ""));
                                    differences.Add(userDifference);
                                }
                                else
                                {
                                    // Both To addresses are non-empty and different, so a To
                                    // change is reported, followed by a From change if the From
                                    // addresses also differ.
                                    Difference toDifference = genDifference.Clone();
                                    toDifference.FirstValue = FirstObject.ErrorNotifyEmailToAddress;
                                    toDifference.SecondValue = SecondObject.ErrorNotifyEmailToAddress;
                                    toDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                  errorNotificationPageGenName,
                                                                                  GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUCToLabel),
                                                                                  toDifference.FirstValue,
                                                                                  toDifference.SecondValue);
                                    differences.Add(toDifference);

                                    if (FirstObject.ErrorNotifyEmailFromAddress != SecondObject.ErrorNotifyEmailFromAddress)
                                    {
                                        Difference fromDifference = genDifference.Clone();
                                        fromDifference.FirstValue = FirstObject.ErrorNotifyEmailFromAddress;
                                        fromDifference.SecondValue = SecondObject.ErrorNotifyEmailFromAddress;
                                        fromDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      errorNotificationPageGenName,
                                                                                      GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUCFromLabel),
                                                                                      fromDifference.FirstValue,
                                                                                      fromDifference.SecondValue);
                                        differences.Add(fromDifference);
                                    }
                                }
                            }
                            else
                            {
                                // The To addresses are equal, and From is compared only when To is
                                // non-empty. With an empty To on both sides, a From change is not
                                // reported.
                                if (FirstObject.ErrorNotifyEmailToAddress != "")
                                {
                                    if (FirstObject.ErrorNotifyEmailFromAddress != SecondObject.ErrorNotifyEmailFromAddress)
                                    {
                                        Difference fromDifference = genDifference.Clone();
                                        fromDifference.FirstValue = FirstObject.ErrorNotifyEmailFromAddress;
                                        fromDifference.SecondValue = SecondObject.ErrorNotifyEmailFromAddress;
                                        fromDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      errorNotificationPageGenName,
                                                                                      GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsErrorNotificationUCFromLabel),
                                                                                      fromDifference.FirstValue,
                                                                                      fromDifference.SecondValue);
                                        differences.Add(fromDifference);
                                    }
                                }
                            }
                        }
                    }

                    #endregion ErrorNotificationProperties
                }
                catch (Exception ex)
                {
                    RevisionsException errorNotificationPropertyException = new RevisionsException(m_ExceptionPrefix + errorNotificationPageGenName, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(errorNotificationPropertyException);

                    Difference errorDifference = genDifference.Clone();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, errorNotificationPageGenName);
                    differences.Add(errorDifference);
                }

                // The priority section compares the concurrency type first. Unless the second
                // side's type is Immediate, it then compares the instance limit, priority action,
                // wait timeout and failure action.
                string priorityPageGenName = GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUC);
                try
                {
                    #region PriorityProperties

                    if (FirstObject.PriorityPropertiesSpecified != SecondObject.PriorityPropertiesSpecified)
                    {
                        Difference priorityDifference = genDifference.Clone();
                        priorityDifference.FirstValue = StaticBoolToInheritedOverride(FirstObject.PriorityPropertiesSpecified);
                        priorityDifference.SecondValue = StaticBoolToInheritedOverride(SecondObject.PriorityPropertiesSpecified);
                        priorityDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyBinaryChange,
                                                                            priorityPageGenName,
                                                                            priorityDifference.SecondValue);
                        differences.Add(priorityDifference);
                    }
                    else
                    {
                        if (FirstObject.PriorityPropertiesSpecified && SecondObject.PriorityPropertiesSpecified)
                        {
                            // ConcurrencyType changes use TaskPropertyPropertyChanged, which takes
                            // the section name and the two values but no child label.
                            if (FirstObject.ConcurrencyType != SecondObject.ConcurrencyType)
                            {
                                Difference concurrencyDifference = genDifference.Clone();
                                concurrencyDifference.FirstValue = StaticGetCountLimitationTypeString(FirstObject.ConcurrencyType);
                                concurrencyDifference.SecondValue = StaticGetCountLimitationTypeString(SecondObject.ConcurrencyType);
                                concurrencyDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyPropertyChanged,
                                                                                      priorityPageGenName,
                                                                                      concurrencyDifference.FirstValue,
                                                                                      concurrencyDifference.SecondValue);
                                differences.Add(concurrencyDifference);
                            }
                            // The follow-on checks depend only on the second side's
                            // ConcurrencyType. They run even when the type has just changed, and
                            // they are skipped when the second side is Immediate, however the
                            // first side's details differ.
                            if (SecondObject.ConcurrencyType != BelveNex.Constructs.v11.CountLimitationType.Immediate)
                            {
                                if (FirstObject.MaxTaskInstances != SecondObject.MaxTaskInstances)
                                {
                                    Difference maxInstancesDifference = genDifference.Clone();
                                    // "G" is the general numeric format, so a limit of 5 is shown
                                    // as "5".
                                    maxInstancesDifference.FirstValue = FirstObject.MaxTaskInstances.ToString("G");
                                    maxInstancesDifference.SecondValue = SecondObject.MaxTaskInstances.ToString("G");
                                    maxInstancesDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      priorityPageGenName,
                                                                                      GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskPrioritiesUCthresholdLabel),
                                                                                      maxInstancesDifference.FirstValue,
                                                                                      maxInstancesDifference.SecondValue);
                                    differences.Add(maxInstancesDifference);
                                }
                                if (FirstObject.PriorityAction != SecondObject.PriorityAction)
                                {
                                    Difference priorityActionDifference = genDifference.Clone();
                                    priorityActionDifference.FirstValue = StaticGetPriorityActionString(FirstObject.PriorityAction);
                                    priorityActionDifference.SecondValue = StaticGetPriorityActionString(SecondObject.PriorityAction);
                                    priorityActionDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      priorityPageGenName,
                                                                                      BelveNex.Resources.Revisions.Tasks.R.TaskPriorityIfConditionNotMet,
                                                                                      priorityActionDifference.FirstValue,
                                                                                      priorityActionDifference.SecondValue);
                                    differences.Add(priorityActionDifference);
                                }
                                if (FirstObject.PriorityWaitTimeOut != SecondObject.PriorityWaitTimeOut)
                                {
                                    Difference priorityWaitDifference = genDifference.Clone();
                                    // Timeouts are shown as the number, a space, and the
                                    // PriorityWaitUCMin text; for example, 10 gives "10 " followed
                                    // by that text.
                                    priorityWaitDifference.FirstValue =
                                        string.Format("{0} {1}", FirstObject.PriorityWaitTimeOut, BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsPriorityWaitUCMin);
                                    priorityWaitDifference.SecondValue =
                                        string.Format("{0} {1}", SecondObject.PriorityWaitTimeOut, BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsPriorityWaitUCMin);
                                    priorityWaitDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      priorityPageGenName,
                                                                                      GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsPriorityWaitUCHold),
                                                                                       priorityWaitDifference.FirstValue,
                                                                                        priorityWaitDifference.SecondValue);
                                    differences.Add(priorityWaitDifference);
                                }
                                // The failure actions are compared as values and turned into text
                                // by StaticGetTaskFailureActionString only for display.
                                if (FirstObject.TaskFailureAction != SecondObject.TaskFailureAction)
                                {
                                    Difference taskFailureDifference = genDifference.Clone();
                                    taskFailureDifference.FirstValue = StaticGetTaskFailureActionString(FirstObject.TaskFailureAction);
                                    taskFailureDifference.SecondValue = StaticGetTaskFailureActionString(SecondObject.TaskFailureAction);
                                    taskFailureDifference.Description = string.Format(BelveNex.Resources.Revisions.Tasks.R.TaskPropertyChildPropertyChanged,
                                                                                      priorityPageGenName,
                                                                                      GetR(BelveNex.Resources.SMC.GUI.R.PropertyUCsTaskUCsPriorityUCsTaskFailureRun),
                                                                                       taskFailureDifference.FirstValue,
                                                                                        taskFailureDifference.SecondValue);
                                    differences.Add(taskFailureDifference);
                                }
                            }
                        }
                    }

                    #endregion PriorityProperties
                }
                catch (Exception ex)
                {
                    // As in the other sections, the catch builds its error Difference from
                    // genDifference.Clone() and the section's display name.
                    RevisionsException priorityPropertyException = new RevisionsException(m_ExceptionPrefix + priorityPageGenName, ex);
                    BelveNex.Utilities.v11.ExceptionManager.HandleException(priorityPropertyException);

                    Difference errorDifference = genDifference.Clone();
                    errorDifference.Description = string.Format(BelveNex.Resources.Revisions.Metadata.R.DifferenceReportingErrorMessage, priorityPageGenName);
                    differences.Add(errorDifference);
                }
            }

            return differences;
        }

        /// <summary>
        /// Maps a variable type to display text for type-change values. Variable, Array and Dataset
        /// get their Common texts, while None or any value outside the switch gives an empty
        /// string.
        /// </summary>
        protected string GetAMVariableTypeString(AMVariableType amvType)
        {
            string returnString = string.Empty;

            switch (amvType)
            {
                case BelveNex.Tasks.AMVariableType.Variable:
                    returnString = BelveNex.Resources.Revisions.Tasks.R.CommonVariable;
                    break;
                case BelveNex.Tasks.AMVariableType.Array:
                    returnString = BelveNex.Resources.Revisions.Tasks.R.CommonArray;
                    break;
                case BelveNex.Tasks.AMVariableType.Dataset:
                    returnString = BelveNex.Resources.Revisions.Tasks.R.CommonDataset;
                    break;
                case BelveNex.Tasks.AMVariableType.None:
                default:
                    break;
            }

            return returnString;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Shared by the instance methods and the static CompareTaskProperties. Each catch appends
        /// a section name to it directly, with no separator, to label the wrapped
        /// RevisionsException.
        /// </summary>
        private static string m_ExceptionPrefix = "BelveNex.Revisions.TaskCompare";
        /// <summary>
        /// Set once by the constructor. CompareFinalTypes reads both packages and the parent-ID
        /// lookup from it.
        /// </summary>
        private RevisionManager m_CompareManager;

        #endregion
    }
}
