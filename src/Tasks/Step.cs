namespace BelveNex.Tasks
{
    /// <summary>
    /// Base of every step kind; the reader sets these members from the step element.
    /// </summary>
    public abstract class Step : IStep
    {
        public string VersionId { get; set; }

        public int StepIndex { get; set; }

        public bool IsDisabled { get; set; }
    }
}
