/*
 * Group box for one station: a text box with the latest weight and a round lamp whose color shows
 * the connection state. Each panel creates and owns its SerialStation, which calls back
 * SetWeightStr and SetColor. SetWeightStr moves itself to the UI thread when needed and only
 * refreshes the tooltip when the station's text has changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace StationMonitor {
  public partial class StationPanel : GroupBox {
    private SerialStation activeStation;
    private XmlNode StationConfig;
    private string ToolTipStr;
    private delegate void InvokeWeightStr(string S);
    public SerialStation ActiveStation {
      get { return activeStation; }
    }
    public void ShutDown() {
      ActiveStation.ShutDown();
    }

    public string WeightStr {
      get { return tbWeight.Text; }
    }
    public void SetWeightStr(string S) {
      if (tbWeight.InvokeRequired) {
        InvokeWeightStr MyDelegate = new InvokeWeightStr(SetWeightStr);
        this.Invoke(MyDelegate, new object[] { S });
        return;
      } else {
        tbWeight.Text = S;
      }
      string tts = ActiveStation.ToString();
      if (!ToolTipStr.Equals(tts)) {
        ToolTipStr = tts;
        Stations.MainToolTip.SetToolTip(this, ToolTipStr);
      }
    }
    public bool Connected { get { return activeStation.Connected; } }
    public void SetColor(Color c) {
      lampIndicator1.SetColor(c);
    }
    public StationPanel(XmlNode Config) {
      this.InitializeComponent();
      StationConfig = Config;
      ToolTipStr = "Station";
      activeStation = new SerialStation(this, Config);
    }
  }

  public class LampIndicator : Control {
    private Color _color;
    public LampIndicator() {
      InitializeComponent();
    }
    public void SetColor(Color c) {
      _color = c;
      this.Invalidate();
    }
    /// <summary>
    /// Fills a 15 px circle at (1, 1) in the last color set; SetColor invalidates the control so
    /// that this repaints.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      Pen P = new Pen(_color);
      Brush B = P.Brush;
      e.Graphics.FillEllipse(B, 1, 1, 15, 15);
      B.Dispose();
      P.Dispose();
    }
    private void InitializeComponent() {
      this.Size = new Size(17, 17);
      _color = Color.LightGray;
    }
  }
}
