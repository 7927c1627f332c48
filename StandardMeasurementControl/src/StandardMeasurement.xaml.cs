/*
 * Runs a dust measurement display as a WPF control: Start resets a run, and each later call to
 * Process copies one instrument sample into a bound value object and advances a four-state machine
 * (Idle, Stabilization, Stable, Measuring) driven by device status flags. Once recording begins,
 * or from the first sample in lab mode, every sample appends a point to one TeeChart Line per
 * ChartType and derives averages, corrected values and uncertainties. Each derived value comes
 * from raising a *_Request event and then reading the m_Temp_* field that the matching Temp_*
 * setter writes. Results are copied into a SolidResult, buttons switch which single series is
 * attached to the chart, and the chart can be exported as a PNG stream.
 */
using SM500Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Steema.TeeChart.WPF.Styles;


namespace StandardMeasurementControl
{
    /// <summary>
    /// Interaktionslogik für StandardMeasurement.xaml
    /// </summary>
    public partial class StandardMeasurement : UserControl, IMeasurementControl, INotifyPropertyChanged
    {
        #region Events
        public event EventHandler RefreshSettings;
        public event EventHandler ReportMeasurementStart;
        public event EventHandler ReportMeasurementStop;
        /// <summary>
        /// Raised with false once, on the transition from Stable into Measuring.
        /// </summary>
        public event BooleanEventHandler RequestLoggingStart;
        public event EventHandler RequestLogging;
        public event EventHandler RequestLoggingStop;
        /// <summary>
        /// Raised from the Stable state to switch the device's continuous mode on (0x01) or off
        /// (0x00) when it differs from ContinuousMeasurement.
        /// </summary>
        public event InstrumentControlEventHandler RequestCommand;
        /// <summary>
        /// Raised twice per charted sample, first with instantaneous CO and O2 and then with their
        /// running averages; the result is read back from m_Temp_CON after each call.
        /// </summary>
        public event ValueRequestEventHandler CON_Request;
        public event ValueRequestEventHandler ErwU_CON_Request;
        public event ValueRequestEventHandler CONU_Request;
        /// <summary>
        /// Raised twice per charted sample: once for MSTF and volume, once for the 60-sample
        /// window; both results arrive through m_Temp_MST.
        /// </summary>
        public event ValueRequestEventHandler MST_Request;
        public event ValueRequestEventHandler MST_O2_Request;
        public event ValueRequestEventHandler ErwU_MST_Request;
        public event ValueRequestEventHandler MSTU_Request;
        public event BitmapEventHandler SendChartBitmap;
        /// <summary>
        /// Raised by SaveGraphics with the exported PNG stream and a timestamped name.
        /// </summary>
        public event ImageStreamEventHandler SendChartImageStream;
        #endregion

        #region Properties
        /// <summary>
        /// Working copy filled field by field in Process; buttons bind to it and its
        /// PropertyChanged updates the MSTF button, so it must stay the same instance that the
        /// constructor subscribed to.
        /// </summary>
        private MeasurementValues Device_Measurement_Values = new MeasurementValues();
        /// <summary>
        /// Derived values written in Process on each charted sample and exposed live through
        /// CalcValues.
        /// </summary>
        private CalculatedValues Device_Calc_Values = new CalculatedValues();

        /// <summary>
        /// Value shown by btn_mSt, whose DataContext is this control; Process sets it to either
        /// MST30 or MST on each charted sample.
        /// </summary>
        private double m_MST_Display = 0;

        public double MST_Display
        {
            get { return m_MST_Display; }
            set
            {
                m_MST_Display = value;
                OnPropertyChanged("MST_Display");
            }
        }
      
        /// <summary>
        /// Running averages cover every charted sample since Start, because these lists are only
        /// cleared there and are never trimmed.
        /// </summary>
        List<double> O2_Average_Memory = new List<double>();
        List<double> CO_Average_Memory = new List<double>();
        double m_O2_Average = 0;
        double m_CO_Average = 0;

        /// <summary>
        /// Sliding windows of the last 60 charted samples; the oldest entry is dropped once a 61st
        /// is added.
        /// </summary>
        List<double> m_MST30 = new List<double>();
        List<double> m_Flow30 = new List<double>();
        double m_MST30_Value = 0;

        /// <summary>
        /// Start times of the two phases; Process subtracts them from each sample's timestamp to
        /// get m_StabTime and m_MeasTime.
        /// </summary>
        private DateTime m_StabilizationStartTime = DateTime.MinValue;
        private DateTime m_MeasurementStartTime = DateTime.MinValue;

        /// <summary>
        /// Timestamp of the first charted sample, stored as the result's Time.
        /// </summary>
        private DateTime m_ReportMeasurementStartTime = DateTime.MinValue;

        TimeSpan m_StabTime = TimeSpan.Zero;
        TimeSpan m_MeasTime = TimeSpan.Zero;

        /// <summary>
        /// Set when the device leaves measurement mode; the end of the same Process call consumes
        /// it, stops the run and clears it again.
        /// </summary>
        bool m_HasMeasurementEnded = false;
        /// <summary>
        /// Gate for Process: Start sets it, while Stop or a detected measurement end clears it.
        /// </summary>
        bool m_Running = false;

        /// <summary>
        /// Current step of the Process state machine; IsRunning derives its answer from the numeric
        /// value of this field.
        /// </summary>
        private DeviceState m_State = DeviceState.Idle;

        /// <summary>
        /// Stays false until the first charted sample; while false, GetCurrentResults does nothing
        /// and the non-lab MSTF button shows 0.0 mg.
        /// </summary>
        private bool m_HasValues = false;

        /// <summary>
        /// Chooses whether MST_Display and the "MST" plot key use the 60-sample window value or the
        /// plain corrected MST.
        /// </summary>
        public bool DisplayMST30 = false;

        /// <summary>
        /// Set on entering Measuring and cleared when a run ends; together with lab mode it decides
        /// whether Process charts a sample.
        /// </summary>
        bool m_ChartRunning = false;

        /// <summary>
        /// Export name of the attached series, used as the suffix of the PNG name in SaveGraphics.
        /// </summary>
        private string currentSeries = "MSTF";

        /// <summary>
        /// Fixed en-US culture, so every formatted button value uses a decimal point whatever the
        /// system culture is.
        /// </summary>
        CultureInfo m_CurrentCulture = new CultureInfo("en-US");

        #endregion

        #region Constructor

        /// <summary>
        /// One Line per ChartType name, indexed by (int)ChartType, so the enum's values must run
        /// from 0 without gaps.
        /// </summary>
        public List<Line> SeriesCollection = new List<Line>();

        public StandardMeasurement()
        {
            // Must run before InitChart, which styles the MeasurementTeeChart element that
            // InitializeComponent creates.
            InitializeComponent();

            Device_Measurement_Values.PropertyChanged += measValues_PropertyChanged;

            InitChart();
        }

        /// <summary>
        /// Builds every series up front, although only one is attached at a time; Process keeps
        /// adding points to detached series, so switching plots later shows the full history.
        /// </summary>
        private void InitChart()
        {
            // init series

            for (int i = 0; i < Enum.GetNames(typeof (ChartType)).Length; i++)
            {
                // DarkKhaki matches the series color that SetChartBlack restores after an export.
                SeriesCollection.Add(new Line{LinePen = {Width = 3}, Color = Colors.DarkKhaki});
            }

            MeasurementTeeChart.Header.Visible = false;
            MeasurementTeeChart.Zoom.Allow = false;
            MeasurementTeeChart.Panning.Allow = Steema.TeeChart.WPF.ScrollModes.None;
            MeasurementTeeChart.Margin = new Thickness(5, 5, 5, 5);

            // Measurement Chart --> MSTF Standard Anzeige
            SetSeries(ChartType.MSTF, Application.Current.Resources["plotTitle_MSTF"].ToString(), 0.01);
            // Keeps the export name in step with the MSTF plot that is shown first.
            currentSeries = Application.Current.Resources["PlotExportName_MSTF"].ToString();

            MeasurementTeeChart.Axes.Left.AxisPen.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Labels.Font.Color = Colors.White;
            // Left-axis labels show at most three decimals.
            MeasurementTeeChart.Axes.Left.Labels.ValueFormat = "0.###";
            MeasurementTeeChart.Axes.Left.Title.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Title.AutoPosition = true;
            MeasurementTeeChart.Axes.Left.Title.TextAlign = TextAlignment.Center;
            MeasurementTeeChart.Axes.Left.Labels.CustomSize = 40;
            MeasurementTeeChart.Axes.Left.MaximumRound = true;
            MeasurementTeeChart.Axes.Left.MinimumRound = true;
            MeasurementTeeChart.Axes.Left.MinorGrid.Visible = false;
            MeasurementTeeChart.Axes.Left.MinorGrid.Color = Colors.DarkGray;
            MeasurementTeeChart.Axes.Left.MinorTicks.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Grid.Color = Colors.LightGray;
            MeasurementTeeChart.Axes.Left.Ticks.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.AxisPen.Width = 1;
            MeasurementTeeChart.Axes.Bottom.Title.Text = "Time / s";
            MeasurementTeeChart.Axes.Bottom.AxisPen.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Labels.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Labels.ValueFormat = "0";
            MeasurementTeeChart.Axes.Bottom.Title.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.MinorTicks.Visible = false;
            MeasurementTeeChart.Axes.Bottom.Ticks.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Title.TextAlign = TextAlignment.Center;
            MeasurementTeeChart.Axes.Bottom.AxisPen.Width = 1;

            
            // These wall and panel colors are the black theme that SetChartBlack puts back after
            // SetChartWhite.
            MeasurementTeeChart.Aspect.View3D = false;
            MeasurementTeeChart.Legend.Visible = false;
            MeasurementTeeChart.Walls.Back.Color = Colors.Black;
            MeasurementTeeChart.Walls.Back.Gradient.Visible = false;
            MeasurementTeeChart.Walls.Back.Pen.Visible = true;
            MeasurementTeeChart.Walls.Back.Pen.Color = Colors.White;
            MeasurementTeeChart.Walls.Back.Pen.Width = 1;
            MeasurementTeeChart.Panel.Gradient.Visible = false;
            MeasurementTeeChart.Panel.Color = Colors.Black;
            MeasurementTeeChart.Panel.MarginBottom = 0;
            MeasurementTeeChart.Panel.MarginLeft = 0;
            MeasurementTeeChart.Panel.MarginRight = 1;
            MeasurementTeeChart.Panel.MarginTop = 2;
            MeasurementTeeChart.Panel.Bevel.Width = 0;
        }

        /// <summary>
        /// Set the Chart colors to a black theme
        /// </summary>
        private void SetChartBlack()
        {
            // Same colors that InitChart applies; SaveGraphics calls this after exporting to undo
            // SetChartWhite.
            MeasurementTeeChart.Axes.Left.AxisPen.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Labels.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Title.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.MinorGrid.Color = Colors.DarkGray;
            MeasurementTeeChart.Axes.Left.MinorTicks.Color = Colors.White;
            MeasurementTeeChart.Axes.Left.Grid.Color = Colors.LightGray;
            MeasurementTeeChart.Axes.Left.Ticks.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.AxisPen.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Labels.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Title.Font.Color = Colors.White;
            MeasurementTeeChart.Axes.Bottom.Ticks.Color = Colors.White;
            MeasurementTeeChart.Walls.Back.Color = Colors.Black;
            MeasurementTeeChart.Walls.Back.Pen.Color = Colors.White;
            MeasurementTeeChart.Panel.Color = Colors.Black;

            for (int i = 0; i < SeriesCollection.Count; i++)
            {
                SeriesCollection[i].Color = Colors.DarkKhaki;
            }
        }

        /// <summary>
        /// Set the Chart colors to a white theme  
        /// </summary>
        private void SetChartWhite()
        {
            // Inverted colors used only while SaveGraphics renders the PNG.
            MeasurementTeeChart.Axes.Left.AxisPen.Color = Colors.Black;
            MeasurementTeeChart.Axes.Left.Labels.Font.Color = Colors.Black;
            MeasurementTeeChart.Axes.Left.Title.Font.Color = Colors.Black;
            MeasurementTeeChart.Axes.Left.MinorGrid.Color = Colors.LightGray;
            MeasurementTeeChart.Axes.Left.MinorTicks.Color = Colors.Black;
            MeasurementTeeChart.Axes.Left.Grid.Color = Colors.DarkGray;
            MeasurementTeeChart.Axes.Left.Ticks.Color = Colors.Black;
            MeasurementTeeChart.Axes.Bottom.AxisPen.Color = Colors.Black;
            MeasurementTeeChart.Axes.Bottom.Labels.Font.Color = Colors.Black;
            MeasurementTeeChart.Axes.Bottom.Title.Font.Color = Colors.Black;
            MeasurementTeeChart.Axes.Bottom.Ticks.Color = Colors.Black;
            MeasurementTeeChart.Walls.Back.Color = Colors.White;
            MeasurementTeeChart.Walls.Back.Pen.Color = Colors.Black;
            MeasurementTeeChart.Panel.Color = Colors.White;

            for (int i = 0; i < SeriesCollection.Count; i++)
            {
                SeriesCollection[i].Color = Colors.Blue;
            }
        }
        
        /// <summary>
        /// Detaches every series and attaches only the requested one; the others stay in
        /// SeriesCollection and keep receiving points. minIncrement is the smallest left-axis step,
        /// for example 0.001 for MST series, which are plotted divided by 1000.
        /// </summary>
        private void SetSeries(ChartType type, string axisTitle, double minIncrement)
        {
            MeasurementTeeChart.Series.Clear();
            MeasurementTeeChart.Series.Add(SeriesCollection[(int) type]);
            MeasurementTeeChart.Axes.Left.Title.Text = axisTitle;
            MeasurementTeeChart.Axes.Left.MinAxisIncrement = minIncrement;
        }

        private void measValues_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Matches any property name that begins with "MSTF"; other changes are ignored here
            // because the remaining buttons use bindings.
            if (e.PropertyName.StartsWith("MSTF"))
            {
                if (Device_Measurement_Values != null)
                {
                    // Lab mode shows three decimals at once; otherwise one decimal, and 0.0 mg
                    // until the first charted sample.
                    if (m_LabMode)
                        btn_mStF.Content = string.Format(m_CurrentCulture, "{0:0.000} mg", Device_Measurement_Values.MSTF);
                    else
                    {
                        if (m_HasValues == false)
                            btn_mStF.Content = string.Format(m_CurrentCulture, "{0:0.0} mg", 0);
                        else
                            btn_mStF.Content = string.Format(m_CurrentCulture, "{0:0.0} mg", Device_Measurement_Values.MSTF);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for NaN and for either infinity; callers then plot 0 in place of the bad
        /// value.
        /// </summary>
        private bool CheckValue(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d))
                return false;

            return true;
        }

        private bool m_LabMode = false;
        /// <summary>
        /// Write-only. Lab mode charts from the first processed sample in any state, keeps negative
        /// MSTF, skips the chart clear at measurement start and enables the PWM, frequency, TS, TF
        /// and pAbs plots.
        /// </summary>
        public bool LabMode
        {
            set { m_LabMode = value;}
        }

        private bool m_ContinuousMeasurement = false;
        /// <summary>
        /// Besides showing or hiding the label, this value is compared with the device's
        /// continuous_mode flag in the Stable state, where a mismatch sends a command.
        /// </summary>
        public bool ContinuousMeasurement
        {
            set
            {
                m_ContinuousMeasurement = value;
                if (m_ContinuousMeasurement)
                {
                    lblContinous.Visibility = Visibility.Visible;
                }
                else
                {
                    lblContinous.Visibility = Visibility.Hidden;

                }
            }
        }

        private bool m_DeviceConnected = false;
        public bool DeviceConnected
        {
            set { m_DeviceConnected = value; }
        }

        // Values to be calculated /rectified

        private double m_Temp_CON = 0;
        /// <summary>
        /// Write-only channel for CON_Request handlers: Process reads m_Temp_CON right after
        /// raising that event, so if nothing sets it during the call, the previous value is used
        /// again.
        /// </summary>
        public double Temp_CON
        {
            set
            {
                m_Temp_CON = value;
            }
        }

        private double m_Temp_UCON = 0;
        /// <summary>
        /// Result channel for ErwU_CON_Request, read into ErwU_CON.
        /// </summary>
        public double Temp_UCON
        {
            set
            {
                m_Temp_UCON = value;
            }
        }

        private double m_Temp_CONU = 0;
        /// <summary>
        /// Result channel for CONU_Request, read into CONU.
        /// </summary>
        public double Temp_CONU
        {
            set
            {
                m_Temp_CONU = value;
            }
        }

        private double m_Temp_MST = 0;
        /// <summary>
        /// Result channel for MST_Request; it is read after both the MST call and the 60-sample
        /// window call.
        /// </summary>
        public double Temp_MST
        {
            set
            {
                m_Temp_MST = value;
            }
        }

        private double m_Temp_MST_O2 = 0;
        /// <summary>
        /// Result channel for MST_O2_Request, read into MST_O2.
        /// </summary>
        public double Temp_MST_O2
        {
            set
            {
                m_Temp_MST_O2 = value;
            }
        }

        private double m_Temp_UMST = 0;
        /// <summary>
        /// Result channel for ErwU_MST_Request, read into ErwU_MST.
        /// </summary>
        public double Temp_UMST
        {
            set
            {
                m_Temp_UMST = value;
            }
        }

        private double m_Temp_MSTU = 0;
        /// <summary>
        /// Result channel for MSTU_Request, read into MSTU.
        /// </summary>
        public double Temp_MSTU
        {
            set
            {
                m_Temp_MSTU = value;
            }
        }
        #endregion

        #region IMeasurementControl Member
        public CalculatedValues CalcValues
        {
            // Returns the live object that Process rewrites on each charted sample, not a
            // snapshot.
            get { return Device_Calc_Values; }
        }

        /// <summary>
        /// Start replaces this with a new instance, so a MeasurementResult reference taken during
        /// an earlier run keeps that run's values.
        /// </summary>
        private SolidResult m_Results_Solid = new SolidResult();

        public BaseMeasurementResult MeasurementResult
        {
            get { return m_Results_Solid; }
        }

        /// <summary>
        /// Coarse state for the host: Process moves it through Sampling, Ready_To_Start, Recording
        /// and Measurement_Done, and Start and Stop reset it.
        /// </summary>
        private MainInstrumentState m_InstrumentState = default(MainInstrumentState);

        public MainInstrumentState InstrumentState
        {
            get { return m_InstrumentState; }
        }

        public TimeSpan StabilizationTime
        {
            get { return m_StabTime; }
        }

        public TimeSpan MeasurementTime
        {
            get { return m_MeasTime; }
        }

        public string ModuleName
        {
            get { return "Standard"; }
        }

        public string ModuleVersion
        {
            get { return "2.06"; }
        }

        public string MeasurementType
        {
            get { return m_LabMode ? "Labormessung" : "Staubmessung 15 Minuten"; }

        }

        public bool IsRunning
        {
            // True for any DeviceState whose numeric value is above zero, so the enum's ordering
            // decides which states count as running.
            get { return (int)m_State > 0; }
        }

        public void Cleanup()
        {

        }

        public void ChangeCulture(CultureInfo newCulture)
        {
        }

        public void ExternalMeasBtnTrigger(string param)
        {
            // Lets the host switch the plotted series with the same keys the buttons use.
            TogglePlot(param);
        }

        public void Process(MeasurementValues values)
        {
            // Before Start, or after a run has ended, a sample is dropped completely, and
            // RequestLogging is not raised either.
            if (!m_Running)
                return;

            double[] param_values;

            // One timestamp per call, so the state times and the first-value time all agree within
            // a sample.
            var timestamp = DateTime.Now;

            // A null sample skips the copy, but the state machine and charting still run on the
            // values already held.
            if (values != null)
            {
                Device_Measurement_Values.COH = values.COH;
                Device_Measurement_Values.filter_temperature = values.filter_temperature;
                Device_Measurement_Values.flow = values.flow;
                Device_Measurement_Values.flowP = values.flowP;
                Device_Measurement_Values.flowTA = values.flowTA;
                Device_Measurement_Values.frequency = values.frequency;
                Device_Measurement_Values.mStart = values.mStart;
                Device_Measurement_Values.MSTF = values.MSTF;
                Device_Measurement_Values.O2 = values.O2;
                Device_Measurement_Values.pAbs = values.pAbs;
                Device_Measurement_Values.PD = values.PD;
                Device_Measurement_Values.PD_raw = values.PD_raw;
                Device_Measurement_Values.period = values.period;
                Device_Measurement_Values.power = values.power;
                Device_Measurement_Values.PWM = values.PWM;
                Device_Measurement_Values.ref_temperature = values.ref_temperature;
                Device_Measurement_Values.socket_temperature = values.socket_temperature;
                Device_Measurement_Values.Status = values.Status;
                Device_Measurement_Values.TA = values.TA;
                // Volume only ever rises, and Start resets it to 0. For example, with 12.5 stored,
                // an incoming 3.0 is ignored and 12.7 is taken.
                if (values.Vol > Device_Measurement_Values.Vol)
                    Device_Measurement_Values.Vol = values.Vol;
                // only update this value if current volume is higher than last volume to prevent sudden volume resets
            }

            // Catch the case where the flow/MST compensation results in a negative mSt. This should not happen, but it does.
            // We catch this case and set mSt to 0 for now.
            if (!m_LabMode)
            {
                // Lab mode keeps negative readings for display and charting.
                if (Device_Measurement_Values.MSTF < 0)
                {
                    Device_Measurement_Values.MSTF = 0;
                }
            }

            // goto case lets one sample fall through several states, so on the sample that starts
            // sampling the stabilization time is computed straight away as zero.
            switch (m_State)
            {
                case DeviceState.Idle:
                    // Sampling counts as started only when all three hold: the sampling_started
                    // flag, flow above 1 and PWM above 10.
                    if ((Device_Measurement_Values.Status & (uint)SM500_Flags.sampling_started) != 0 && Device_Measurement_Values.flow > 1 && Device_Measurement_Values.PWM > 10) // check if sampling started
                    {
                        tbDisplayTime.Text = Application.Current.Resources["timeTitle_Stab"].ToString();
                        m_StabilizationStartTime = timestamp;
                        m_State = DeviceState.Stabilization;

                        m_InstrumentState = MainInstrumentState.Sampling;

                        goto case DeviceState.Stabilization;
                    }
                    else if ((Device_Measurement_Values.Status & (uint)SM500_Flags.stabilization_complete) != 0) // check if stabilization time already completed
                    {
                        // The device may already report stabilization complete, for example when
                        // the control starts mid-session, so the Stabilization phase is skipped.
                        m_State = DeviceState.Stable;

                        m_InstrumentState = MainInstrumentState.Ready_To_Start;

                        goto case DeviceState.Stable;
                    }
                    break;
                case DeviceState.Stabilization:
                    m_StabTime = timestamp.Subtract(m_StabilizationStartTime);
                    // TimeSpan.Hours runs from 0 to 23, so whole days are not shown in this
                    // hh:mm:ss text.
                    btn_Time.Content = string.Format("{0:00}:{1:00}:{2:00}", m_StabTime.Hours, m_StabTime.Minutes, m_StabTime.Seconds);

                    if ((Device_Measurement_Values.Status & (uint)SM500_Flags.stabilization_complete) != 0) // check if stabilization time completed
                    {
                        m_State = DeviceState.Stable;

                        m_InstrumentState = MainInstrumentState.Ready_To_Start;

                        goto case DeviceState.Stable;
                    }
                    else if (Device_Measurement_Values.flow < 1 && Device_Measurement_Values.PWM < 10)
                    {
                        // Falls back to Idle only when both flow and PWM have dropped; one of them
                        // low on its own keeps stabilizing.
                        m_InstrumentState = MainInstrumentState.Idle;
                        m_State = DeviceState.Idle;
                    }

                    break;
                case DeviceState.Stable:
                    // Checked on every sample in Stable, so the command is sent again each time
                    // until the device flag matches the setting.
                    if (m_ContinuousMeasurement && (Device_Measurement_Values.Status & (uint)SM500_Flags.continuous_mode) == 0) 
                    {
                        // Need to start continous mode
                        if (RequestCommand != null)
                        {
                            RequestCommand(this, new InstrumentControlEventArgs(ControlCommand.continuous_measurement, 0x01));
                        }
                    }
                    else if (!m_ContinuousMeasurement && (Device_Measurement_Values.Status & (uint)SM500_Flags.continuous_mode) != 0)
                    {
                        // Need to stop continous mode
                        if (RequestCommand != null)
                        {
                            RequestCommand(this, new InstrumentControlEventArgs(ControlCommand.continuous_measurement, 0x00));
                        }
                    }

                    // The measurement_mode flag is what starts recording; the switch to Measuring
                    // happens only here.
                    if ((Device_Measurement_Values.Status & (uint)SM500_Flags.measurement_mode) != 0) // check if measurement mode was started
                    {
                        if (!m_LabMode)
                        {
                            // Removes points charted before recording began, so the non-lab chart
                            // starts at the start of the measurement.
                            ClearChart();
                        }

                        tbDisplayTime.Text = Application.Current.Resources["timeTitle_Measure"].ToString();

                        m_MeasurementStartTime = timestamp;

                        // ReportMeasurementStart and RequestLoggingStart fire exactly once per
                        // run, on this transition.
                        if (ReportMeasurementStart != null)
                            ReportMeasurementStart(this, new EventArgs());

                        if (RequestLoggingStart != null)
                            RequestLoggingStart(this, new BooleanEventArgs(false));

                        m_ChartRunning = true;
                        // Records on the result whether this run was continuous.
                        m_Results_Solid.IsContinuousMeasurement = m_ContinuousMeasurement;

                        m_State = DeviceState.Measuring;

                        m_InstrumentState = MainInstrumentState.Recording;

                        goto case DeviceState.Measuring;
                    }
                    else if ((Device_Measurement_Values.Status & (uint)SM500_Flags.stabilization_complete) == 0) // check if sampling stop
                    {
                        // Losing stabilization_complete while waiting means sampling has stopped,
                        // so the machine returns to Idle.
                        m_State = DeviceState.Idle;
                        m_InstrumentState = MainInstrumentState.Idle;
                    }
                    break;
                case DeviceState.Measuring:
                    m_MeasTime = timestamp.Subtract(m_MeasurementStartTime);
                    btn_Time.Content = string.Format("{0:00}:{1:00}:{2:00}", m_MeasTime.Hours, m_MeasTime.Minutes,
                                                     m_MeasTime.Seconds);

                    // When the device clears measurement_mode, the run is ended at the bottom of
                    // this call, after this last sample has been charted.
                    if ((Device_Measurement_Values.Status & (uint)SM500_Flags.measurement_mode) == 0) // check if measurement mode has ended
                    {
                        if (!m_HasMeasurementEnded)
                        {
                            m_HasMeasurementEnded = true;
                        }

                        m_State = DeviceState.Idle;
                    }
                    break;

            }

            // Non-lab charting is limited to the time from entering Measuring until the run ends.
            if (m_ChartRunning || m_LabMode)
            {
                // The first charted sample fixes the result's Time and unlocks the non-lab MSTF
                // display.
                if (!m_HasValues)
                {
                    m_HasValues = true;
                    m_ReportMeasurementStartTime = timestamp;
                }

                O2_Average_Memory.Add(Device_Measurement_Values.O2);
                CO_Average_Memory.Add(Device_Measurement_Values.COH);

                // O2 is averaged to one decimal and CO to whole numbers; for example, O2 samples
                // 20.9, 21.0 and 20.8 average to 20.9.
                m_O2_Average = Math.Round(O2_Average_Memory.Average(), 1);
                m_CO_Average = Math.Round(CO_Average_Memory.Average(), 0);

                Device_Calc_Values.O2_AVG = m_O2_Average;
                Device_Calc_Values.COH_AVG = m_CO_Average;

                // A single NaN O2 reading makes the average NaN from then on, and this branch then
                // plots and shows 0.
                if (CheckValue(m_O2_Average))
                {
                    SeriesCollection[(int)ChartType.O2_Avg].Add(Math.Round(m_O2_Average, 1));
                    btn_O2_Avg.Content = string.Format(m_CurrentCulture, "{0:0.0} %", m_O2_Average);
                }
                else
                {
                    SeriesCollection[(int)ChartType.O2_Avg].Add(0);
                    btn_O2_Avg.Content = string.Format(m_CurrentCulture, "{0:0.0} %", 0);
                }

                // calculate corrected values from linear fits ( O2/CO concentration)

                param_values = new double[2] { Device_Measurement_Values.COH, Device_Measurement_Values.O2 };
                // Each request is followed immediately by reading its m_Temp_* field, so handlers
                // must answer within the event call.
                CON_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.CON = m_Temp_CON;

                param_values = new double[2] { m_CO_Average, m_O2_Average };
                CON_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.CON_AVG = m_Temp_CON;

                // calculate standard deviation (1a) uncertainty

                param_values = new double[1] { Device_Calc_Values.CON_AVG };
                // Order matters: ErwU_CON is computed from CON_AVG, and CONU needs both CON_AVG
                // and the ErwU_CON just read.
                ErwU_CON_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.ErwU_CON = m_Temp_UCON;

                param_values = new double[2] { Device_Calc_Values.CON_AVG, Device_Calc_Values.ErwU_CON };

                CONU_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.CONU = m_Temp_CONU;

                // calculate corrected values (MST)

                param_values = new double[2] { Device_Measurement_Values.MSTF, Device_Measurement_Values.Vol };
                // Corrected dust mass from the raw MSTF and the accumulated volume.
                MST_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.MST = m_Temp_MST;

                // calculate corrected values (MST) and O2 correction

                param_values = new double[3] { Device_Measurement_Values.MSTF, m_O2_Average, Device_Measurement_Values.Vol };
                // The O2 correction uses the running O2 average, not the instantaneous reading.
                MST_O2_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.MST_O2 = m_Temp_MST_O2;

                // calculate standard deviation (1a) uncertainty

                param_values = new double[1] { Device_Calc_Values.MST_O2 };
                // The MST uncertainty chain starts from MST_O2, not from MST.
                ErwU_MST_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.ErwU_MST = m_Temp_UMST;

                param_values = new double[2] { Device_Calc_Values.MST_O2, Device_Calc_Values.ErwU_MST };

                MSTU_Request(this, new ValueRequestEventArgs(param_values));

                Device_Calc_Values.MSTU = m_Temp_MSTU;

                // store current values
                SeriesCollection[(int)ChartType.MSTF].Add(Device_Measurement_Values.MSTF);

                // Derived values are plotted divided by 1000; for example, an MST of 2500 is
                // plotted as 2.5.
                if (CheckValue(Device_Calc_Values.MST))
                    SeriesCollection[(int) ChartType.MST].Add(Device_Calc_Values.MST/1000);
                else
                    SeriesCollection[(int) ChartType.MST].Add(0);

                if (CheckValue(Device_Calc_Values.MST_O2))
                    SeriesCollection[(int) ChartType.MST_O2].Add(Device_Calc_Values.MST_O2/1000);
                else
                    SeriesCollection[(int) ChartType.MST_O2].Add(0);

                SeriesCollection[(int)ChartType.O2].Add(Device_Measurement_Values.O2);
                SeriesCollection[(int)ChartType.COV].Add(Device_Measurement_Values.COH);

                if (CheckValue(Device_Calc_Values.CON))
                    SeriesCollection[(int) ChartType.CON].Add(Device_Calc_Values.CON/1000);
                else
                    SeriesCollection[(int) ChartType.CON].Add(0);

                if (CheckValue(Device_Calc_Values.CON_AVG))
                {
                    // Rounded to a whole number before scaling, so a CON_AVG of 1234.6 is plotted
                    // as 1.235, while the button shows CON_AVG/1000 to three decimals.
                    SeriesCollection[(int) ChartType.COV_Avg].Add(Math.Round(Device_Calc_Values.CON_AVG)/1000);
                    btn_CON_Avg.Content = string.Format(m_CurrentCulture, "{0:0.000} g/m3", Device_Calc_Values.CON_AVG / 1000);
                }
                else
                {
                    SeriesCollection[(int)ChartType.COV_Avg].Add(0);
                    btn_CON_Avg.Content = "---";
                }

                SeriesCollection[(int)ChartType.Flow].Add(Device_Measurement_Values.flow);
                SeriesCollection[(int)ChartType.TA].Add(Device_Measurement_Values.TA);
                SeriesCollection[(int)ChartType.PD].Add(Device_Measurement_Values.PD);

                

                // calculate 60 sec window filter for MST indicator
                m_MST30.Add(Device_Measurement_Values.MSTF);
                // Keeps at most 60 entries; the newest is at the end and the oldest at index 0.
                if (m_MST30.Count > 60)
                {
                    m_MST30.RemoveAt(0);
                }

                m_Flow30.Add(Device_Measurement_Values.flow);
                if (m_Flow30.Count > 60)
                {
                    m_Flow30.RemoveAt(0);
                }

                // The first value is the MSTF rise across the window, newest minus oldest; the
                // second divides the flow sum by 60, so with a full window of flows summing to 120
                // it is 2.0.
                param_values = new double[2] {m_MST30[m_MST30.Count - 1] - m_MST30[0], m_Flow30.Sum()/60};
                MST_Request(this, new ValueRequestEventArgs(param_values));

                // This overwrites m_Temp_MST after MST was already stored, so
                // Device_Calc_Values.MST keeps the earlier result.
                m_MST30_Value = m_Temp_MST;
                Device_Calc_Values.MST30 = m_MST30_Value;

                // Rounded to three decimals, then scaled by 1000 like the other MST series.
                if (CheckValue(m_MST30_Value))
                    SeriesCollection[(int) ChartType.MST30].Add(Math.Round(m_MST30_Value, 3)/1000);
                else
                    SeriesCollection[(int) ChartType.MST30].Add(0);

                if (DisplayMST30)
                {
                    MST_Display = m_MST30_Value;
                }
                else
                {
                    MST_Display = Device_Calc_Values.MST;
                }
                        

                // These series get points only in lab mode, so outside it they stay empty.
                if (m_LabMode)
                {

                    SeriesCollection[(int) ChartType.PWM].Add(Device_Measurement_Values.PWM);
                    SeriesCollection[(int)ChartType.Frequency].Add(Device_Measurement_Values.frequency);
                    SeriesCollection[(int) ChartType.TS].Add(Device_Measurement_Values.socket_temperature);
                    SeriesCollection[(int) ChartType.TF].Add(Device_Measurement_Values.filter_temperature);
                    SeriesCollection[(int) ChartType.PAbs].Add(Device_Measurement_Values.pAbs);
                }

                GetCurrentResults();

                // The bottom-axis step is recomputed from the point count on each charted sample.
                MeasurementTeeChart.Axes.Bottom.MinAxisIncrement = SetTimeAxisIncrement();

            }

            // Raised on every processed sample while running, including the Idle, Stabilization
            // and Stable phases.
            if (RequestLogging != null)
                RequestLogging(this, new EventArgs());

            // Run end caused by the device: Process stops accepting samples, the state becomes
            // Measurement_Done, both stop events fire and the flag is cleared for the next Start.
            if (m_HasMeasurementEnded)
            {
                m_ChartRunning = false;
                m_Running = false;
                m_InstrumentState = MainInstrumentState.Measurement_Done;

                if (ReportMeasurementStop != null)
                    ReportMeasurementStop(this, new EventArgs());
                if (RequestLoggingStop != null)
                    RequestLoggingStop(this, new EventArgs());
                m_HasMeasurementEnded = false;
            }
        }

        /// <summary>
        /// Picks a step from the point count in the series at index 0, using its leading digit: 10
        /// or fewer points give 1; 75 gives power 1 and digit 7, so 5; 350 gives power 2 and digit
        /// 3, so 25; 1800 gives power 3 and digit 1, so 100.
        /// </summary>
        private double SetTimeAxisIncrement()
        {
            int count = SeriesCollection[0].Count;

            // dynamically increment scale by 10% of the number of points

            double minincrement = 1;

            if (count > 10)
            {
                int power = (int)Math.Floor(Math.Log10(count));
                int div = (int)Math.Floor(count / Math.Pow(10, power));

                if (div < 2)
                {
                    minincrement = 1 * Math.Pow(10, power - 1);
                }
                else if (div < 5)
                {
                    minincrement = 2.5 * Math.Pow(10, power - 1);
                }
                else
                {
                    minincrement = 5 * Math.Pow(10, power - 1);
                }
            }

            return minincrement;
        }

        /// <summary>
        /// Manual stop: it does nothing unless a run is active, raises ReportMeasurementStop unless
        /// an end is already flagged, does not raise RequestLoggingStop, and resets InstrumentState
        /// to its default.
        /// </summary>
        public void Stop()
        {
            if (m_Running)
            {
                m_Running = false;

                // process measurement end

                if (!m_HasMeasurementEnded)
                {
                    m_HasMeasurementEnded = true;

                    if (ReportMeasurementStop != null)
                        ReportMeasurementStop(this, new EventArgs());
                }

                m_InstrumentState = default(MainInstrumentState);
            }
        }

        /// <summary>
        /// Must be called before Process accepts any sample; it resets every per-run buffer, time
        /// and flag and puts the state machine back to Idle.
        /// </summary>
        public void Start()
        {
            ClearChart();
            // Needed because Process only ever raises Vol, so without this reset the previous
            // run's volume would carry over.
            Device_Measurement_Values.Vol = 0;
            m_Running = true;
            m_HasValues = false;
            // A fresh result object, which is why the TA and PD capture marks below are reset as
            // well.
            m_Results_Solid = new SolidResult();

            tbContextTA.Text = Application.Current.Resources["context_Store"].ToString();
            tbContextPD.Text = Application.Current.Resources["context_Store"].ToString();
            CheckMark_TA_Valid.Visibility = Visibility.Collapsed;
            CheckMark_PD_Valid.Visibility = Visibility.Collapsed;
            // Rebinds the value buttons; btn_mSt binds to this control so that it follows
            // MST_Display.
            SetDataContext();

            m_MST30.Clear();
            m_Flow30.Clear();
            m_MST30_Value = 0;

            O2_Average_Memory.Clear();
            CO_Average_Memory.Clear();
            m_O2_Average = 0;
            m_CO_Average = 0;

            m_HasMeasurementEnded = false;
            m_State = DeviceState.Idle;

            m_ReportMeasurementStartTime = DateTime.MinValue;
            m_StabilizationStartTime = DateTime.MinValue;
            m_MeasurementStartTime = DateTime.MinValue;

            m_StabTime = TimeSpan.Zero;
            m_MeasTime = TimeSpan.Zero;

            tbDisplayTime.Text = Application.Current.Resources["timeTitle_Stab"].ToString();
            btn_Time.Content = "00:00:00";

            m_InstrumentState = MainInstrumentState.Idle;
        }

        private void SetDataContext()
        {
            // Raw readings bind to the measurement copy, corrected values to the calculated set,
            // and the MST button to this control.
            btn_O2.DataContext = Device_Measurement_Values;
            btn_COV.DataContext = Device_Measurement_Values;
            btn_Flow.DataContext = Device_Measurement_Values;
            btn_Vol.DataContext = Device_Measurement_Values;
            btn_TA.DataContext = Device_Measurement_Values;
            btn_PD.DataContext = Device_Measurement_Values;
            btn_mSt.DataContext = this;
            btn_mSt_O2.DataContext = Device_Calc_Values;
            btn_CON.DataContext = Device_Calc_Values;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Maps a key to a series, an axis title resource and a minimum axis step. Unknown keys are
        /// ignored, and the lab-only keys do nothing outside lab mode. "MST" follows DisplayMST30,
        /// and "Vols" shows the flow series.
        /// </summary>
        private void TogglePlot(string param)
        {
            switch (param)
            {
                case "TA":
                    SetSeries(ChartType.TA, Application.Current.Resources["plotTitle_TA"].ToString(), 0.1);
                    currentSeries = Application.Current.Resources["PlotExportName_TA"].ToString();
                    break;
                case "PD":
                    SetSeries(ChartType.PD, Application.Current.Resources["plotTitle_PD"].ToString(), 1);
                    currentSeries = Application.Current.Resources["PlotExportName_PD"].ToString();
                    break;
                case "O2":
                    SetSeries(ChartType.O2, Application.Current.Resources["plotTitle_O2"].ToString(), 0.1);
                    currentSeries = Application.Current.Resources["PlotExportName_O2"].ToString();
                    break;
                case "COV":
                    SetSeries(ChartType.COV, Application.Current.Resources["plotTitle_COv"].ToString(), 10);
                    currentSeries = Application.Current.Resources["PlotExportName_COV"].ToString();
                    break;
                case "CON":
                    SetSeries(ChartType.CON, Application.Current.Resources["plotTitle_COn"].ToString(), 0.01);
                    currentSeries = Application.Current.Resources["PlotExportName_CON"].ToString();
                    break;
                case "O2_Avg":
                    SetSeries(ChartType.O2_Avg, Application.Current.Resources["plotTitle_O2_Avg"].ToString(), 0.1);
                    currentSeries = Application.Current.Resources["PlotExportName_O2_Avg"].ToString();
                    break;
                case "CO_Avg":
                    // The CO_Avg key plots the COV_Avg series but exports under the CON_Avg name.
                    SetSeries(ChartType.COV_Avg, Application.Current.Resources["plotTitle_CO_Avg"].ToString(), 10);
                    currentSeries = Application.Current.Resources["PlotExportName_CON_Avg"].ToString();
                    break;
                case "MSTF":
                    SetSeries(ChartType.MSTF, Application.Current.Resources["plotTitle_MSTF"].ToString(), 0.01);
                    currentSeries = Application.Current.Resources["PlotExportName_MSTF"].ToString();
                    break;
                case "MST":
                    if (DisplayMST30)
                    {
                        SetSeries(ChartType.MST30, Application.Current.Resources["plotTitle_MST30"].ToString(), 0.001);
                        currentSeries = Application.Current.Resources["PlotExportName_MST30"].ToString();
                    }
                    else
                    {
                        SetSeries(ChartType.MST, Application.Current.Resources["plotTitle_MST"].ToString(), 0.001);
                        currentSeries = Application.Current.Resources["PlotExportName_MST"].ToString();
                    }
                    break;
                case "MST_O2":
                    SetSeries(ChartType.MST_O2, Application.Current.Resources["plotTitle_MST_O2"].ToString(), 0.001);
                    currentSeries = Application.Current.Resources["PlotExportName_MST_O2"].ToString();
                    break;
                case "Vols":
                    SetSeries(ChartType.Flow, Application.Current.Resources["plotTitle_Flow"].ToString(), 0.1);
                    currentSeries = Application.Current.Resources["PlotExportName_Flow"].ToString();
                    break;
                case "PWM":
                    if (m_LabMode)
                    {
                        SetSeries(ChartType.PWM, Application.Current.Resources["plotTitle_PWM"].ToString(), 10);
                        currentSeries = Application.Current.Resources["PlotExportName_PWM"].ToString();
                    }
                    break;
                case "frequency":
                    if (m_LabMode)
                    {
                        SetSeries(ChartType.Frequency, Application.Current.Resources["plotTitle_f"].ToString(), 0.001);
                        currentSeries = Application.Current.Resources["PlotExportName_Freq"].ToString();
                    }
                    break;
                case "TS":
                    if (m_LabMode)
                    {
                        SetSeries(ChartType.TS, Application.Current.Resources["plotTitle_TS"].ToString(), 0.1);
                        currentSeries = Application.Current.Resources["PlotExportName_TS"].ToString();
                    }
                    break;
                case "TF":
                    if (m_LabMode)
                    {
                        SetSeries(ChartType.TF, Application.Current.Resources["plotTitle_TF"].ToString(), 0.1);
                        currentSeries = Application.Current.Resources["PlotExportName_TF"].ToString();
                    }
                    break;
                case "pAbs":
                    if (m_LabMode)
                    {
                        SetSeries(ChartType.PAbs, Application.Current.Resources["plotTitle_pAbs"].ToString(), 1);
                        currentSeries = Application.Current.Resources["PlotExportName_pAbs"].ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the key from the clicked button's CommandParameter and marks the event handled
        /// even when no button or key was found.
        /// </summary>
        private void MeasBtnClick(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as Button;

            if (item != null)
            {
                var param = item.CommandParameter as string;

                if (!string.IsNullOrEmpty(param))
                {
                    TogglePlot(param);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// "0" selects the plain MST plot and "1" the 60-sample window. Both also switch
        /// MST_Display's source and keep the two menu checkmarks exclusive; other values change
        /// nothing.
        /// </summary>
        private void ToggleMSTMean(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as MenuItem;

            if (item != null)
            {
                var param = item.CommandParameter as string;

                if (!string.IsNullOrEmpty(param))
                {
                    switch (param)
                    {
                        case "0":
                            SetSeries(ChartType.MST, Application.Current.Resources["plotTitle_MST"].ToString(), 0.001);
                            currentSeries = Application.Current.Resources["PlotExportName_MST"].ToString();
                            DisplayMST30 = false;
                            ContextMST.IsChecked = true;
                            ContextMSTMean.IsChecked = false;
                            break;
                        case "1":
                            SetSeries(ChartType.MST30, Application.Current.Resources["plotTitle_MST30"].ToString(), 0.001);
                            currentSeries = Application.Current.Resources["PlotExportName_MST30"].ToString();
                            DisplayMST30 = true;
                            ContextMST.IsChecked = false;
                            ContextMSTMean.IsChecked = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empties every series but leaves the averages and windows untouched, so a manual clear
        /// does not restart the calculated values.
        /// </summary>
        private void ClearChart()
        {
            for (int i = 0; i < Enum.GetNames(typeof (ChartType)).Length; i++)
            {
                SeriesCollection[i].Clear();
            }
        }

        private void ClearDiagram(object sender, RoutedEventArgs e)
        {
            ClearChart();
        }

        /// <summary>
        /// Copies the latest values into the result on every charted sample, so it always describes
        /// the most recent sample. O2 and COv hold the running averages, and COn the averaged
        /// corrected CO.
        /// </summary>
        private void GetCurrentResults()
        {
            if (m_HasValues)
            {
                m_Results_Solid.mstf = Device_Measurement_Values.MSTF;
                m_Results_Solid.mst = Device_Calc_Values.MST;
                m_Results_Solid.mst_O2 = Device_Calc_Values.MST_O2;
                m_Results_Solid.erwU_mst = Device_Calc_Values.ErwU_MST;
                m_Results_Solid.mstU = Device_Calc_Values.MSTU;
                m_Results_Solid.O2 = m_O2_Average;
                m_Results_Solid.COv = m_CO_Average;
                m_Results_Solid.COn = Device_Calc_Values.CON_AVG;
                m_Results_Solid.erwU_CO = Device_Calc_Values.ErwU_CON;
                m_Results_Solid.COnU = Device_Calc_Values.CONU;
                m_Results_Solid.Vol = Device_Measurement_Values.Vol;
                m_Results_Solid.DurationTimeSpan = m_MeasTime;
                m_Results_Solid.Time = m_ReportMeasurementStartTime;

                // Marked valid as soon as any value has been charted; nothing here sets it back to
                // false.
                if (!m_Results_Solid.MeasurementValid)
                    m_Results_Solid.MeasurementValid = true;
            }
        }

        /// <summary>
        /// "TA" and "PD" store the current reading into the result and show it in the menu, with TA
        /// to 0.1 °C and PD to whole Pa. The reset keys store NaN and hide the checkmark.
        /// </summary>
        private void SetTAPD_Click(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as MenuItem;

            if (item != null)
            {
                var param = item.CommandParameter as string;

                if (!string.IsNullOrEmpty(param))
                {
                    switch (param)
                    {
                        case "TA":
                            m_Results_Solid.TA = Device_Measurement_Values.TA;
                            tbContextTA.Text = string.Format(m_CurrentCulture, "{0} ({1:0.0} °C)", Application.Current.Resources["context_Store"].ToString(), Device_Measurement_Values.TA);
                            CheckMark_TA_Valid.Visibility = Visibility.Visible;
                            break;
                        case "PD":
                            m_Results_Solid.PD = Device_Measurement_Values.PD;
                            tbContextPD.Text = string.Format(m_CurrentCulture, "{0} ({1:0} Pa)", Application.Current.Resources["context_Store"].ToString(), Device_Measurement_Values.PD);
                            CheckMark_PD_Valid.Visibility = Visibility.Visible;
                            break;
                        case "ResetTA":
                            m_Results_Solid.TA = Double.NaN;
                            tbContextTA.Text =Application.Current.Resources["context_Store"].ToString();
                            CheckMark_TA_Valid.Visibility = Visibility.Collapsed;
                            break;
                        case "ResetPD":
                            m_Results_Solid.PD = Double.NaN;
                            tbContextPD.Text = Application.Current.Resources["context_Store"].ToString();
                            CheckMark_PD_Valid.Visibility = Visibility.Collapsed;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the white theme only for the export, then restores black. The name is the
        /// current time as yyyy-MM-dd_HH-mm-ss, an underscore and currentSeries. The stream is
        /// passed to the handler and not disposed here.
        /// </summary>
        private void SaveGraphics(object sender, RoutedEventArgs e)
        {
            SetChartWhite();

            MemoryStream stream = new MemoryStream();
            MeasurementTeeChart.Export.Image.PNG.Save(stream);

            string fn = string.Format("{0:yyyy-MM-dd_HH-mm-ss}_{1}", DateTime.Now, currentSeries);

            if(SendChartImageStream != null)
                SendChartImageStream(this, new StreamEventArtgs(stream, fn));

            SetChartBlack();
        }

        #endregion

    }
}
