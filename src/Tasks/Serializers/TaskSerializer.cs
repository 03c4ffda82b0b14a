namespace BelveNex.Tasks.Serializers
{
    /// <summary>
    /// Gives out task readers.
    /// </summary>
    public static class TaskSerializer
    {
        /// <summary>
        /// A new reader on every get, because the caller disposes the reader it is given.
        /// </summary>
        public static ITaskReader DefaultReader
        {
            get { return new AmlTaskReader(); }
        }
    }
}
