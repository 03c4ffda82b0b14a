namespace BelveNex.Tasks
{
    /// <summary>
    /// A comment step; Body is its text.
    /// </summary>
    public class Comment : Step
    {
        public string Body { get; set; }
    }
}
