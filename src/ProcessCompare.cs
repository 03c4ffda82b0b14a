/*
 * Reports property-level changes between two process constructs. CompareFinalTypes casts both
 * stored objects and builds a template Difference holding both IDs and the process type name. It
 * then checks four properties in turn and appends one Difference for each changed property to the
 * inherited Differences list. Any exception goes to the exception manager and is recorded as one
 * more error Difference.
 */
using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Processes.R;
using GUI = BelveNex.Resources.SMC.GUI.R;
using Metadata = BelveNex.Resources.Revisions.Metadata.R;

namespace BelveNex.Revisions
{
    internal class ProcessCompare : BaseCompare
    {
        protected override void CompareFinalTypes()
        {
            var firstProcess = m_FirstObject as ProcessConstruct;
            var secondProcess = m_SecondObject as ProcessConstruct;

            // Template for every reported entry: each entry is taken from diff.Clone(), so the IDs
            // and type name only need to be set here once.
            Difference diff = new Difference();
            diff.FirstObjectID = firstProcess.ID;
            diff.SecondObjectID = secondProcess.ID;
            diff.TypeName = ConstructType.Process.ToString();

            try
            {
                // The four checks are independent, so two changed properties yield two entries and
                // identical processes add none.
                if (firstProcess.CommandLine != secondProcess.CommandLine)
                {
                    Difference newDiff = diff.Clone();

                    newDiff.FirstValue = firstProcess.CommandLine;
                    newDiff.SecondValue = secondProcess.CommandLine;
                    // The resource format receives the localized property label, then the first
                    // value, then the second value, in that order.
                    newDiff.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCProcessCommand), newDiff.FirstValue, newDiff.SecondValue);
                    Differences.Add(newDiff);
                }
                if (firstProcess.EnvironmentVariables != secondProcess.EnvironmentVariables)
                {
                    Difference newDiff = diff.Clone();

                    newDiff.FirstValue = firstProcess.EnvironmentVariables;
                    newDiff.SecondValue = secondProcess.EnvironmentVariables;
                    newDiff.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCEnvironmentVariables), newDiff.FirstValue, newDiff.SecondValue);
                    Differences.Add(newDiff);
                }
                if (firstProcess.RunProcessAs != secondProcess.RunProcessAs)
                {
                    Difference newDiff = diff.Clone();

                    // RunProcessAs is compared directly but stored as its ToString text, so the
                    // reported values are readable names rather than raw values.
                    newDiff.FirstValue = firstProcess.RunProcessAs.ToString();
                    newDiff.SecondValue = secondProcess.RunProcessAs.ToString();
                    newDiff.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCRunningContext), newDiff.FirstValue, newDiff.SecondValue);
                    Differences.Add(newDiff);
                }
                if (firstProcess.WorkingDirectory != secondProcess.WorkingDirectory)
                {
                    Difference newDiff = diff.Clone();

                    newDiff.FirstValue = firstProcess.WorkingDirectory;
                    newDiff.SecondValue = secondProcess.WorkingDirectory;
                    newDiff.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCWorkingDirectory), newDiff.FirstValue, newDiff.SecondValue);
                    Differences.Add(newDiff);
                }
            }
            catch (System.Exception ex)
            {
                // The wrapper carries this class's full name as its message and keeps the original
                // exception as the inner exception.
                RevisionsException processException = new RevisionsException("BelveNex.Revisions.ProcessCompare", ex);
                ExceptionManager.HandleException(processException);

                // Entries added before the failure stay in Differences; this extra entry holds
                // only the generic reporting error text, formatted with an empty argument, and no
                // first or second value.
                Difference newDiff = diff.Clone();

                newDiff.Description = string.Format(Metadata.DifferenceReportingErrorMessage, "");
                Differences.Add(newDiff);
            }


        }
    }
}
