namespace BelveNex.Tasks
{
    /// <summary>
    /// The step that opens a region of steps; Description is the region's title.
    /// </summary>
    public class Region : Step
    {
        public string Description { get; set; }
    }
}
