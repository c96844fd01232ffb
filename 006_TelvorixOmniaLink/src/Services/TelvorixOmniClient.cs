/*
 * Relays a monitor built from the given path into a TelvorixStateManager and republishes the
 * manager's state through StateChanged. The monitor's InitialState event seeds the manager through
 * Initialize. Each StateUpdated event is split into its non-null parts, which are fed to the
 * manager one at a time, so StateChanged fires after every part. Start begins monitoring and Stop
 * halts it.
 */
using Telvorix.Models;
using Telvorix.OmniaLink.DataSources;
using Telvorix.OmniaLink.Models;

namespace Telvorix.OmniaLink.Services;

public class TelvorixOmniClient
{
    public event EventHandler<TelvorixState> StateChanged;
    public TelvorixState State { get; private set; } = new TelvorixState();
    public TelvorixStateManager TelvorixStateManager = new TelvorixStateManager();
    
    private readonly RealTimeFileMonitor _realTimeFileMonitor;
    
    public TelvorixOmniClient(string path, int intervalInSeconds)
    {
        _realTimeFileMonitor = new RealTimeFileMonitor(path);
        _realTimeFileMonitor.InitialState += RealTimeFileMonitorOnInitialState;
        _realTimeFileMonitor.StateUpdated += RealTimeFileMonitorOnStateUpdated;
    }

    /// <summary>
    /// Raises StateChanged once, after the whole snapshot is applied, and passes the manager's
    /// state object rather than the State property.
    /// </summary>
    private void RealTimeFileMonitorOnInitialState(object? sender, OmniaLinkStateUpdate e)
    {
        TelvorixStateManager.Initialize(e);
        StateChanged?.Invoke(this, TelvorixStateManager.TelvorixState);
    }

    /// <summary>
    /// Parts are applied in a fixed order, with supplies ahead of lanes and SupplyActual ahead of
    /// SupplyShiftActual and SupplyHistory. SupplyActual's removal pass therefore cannot clear a
    /// stopping flag that a later part of the same update sets.
    /// </summary>
    private void RealTimeFileMonitorOnStateUpdated(object? sender, OmniaLinkStateUpdate state)
    {
        if (state.ProductList != null)
        {
            ProcessEvent(state.Timestamp, state.ProductList);
        }
        if (state.SupplyList != null)
        {
            ProcessEvent(state.Timestamp, state.SupplyList);
        }
        if (state.SupplyActual != null)
        {
            ProcessEvent(state.Timestamp, state.SupplyActual);
        }
        if (state.SupplyShiftActual != null)
        {
            ProcessEvent(state.Timestamp, state.SupplyShiftActual);
        }
        if (state.SupplyHistory != null)
        {
            ProcessEvent(state.Timestamp, state.SupplyHistory);
        }

        if (state.LaneActual != null)
        {
            ProcessEvent(state.Timestamp, state.LaneActual);
        }
        if (state.LaneHistory != null)
        {
            ProcessEvent(state.Timestamp, state.LaneHistory);
        }

        if (state.StopDataList != null)
        {
            // Each stop record is timestamped by its kind: start time for "1" and stop time for
            // "2". Records of any other kind are skipped here.
            foreach (StopData stopData in state.StopDataList.StopDatas)
            {
                if (stopData.StopRegistrationType == "1")
                {
                    ProcessEvent(stopData.StartTimeStop, stopData);
                } 
                else if (stopData.StopRegistrationType == "2")
                {
                    ProcessEvent(stopData.StopTimeStop, stopData);
                }
            }
        }
        
        if (state.InkjetTextList != null)
        {
            ProcessEvent(state.Timestamp, state.InkjetTextList);
        }
    }

    private void ProcessEvent(DateTime dateTime, object evt)
    {
        TelvorixStateManager.ProcessEvent(dateTime, evt);
        StateChanged?.Invoke(this, TelvorixStateManager.TelvorixState);
    }
    
    public void Start() 
    {
        // Subscribers get a first notification, carrying the State property's object, before the
        // monitor can raise anything.
        StateChanged?.Invoke(this, State);
        _realTimeFileMonitor.Start();
    }

    public void Stop() 
    {
        _realTimeFileMonitor.Stop();
    }
}
