using System.Collections.Generic;

namespace BelveNex.Tasks
{
    /// <summary>
    /// A task read from its AML: its variables, attachments and functions. The lists are never
    /// null; a task without one of them has an empty list.
    /// </summary>
    public class Task
    {
        public List<Variable> Variables { get; } = new List<Variable>();

        public List<Attachment> Attachments { get; } = new List<Attachment>();

        public List<Function> Functions { get; } = new List<Function>();
    }
}
