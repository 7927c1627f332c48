/*
 * Serves one HTML page, or a '|'-separated value line for "?id=1", from an HttpListener. The
 * constructor loads the template and an optional header image from embedded resources and sets
 * CanEnable. CreateTable and GetTable fill ValueTable, replace the template's placeholders with
 * it, and store the results in the static HttpResponse and HttpMeasReasponse strings.
 * HandleRequest sends those strings on listener callbacks while the table builders keep replacing
 * them. The host's call order is InitServer, CreateTable and StartServer, then GetTable for each
 * sample, and StopServer at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Net;
using System.IO;
using SM500Lib;

namespace SM500
{
  public class WebServer
  {
    private HttpListener m_Listener = null;
    private string m_Template = String.Empty;
    /// <summary>
    /// Static, so all instances share them. HandleRequest only reads them, and the builders only
    /// swap in whole new strings.
    /// </summary>
    private static string HttpResponse = String.Empty;
    private static string HttpMeasReasponse = String.Empty;

    private UnmanagedMemoryStream m_HeaderImageStream = null;
    /// <summary>
    /// Indexed by WarningColor, so the order must stay Red, Yellow, Green, Blue.
    /// </summary>
    private string[] ColorTable = new string[] {"#ED1B2F", "#FFCC00", "#8DC63F", "#0072bC"};

    public string[] ValueTable
    {
      get { return m_ValueTable; }
      set { m_ValueTable = value; }
    }

    public bool CanEnable
    {
      get { return m_CanEnable; }
    }

    public bool IsRunning
    {
      get { return m_IsRunning; }
    }

    private bool m_CanEnable = false;
    private string[] m_ValueTable;
    private bool m_IsRunning = false;

    // some additional information on the webserver
    public double? O2Ref
    {
      get { return m_O2Ref; }
      set { m_O2Ref = value; }
    }

    public double? FilterOffset
    {
      get { return m_FilterOffset; }
      set { m_FilterOffset = value; }
    }

    public UInt16? SerialNumber
    {
      get { return m_SerialNumber; }
      set { m_SerialNumber = value; }
    }

    private double? m_O2Ref = null;
    private double? m_FilterOffset = null;
    private UInt16? m_SerialNumber = null;

    public WebServer()
    {
      // resize value table 
      m_ValueTable = new string[Enum.GetNames(typeof(WebServerTable)).Length];
      // One cell per WebServerTable member. A cell shows "---" until a value is written.
      for(int i = 0; i < m_ValueTable.Length; i++)
      {
        m_ValueTable[i] = "---";
      }
      
      try
      {
        // get web server template file from resources
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

        // create a reader to resource
        StreamReader sr = new StreamReader(asm.GetManifestResourceStream("SM500.WebServerTemplate.htm"));

        try
        {
          // The header image is optional. The "as" cast also gives null when the stream is of
          // another type.
          m_HeaderImageStream = asm.GetManifestResourceStream("SM500.WebServerHeaderImage.jpg") as UnmanagedMemoryStream;
        }
        catch
        {
          m_HeaderImageStream = null;
        }

        // read out resource
        m_Template = sr.ReadToEnd();

        // release handle
        sr.Close();

        // template is valid => we can start our webserver
        m_CanEnable = true;
      }
      catch(Exception)
      {
        m_CanEnable = false;
      }
    }

    // returns the local IP-Address
    public string InitServer()
    {
      string localAddress = "---";
      try
      {
        if(CanEnable)
        {
          // Returns the first IPv4 address. "Local" means the host has none, and "---" means
          // CanEnable was false or the lookup threw.
          IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
          localAddress = "Local";

          // determine first IP of type Internetwork
          foreach(IPAddress ip in ips)
          {
            if(ip.AddressFamily.ToString() == "InterNetwork") // HttpListener needs an IPv4-Address
            {
              localAddress = ip.ToString();
              break;
            }
          }
        }
      }
      catch(Exception)
      {
        m_CanEnable = false;
      }
      return localAddress;
    }

    // start the server
    public bool StartServer(uint port)
    {
      bool state = false;
      if(CanEnable)
      {
        try
        {
          // Create HTTPListener
          if(!HttpListener.IsSupported)
          {
            return false;
          }
          m_Listener = new HttpListener();
          // "+" binds every host name on the port. If Start fails, the catch below closes the
          // listener and StartServer returns false.
          m_Listener.Prefixes.Add(String.Format("http://+:{0}/", port));
          m_Listener.Start();

          // start new thread for handling requests
          m_Listener.BeginGetContext(HandleRequest, m_Listener);
          m_IsRunning = true;
          state = true;
        }
        catch(Exception)
        {
          if(m_Listener != null)
          {
            m_Listener.Close();
            m_Listener = null;
            m_IsRunning = false;
          }
        }
      }
      return state;
    }

    public void StopServer()
    {
      if(m_IsRunning)
      {
        try
        {
          if(m_Listener != null)
          {
            // After this, m_IsRunning is false, so a late HandleRequest callback returns without
            // touching the listener.
            m_Listener.Abort();
            m_Listener = null;
            m_IsRunning = false;
          }
        }
        catch(Exception)
        {
          m_Listener = null;
          m_IsRunning = false;
        }
      }
    }

    // http server thread
    private void HandleRequest(IAsyncResult result)
    {
      // the listener that took this request, m_Listener may be stopped or replaced meanwhile
      HttpListener listener = (HttpListener)result.AsyncState;
      // The checks use the fields, but the work uses the listener captured from AsyncState.
      if(IsRunning && m_Listener != null)
      {
        HttpListenerContext context = null;
        bool abort = false;

        try
        {
          context = listener.EndGetContext(result);
        }
        catch(Exception ex)
        {
          // An HttpListenerException with code 995 sets abort, which skips both the answer and the
          // re-arm. Any other failure leaves context null and the listener is still re-armed.
          if(ex is HttpListenerException && (ex as HttpListenerException).ErrorCode == 995)
            abort = true;
        }

        // check if server is still running
        if(!abort && context != null)
        {
          // get html response
          Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(HttpResponse);
          // Any id starting with "1" (for example "1" or "10") gets the value line. Other ids, or
          // none, get the full page.
          string id = context.Request.QueryString["id"];

          if(!String.IsNullOrEmpty(id))
          {
            // return minimal response
            if(id.StartsWith("1"))
              bytes = System.Text.Encoding.UTF8.GetBytes(HttpMeasReasponse);
          }

          // send response
          if(bytes.Length > 0)
          {
            try
            {
              // set length, status and content type
              context.Response.ContentLength64 = bytes.Length;
              context.Response.StatusCode = 200;
              context.Response.ContentType = "text/html";

              // Lets pages from other origins read the answer with script.
              context.Response.AppendHeader("Access-Control-Allow-Origin", "*");

              context.Response.Headers.Set(HttpResponseHeader.ContentLanguage, "de");

              context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch(Exception)
            {
              // do nothing
            }
            finally
            {
              // Closing in finally ends the request even when the client has dropped during the
              // write.
              context.Response.Close();
            }
          }
          else
            context.Response.Close();
        }

        // restart thread
        if(!abort)
        {
          try
          {
            // Re-arms on the captured listener, not on m_Listener.
            listener.BeginGetContext(HandleRequest, listener);
          }
          catch(Exception)
          {
            // server was stopped meanwhile
          }
        }
      }
    }

    // creates the HMTL response for the table in first stage (no values only text)
    public string CreateTable()
    {
      // get template
      string doc = m_Template;

      // Only these two cells change. The others keep "---" or their last values.
      ValueTable[(int)WebServerTable.InfoString1] = String.Format("Server started: {0:HH:mm:ss}", DateTime.Now);
      ValueTable[(int)WebServerTable.WarningMsg] = "";

      // Serial number 1234 gives " | SN 1234" in the title. Without a serial number the
      // placeholder is removed.
      if(m_SerialNumber.HasValue)
        doc = doc.Replace("##TITLE_SERIAL##", String.Format(" | SN {0}", m_SerialNumber.Value));
      else
        doc = doc.Replace("##TITLE_SERIAL##", "");

      // create string for minimal http response
      string measResponse = String.Empty;

      // replace values
      try
      {
        int count = Enum.GetNames(typeof(WebServerTable)).Length;

        // replace placeholders in template string
        for(int i = 0; i < count; i++)
        {
          // Placeholders are named "value_" plus the member name, for example "value_InfoString1"
          // for i = 0. Every occurrence is replaced.
          doc = doc.Replace("value_" + ((WebServerTable)i).ToString(), ValueTable[i]);
          // Three cells "a", "b" and "c" build "a|b|c|", and the Remove below trims it to "a|b|c".
          // WebServerTable always has members, so the string is never empty there.
          measResponse = measResponse + ValueTable[i] + "|";
        }
      }
      catch(Exception)
      { } // preven exceptions caused when replacing values, just show what we have

      // remove last |
      HttpMeasReasponse = measResponse.Remove(measResponse.Length - 1);

      // Stored before the image is inserted, so if insertion throws, the catch falls back to the
      // page without the image.
      HttpResponse = doc;

      //additionally insert image
      try
      {
        if(m_HeaderImageStream != null)
        {
          MemoryStream memStream = new MemoryStream();

          // get file from resources 
          m_HeaderImageStream.Position = 0;
          m_HeaderImageStream.CopyTo(memStream);

          Byte[] imgData = memStream.ToArray();

          string imgString = "<img src='data:image/jpg;base64,";
          imgString += Convert.ToBase64String(imgData) + "'/ width=283 height=113 alt=Galbeno SM 500 Webserver>";

          doc = doc.Replace("<!--img_data-->", imgString);

          // save into string
          HttpResponse = doc;
        }
      }
      catch(Exception)
      {
        doc = HttpResponse;
      }

      return doc;
    }

    // creates the html response for the table
    public string GetTable(MeasurementValues measValues, CalculatedValues calcValues, bool labMode, bool isMeasurementRunning, string infoText1, string infoText2, string warningMessage, WarningColor warningColor)
    {
      // get template
      string doc = m_Template;

      CultureInfo us = new CultureInfo("en-US");

      if(m_SerialNumber.HasValue)
        doc = doc.Replace("##TITLE_SERIAL##", String.Format(" | SN {0}", m_SerialNumber.Value));
      else
        doc = doc.Replace("##TITLE_SERIAL##", "");

      // static text
      ValueTable[(int)WebServerTable.InfoString1] = infoText1;
      ValueTable[(int)WebServerTable.InfoString2] = infoText2;

      // While no measurement runs, these cells keep their previous values, while flow and the
      // diagnostic cells below update on every sample.
      if(isMeasurementRunning)
      {
        // MST to string with 3 digit
        if(labMode)
        {
          ValueTable[(int)WebServerTable.MST] = measValues.MSTF.ToString("0.000", us);
        }
        else
        {
          // Outside lab mode a negative value is clipped to zero with one decimal. -0.2 shows as
          // "0.0", but lab mode shows "-0.200".
          if(measValues.MSTF < 0.0)
          {
            ValueTable[(int)WebServerTable.MST] = String.Format(us, "{0:0.0}", 0);
          }
          else
          {
            ValueTable[(int)WebServerTable.MST] = measValues.MSTF.ToString("0.0", us);
          }
        }

        // Infinity or NaN comes from zero divisors in the host's formulas and shows as "---".
        // Other values are divided by 1000, so 2500 shows as "2.500".
        if(Double.IsInfinity(calcValues.MST) || Double.IsNaN(calcValues.MST))
        {
          ValueTable[(int)WebServerTable.MSTavg] = "---";
        }
        else
        {
          ValueTable[(int)WebServerTable.MSTavg] = (calcValues.MST / 1000).ToString("0.000", us);
        }

        if(Double.IsInfinity(calcValues.MST30) || Double.IsNaN(calcValues.MST30))
        {
          ValueTable[(int)WebServerTable.MSTavg_30] = "---";
        }
        else
        {
          ValueTable[(int)WebServerTable.MSTavg_30] = (calcValues.MST30 / 1000).ToString("0.000", us);
        }

        if(Double.IsInfinity(calcValues.MST_O2) || Double.IsNaN(calcValues.MST_O2))
        {
          ValueTable[(int)WebServerTable.MSTcorr] = "---";
        }
        else
        {
          ValueTable[(int)WebServerTable.MSTcorr] = (calcValues.MST_O2 / 1000).ToString("0.000", us);
        }
        ValueTable[(int)WebServerTable.O2] = measValues.O2.ToString("0.0", us);
        ValueTable[(int)WebServerTable.O2avg] = calcValues.O2_AVG.ToString("0.0", us);
        ValueTable[(int)WebServerTable.COH] = measValues.COH.ToString("0", us);
        ValueTable[(int)WebServerTable.COHavg] = calcValues.COH_AVG.ToString("0", us);
        ValueTable[(int)WebServerTable.CON] = (calcValues.CON / 1000).ToString("0.000", us);
        ValueTable[(int)WebServerTable.CONavg] = (calcValues.CON_AVG / 1000).ToString("0.000", us);
        // volume (time to zero)
        ValueTable[(int)WebServerTable.Volume] = measValues.Vol.ToString("0.0", us);
      }
      ValueTable[(int)WebServerTable.Flow] = measValues.flow.ToString("0.0", us);

      // diagnose values
      ValueTable[(int)WebServerTable.TA] = measValues.TA.ToString("0.0", us);
      ValueTable[(int)WebServerTable.PD] = measValues.PD.ToString("0", us);
      ValueTable[(int)WebServerTable.Freq] = measValues.frequency.ToString("0.0000", us);
      ValueTable[(int)WebServerTable.Tsocket] = measValues.socket_temperature.ToString("0.00", us);
      ValueTable[(int)WebServerTable.Tfilter] = measValues.filter_temperature.ToString("0.00", us);
      ValueTable[(int)WebServerTable.Pamb] = measValues.pAbs.ToString("0.0", us);
      ValueTable[(int)WebServerTable.Fan] = measValues.PWM.ToString("0", us);
      // The cells for values that are not set keep "---".
      if(m_O2Ref.HasValue)
        ValueTable[(int)WebServerTable.O2ref] = m_O2Ref.Value.ToString("0.0", us);
      if(m_FilterOffset.HasValue)
        ValueTable[(int)WebServerTable.FO] = m_FilterOffset.Value.ToString("0.0", us);
      if(m_SerialNumber.HasValue)
        ValueTable[(int)WebServerTable.SerialNumber] = m_SerialNumber.Value.ToString("0", us);

      // evaluate warnings
      ValueTable[(int)WebServerTable.WarningMsg] = warningMessage;
      // The enum value indexes the color list, so WarningColor.Blue (3) gives "#0072bC".
      ValueTable[(int)WebServerTable.WarningColor] = ColorTable[(int)warningColor];

      string status_string = "---";

      // The flags enum's ToString joins set flags as "A, B", which becomes "A:B". A status of 0
      // shows "---".
      SM500_Flags status_ = (SM500_Flags)measValues.Status;

      // build status string
      if((uint)status_ != 0)
      {
        status_string = status_.ToString().Replace(", ", ":");
      }

      ValueTable[(int)WebServerTable.Status] = status_string;

      // create string for minimal http response
      string measResponse = String.Empty;

      // replace values
      int count = Enum.GetNames(typeof(WebServerTable)).Length;

      // replace placeholders in template string
      for(int i = 0; i < count; i++)
      {
        doc = doc.Replace("value_" + ((WebServerTable)i).ToString(), ValueTable[i]);
        measResponse = measResponse + ValueTable[i] + "|";
      }

      // remove last |
      HttpMeasReasponse = measResponse.Remove(measResponse.Length - 1);

      // save in string
      HttpResponse = doc;

      // additionally insert image
      try
      {
        // Same image insertion as in CreateTable, with the same fallback to the stored page.
        if(m_HeaderImageStream != null)
        {          
          MemoryStream memStream = new MemoryStream();

          // get file from resources 
          m_HeaderImageStream.Position = 0;
          m_HeaderImageStream.CopyTo(memStream);

          Byte[] imgData = memStream.ToArray();

          string imgString = "<img src='data:image/jpg;base64,";
          imgString += Convert.ToBase64String(imgData) + "'/ width=283 height=113 alt=Galbeno SM 500 Webserver>";

          doc = doc.Replace("<!--img_data-->", imgString);

          // save into string
          HttpResponse = doc;
        }
      }
      catch(Exception)
      {
        // do nothing just send table as is
        doc = HttpResponse;
      }

      // Returns the page with the image inserted if that succeeded, or otherwise the page without
      // the image.
      return doc;
    }
  }
}
