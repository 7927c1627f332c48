namespace SM500
{
  // cells of the web server's table, in the order of the "?id=1" answer. Placeholders are replaced
  // in this order with a plain string replace, so a name that begins a longer one comes after it.
  public enum WebServerTable
  {
    InfoString1,
    InfoString2,
    MSTavg_30,
    MSTavg,
    MSTcorr,
    MST,
    O2avg,
    O2ref,
    O2,
    COHavg,
    COH,
    CONavg,
    CON,
    Volume,
    Flow,
    TA,
    PD,
    Freq,
    Tsocket,
    Tfilter,
    Pamb,
    Fan,
    FO,
    SerialNumber,
    WarningMsg,
    WarningColor,
    Status
  }

  // index into the web server's ColorTable
  public enum WarningColor
  {
    Red,
    Yellow,
    Green,
    Blue
  }
}
