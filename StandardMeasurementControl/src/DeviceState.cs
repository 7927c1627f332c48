/*
 * Names four device states, numbered 0 to 3 in declared order.
 */
namespace StandardMeasurementControl
{
    public enum DeviceState
    {
        Idle,
        Stabilization,
        Stable,
        Measuring,
    }
}
