using System.Collections.Generic;

namespace BelveNex.Tasks
{
    /// <summary>
    /// A task function: its header, its parameters and its top-level steps. Steps inside a block
    /// are held by the block, not by this list.
    /// </summary>
    public class Function
    {
        public string Name { get; set; }

        public string Accessibility { get; set; }

        public AMVariableType ReturnType { get; set; }

        public List<FunctionParameter> Parameters { get; } = new List<FunctionParameter>();

        public List<IStep> Steps { get; } = new List<IStep>();
    }
}
