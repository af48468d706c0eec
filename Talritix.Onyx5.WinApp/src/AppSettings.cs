/*
 * Holds the application's persisted settings as plain properties, each paired with a field
 * initializer that gives its starting value. Component-model attributes decide how a PropertyGrid
 * shows them. Properties in the Private category are marked Browsable(false), so window layout and
 * session state stay hidden. Most Behaviour properties, and the Appearance one, are shown with a
 * short name and a localizable description key. Only MaximumFiles checks what it is given; every
 * other setter stores the value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Talritix.NTag;
using Talritix.Onyx5.Export;

namespace Talritix.Onyx5.WinApp
{
  /// <summary>
  /// Applicaiton settings. Controlled by the options object
  /// </summary>
  public sealed class AppSettings : XmlOptionBase
  {
    /// <summary>
    /// Starts as Rectangle.Empty until a window position is stored. Category Private with
    /// Browsable(false) keeps this property, like the other layout and session ones, out of a
    /// PropertyGrid.
    /// </summary>
    private Rectangle windowRect = Rectangle.Empty;
    [Description("The last known application window rectangle.")]
    [Category("Private")]
    [Browsable(false)]
    public Rectangle WindowRect
    {
      get
      {
        return windowRect;
      }
      set
      {
        windowRect = value;
      }
    }
    

    private Rectangle logWindowRect = Rectangle.Empty;
    [Description("The last known log window rectangle.")]
    [Category("Private")]
    [Browsable(false)]
    public Rectangle LogWindowRect
    {
      get
      {
        return logWindowRect;
      }
      set
      {
        logWindowRect = value;
      }
    }

    
    private bool windowMaximized = false;
    [Description("Specifies if the application was last know to be maximized.")]
    [Category("Private")]
    [Browsable(false)]
    public bool WindowMaximized
    {
      get
      {
        return windowMaximized;
      }
      set
      {
        windowMaximized = value;
      }
    }
    
    /// <summary>
    /// There is no initializer, so this is null until assigned, and readers see null rather than an
    /// empty array.
    /// </summary>
    private string[] recentFolders;
    [Description("A string array of the most recently opened folders.")]
    [Category("Private")]
    [Browsable(false)]
    public string[] RecentFolders
    {
      get
      {
        return recentFolders;
      }
      set
      {
        recentFolders = value;
      }
    }
    
    
    
    private bool showToolbar = true;
    [Description("Specifies if the toolbar is shown.")]
    [Category("Private")]
    [Browsable(false)]
    public bool ShowToolbar
    {
      get
      {
        return showToolbar;
      }
      set
      {
        showToolbar = value;
      }
    }

    
    private bool largeIcons = false;
    [Description("Specifies if the toolbar contains large icons.")]
    [Category("Private")]
    [Browsable(false)]
    public bool LargeIcons
    {
      get
      {
        return largeIcons;
      }
      set
      {
        largeIcons = value;
      }
    }

    
    private bool showStatusbar = true;
    [Description("Specifies if the status bar is shown.")]
    [Category("Private")]
    [Browsable(false)]
    public bool ShowStatusbar
    {
      get
      {
        return showStatusbar;
      }
      set
      {
        showStatusbar = value;
      }
    }
    
    private string viewerName;
    [Description("Specifies the name of the most recently used viewer control.")]
    [Category("Private")]
    [Browsable(false)]
    public string ViewerName
    {
      get
      {
        return viewerName;
      }
      set
      {
        viewerName = value;
      }
    }
    
    /// <summary>
    /// The class only stores this counter; nothing here increments or range-checks it.
    /// </summary>
    private int runCount;
    [Description("Application run counter.")]
    [Category("Private")]
    [Browsable(false)]
    public int RunCount
    {
      get
      {
        return runCount;
      }
      set
      {
        runCount = value;
      }
    }
    
    /// <summary>
    /// This is the one Behaviour property with Browsable(false), so it stays out of the grid while
    /// the rest of its category is shown. Its default is null.
    /// </summary>
    private string[] openPatterns;
    [ShortName("Open file Patterns")]
    [Category("Behaviour")]
    [DefaultValue(null)]
    [LocalizableDescription("descOpenPatterns")]
    [Browsable(false)]
    public string[] OpenPatterns
    {
      get
      {
        return openPatterns;
      }
      set
      {
        openPatterns = value;
      }
    }

    private bool reopenStartup = true;
    [ShortName("Reopen at Startup")]
    [Category("Behaviour")]
    [DefaultValue(true)]
    [LocalizableDescription("descReopenStartup")]
    public bool ReopenStartup
    {
      get
      {
        return reopenStartup;
      }
      set
      {
        reopenStartup = value;
      }
    }
    
    private bool recursiveOpen = true;
    [ShortName("Recursive Open")]
    [Category("Behaviour")]
    [DefaultValue(true)]
    [LocalizableDescription("descRecurseOpen")]
    public bool RecursiveOpen
    {
      get
      {
        return recursiveOpen;
      }
      set
      {
        recursiveOpen = value;
      }
    }

    /// <summary>
    /// default(OpenPatternMatching) is the enum's zero value, while DefaultValue names None as the
    /// default the grid compares against.
    /// </summary>
    private OpenPatternMatching matching = default(OpenPatternMatching);
    [ShortName("Open Pattern Matching")]
    [Category("Behaviour")]
    [DefaultValue(OpenPatternMatching.None)]
    [LocalizableDescription("descRegexOpen")]
    public OpenPatternMatching Matching
    {
      get
      {
        return matching;
      }
      set
      {
        matching = value;
      }
    }
    
    private bool ignoreOpenErrors = false;
    [ShortName("Ignore Open Errors")]
    [Category("Behaviour")]
    [DefaultValue(false)]
    [LocalizableDescription("descIgnoreOpenErros")]
    public bool IgnoreOpenErrors
    {
      get
      {
        return ignoreOpenErrors;
      }
      set
      {
        ignoreOpenErrors = value;
      }
    }

    /// <summary>
    /// The initializer writes the field directly, so the default of 1000 never passes through the
    /// setter's range check.
    /// </summary>
    private int maximumFiles = 1000;
    [ShortName("Maximum Files")]
    [Category("Behaviour")]
    [DefaultValue(1000)]
    [LocalizableDescription("descMaximumFiles")]
    public int MaximumFiles
    {
      get
      {
        return maximumFiles;
      }
      set
      {
        // The range is inclusive: 19 and 10001 throw, while 20 and 10000 are stored. On a throw
        // the previous value is kept.
        if(value < 20 || value > 10000)
        {
          throw new ArgumentOutOfRangeException("MaximumFiles", "The value must be from 20 to 10000");
        }
        
        maximumFiles = value;
      }
    }
    
    /// <summary>
    /// The DefaultValue string describes the same Tahoma 8 pt font as this initializer, so the grid
    /// can recognise the starting font as the default.
    /// </summary>
    private Font logFont = new Font("Tahoma", 8, GraphicsUnit.Point);
    [ShortName("Log Window Font")]
    [Category("Appearance")]
    [DefaultValue(typeof(Font), "Tahoma, 8pt")]
    [LocalizableDescription("descLogFont")]
    public Font LogFont
    {
      get
      {
        return logFont;
      }
      set
      {
        logFont = value;
      }
    }
 
  }
}
