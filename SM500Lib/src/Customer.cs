/*
 * Defines a serializable record of three strings, three sample arrays and a set of single
 * readings, each exposed as a bindable property. The field types alone fix the value ranges: byte
 * values run 0 to 255 and ushort values 0 to 65535. Arrays are held by reference. A deserialized
 * instance carries the field values but starts with no PropertyChanged handlers, so subscribers
 * must attach again.
 */
using System;

namespace SM500Lib
{
    /// <summary>
    /// A stored customer measurement record. Under [Serializable] all instance fields take part in
    /// serialization, but for the backing field of PropertyChanged. Setters store values
    /// unchanged, with no rounding or range check, and always raise PropertyChanged.
    /// </summary>
    [Serializable]
    public class Customer : System.ComponentModel.INotifyPropertyChanged
    {

        #region public properties
        /// <summary>
        /// ID, nextID and prevID are bytes, so each holds only 0 to 255. Nothing here relates the
        /// three values to each other.
        /// </summary>
        public byte ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                Notify("ID");
            }
        }
        public byte Valid
        {
            get
            {
                return _Valid;
            }
            set
            {
                _Valid = value;
                Notify("Valid");
            }
        }
        /// <summary>
        /// Kundenname, Kundennummer and Anlagennummer accept null or empty text and are neither
        /// trimmed nor validated.
        /// </summary>
        public string Kundenname
        {
            get
            {
                return _Kundenname;
            }

            set
            {
                _Kundenname = value;
                Notify("Kundenname");
            }
        }
        public string Kundennummer
        {

            get
            {
                return _Kundennummer;
            }

            set
            {
                _Kundennummer = value;
                Notify("Kundennummer");
            }
        }
        public string Anlagennummer
        {
            get
            {
                return _Anlagennummer;
            }

            set
            {
                _Anlagennummer = value;
                Notify("Anlagennummer");
            }
        }
        /// <summary>
        /// The array setters keep the caller's array itself. Writing to an element later changes
        /// this record without a notification, and only assigning a new array notifies. Nothing
        /// checks the lengths of Mst, CO and O2 against each other.
        /// </summary>
        public short[] Mst
        {
            get
            {
                return _Mst;
            }

            set
            {
                _Mst = value;
                Notify("Mst");
            }
        }
        public ushort[] CO
         {
              get
            {
                return _CO;
            }

            set
            {
                _CO = value;
                Notify("CO");
            }
        }
        public byte[] O2
        {
            get
            {
                return _O2;
            }

            set
            {
                _O2 = value;
                Notify("O2");
            }
        }
        /// <summary>
        /// The field comment gives tenths of a degree, so 215 stands for 21.5 °C. The short type
        /// limits the span to -3276.8 to 3276.7.
        /// </summary>
        public short Mst_TEMP
       {
            get
            {
                return _Mst_TEMP;
            }

            set
            {
                _Mst_TEMP = value;
                Notify("Mst_TEMP");
            }
        }
        public ushort CO_TEMP
        {
            get
            {
                return _CO_TEMP;
            }
            set
            {
                _CO_TEMP = value;
                Notify("CO_TEMP");
            }
        }
        /// <summary>
        /// CO_ABG, like CO_TEMP, is a ushort, so it cannot hold values below 0 or above 65535.
        /// </summary>
        public ushort CO_ABG
        {
            get
            {
                return _CO_ABG;
            }
            set
            {
                _CO_ABG = value;
                Notify("CO_ABG");
            }
        }
        public byte O2_TEMP
        {
            get
            {
                return _O2_TEMP;
            }
            set
            {
                _O2_TEMP = value;
                Notify("O2_TEMP");
            }
        }
        public byte O2_ABG
        {
            get
            {
                return _O2_ABG;
            }
            set
            {
                _O2_ABG = value;
                Notify("O2_ABG");
            }
        }
        public ushort TA_ABG
        {
            get
            {
                return _TA_ABG;
            }
            set
            {
                _TA_ABG = value;
                Notify("TA_ABG");
            }
        }
        public ushort TL_ABG
        {
            get
            {
                return _TL_ABG;
            }
            set
            {
                _TL_ABG = value;
                Notify("TL_ABG");
            }
        }
        public short PD_ABG
        {
            get
            {
                return _PD_ABG;
            }
            set
            {
                _PD_ABG = value;
                Notify("PD_ABG");
            }
        }
        public short Vol
        {
            get
            {
                return _Vol;
            }

            set
            {
                _Vol = value;
                Notify("Vol");
            }
        }
        /// <summary>
        /// Time is a uint and Duration a ushort. A duration in minutes, per its field comment, can
        /// reach at most 65535, about 45.5 days.
        /// </summary>
        public uint Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
                Notify("Time");
            }
        }
        public ushort Duration
        {
            get
            {
                return _Duration;
            }
            set
            {
                _Duration = value;
                Notify("Duration");
            }
        }
        public byte nextID
        {
            get
            {
                return _nextID;
            }
            set
            {
                _nextID = value;
                Notify("nextID");
            }
        }
        public byte prevID
        {
            get
            {
                return _prevID;
            }
            set
            {
                _prevID = value;
                Notify("prevID");
            }
        }
        /// <summary>
        /// Stored as set. Nothing in this class computes it or compares it with the other fields.
        /// </summary>
        public ushort CRC
        {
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
        public byte dummy
        {
            get
            {
                return _dummy;
            }

            set
            {
                _dummy = value;
                Notify("dummy");
            }
        }
        public ushort U_MSt
        {
            get
            {
                return _U_MSt;
            }
            set
            {
                _U_MSt = value;
                Notify("U_MSt");
            }
        }
        public ushort U_COn
        {
            get
            {
                return _U_COn;
            }
            set
            {
                _U_COn = value;
                Notify("U_COn");
            }
        }
        public byte O2ref
        {
            get
            {
                return _O2ref;
            }
       
            set
            {
                _O2ref = value;
                Notify("O2ref");
            }
        }
        #endregion

        #region private fields
        private byte _ID;
        private byte _Valid;
        private string _Kundenname;
        private string _Kundennummer;
        private string _Anlagennummer;
        private short[] _Mst; //value in 1/10 Grad C
        private ushort[] _CO; //value in ppm
        private byte[] _O2;   //%
        private short _Mst_TEMP; //Meßstoff Temperatur in 1/10 Grad C
        private ushort _CO_TEMP; //ppm*100 reduced
        private ushort _CO_ABG; //ppm*100 reduced
        private byte _O2_TEMP; //Volumen% 
        private byte _O2_ABG; //Volumen%
        private ushort _TA_ABG; //pABG-pAtm (mbar)
        private ushort _TL_ABG; //°C
        private short _PD_ABG; //Pa
        private short _Vol; //Ncm
        private uint _Time;
        private ushort _Duration; //min
        private byte _nextID;
        private byte _prevID;
        private ushort _U_MSt;
        private ushort _U_COn;
        private byte _O2ref;
        private byte _dummy;
        private ushort _CRC;
        #endregion

        #region INotifyPropertyChanged members
        /// <summary>
        /// The attribute targets the delegate field that backs the event. Without it, serializing a
        /// record would also try to serialize every subscriber, and this fails when a subscriber's
        /// type is not serializable.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler  PropertyChanged;
        
        /// <summary>
        /// Protected, so derived types can raise PropertyChanged for their own properties. The
        /// local copy keeps the null check and the call on one delegate snapshot. Handler
        /// exceptions are not caught and leave the setter after the field is set.
        /// </summary>
        protected void Notify(string propertyName)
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
