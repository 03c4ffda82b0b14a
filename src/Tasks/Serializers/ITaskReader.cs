using System;

namespace BelveNex.Tasks.Serializers
{
    /// <summary>
    /// Reads a task from its AML text. Text that cannot be read gives null.
    /// </summary>
    public interface ITaskReader : IDisposable
    {
        Task Deserialize(string aml, PluginCoordinator coordinator);
    }
}
