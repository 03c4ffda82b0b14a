using System.Collections.Generic;

namespace BelveNex.Tasks
{
    /// <summary>
    /// A step that holds child steps.
    /// </summary>
    public interface IStepBlock : IStep
    {
        List<IStep> Steps { get; }
    }
}
