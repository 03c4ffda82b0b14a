using System.Collections.Generic;

namespace BelveNex.Tasks
{
    /// <summary>
    /// An executable step that holds child steps, such as a condition or a loop.
    /// </summary>
    public class StepBlock : ExecutableStep, IStepBlock
    {
        public List<IStep> Steps { get; } = new List<IStep>();
    }
}
