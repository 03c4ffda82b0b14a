using BelveNex.Constructs.v11;
using BelveNex.Utilities.v11;
using R = BelveNex.Resources.Revisions.Processes.R;
using GUI = BelveNex.Resources.SMC.GUI.R;
using Metadata = BelveNex.Resources.Revisions.Metadata.R;

namespace BelveNex.Revisions
{
    /// <summary>
    /// Compares the four process properties and adds one Difference per property whose value
    /// differs between the two saved versions.
    /// </summary>
    internal class ProcessCompare : BaseCompare
    {
        protected override void CompareFinalTypes()
        {
            // The as-casts give null for a non-process object, so the ID reads below would throw
            // outside the try block; RevisionManager only picks this comparer when both objects
            // are of type Process.
            var firstTask = m_FirstObject as ProcessConstruct;
            var secondTask = m_SecondObject as ProcessConstruct;

            // Template carrying the IDs and type name; each reported change is cloned from it so
            // every entry shares them.
            Difference diff = new Difference();
            diff.FirstObjectID = firstTask.ID;
            diff.SecondObjectID = secondTask.ID;
            diff.TypeName = ConstructType.Process.ToString();

            try
            {
                // String inequality is ordinal and case-sensitive, so a change only in letter case
                // is reported, and null differs from an empty string.
                if (firstTask.CommandLine != secondTask.CommandLine)
                {
                    Difference debugD = diff.Clone();

                    debugD.FirstValue = firstTask.CommandLine;
                    debugD.SecondValue = secondTask.CommandLine;
                    debugD.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCProcessCommand), debugD.FirstValue, debugD.SecondValue);
                    Differences.Add(debugD);
                }
                if (firstTask.EnvironmentVariables != secondTask.EnvironmentVariables)
                {
                    Difference debugD = diff.Clone();

                    debugD.FirstValue = firstTask.EnvironmentVariables;
                    debugD.SecondValue = secondTask.EnvironmentVariables;
                    debugD.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCEnvironmentVariables), debugD.FirstValue, debugD.SecondValue);
                    Differences.Add(debugD);
                }
                // RunProcessAs is shown through ToString, so the description holds the member
                // name, not a localized label.
                if (firstTask.RunProcessAs != secondTask.RunProcessAs)
                {
                    Difference debugD = diff.Clone();

                    debugD.FirstValue = firstTask.RunProcessAs.ToString();
                    debugD.SecondValue = secondTask.RunProcessAs.ToString();
                    debugD.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCRunningContext), debugD.FirstValue, debugD.SecondValue);
                    Differences.Add(debugD);
                }
                if (firstTask.WorkingDirectory != secondTask.WorkingDirectory)
                {
                    Difference debugD = diff.Clone();

                    debugD.FirstValue = firstTask.WorkingDirectory;
                    debugD.SecondValue = secondTask.WorkingDirectory;
                    debugD.Description = string.Format(R.ProcessPropertyChanged, GetR(GUI.ModifyProcessUCWorkingDirectory), debugD.FirstValue, debugD.SecondValue);
                    Differences.Add(debugD);
                }
            }
            catch (System.Exception ex)
            {
                RevisionsException SuchAgentEx = new RevisionsException("BelveNex.Revisions.ProcessCompare", ex);
                ExceptionManager.HandleException(SuchAgentEx);

                Difference debugD = diff.Clone();

                debugD.Description = string.Format(Metadata.DifferenceReportingErrorMessage, "");
                Differences.Add(debugD);
            }


        }
    }
}
