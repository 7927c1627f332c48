/*
 * Holds a set of values as bindable properties. Most float setters widen the value to double,
 * round it with Math.Round, cast back to float, store it and raise PropertyChanged. Integer
 * properties are stored unchanged, and Ident is upper-cased. Getters repeat the same rounding, so
 * reads match what was stored. Notify discards exceptions from handlers, so, unlike
 * CalculatedValues and MeasurementValues, assigning a property here never fails because of a
 * subscriber.
 */
using System;
using System.ComponentModel;

namespace SM500Lib
{
    public class Settings : INotifyPropertyChanged
    {
        
        #region public properties

        /// <summary>
        /// Rounding goes through double. Setting 21.456f widens to about 21.4559994, rounds to
        /// 21.46 and casts back to the float nearest 21.46, which is not exactly 21.46.
        /// CaseTemperature also keeps two decimals.
        /// </summary>
        public float PipeTemperature
        {
            
            get
            {
                return (float)Math.Round(_PipeTemperature, 2);
            }
            set
            {
                _PipeTemperature = (float)Math.Round(value, 2);
                Notify("PipeTemperature");
            }
        }

        public float CaseTemperature
        {
            get
            {
                return (float)Math.Round(_CaseTemperature, 2);
            }
            set
            {
                _CaseTemperature = (float)Math.Round(value, 2);
                Notify("CaseTemperature");
            }
        }

        /// <summary>
        /// Rounded to a whole number with ties to even, as are FilterWarnung, K1, Masse and
        /// CaseHeatingPower. For example, 2.5f becomes 2 and 3.5f becomes 4.
        /// </summary>
        public float StabKrit_mk1tp
        {
            get
            {
                return (float)Math.Round(_StabKrit_mk1tp);
            }            
            set
            {
                _StabKrit_mk1tp = (float)Math.Round(value);
                Notify("StabKrit_mk1tp");
            }
        }

        /// <summary>
        /// This is an int, not a System.DateTime. Inside this class the simple name DateTime
        /// resolves to this property, so code here that needs the system type must write
        /// System.DateTime.
        /// </summary>
        public int DateTime
        {
            get
            {
                return _DateTime;
            }
            set
            {
                _DateTime = value;
                Notify("DateTime");
            }
        }

        public float FilterWarnung
        {
            get
            {
                return (float)Math.Round(_FilterWarnung);
            }
            set
            {
                _FilterWarnung = (float)Math.Round(value);
                Notify("FilterWarnung");
            }
        }

        public float K1
        {
            get
            {
                return (float)Math.Round(_K1);
            }

            set
            {
                _K1 = (float)Math.Round(value); 
                Notify("K1");
            }

        }

        public int CalDateTime
        {
            get
            {
                return _CalDateTime;
            }

            set
            {
                _CalDateTime = value;
                Notify("CalDateTime");
            }

        }

        public float Masse
        {
            get
            {
                return (float)Math.Round(_Masse);
            }

            set
            {
                _Masse = (float)Math.Round(value);
                Notify("Masse");
            }

        }

        /// <summary>
        /// StartFrequency and StopFrequency keep four decimals and are stored independently. Any
        /// ordering between them is left to callers.
        /// </summary>
        public float StartFrequency
        {

            get
            {
                return (float)Math.Round(_StartFrequency,4);
            }
            set
            {
                _StartFrequency = (float)Math.Round(value,4);
                Notify("StartFrequency");
            }
        }

        public float StopFrequency
        {

            get
            {
                return (float)Math.Round(_StopFrequency,4);
            }
            set
            {
                _StopFrequency = (float)Math.Round(value,4);
                Notify("StopFrequency");
            }
        }

        /// <summary>
        /// PD_min and PD_max are ushorts, so neither can be negative. As with the frequencies,
        /// their order is not enforced here.
        /// </summary>
        public ushort PD_min
        {
            get
            {
                return _PD_min;
            }

            set
            {
                _PD_min = value;
                Notify("PD_min");
            }
        }

        public ushort PD_max
        {

            get
            {
                return _PD_max;
            }

            set
            {
                _PD_max = value;
                Notify("PD_max");
            }
        }

        public ushort TA_gain
        {
            get
            {
                return _TA_gain;
            }

            set
            {
                _TA_gain = value;
                Notify("TA_gain");
            }

        }

        public ushort CO_gain
        {
            get
            {
                return _CO_gain;
            }

            set
            {
                _CO_gain = value;
                Notify("CO_gain");
            }

        }

        public float StabKrit_deltaTs
        {
            get
            {
                return (float)Math.Round(_StabKrit_deltaTs, 1);
            }

            set
            {
                _StabKrit_deltaTs = (float)Math.Round(value, 1);
                Notify("StabKrit_deltaTs");
            }

        }

        /// <summary>
        /// The three PID values keep one decimal, so 2.25f is stored as 2.2 under the ties-to-even
        /// rule.
        /// </summary>
        public float PID_PIPE_Kp
        {
            get
            {
                return (float)Math.Round(_PID_PIPE_Kp, 1);
            }

            set
            {
                _PID_PIPE_Kp = (float)Math.Round(value, 1);
                Notify("PID_PIPE_Kp");
            }
        }

        public float PID_PIPE_Tv
        {
            get
            {
                return (float)Math.Round(_PID_PIPE_Tv, 1);
            }

            set
            {
                _PID_PIPE_Tv = (float)Math.Round(value,1);
                Notify("PID_PIPE_Tv");
            }
        }

        public float PID_PIPE_Tn
        {
            get
            {
                return (float)Math.Round(_PID_PIPE_Tn, 1);
            }

            set
            {
                _PID_PIPE_Tn = (float)Math.Round(value, 1);
                Notify("PID_PIPE_Tn");
            }
        }

        /// <summary>
        /// TA_offset, MaxDeltaFrequency and both software IDs are shorts stored as given, so
        /// negative values pass through unchanged.
        /// </summary>
        public short TA_offset
        {
            get
            {
                return _TA_offset;
            }

            set
            {
                _TA_offset = value;
                Notify("TA_offset");
            }
        }

        public short MaxDeltaFrequency
        {
            get
            {
                return _MaxDeltaFrequency;
            }

            set
            {
                _MaxDeltaFrequency = value;
                Notify("MaxDeltaFrequency");
            }
        }

        public short SoftwareID
        {
            get
            {
                return _SoftwareID;
            }

            set
            {
                _SoftwareID = value;
                Notify("SoftwareID");
            }
        }

        public short SoftwareID_MotorControl
        {
            get
            {
                return _SoftwareID_MotorControl;
            }

            set
            {
                _SoftwareID_MotorControl = value;
                Notify("SoftwareID_MotorControl");
            }
        }

        public ushort SerialNumber
        {

            get
            {
                return _SerialNumber;
            }

            set
            {
                _SerialNumber = value;
                Notify("SerialNumber");
            }

        }

        /// <summary>
        /// The only float property stored without rounding.
        /// </summary>
        public float ErwU_CO
        {
            get
            {
                return _ErwU_CO;
            }

            set
            {
                _ErwU_CO = value;
                Notify("ErwU_CO");
            }

        }

        public float CalTemperature
        {

            get
            {
                return (float)Math.Round(_CalTemperature, 1);
            }

            set
            {
                _CalTemperature = (float)Math.Round(value, 1);
                Notify("CalTemperature");
            }

        }

        public float CaseHeatingPower
        {
            get
            {
                return (float)Math.Round(_CaseHeatingPower);
            }

            set
            {
                _CaseHeatingPower = (float)Math.Round(value);
                Notify("CaseHeatingPower");
            }

        }

        public float O2ref
        {
            get
            {
                return (float)Math.Round(_O2ref,1);
            }

            set
            {
                _O2ref = (float)Math.Round(value, 1);
                Notify("O2ref");
            }

        }

        public ushort StabKrit_deltaTs_Mess
        {

            get
            {
                return _StabKrit_deltaTs_Mess;
            }

            set
            {
                _StabKrit_deltaTs_Mess = value;
                Notify("StabKrit_deltaTs_Mess");
            }

        }

        public float FilterOffset
        {
            get
            {
                return (float)Math.Round(_FilterOffset,1);
            }

            set
            {
                _FilterOffset = (float)Math.Round(value,1);
                Notify("FilterOffset");
            }

        }


        /// <summary>
        /// Starts as "NEU" until a value is assigned. The initializer bypasses the setter, so it
        /// raises no notification.
        /// </summary>
        private string _Ident = "NEU";
        public string Ident
        {
            get
            {
                return _Ident;
            }

            set
            {
                // Null is stored as null. Any other text is upper-cased with the current culture's
                // rules, so "ab12" becomes "AB12", and the result for some letters can depend on
                // the machine's culture settings.
                if (value != null)
                {
                    //Großschreibung erzwingen
                    value = value.ToUpper();
                }
                _Ident = value;
                Notify("Ident");
            }

        }


        /// <summary>
        /// A ushort stored as given, so it ranges from 0 to 65535.
        /// </summary>
        public ushort MeasureCounter
        {
            get
            {
                return _MeasureCounter;
            }

            set
            {
                _MeasureCounter = value;
                Notify("MeasureCounter");
            }
        }

        /// <summary>
        /// Keeps one decimal, like CalTemperature, O2ref and FilterOffset.
        /// </summary>
        public float ErwU_Masse
        {
            get
            {
                return (float)Math.Round(_ErwU_Masse,1);
            }

            set
            {
                _ErwU_Masse = (float)Math.Round(value,1);
                Notify("ErwU_Masse");
            }

        }        

        /// <summary>
        /// Stored as given. Nothing in this class computes it from the other values or checks it
        /// against them.
        /// </summary>
        public ushort CRC
        {
            //da keine Eigenschaft aus den Settings (aber sinnvoll, diese hier abzulegen)
            get
            {
                return _CRC;
            }
            set
            {
                _CRC = value;
                Notify("CRC");
            }
        }

        #endregion

        #region private fields

        private float _PipeTemperature;
        private float _CaseTemperature;
        private float _StabKrit_mk1tp;
        private int _DateTime;
        private float _FilterWarnung;
        private float _K1;
        private int _CalDateTime;
        private float _Masse;
        private float _StartFrequency;
        private float _StopFrequency;
        private ushort _PD_min;
        private ushort _PD_max;
        private ushort _TA_gain;
        private ushort _CO_gain;
        private float _StabKrit_deltaTs;
        private float _PID_PIPE_Kp;
        private float _PID_PIPE_Tv;
        private float _PID_PIPE_Tn;
        private short _TA_offset;
        private short _MaxDeltaFrequency;
        private short _SoftwareID;
        private short _SoftwareID_MotorControl;
        private ushort _SerialNumber;
        private float _ErwU_CO;
        private float _CalTemperature;
        private float _CaseHeatingPower;
        private float _O2ref;
        private ushort _StabKrit_deltaTs_Mess;
        private float _FilterOffset;
        private ushort _MeasureCounter;
        private float _ErwU_Masse;        
        private ushort _CRC;

        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers are called inside a try block, and every exception is discarded. A multicast
        /// invocation stops at the first handler that throws, so subscribers after it miss that
        /// notification, and nothing records the failure.
        /// </summary>
        private void Notify(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                try
                {
                    changed(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception)
                { 
                    //nichts tun
                }

            }
        }

        #endregion
        
    }


}
