// Stand-in for the SM 500 instrument and its link, which are not here. Once a second it hands the
// UI thread a sample of a run, with the status bits that the measurement module reads: idle,
// sampling started, stabilisation complete, measurement mode with the filter mass and the volume
// growing, measurement mode ended; then the run begins again.
using System;
using System.Windows.Threading;
using SM500Lib;

namespace SM500
{
  public class Instrument
  {
    // second of the run at which each phase begins
    private const int SamplingStart = 5;
    private const int StabilizationEnd = 20;
    private const int MeasurementStart = 25;
    private const int MeasurementEnd = 145;
    private const int RunEnd = 155;

    private const double Flow = 10.0;           // l/min
    private const double MassPerSecond = 0.008; // mg on the filter, about 48 mg/m3

    private DispatcherTimer m_Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
    private Random m_Random = new Random();
    private int m_Second = 0;
    private bool m_Continuous = false;
    private double m_MSTF = 0;
    private double m_Vol = 0;

    public event EventHandler<MeasurementValues> SampleReceived;

    // the instrument's settings
    public Settings Settings { get; } = new Settings { SerialNumber = 12345, O2ref = 13, FilterOffset = 0.5f, ErwU_CO = 10, ErwU_Masse = 10 };

    public void Connect()
    {
      m_Timer.Tick += Tick;
      m_Timer.Start();
    }

    // takes the measurement module's commands
    public void Command(object sender, InstrumentControlEventArgs e)
    {
      if(e.Command == ControlCommand.continuous_measurement)
        m_Continuous = e.Value != 0;
    }

    private void Tick(object sender, EventArgs e)
    {
      m_Second = (m_Second + 1) % RunEnd;
      bool sampling = m_Second >= SamplingStart;
      bool measuring = m_Second >= MeasurementStart && m_Second < MeasurementEnd;
      if(m_Second == 0)
      {
        m_MSTF = 0;
        m_Vol = 0;
      }
      if(measuring)
      {
        m_MSTF += MassPerSecond;
        m_Vol += Flow / 60;
      }

      SM500_Flags status = 0;
      if(sampling)
        status |= SM500_Flags.sampling_started;
      if(m_Second >= StabilizationEnd)
        status |= SM500_Flags.stabilization_complete;
      if(measuring)
        status |= SM500_Flags.measurement_mode;
      if(m_Continuous)
        status |= SM500_Flags.continuous_mode;

      MeasurementValues values = new MeasurementValues
      {
        Status = (uint)status,
        flow = sampling ? Flow + m_Random.NextDouble() * 0.2 - 0.1 : 0,
        PWM = sampling ? 60 : 0,
        MSTF = m_MSTF,
        Vol = m_Vol,
        O2 = 13 + m_Random.NextDouble() - 0.5,
        COH = 400 + m_Random.Next(-20, 20),
        TA = 21.5,
        PD = 12 + m_Random.NextDouble(),
        socket_temperature = 160,
        filter_temperature = 70,
        pAbs = 1013.25,
        frequency = 20 - m_MSTF / 100
      };

      if(SampleReceived != null)
        SampleReceived(this, values);
    }
  }
}
