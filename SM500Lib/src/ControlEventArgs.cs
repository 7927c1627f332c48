using System;

namespace SM500Lib
{
    public delegate void BooleanEventHandler(object sender, BooleanEventArgs e);
    public delegate void InstrumentControlEventHandler(object sender, InstrumentControlEventArgs e);
    public delegate void ValueRequestEventHandler(object sender, ValueRequestEventArgs e);
    public delegate void BitmapEventHandler(object sender, BitmapEventArgs e);
    public delegate void ImageStreamEventHandler(object sender, StreamEventArtgs e);

    public enum ControlCommand
    {
        continuous_measurement,
    }

    public class BooleanEventArgs : EventArgs
    {
        public BooleanEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set; }
    }

    /// <summary>
    /// A command for the instrument and its argument, e.g. continuous_measurement with 1 (on) or
    /// 0 (off).
    /// </summary>
    public class InstrumentControlEventArgs : EventArgs
    {
        public InstrumentControlEventArgs(ControlCommand command, byte value)
        {
            Command = command;
            Value = value;
        }

        public ControlCommand Command { get; private set; }
        public byte Value { get; private set; }
    }

    /// <summary>
    /// The input values of a calculation that the host carries out.
    /// </summary>
    public class ValueRequestEventArgs : EventArgs
    {
        public ValueRequestEventArgs(double[] values)
        {
            Values = values;
        }

        public double[] Values { get; private set; }
    }
}
