using System;

namespace SM500Lib
{
    /// <summary>
    /// The instrument's status word (MeasurementValues.Status).
    /// </summary>
    [Flags]
    public enum SM500_Flags : uint
    {
        sampling_started = 1U << 4,
        measurement_mode = 1U << 5,
        continuous_mode = 1U << 11,
        stabilization_complete = 1U << 18,
    }
}
