namespace StandardMeasurementControl
{
    public enum ChartType
    {
        MSTF,
        MST,
        MST30,
        MST_O2,
        O2,
        O2_Avg,
        COV,//CO as measured (COH)
        COV_Avg,
        CON,//CO from the host's fit (CalcValues.CON)
        PD,//differential pressure
        TA,//temperature in °C
        Flow,
        PWM,
        Frequency,
        TS,//socket temperature
        TF,//filter temperature
        PAbs,//absolute pressure
    }
}
