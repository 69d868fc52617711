/*
 * Main window: it reads the station entries from the configuration, lays out one StationPanel for
 * each, and on a 100 ms UI timer writes one CSV line per interval with every station's weight.
 * NextTime holds the next sample time and moves on by whole intervals. Logging only runs after a
 * folder has been chosen with the Logfile button, and the file is replaced once the date changes.
 * Between samples a countdown to NextTime is shown, and closing the form stops the timer and shuts
 * every station down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace StationMonitor {
  public partial class StationMonitorForm : Form {
    /// <summary>
    /// WinForms timer, so Tick runs on the UI thread, the same thread as the stations' NextStep
    /// calls.
    /// </summary>
    private Timer TickTimer;
    /// <summary>
    /// Last whole-second countdown shown; the label and the date check are only redone when it
    /// changes.
    /// </summary>
    private int LastSpan;
    private DateTime LastDay;
    private int NSamples;
    private DateTime NextTime;
    public StationMonitorForm() {
      this.InitializeComponent();
      this.TickTimer = new Timer();
      this.TickTimer.Tick += this.TickTimer_Tick;
      this.TickTimer.Interval = 100;
      // Shared static state: the known station nodes by name, the current log file (null means no
      // logging), the panels and the tooltip.
      Stations.Known = new Dictionary<string, XmlNode>();
      Stations.Logfile = null;
      Stations.MainToolTip = toolTip1;
      NSamples = 0;
    }

    private void StationMonitorForm_Load(object sender, EventArgs e) {
      int nn = 0;
      // Config aus dem Config File lesen und checken
      XmlNode rn = Configuration.RootNode;
      XmlNode cn;
      Configuration.CheckConf("LOGDIR", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
      Configuration.CheckConf("RELAYPORT", "25997");
      cn = Configuration.CheckConf("INTERVAL", "60");
      // Interval is in tenths of a second: the default 60 gives 600, and 600 × 1000000 ticks of
      // 100 ns is 60 s again.
      Stations.Interval = 10 * int.Parse(cn.InnerText);
      // An entry without a Name child, or with a name already used, throws inside the try and is
      // skipped.
      foreach (XmlNode n in rn) {
        if (n.Name.ToUpper().Equals("STATION")) {
          // Station gefunden - Eintrag erzeugen
          try {
            string cname = n["Name"].InnerText;
            Stations.Known.Add(cname, n);
          }
          catch {
          }
        }
      }
      if (Stations.Known.Count > 0) {
        btLogfile.Enabled = true;
        btLogfile.BringToFront();
        List<StationPanel> L = new List<StationPanel>();
        nn = 0;
        foreach (KeyValuePair<String, XmlNode> KVP in Stations.Known) {
          StationPanel SP = new StationPanel(KVP.Value);
          // Five panels per row, 163 px apart, in rows 50 px apart; the eighth panel (nn = 7) goes
          // to column 2, row 1, at (334, 58).
          SP.Location = new System.Drawing.Point(((nn % 5) * 163) + 8, ((nn / 5) * 50) + 8);
          SP.Name = "stationPanel" + nn.ToString();
          SP.Size = new System.Drawing.Size(161, 48);
          SP.TabIndex = nn;
          SP.TabStop = false;
          SP.Text = KVP.Key;
          L.Add(SP);
          MainPanel.Controls.Add(SP);
          nn++;
        }
        Stations.StationPanels = L.ToArray();
      } else {
        // An empty array rather than null, so the closing and tick loops still work with no
        // stations.
        Stations.StationPanels = new StationPanel[0];
      }
      TickTimer.Start();
      NextTime = DateTime.Now + new TimeSpan(Stations.Interval * 1000000L);
    }

    private void StationMonitorForm_FormClosing(object sender, FormClosingEventArgs e) {
      TickTimer.Stop();
      foreach (StationPanel aStation in Stations.StationPanels) {
        aStation.ShutDown();
      }
    }

    /// <summary>
    /// Runs every 100 ms. When NextTime is reached, it moves on by one interval from the planned
    /// time, not from now, so samples don't drift; after a stall, overdue samples follow on
    /// consecutive ticks.
    /// </summary>
    private void TickTimer_Tick(object sender, EventArgs e) {
      DateTime RightNow = DateTime.Now;
      TimeSpan Span = NextTime - RightNow;
      if (RightNow >= NextTime) {
        NextTime = NextTime + new TimeSpan(Stations.Interval * 1000000L);
        if (Stations.Logfile != null) {
          try {
            // Each line holds DD-MM-YYYY and hh:mm:ss, then one field per panel split by the
            // culture's list separator. A station that isn't connected gets an empty field, so
            // columns keep their place.
            string Separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            StringBuilder SB = new StringBuilder();
            SB.Append(RightNow.Day.ToString("D2"));
            SB.Append('-');
            SB.Append(RightNow.Month.ToString("D2"));
            SB.Append('-');
            SB.Append(RightNow.Year.ToString("D4"));
            SB.Append(Separator);
            SB.Append(RightNow.Hour.ToString("D2"));
            SB.Append(':');
            SB.Append(RightNow.Minute.ToString("D2"));
            SB.Append(':');
            SB.Append(RightNow.Second.ToString("D2"));
            foreach (StationPanel aStation in Stations.StationPanels) {
              SB.Append(Separator);
              if (aStation.Connected) {
                SB.Append(aStation.WeightStr);
              }
            }
            // The file is opened in append mode for each line and closed at once; on any failure
            // the sample is skipped and not counted.
            StreamWriter SW = new StreamWriter(Stations.Logfile.FullName, true, System.Text.Encoding.UTF8);
            SW.WriteLine(SB.ToString());
            SW.Close();
            NSamples++;
            lbSamplesValue.Text = NSamples.ToString();
          }
          catch {
          }
        }
      }
      if (Stations.Logfile != null) {
        StringBuilder SB = new StringBuilder();
        // Seconds left, rounded up by truncating and adding one: 4.2 s shows 5, and -0.3 s
        // truncates to 0 and shows 1.
        int ts = (int)(Math.Truncate(Span.TotalSeconds)) + 1;
        if (LastSpan != ts) {
          // Once the date has changed, a new file is started. SetLogFile also resets LastDay to
          // today and moves NextTime to one second from now.
          if (LastDay < RightNow.Date) {
            // Ein neuer Tag hat begonnen, also den Zeiger aktualisieren
            LastDay = NextTime.Date;
            XmlNode LogNode = Configuration.RootNode["LOGDIR"];
            if (LogNode != null) {
              SetLogFile(new DirectoryInfo(LogNode.InnerText));
            }
          }
          LastSpan = ts;
          // Splits ts into days, hours, minutes and seconds and shows only the leading units that
          // are non-zero: 45 gives "45", 3725 gives "01:02:05", and 90061 gives "1 01:01:01".
          int ss = ts % 60; ts = (ts - ss) / 60;
          int mm = ts % 60; ts = (ts - mm) / 60;
          int hh = ts % 24; ts = (ts - hh) / 24;
          if (ts > 0) {
            SB.Append(ts);
            SB.Append(' ');
          }
          if ((ts > 0) || (hh > 0)) {
            SB.Append(hh.ToString("D2"));
            SB.Append(':');
          }
          if ((ts > 0) || (hh > 0) || (mm > 0)) {
            SB.Append(mm.ToString("D2"));
            SB.Append(':');
          }
          SB.Append(ss.ToString("D2"));
          lbTimeLeftValue.Text = SB.ToString();
        }
      }
    }

    /// <summary>
    /// Starts a new log file in di and sets the next sample one second from now. The millisecond
    /// part keeps two names apart when both are made within the same second.
    /// </summary>
    private void SetLogFile(DirectoryInfo di) {
      DateTime RightNow = DateTime.Now;
      // "St_YYYYMMDD_hhmmss_###.csv"
      LastDay = RightNow.Date;
      NextTime = RightNow + new TimeSpan(0, 0, 1);
      StringBuilder SB = new StringBuilder("St_");
      SB.Append(RightNow.Year.ToString("D4"));
      SB.Append(RightNow.Month.ToString("D2"));
      SB.Append(RightNow.Day.ToString("D2"));
      SB.Append('_');
      SB.Append(RightNow.Hour.ToString("D2"));
      SB.Append(RightNow.Minute.ToString("D2"));
      SB.Append(RightNow.Second.ToString("D2"));
      SB.Append('_');
      SB.Append(RightNow.Millisecond.ToString("D3"));
      SB.Append(".csv");
      Stations.Logfile = new FileInfo(di.FullName + @"\" + SB.ToString());
    }

    /// <summary>
    /// Logging is off while the dialog is open. The dialog repeats until OK or Cancel. Cancel
    /// leaves logging off and resets the countdown, and OK on a folder that doesn't exist also
    /// leaves it off. A changed folder is written back to LOGDIR and saved.
    /// </summary>
    private void btLogfile_Click(object sender, EventArgs e) {
      // Dir Setup
      XmlNode LogNode = Configuration.CheckConf("LOGDIR", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
      DialogResult DR = DialogResult.Abort;
      FolderBrowserDialog FBD = new FolderBrowserDialog();
      FBD.Description = "Select Folder for the LogFiles";
      FBD.RootFolder = Environment.SpecialFolder.MyComputer;
      FBD.SelectedPath = LogNode.InnerText;
      FBD.ShowNewFolderButton = true;
      Stations.Logfile = null;
      do {
        DR = FBD.ShowDialog();
        if (DR == DialogResult.OK) {
          NSamples = 0;
          DirectoryInfo di = new DirectoryInfo(FBD.SelectedPath);
          if (di.Exists) {
            SetLogFile(di);
            if (!LogNode.InnerText.Equals(Stations.Logfile.DirectoryName)) {
              LogNode.InnerText = di.FullName;
              Configuration.Save();
            }
          }
        } else {
          lbTimeLeftValue.Text = "0";
        }
      } while ((DR != DialogResult.OK) && (DR!=DialogResult.Cancel));
      FBD.Dispose();
    }

    /// <summary>
    /// Both link handlers open a modal dialog and dispose of it once it returns.
    /// </summary>
    private void btSetup_Click(object sender, EventArgs e) {
      StationEditForm SEF = new StationEditForm();
      SEF.ShowDialog();
      SEF.Dispose();
    }

    private void lbTimeLeftText_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      IntervalChangeForm ICF = new IntervalChangeForm();
      ICF.ShowDialog();
      ICF.Dispose();
    }

    private void btExit_Click(object sender, EventArgs e) {
      Close();
    }

  }
}
