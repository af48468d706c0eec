using System;
using System.Resources;
using System.Diagnostics;
using Talritix.NTag;
using Talritix.Onyx5.Export;
using Talritix.Onyx5.UICommon;

namespace Talritix.Onyx5.WinApp
{
  /// <summary>
  /// Process-wide hub for resources, configuration, settings, the processor manager, kept log
  /// history and change events.
  /// </summary>
  public sealed class AppCommonData
  {
    private static volatile AppCommonData instance;

    // Keeps the log messages
    LogCyclicBuffer logBuffer;
    public event LogSinkEventHandler AppLog;
    public event EventHandler OnSettingsChanged;
    public event  PopLogMessageEventHandler OnPopLogMessage;

    ResxManager resman;

    AppConfigSection appConfig;
    UniqueProductInfo uniqueInfo;
    AppSettings settings;
    ProcessorManager manager;

    public static AppCommonData Instance
    {
      get
      {
        // fast path
        if(instance == null)
        {
          // Double-checked locking: the volatile field and the barrier make sure no thread sees
          // the instance before its constructor has finished.
          lock(typeof(AppCommonData))
          {
            if(instance == null)
            {
              AppCommonData temp = new AppCommonData();
              System.Threading.Thread.MemoryBarrier();
              
              instance = temp;
            }
          }
        
        }
        return instance;
      }
    }

    AppCommonData() 
    {
      logBuffer = new LogCyclicBuffer();

      // The hub subscribes for the life of the process and never unsubscribes, so every message
      // logged after the first Instance access is buffered.
      AppLogger.AppLog += new LogSinkEventHandler(AppLogger_AppLog);
    }

    /// <summary>
    /// Receives log messages, and adds them to the cyclic buffer
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void AppLogger_AppLog(object sender, LogSinkEventArgs e)
    { 
      // Listeners are called before the message is buffered, so an exception they throw stops it
      // from reaching the buffer.
      if(AppLog != null)
      {
        AppLog(sender, e);
      }
      
      logBuffer.Add(sender, e);
      
      foreach(LogItem item in LogSinkEventArgs.ExpandToLines(sender, e))
      {
        System.Diagnostics.Debug.WriteLine(">> " + item.Print());
      }
      
    }
    
    /// <summary>
    /// Returns the logbuffer
    /// </summary>
    /// <param name="descending"></param>
    /// <returns></returns>
    public LogBufferItem[] GetLogBuffer(bool descending)
    {
      return logBuffer.GetBuffer(descending);  
    }

    /// <summary>
    /// Clears the logbuffer
    /// </summary>
    public void ClearLog()
    {
      logBuffer.Clear();   
    }
    
    /// <summary>
    /// Resource Manager
    /// </summary>
    public ResxManager ResMan
    {
      get
      {
         // Created lazily without a lock, so two threads on first access may each build one, and
         // only the last is kept.
         if(resman == null)
         {
            resman = new ResxManager ("Talritix.Onyx5.WinApp.onyx5", 
                  typeof(AppCommonData).Assembly);
            // Logged through AppLogger, so this message also goes back into this hub's own buffer.
            AppLogger.Info(this, "Resources Loaded");        
         }
         return resman;
      }
    }
    
    /// <summary>
    /// Application configuration section, as read from the configuration file
    /// </summary>
    public AppConfigSection AppConfig
    {
      get
      {
        return appConfig;
      }
      set
      {
        appConfig = value;
      }
    }
    
    /// <summary>
    /// Unique Appliocation ID
    /// </summary>
    public UniqueProductInfo UniqueInfo
    {
      get
      {
        return uniqueInfo;
      }
      set
      {
        uniqueInfo = value;
      }
    }
    
    /// <summary>
    /// Application settings
    /// </summary>
    public AppSettings Settings
    {
      get
      {
        return settings;
      }
      set
      {
        settings = value;
      }
    }
    
    /// <summary>
    /// The processsor manager
    /// </summary>
    public ProcessorManager Manager
    {
      get
      {
        return manager;
      }
      set
      {
        manager = value;
      }
    }
    
    /// <summary>
    /// Broadcast change in application settings
    /// </summary>
    public void BroadcastSettingsChanged()
    {
      if(OnSettingsChanged != null) OnSettingsChanged(this, new EventArgs());
    }
    
    
  
    /// <summary>
    /// Post a log message to the applications status window
    /// </summary>
    public void BroadcastPopLogMessage(LogLevel level, Exception ex, string format, params object[] args)
    {
      // PopLogMessageEventArgs formats the message, so subscribers get it ready to show.
      if(OnPopLogMessage != null) OnPopLogMessage(this, 
          new PopLogMessageEventArgs(level, ex, format, args));
    }
    

  }
}
