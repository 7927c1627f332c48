/*
 * Holds one set of readings as bindable properties. Most setters round the incoming double with
 * Math.Round to a fixed number of decimals before storing and notifying. Getters round again,
 * which leaves stored values unchanged. period, Status, PWM, PD_raw and COH are kept exactly as
 * given. Every set raises PropertyChanged, but reading a property back may return a different
 * value than the one set.
 */
using System;

namespace SM500Lib
{
    public class MeasurementValues : System.ComponentModel.INotifyPropertyChanged
    {
        #region public properties
        /// <summary>
        /// Keeps four decimals, so 20.123456 is stored as 20.1235.
        /// </summary>
        public double frequency
        {   get
            {
                return Math.Round(_frequency, 4);
            }
            set
            {
                _frequency = Math.Round(value, 4);
                Notify("frequency");
            }
        }
        public uint period
        {   get
            {
                return _period;
            } 
            set
            {
                _period = value;
                Notify("period");
            }
        }
        /// <summary>
        /// The three temperatures keep two decimals with ties to even, so 21.125 is stored as
        /// 21.12.
        /// </summary>
        public double socket_temperature
        {   
            get
            {
                return Math.Round(_socket_temperature, 2);
            }
            set
            {
                _socket_temperature = Math.Round(value, 2);
                Notify("socket_temperature");
            }
        }
        public double filter_temperature
        {   get
            {
                return Math.Round(_filter_temperature, 2);
            } 
            set
            {
                _filter_temperature = Math.Round(value, 2);
                Notify("filter_temperature");
            }
        }
        public double ref_temperature
        {
            get
            {
                return Math.Round(_ref_temperature, 2);
            }
            set
            {
                _ref_temperature = Math.Round(value, 2);
                Notify("ref_temperature");
            }
        }
        /// <summary>
        /// Not rounded, so PWM reports the full double that was set.
        /// </summary>
        public double PWM
        {   get
            {
                return _PWM;
            }
            set
            {
                _PWM = value;
                Notify("PWM");
            }
        }
        public double power
        {
            get
            {
                return Math.Round(_power, 2);
            }
            set
            {
                _power = Math.Round(value, 2);
                Notify("power");
            }
        }
        public double  flow
        {
            get
            {
                return Math.Round(_flow, 2);
            }
            set
            {
                _flow = Math.Round(value, 2);
                Notify("flow");
            }
        } 
        /// <summary>
        /// Vol and O2 keep one decimal, so 0.75 is stored as 0.8.
        /// </summary>
        public double Vol
        {
            get
            {
                return Math.Round(_Vol, 1); 
            }
            set 
            {
                _Vol = Math.Round(value, 1);
                Notify("Vol");
            }
        } 
        public double pAbs
        {
            get
            {
                return Math.Round(_pAbs, 2);
            }
            set
            {
                _pAbs = Math.Round(value, 2);
                Notify("pAbs");
            }
        } 
        public double TA
        {
            get
            {
                return Math.Round(_TA,2);
            }
            set
            {
                _TA = Math.Round(value, 2);
                Notify("TA");
            }
        }
        public double O2
        {
            get
            {
                return Math.Round(_O2, 1);
            }
            set
            {
                _O2 = Math.Round(value, 1);
                Notify("O2");
            }
        } 
        /// <summary>
        /// Rounded to two decimals, while PD_raw keeps the unrounded double. Given the same input,
        /// PD reads 1.12 for 1.125 while PD_raw still reads 1.125.
        /// </summary>
        public double PD
        {
            get
            {
                return Math.Round(_PD, 2);
            }
            set
            {
                _PD = Math.Round(value, 2);
                Notify("PD");
            }
        } 
        public double PD_raw
        {
            get
            {
                return _PD_raw;
            }
            set
            {
                _PD_raw = value;
                Notify("PD_raw");
            }
        } 
        public double COH
        {
            get
            {
                return _COH;
            }
            set
            {
                _COH = value;
                Notify("COH");
            }

        }
        /// <summary>
        /// MSTF and mStart keep three decimals.
        /// </summary>
        public double MSTF
        {
            get
            {
                return Math.Round(_MSTF, 3);
            }
            set
            {
                _MSTF = Math.Round(value, 3);
                Notify("MSTF");
            }
        } 
        public double flowP
        {
            get
            {
                return Math.Round(_flowP, 2);
            }
            set
            {
                _flowP = Math.Round(value, 2);
                Notify("flowP");
            }
        }
        public double flowTA
        {
            get
            {
                return Math.Round(_flowTA, 2);
            }
            set
            {
                _flowTA = Math.Round(value, 2);
                Notify("flowTA");
            }
        }
        public double mStart
        {
            get
            {
                return Math.Round(_mStart, 3);
            }
            set
            {
                _mStart = Math.Round(value, 3);
                Notify("mStart");
            }
        }
        /// <summary>
        /// period and Status are uints stored unchanged, with no rounding.
        /// </summary>
        public uint Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
                Notify("Status");
            }
        }
       #endregion

        #region private fields
        /// <summary>
        /// The initializer makes frequency read 20.0 before any set, while every other field here
        /// starts at 0. The default bypasses the setter, so no notification is raised for it.
        /// </summary>
        private double _frequency = 20.0;
        private uint _period;
        private double _socket_temperature;
        private double _filter_temperature;
        private double _ref_temperature;
        private double _PWM;
        private double _power;
        private double _flow;
        private double _Vol;
        private double _pAbs;
        private double _TA;
        private double _O2;
        private double _PD;
        private double _PD_raw;
        private double _MSTF;
        private double _COH;
        private double _flowP;
        private double _flowTA;
        private double _mStart;
        private uint _Status;
        #endregion

        #region INotifyPropertyChanged members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously on the setter's thread. A handler that throws
        /// propagates out of the setter after the new value is already stored.
        /// </summary>
        private void Notify(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
