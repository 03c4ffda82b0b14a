namespace BelveNex.Tasks
{
    /// <summary>
    /// One step of a function. VersionId is the step's stable id, kept across revisions, and
    /// StepIndex its 0-based position in the whole function, counted depth first with a block
    /// before its children.
    /// </summary>
    public interface IStep
    {
        string VersionId { get; }

        int StepIndex { get; }

        bool IsDisabled { get; }
    }
}
