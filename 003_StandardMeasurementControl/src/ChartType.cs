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
        COV,//смесь
        COV_Avg,
        CON,//концентратометр
        PD,//перепад
        TA,//атмосферное давление
        Flow,
        PWM,
        Frequency,
        TS,//температура
        TF,//температура факела
        PAbs,//Абсолютное давление
    }
}
