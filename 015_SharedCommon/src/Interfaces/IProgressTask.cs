/*
 * A task runs with a progress sink and a cancellation token, and states whether it honours
 * cancellation.
 */
using Shared.Common.Common;

namespace Shared.Common.Interfaces;
public interface IProgressTask
{
    Task ExecuteAsync(IProgress<ProgressReport> progress, CancellationToken cancellationToken);

    public bool SupportsCancellation { get; }
}
