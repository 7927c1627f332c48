using System;
using System.Globalization;

namespace SM500Lib
{
    /// <summary>
    /// A measurement module driven by the host program: it takes the instrument's samples through
    /// Process and reports its state, its calculated values and its result.
    /// </summary>
    public interface IMeasurementControl
    {
        CalculatedValues CalcValues { get; }
        BaseMeasurementResult MeasurementResult { get; }
        MainInstrumentState InstrumentState { get; }
        TimeSpan StabilizationTime { get; }
        TimeSpan MeasurementTime { get; }
        string ModuleName { get; }
        string ModuleVersion { get; }
        string MeasurementType { get; }
        bool IsRunning { get; }

        void Cleanup();
        void ChangeCulture(CultureInfo newCulture);
        void ExternalMeasBtnTrigger(string param);
        void Process(MeasurementValues values);
        void Stop();
        void Start();
    }

    /// <summary>
    /// Idle comes first, because Stop sets default(MainInstrumentState).
    /// </summary>
    public enum MainInstrumentState
    {
        Idle,
        Sampling,
        Ready_To_Start,
        Recording,
        Measurement_Done,
    }
}
