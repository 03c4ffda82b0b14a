namespace BelveNex.Tasks
{
    /// <summary>
    /// The step that closes a region. It is not an ExecutableStep, but like one its Aml is the
    /// step's own markup without its disabled flag.
    /// </summary>
    public class EndRegion : Step
    {
        public string Aml { get; set; }
    }
}
