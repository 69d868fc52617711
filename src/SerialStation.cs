/*
 * Polls one networked device over TCP for a weight reading and reports it to its StationPanel. A
 * reader thread connects the socket and cuts the received bytes into lines, while a 10 ms
 * thread-pool timer counts TicksLeft down and reports a timeout when it reaches zero. Both hand
 * their event to NextStep on the panel's UI thread through Invoke, so MainState only changes
 * there. After connecting, NextStep sends ID, IV, RS and DP one after another, then repeats GN
 * about once a second; a timeout drops back to Closed, from where a new reader is started.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace StationMonitor {
  public class SerialStation {
    XmlNode config;
    StationPanel panel;
    bool running;
    Socket s;
    IPEndPoint ep;
    StringBuilder RxStrBuffer;
    Thread rth;
    Timer TickTimer;
    /// <summary>
    /// Ticks left until the next timeout; NextStep sets it on the UI thread, the timer thread
    /// decrements it, and it is only counted down while above zero.
    /// </summary>
    int TicksLeft;
    private delegate void NextStepHandler(object Sender, string RxData);
    State MainState;
    /// <summary>
    /// GetID to GetDP query the device in that order after a connect; Connected waits between
    /// weight polls, and GetWeight waits for the reply to GN.
    /// </summary>
    public enum State {Closed, Connecting, GetID, GetIV, GetRS, GetDP, Connected, GetWeight, Closing}
    /// <summary>
    /// Set from the replies to ID, IV and RS, and dp from DP; ToString reports the first three.
    /// </summary>
    string id, iv, rs;
    int dp;
    double weight;
    public SerialStation(StationPanel Panel, XmlNode Config) {
      panel = Panel;
      config = Config;
      // IPE holds an IPv4 address, optionally followed by a colon and a port; without a colon the
      // port defaults to 23.
      string[] AddrPort = config["IPE"].InnerText.Split(':');
      if (AddrPort.Length > 1) {
        ep = new IPEndPoint(IPAddress.Parse(AddrPort[0]), int.Parse(AddrPort[1]));
      } else {
        ep = new IPEndPoint(IPAddress.Parse(AddrPort[0]), 23);
      }
      // This is a thread-pool timer that fires every 10 ms. TicksLeft counts its ticks down, so
      // 10 ≈ 100 ms, 100 ≈ 1 s, 1000 ≈ 10 s and 10000 ≈ 100 s.
      TickTimer = new Timer(TickTimerTick, null, 100, 10);
      // Starting Closed with 100 ticks makes the first timeout, about a second later, start the
      // first reader thread.
      MainState = State.Closed;
      TicksLeft = 100;
      panel.SetColor(System.Drawing.Color.Orange);
    }
    /// <summary>
    /// The timer is disposed first so that no later timeout can start a new reader. Closing the
    /// socket then lets a blocked Receive in Reader fail and leave its loop. If the thread hasn't
    /// ended within 100 ms, it is aborted.
    /// </summary>
    public void ShutDown() {
      running = false;
      if (TickTimer != null) {
        TickTimer.Dispose();
        TickTimer = null;
      }
      if (s != null) {
        try {
          s.Close();
        }
        catch {
        }
        s = null;
      }
      if (rth != null) {
        if (!rth.Join(100)) {
          rth.Abort();
          rth.Join(100);
        }
        rth = null;
      }
    }
    /// <summary>
    /// False whenever s is null or throws, because the exception is swallowed.
    /// </summary>
    public bool Connected { get { bool L = false;
    try {
      L = s.Connected;
    }
    catch {
    }
      return L; } }
    /// <summary>
    /// Runs on a thread-pool thread every 10 ms. Interlocked.Decrement returns the new value, so
    /// only the tick that takes the count from 1 to 0 reports a timeout. It first resets the count
    /// to 100 in case NextStep sets no wait of its own. The timer is passed as sender, which
    /// NextStep reads as a timeout.
    /// </summary>
    private void TickTimerTick(Object NullObject) {
      if (TicksLeft > 0) {
        if (Interlocked.Decrement(ref TicksLeft) == 0) {
          try {
            TicksLeft = 100;
            // Invoke blocks this pool thread until NextStep has run on the UI thread; any error is
            // swallowed.
            panel.Invoke(new NextStepHandler(NextStep), new object[] { TickTimer, null });
          }
          catch {
          }
        }
      } else {
        TicksLeft = 100;
      }
    }
    /// <summary>
    /// One step of the state machine, always on the UI thread. Sender is the Timer for a timeout,
    /// or this station for a line from Reader, with the text in RxData. An empty RxData from Reader
    /// marks the end of a connect attempt. A received line sets a 10-tick default wait, which the
    /// states below replace.
    /// </summary>
    private void NextStep(object Sender, string RxData) {
      bool TimeOut = false;

      if (Sender is Timer) {
        TimeOut = true;
        RxData = "Timeout";
      } else {
        TicksLeft = 10;
      }
      switch (MainState) {
        case State.Closed:
          // Any earlier reader and socket are torn down before the new reader starts. The reader
          // creates and connects the socket itself, and Connecting gets about 10 s before its own
          // timeout.
          if (TimeOut) {
            TicksLeft = 1000;
            if (rth != null) {
              running = false;
              if (s != null) {
                try {
                  s.Close();
                }
                catch {
                }
                s = null;
              }
              if (!rth.Join(100)) {
                rth.Abort();
                rth.Join(100);
              }
              rth = null;
            }
            rth = new Thread(Reader);
            rth.Start();
            MainState = State.Connecting;
            panel.SetColor(System.Drawing.Color.Orange);
            TicksLeft = 1000;
          } else {
            // A line arriving while Closed only marks the station red and waits another second;
            // reconnecting still waits for a timeout.
            panel.SetColor(System.Drawing.Color.Red);
            TicksLeft = 100;
          }
          break;
        case State.Connecting:
          // Reached either through Reader's call after its connect attempt or through the 10 s
          // timeout. On success the handshake starts with ID; otherwise the reader is torn down
          // and the next attempt waits about 100 s.
          if (s.Connected) {
            s.Send(Encoding.UTF8.GetBytes("ID\r"));
            MainState = State.GetID;
            TicksLeft = 10;
          } else {
            TicksLeft = 10000;
            MainState = State.Closed;
            panel.SetColor(System.Drawing.Color.Red);
            if (rth != null) {
              running = false;
              if (s != null) {
                try {
                  s.Close();
                }
                catch {
                }
                s = null;
              }
              if (!rth.Join(100)) {
                rth.Abort();
                rth.Join(100);
              }
              rth = null;
            }
          }
          break;
        case State.GetID:
          if (TimeOut) {
            panel.SetWeightStr("GetID");
            panel.SetColor(System.Drawing.Color.Red);
            MainState = State.Closed;
            TicksLeft = 100;
          } else {
            // A handshake value is the text after its two-character marker: a reply ending in
            // "D:ABC" stores "ABC". A reply without the marker keeps the old value, and the next
            // command is sent anyway. On a timeout, the name of the failing step appears in the
            // weight box.
            if (RxData.Contains("D:")) {
              id = RxData.Substring(RxData.IndexOf("D:") + 2);
            }
            s.Send(Encoding.UTF8.GetBytes("IV\r"));
            MainState = State.GetIV;
            TicksLeft = 10;
          }
          break;
        case State.GetIV:
          if (TimeOut) {
            panel.SetWeightStr("GetIV");
            panel.SetColor(System.Drawing.Color.Red);
            MainState = State.Closed;
            TicksLeft = 100;
          } else {
            if (RxData.Contains("V:")) {
              iv = RxData.Substring(RxData.IndexOf("V:") + 2);
            }
            s.Send(Encoding.UTF8.GetBytes("RS\r"));
            MainState = State.GetRS;
            TicksLeft = 10;
          }
          break;
        case State.GetRS:
          if (TimeOut) {
            panel.SetWeightStr("GetRS");
            panel.SetColor(System.Drawing.Color.Red);
            MainState = State.Closed;
            TicksLeft = 100;
          } else {
            if (RxData.Contains("S+")) {
              rs = RxData.Substring(RxData.IndexOf("S+") + 2);
            }
            s.Send(Encoding.UTF8.GetBytes("DP\r"));
            MainState = State.GetDP;
            TicksLeft = 10;
          }
          break;
        case State.GetDP:
          if (TimeOut) {
            panel.SetWeightStr("GetDP");
            panel.SetColor(System.Drawing.Color.Red);
            MainState = State.Closed;
            TicksLeft = 100;
          } else {
            if (RxData.Contains("P+")) {
              // The DP reply gives the number of decimals used to format the weight, so "P+2"
              // gives 2; without the marker, 3 is used.
              dp = int.Parse(RxData.Substring(RxData.IndexOf("P+") + 2));
            } else {
              dp = 3;
            }
            s.Send(Encoding.UTF8.GetBytes("GN\r"));
            // The lamp turns green once the handshake is done, and the first GN goes out at once.
            panel.SetColor(System.Drawing.Color.LimeGreen);
            MainState = State.GetWeight;
            TicksLeft = 10;
          }
          break;
        case State.Connected:
          // Idle state between polls: its timeout, about 1 s after the last reply, sends the next
          // GN. Stray lines while idle restart that second.
          if (TimeOut) {
            if (s.Connected) {
              s.Send(Encoding.UTF8.GetBytes("GN\r"));
              MainState = State.GetWeight;
              TicksLeft = 10;
            } else {
              // The reader has seen the connection fail; the next timeout connects anew.
              panel.SetColor(System.Drawing.Color.Red);
              MainState = State.Closed;
            }
          } else {
            TicksLeft = 100;
          }
          break;
        case State.GetWeight:
          if (TimeOut) {
            panel.SetColor(System.Drawing.Color.Red);
            MainState = State.Closed;
            TicksLeft = 100;
          } else {
            // The weight follows a sign marker and is parsed with the current culture: "N+12.5"
            // gives 12.5 and "N-0.5" gives -0.5, shown with dp 2 as "12.50" and "-0.50". Any
            // reply, with or without a weight, returns to Connected for the next wait.
            if (RxData.Contains("N+") || RxData.Contains("N-")) {
              if (RxData.Contains("N+")) {
                weight = double.Parse(RxData.Substring(RxData.IndexOf("N+") + 2));
              }
              if (RxData.Contains("N-")) {
                weight = -double.Parse(RxData.Substring(RxData.IndexOf("N-") + 2));
              }
              panel.SetWeightStr(weight.ToString("F" + dp.ToString()));
            }
            MainState = State.Connected;
            TicksLeft = 100;
          }
          break;
        case State.Closing:
          // Same teardown and 100 s wait as a failed connect.
          TicksLeft = 10000;
          MainState = State.Closed;
          panel.SetColor(System.Drawing.Color.Red);
          if (rth != null) {
            running = false;
            if (s != null) {
              try {
                s.Close();
              }
              catch {
              }
              s = null;
            }
            if (!rth.Join(100)) {
              rth.Abort();
              rth.Join(100);
            }
            rth = null;
          }
          break;
      }
    }
    /// <summary>
    /// Reader thread body, started from the Closed state. It creates and connects the socket,
    /// reports the result to NextStep, and then, while running is true, turns received bytes into
    /// lines. Each byte becomes one char. CR and LF both end a line and empty lines are dropped, so
    /// CR LF yields one line. Each line goes to NextStep through Invoke, which blocks this thread
    /// until it has been handled.
    /// </summary>
    private void Reader() {
      byte[] Buff = new byte[2048];
      RxStrBuffer = new StringBuilder();
      s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      try {
        s.Connect(ep);
      }
      catch {
        try {
          // After a failed connect, NextStep finds s not connected in the Connecting state and
          // tears this reader down.
          panel.Invoke(new NextStepHandler(NextStep), new object[] { this, "" });
        }
        catch {
        }
      }
      if (s.Connected) {
        // Set before the call so that the receive loop runs; after a failed connect it stays false
        // and the thread ends.
        running = true;
        panel.Invoke(new NextStepHandler(NextStep), new object[] { this, "" });
      }
      while (running) {
        try {
          int Rx = s.Receive(Buff);
          // Zero bytes: the terminal has closed the connection, and the timeouts take over.
          if (Rx == 0) {
            break;
          }
          for (int n = 0; n < Rx; n++) {
            byte B = Buff[n];
            if ((B == '\n') || (B == '\r')) {
              // EOL detectet
              if (RxStrBuffer.Length > 0) {
                panel.Invoke(new NextStepHandler(NextStep), new object[] { this, RxStrBuffer.ToString() });
                RxStrBuffer = new StringBuilder();
              }
            } else {
              RxStrBuffer.Append((char)B);
            }
          }
        }
        catch (SocketException) {
          // A SocketException ends the thread; any other exception is ignored and the loop goes on
          // while running is true.
          break;
        }
        catch {
        }
      }
    }
    /// <summary>
    /// Panel title, then the ID, IV and RS values, each on its own CR-separated line; StationPanel
    /// uses this text as the tooltip.
    /// </summary>
    public override string ToString() {
      StringBuilder SB = new StringBuilder(panel.Text);
      SB.Append("\r ID=");
      SB.Append(id);
      SB.Append("\r IV=");
      SB.Append(iv);
      SB.Append("\r SN=");
      SB.Append(rs);
      return SB.ToString();
    }
  }
}
