namespace BelveNex.Tasks
{
    /// <summary>
    /// A task variable. The X, Y and Z sizes are used by arrays only; DefaultValue by plain
    /// variables only.
    /// </summary>
    public class Variable
    {
        public string Name { get; set; }

        public string Accessibility { get; set; }

        public AMVariableType Type { get; set; }

        public string DefaultValue { get; set; }

        public int XSize { get; set; }

        public int YSize { get; set; }

        public int ZSize { get; set; }

        public string Description { get; set; }
    }
}
