/*
 * Detects files being created, modified or deleted in one directory by polling it on a timer.
 * Start records each file's last write time; after that, a one-shot timer repeatedly calls
 * CheckDirectory. CheckDirectory compares a fresh listing with the stored one, raises the matching
 * events and keeps the fresh listing for the next check. The timer is rescheduled only after each
 * check ends, so checks never overlap. Exceptions from listing or from handlers are sent to
 * ErrorOccurred instead of being thrown.
 */
namespace Telvorix.OmniaLink.FileMonitoring;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

public class PollingDirectoryMonitor
{
    private readonly string _path;
    private Dictionary<string, DateTime> _fileState;
    private Timer _timer;
    private readonly int _interval;
    private bool _isMonitoring;

    public event EventHandler<string> FileChanged;
    public event EventHandler<string> FileCreated;
    public event EventHandler<string> FileDeleted;
    public event EventHandler<Exception> ErrorOccurred;

    public bool IsMonitoring => _isMonitoring;

    public PollingDirectoryMonitor(string path, int intervalInSeconds)
    {
        _path = path;
        // Timer takes milliseconds, so 5 seconds becomes 5000.
        _interval = intervalInSeconds * 1000;
    }

    public void Start()
    {
        if (_isMonitoring)
            return;

        InitializeFileState();
        _isMonitoring = true;
        // The timer is created disabled and then fired once right away; OnTimer schedules each
        // later run itself.
        _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        _timer.Change(0, Timeout.Infinite);
    }

    public void Stop()
    {
        if (!_isMonitoring)
            return;

        if (_timer is not null)
        {
            _timer.Dispose();
            _timer = null;
            _isMonitoring = false;
            _fileState = null;
        }
    }

    private void InitializeFileState()
    {
        try
        {
            _fileState = Directory.GetFiles(_path)
                .ToDictionary(file => file, File.GetLastWriteTime);
        }
        catch (Exception ex)
        {
            ErrorOccurred?.Invoke(this, ex);
        }
    }

    private void OnTimer(object state)
    {
        try
        {
            CheckDirectory();
        }
        catch (Exception ex)
        {
            ErrorOccurred?.Invoke(this, ex);
        }
        finally
        {
            if (_isMonitoring)
            {
                try
                {
                    // Stop may dispose the timer while a check is running, so
                    // ObjectDisposedException is ignored here.
                    _timer?.Change(_interval, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }

    private void CheckDirectory()
    {
        // If the first listing failed, the snapshot is null and every check returns without
        // raising events.
        if (_fileState is null)
            return;

        var currentState = new Dictionary<string, DateTime>();

        try
        {
            currentState = Directory.GetFiles(_path)
                .ToDictionary(file => file, File.GetLastWriteTime);

            // Check for created or changed files
            foreach (var (file, writeTime) in currentState)
            {
                // A file present in both listings raises FileChanged only if its write time
                // differs.
                if(!_fileState.TryGetValue(file, out var lastWriteTime))
                {
                    Raise(FileCreated, file);
                } else if(lastWriteTime != writeTime)
                {
                    Raise(FileChanged, file);
                }
            }

            // Check for deleted files
            foreach (var file in _fileState.Keys.Except(currentState.Keys))
            {
                Raise(FileDeleted, file);
            }
        }
        catch (Exception ex)
        {
            ErrorOccurred?.Invoke(this, ex);
        }

        // This also runs after a failed listing, in which case the stored listing becomes empty.
        _fileState = currentState;
    }

    private void Raise(EventHandler<string> handler, string file)
    {
        try
        {
            // A handler that throws is reported, and the remaining files still get their events.
            handler?.Invoke(this, file);
        }
        catch (Exception ex)
        {
            ErrorOccurred?.Invoke(this, ex);
        }
    }
}
