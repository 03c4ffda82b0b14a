namespace BelveNex.Tasks
{
    /// <summary>
    /// A step that runs an action. Aml is the step's own markup, without its disabled flag and
    /// without any child steps, so it changes only when the step itself is edited.
    /// </summary>
    public class ExecutableStep : Step
    {
        public string Aml { get; set; }
    }
}
