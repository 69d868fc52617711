using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace StationMonitor {
  /// <summary>
  /// State shared by the main window, the panels and the scan: the known stations by name, their
  /// panels, the tooltip, the current log file and the sample interval in tenths of a second.
  /// </summary>
  public static class Stations {
    public static Dictionary<string, XmlNode> Known;
    public static FileInfo Logfile;
    public static ToolTip MainToolTip;
    public static int Interval;
    public static StationPanel[] StationPanels;
  }
}
