/*
 * Wires the measurement control to the instrument, the web server, the log file and the report
 * image. The control asks for each derived value through a *_Request event, and the host answers
 * by assigning the matching Temp_ property. Each instrument sample is stored in m_Sample and
 * passed to the control, then rendered into the web page when the server runs. m_Sample and m_Log
 * are shared between the sample handler and the logging handlers. All handlers are attached before
 * m_Instrument.Connect() is called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SM500Lib;
using StandardMeasurementControl;

namespace SM500
{
  /// <summary>
  /// Hosts the standard measurement module, feeds it the instrument's samples and hands its
  /// results on to the web server, the image folder, the measurement log and the report image.
  /// </summary>
  public partial class MainWindow : Window
  {
    private Instrument m_Instrument = new Instrument();
    private SettingsClass m_Settings = new SettingsClass();
    private WebServer m_WebServer = new WebServer();
    /// <summary>
    /// Fixed en-US formatting keeps '.' as the decimal separator in log rows and the status line,
    /// whatever the user's locale, so it never clashes with the ';' field separator.
    /// </summary>
    private CultureInfo m_Culture = new CultureInfo("en-US");

    // the last sample handed to the module, and the open measurement log
    private MeasurementValues m_Sample = null;
    /// <summary>
    /// Null means no log is open. RequestLogging writes rows only while a log is open.
    /// </summary>
    private StreamWriter m_Log = null;

    public MainWindow()
    {
      InitializeComponent();

      // the host's calculations, with the instrument's settings
      measurement.CON_Request += (s, e) => measurement.Temp_CON = e.Values[0] * 1.25 * O2Correction(e.Values[1]);
      // A percentage of Values[0] taken from the settings: 200 with ErwU_CO 10 gives 20.
      measurement.ErwU_CON_Request += (s, e) => measurement.Temp_UCON = e.Values[0] * m_Instrument.Settings.ErwU_CO / 100;
      measurement.CONU_Request += (s, e) => measurement.Temp_CONU = e.Values[0] - e.Values[1];
      // A divisor Values[1] of 0 yields infinity or NaN in double arithmetic rather than an
      // exception. GetTable shows such a value as "---".
      measurement.MST_Request += (s, e) => measurement.Temp_MST = e.Values[0] * 1000 / e.Values[1];
      // Here Values[2] is the divisor and Values[1] is the measured O2.
      measurement.MST_O2_Request += (s, e) => measurement.Temp_MST_O2 = e.Values[0] * 1000 / e.Values[2] * O2Correction(e.Values[1]);
      measurement.ErwU_MST_Request += (s, e) => measurement.Temp_UMST = e.Values[0] * m_Instrument.Settings.ErwU_Masse / 100;
      measurement.MSTU_Request += (s, e) => measurement.Temp_MSTU = e.Values[0] - e.Values[1];

      measurement.SendChartImageStream += Measurement_SendChartImageStream;
      measurement.RequestLoggingStart += Measurement_RequestLoggingStart;
      measurement.RequestLogging += Measurement_RequestLogging;
      measurement.RequestLoggingStop += Measurement_RequestLoggingStop;
      measurement.ReportMeasurementStop += Measurement_ReportMeasurementStop;

      // Commands from the control go straight to the instrument without passing through the
      // window.
      measurement.RequestCommand += m_Instrument.Command;
      m_Instrument.SampleReceived += Instrument_SampleReceived;
      m_Instrument.Connect();
      measurement.DeviceConnected = true;

      if(m_Settings.WebServer_Enabled)
      {
        // InitServer must run before StartServer, because on a lookup failure it clears CanEnable
        // and StartServer then does nothing. The status line shows the address it returns.
        tbStatus.Text = String.Format("Web server: http://{0}:{1}/", m_WebServer.InitServer(), m_Settings.WebServer_Port);
        // These properties are set before CreateTable, which uses the serial number for the page
        // title and fills the first page before any sample arrives.
        m_WebServer.SerialNumber = m_Instrument.Settings.SerialNumber;
        m_WebServer.O2Ref = m_Instrument.Settings.O2ref;
        m_WebServer.FilterOffset = m_Instrument.Settings.FilterOffset;
        m_WebServer.CreateTable();
        m_WebServer.StartServer(m_Settings.WebServer_Port);
      }
      // Stops the listener and flushes the open log when the window closes.
      Closed += (s, e) =>
      {
        m_WebServer.StopServer();
        if(m_Log != null)
          m_Log.Close();
      };
    }

    // factor from the measured O2 (%) to the reference O2 of the instrument's settings
    private double O2Correction(double o2)
    {
      // Example: O2ref 11 and o2 16 give (21-11)/(21-16) = 2. An o2 of 21 divides by zero and
      // gives infinity.
      return (21 - m_Instrument.Settings.O2ref) / (21 - o2);
    }

    private void Instrument_SampleReceived(object sender, MeasurementValues values)
    {
      // The sample is stored before Process, so a logging request made afterwards writes this
      // sample.
      m_Sample = values;
      measurement.Process(values);

      if(m_WebServer.IsRunning)
      {
        // warning text and colour after the instrument state
        string warning = String.Empty;
        // States not listed below keep blue with no text.
        WarningColor color = WarningColor.Blue;
        switch(measurement.InstrumentState)
        {
          case MainInstrumentState.Sampling:
            // The colons are escaped because the custom TimeSpan format treats ':' as a literal
            // only when escaped.
            warning = String.Format("{0} {1:hh\\:mm\\:ss}", FindResource("timeTitle_Stab"), measurement.StabilizationTime);
            color = WarningColor.Yellow;
            break;
          case MainInstrumentState.Ready_To_Start:
            color = WarningColor.Green;
            break;
          case MainInstrumentState.Recording:
            warning = String.Format("{0} {1:hh\\:mm\\:ss}", FindResource("timeTitle_Measure"), measurement.MeasurementTime);
            color = WarningColor.Green;
            break;
        }
        // The measurement type fills InfoString1 and the state name fills InfoString2.
        m_WebServer.GetTable(values, measurement.CalcValues, chkLab.IsChecked == true, measurement.IsRunning,
          measurement.MeasurementType, measurement.InstrumentState.ToString(), warning, color);
      }
    }

    // the chart's Save menu
    private void Measurement_SendChartImageStream(object sender, StreamEventArtgs e)
    {
      // Writes into the image folder under the chart's description. File.WriteAllBytes overwrites
      // a file of the same name.
      File.WriteAllBytes(Path.Combine(m_Settings.General_ImageDir, e.Description + ".png"), e.ImgStream.ToArray());
    }

    private void Measurement_RequestLoggingStart(object sender, BooleanEventArgs e)
    {
      if(m_Settings.General_AutoLog)
      {
        // A second start closes the previous log before a new timestamped file is opened.
        if(m_Log != null)
          m_Log.Close();
        m_Log = new StreamWriter(Path.Combine(m_Settings.General_LogDir, String.Format("{0:yyyy-MM-dd_HH-mm-ss}.log", DateTime.Now)));
        // These 25 columns must stay in the same order as the row written in
        // Measurement_RequestLogging: Time, then 13 sample values, then 11 calculated values.
        m_Log.WriteLine("Time;MSTF;Vol;flow;O2;COH;TA;PD;PWM;frequency;socket_temperature;filter_temperature;pAbs;Status;" +
          "MST;MST30;MST_O2;O2_AVG;COH_AVG;CON;CON_AVG;ErwU_MST;MSTU;ErwU_CON;CONU");
      }
    }

    private void Measurement_RequestLogging(object sender, EventArgs e)
    {
      if(m_Log != null)
      {
        CalculatedValues calc = measurement.CalcValues;
        // Adding a value here needs a matching column at the same position in the header.
        double[] row = { m_Sample.MSTF, m_Sample.Vol, m_Sample.flow, m_Sample.O2, m_Sample.COH, m_Sample.TA, m_Sample.PD,
          m_Sample.PWM, m_Sample.frequency, m_Sample.socket_temperature, m_Sample.filter_temperature, m_Sample.pAbs, m_Sample.Status,
          calc.MST, calc.MST30, calc.MST_O2, calc.O2_AVG, calc.COH_AVG, calc.CON, calc.CON_AVG, calc.ErwU_MST, calc.MSTU, calc.ErwU_CON, calc.CONU };
        m_Log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + ";" + String.Join(";", row.Select(v => v.ToString(m_Culture))));
      }
    }

    private void Measurement_RequestLoggingStop(object sender, EventArgs e)
    {
      // Without AutoLogEnd the log stays open and keeps receiving rows until the next start or
      // until the window closes.
      if(m_Settings.General_AutoLogEnd && m_Log != null)
      {
        m_Log.Close();
        m_Log = null;
      }
    }

    // the report image of the run's mStF curve, then the result on the status line
    private void Measurement_ReportMeasurementStop(object sender, EventArgs e)
    {
      ImageExportWindow export = new ImageExportWindow();
      // Removing the trailing backslash lets the "\\tempImg_" join below produce a single
      // separator.
      export.AppBasePath = AppContext.BaseDirectory.TrimEnd('\\');
      export.ChartName = FindResource("PlotExportName_MSTF").ToString();
      export.ChartAxesTitle = FindResource("plotTitle_MSTF").ToString();
      export.MakePlot(measurement.SeriesCollection[(int)ChartType.MSTF].YValues, 0.01);
      export.SetChartMin(0);
      // ShowDialog blocks, so the status line is set only after the export window closes.
      export.ShowDialog();

      // The cast throws InvalidCastException if the result is of another type.
      SolidResult result = (SolidResult)measurement.MeasurementResult;
      // Results are divided by 1000 for display, so 12345 shows as 12.345.
      tbStatus.Text = String.Format(m_Culture, "mSt {0:0.000} g/m3, mSt at O2ref {1:0.000} g/m3, COn {2:0.000} g/m3, {3:0.0} l, {4:hh\\:mm\\:ss}, {5}",
        result.mst / 1000, result.mst_O2 / 1000, result.COn / 1000, result.Vol, result.DurationTimeSpan,
        export.AppBasePath + "\\tempImg_" + export.ChartName + ".png");
    }

    private void Start_Click(object sender, RoutedEventArgs e)
    {
      measurement.Start();
    }

    private void Stop_Click(object sender, RoutedEventArgs e)
    {
      measurement.Stop();
    }

    private void Mode_Click(object sender, RoutedEventArgs e)
    {
      // Both check boxes are read on every click, so one handler serves both.
      measurement.LabMode = chkLab.IsChecked == true;
      measurement.ContinuousMeasurement = chkContinuous.IsChecked == true;
    }

    // lab-only series that no button of the module carries
    private void Series_Click(object sender, RoutedEventArgs e)
    {
      // The button's CommandParameter names the series and must be a string.
      measurement.ExternalMeasBtnTrigger((string)((Button)sender).CommandParameter);
    }
  }
}
