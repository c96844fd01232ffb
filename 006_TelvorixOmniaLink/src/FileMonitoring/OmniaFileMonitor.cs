namespace Telvorix.OmniaLink.FileMonitoring;

/// <summary>
/// The grader's folder watched by polling (PollingDirectoryMonitor), every intervalInSeconds.
/// </summary>
public class OmniaFileMonitor : PollingDirectoryMonitor
{
	public OmniaFileMonitor(string path, int intervalInSeconds) : base(path, intervalInSeconds)
	{
	}
}
