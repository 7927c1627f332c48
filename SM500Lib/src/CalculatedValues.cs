/*
 * Holds a set of derived results as bindable properties. Most setters round the incoming double
 * with Math.Round to a fixed number of decimals, store it and then raise PropertyChanged through
 * Notify. Getters round again, which leaves an already rounded value unchanged. Two properties
 * hold lists and twelve hold single doubles, four of which are kept unrounded.
 */
using System;
using System.Collections.Generic;

namespace SM500Lib
{
    // Berechnete Meßwerte
    public class CalculatedValues : System.ComponentModel.INotifyPropertyChanged
    {
        #region public properties

        /// <summary>
        /// The setter keeps the caller's list reference, not a copy, and notifies only when the
        /// list is reassigned. Adding, removing or changing elements of the returned list changes
        /// this object without any PropertyChanged event. The list is null until first assigned.
        /// </summary>
        public List<double> CO_Array
        {
            get
            {
                return _CO_Array;
            }

            set
            {
                _CO_Array = value;
                Notify("CO_Array");
            }

        }

        /// <summary>
        /// Works the same way as CO_Array: assign a new list to get a notification.
        /// </summary>
        public List<double> O2_Array
        {
            get
            {
                return _O2_Array;
            }

            set
            {
                _O2_Array = value;
                Notify("O2_Array");
            }

        }

        /// <summary>
        /// Rounded to one decimal with Math.Round's default ties-to-even rule, so 0.25 is stored as
        /// 0.2 and 0.75 as 0.8.
        /// </summary>
        public double O2_AVG
        {
            get
            {
                return Math.Round(_O2_AVG,1);
            }
            set
            {
                // Notifies on every set, even when the rounded value equals the old one.
                _O2_AVG = Math.Round(value,1);
                Notify("O2_AVG");
            }
        }

        /// <summary>
        /// Math.Round with no digit count rounds to a whole number, the same as the explicit 0 used
        /// by CON_AVG, CON and CON_ABG. Ties go to even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public double COH_AVG
        {
            get
            {
                return Math.Round(_COH_AVG);
            }

           set
            {
                _COH_AVG = Math.Round(value);
                Notify("COH_AVG");
            }

        }

        public double CON_AVG
        {
            get
            {
                return Math.Round(_CON_AVG,0);
            }

            set
            {
                _CON_AVG = Math.Round(value,0);
                Notify("CON_AVG");
            }

        }

        public double CON
        {
            get
            {
                return Math.Round(_CON,0);
            }

            set
            {
                _CON = Math.Round(value, 0);
                Notify("CON");
            }

        }

        public double CON_ABG
        {
            get
            {
                return Math.Round(_CON_ABG,0);
            }

            set
            {
                _CON_ABG = Math.Round(value,0);
                Notify("CON_ABG");
            }

        }        

        /// <summary>
        /// MST, MST30 and MST_O2 keep three decimals, so 1.23456 is stored as 1.235.
        /// </summary>
        public double MST
        {
            get
            {
                return Math.Round(_MST,3);
            }

            set
            {
                _MST = Math.Round(value,3);
                Notify("MST");
            }

        }

        public double MST30
        {
            get
            {
                return Math.Round(_MST30, 3);
            }

            set
            {
                _MST30 = Math.Round(value, 3);
                Notify("MST30");
            }
        }

        public double MST_O2
        {
            get
            {
                return Math.Round(_MST_O2, 3);
            }

            set
            {
                _MST_O2 = Math.Round(value, 3);
                Notify("MST_O2");
            }
        }

        /// <summary>
        /// ErwU_CON, CONU, ErwU_MST and MSTU are stored as given and keep full double precision.
        /// </summary>
        public double ErwU_CON
        {
            get
            {
                return _ErwU_CON;
            }

            set
            {
                _ErwU_CON = value;
                Notify("ErwU_CON");
            }
        }

        public double CONU
        {
            get
            {
                return _CONU;
            }

            set
            {
                _CONU = value;
                Notify("CONU");
            }
        }

        public double ErwU_MST
        {
            get
            {
                return _ErwU_MST;
            }

            set
            {
                _ErwU_MST = value;
                Notify("ErwU_MST");
            }
        }

        public double MSTU
        {
            get
            {
                return _MSTU;
            }

            set
            {
                _MSTU = value;
                Notify("MSTU");
            }
        }
        #endregion

        #region private fields
        private List<double> _CO_Array;
        private List<double> _O2_Array;
        private double _CON;
        private double _O2_AVG;
        private double _COH_AVG;
        private double _CON_ABG;
        private double _CON_AVG;
        private double _MST;
        private double _MST30;
        private double _MST_O2;
        private double _ErwU_MST;
        private double _MSTU;
        private double _ErwU_CON;
        private double _CONU;
        #endregion

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the delegate to a local first, so the null check and the call use the same
        /// snapshot. If the last handler unsubscribes on another thread in between, the call cannot
        /// hit null. Handlers run synchronously inside the setter. An exception they throw leaves
        /// the setter after the field is already updated.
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
