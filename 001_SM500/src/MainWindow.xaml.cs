using System;
using System.Windows;
using System.Windows.Controls;
using SM500Lib;

namespace SM500
{
  /// <summary>
  /// Hosts the standard measurement module and feeds it the instrument's samples.
  /// </summary>
  public partial class MainWindow : Window
  {
    private Instrument m_Instrument = new Instrument();

    public MainWindow()
    {
      InitializeComponent();

      // the host's calculations, with the instrument's settings
      measurement.CON_Request += (s, e) => measurement.Temp_CON = e.Values[0] * 1.25 * O2Correction(e.Values[1]);
      measurement.ErwU_CON_Request += (s, e) => measurement.Temp_UCON = e.Values[0] * m_Instrument.Settings.ErwU_CO / 100;
      measurement.CONU_Request += (s, e) => measurement.Temp_CONU = e.Values[0] - e.Values[1];
      measurement.MST_Request += (s, e) => measurement.Temp_MST = e.Values[0] * 1000 / e.Values[1];
      measurement.MST_O2_Request += (s, e) => measurement.Temp_MST_O2 = e.Values[0] * 1000 / e.Values[2] * O2Correction(e.Values[1]);
      measurement.ErwU_MST_Request += (s, e) => measurement.Temp_UMST = e.Values[0] * m_Instrument.Settings.ErwU_Masse / 100;
      measurement.MSTU_Request += (s, e) => measurement.Temp_MSTU = e.Values[0] - e.Values[1];

      measurement.RequestCommand += m_Instrument.Command;
      m_Instrument.SampleReceived += Instrument_SampleReceived;
      m_Instrument.Connect();
      measurement.DeviceConnected = true;
    }

    // factor from the measured O2 (%) to the reference O2 of the instrument's settings
    private double O2Correction(double o2)
    {
      return (21 - m_Instrument.Settings.O2ref) / (21 - o2);
    }

    private void Instrument_SampleReceived(object sender, MeasurementValues values)
    {
      measurement.Process(values);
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
      measurement.LabMode = chkLab.IsChecked == true;
      measurement.ContinuousMeasurement = chkContinuous.IsChecked == true;
    }

    // lab-only series that no button of the module carries
    private void Series_Click(object sender, RoutedEventArgs e)
    {
      measurement.ExternalMeasBtnTrigger((string)((Button)sender).CommandParameter);
    }
  }
}
