namespace Telvorix.OmniaLink.DataSources;

using System;
using System.Collections.Concurrent;
using Telvorix.OmniaLink.Interfaces;
using Telvorix.OmniaLink.Models;
using Telvorix.OmniaLink.Services;

/// <summary>
/// Base for data sources that push states to listeners through a shared processor.
/// </summary>
public abstract class BaseOmniDataSource : IOmniaDataSource
{
    #region Abstract methods
    public abstract void Start();
    #endregion

    #region Events
    public event EventHandler<OmniaLinkStateUpdate> StateUpdated;
    public event EventHandler<OmniaLinkStateUpdate> InitialState;
    #endregion

    #region Fields
    private readonly OmniaStateChangeProcessor _stateProcessor = new();
    #endregion

    #region Protected Methods
    /// <summary>
    /// Sets the initial state of the data point
    /// </summary>
    /// <param name="state">the new state</param>
    protected void EmitInitialState(OmniaLinkStateUpdate state)
    {
        // Initial and updated states go through the same processor, so the first update is
        // compared against the initial state.
        var processedState = _stateProcessor.Process(state);
    
        InitialState?.Invoke(this, processedState);
    }

    /// <summary>
    /// Updates the state of the data point
    /// </summary>
    /// <param name="state">the new state</param>
    protected void EmitStateUpdated(OmniaLinkStateUpdate state)
    {
        var processedState = _stateProcessor.Process(state);
        
        StateUpdated?.Invoke(this, processedState);
    }
    #endregion
}
