namespace BelveNex.Tasks
{
    /// <summary>
    /// The kind of value a task variable or function parameter holds, or a function returns.
    /// None is used for a function that returns nothing.
    /// </summary>
    public enum AMVariableType
    {
        None,
        Variable,
        Array,
        Dataset
    }
}
