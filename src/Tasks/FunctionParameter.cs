namespace BelveNex.Tasks
{
    /// <summary>
    /// A parameter of a task function. DefaultValue is used when Type is Variable.
    /// </summary>
    public class FunctionParameter
    {
        public string Name { get; set; }

        public AMVariableType Type { get; set; }

        public string DefaultValue { get; set; }

        public bool IsOptional { get; set; }

        public string Description { get; set; }
    }
}
