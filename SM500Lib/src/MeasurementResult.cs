using System;

namespace SM500Lib
{
    /// <summary>
    /// What every measurement module reports of a run.
    /// </summary>
    public class BaseMeasurementResult
    {
        public bool MeasurementValid { get; set; }
        public DateTime Time { get; set; }
        public TimeSpan DurationTimeSpan { get; set; }
        public bool IsContinuousMeasurement { get; set; }
    }

    /// <summary>
    /// The result of a dust (solid) measurement. TA and PD start as NaN, which means "not stored".
    /// </summary>
    public class SolidResult : BaseMeasurementResult
    {
        public double mstf { get; set; }
        public double mst { get; set; }
        public double mst_O2 { get; set; }
        public double erwU_mst { get; set; }
        public double mstU { get; set; }
        public double O2 { get; set; }
        public double COv { get; set; }
        public double COn { get; set; }
        public double erwU_CO { get; set; }
        public double COnU { get; set; }
        public double Vol { get; set; }
        public double TA { get; set; } = Double.NaN;
        public double PD { get; set; } = Double.NaN;
    }
}
