/*
 * Groups five float values as bindable properties. Each setter stores its value without rounding
 * or range checks and then raises PropertyChanged with the property name.
 */
namespace SM500Lib
{
    /// <summary>
    /// Unlike Settings, these floats keep full precision. A setter notifies even when the new value
    /// equals the old one.
    /// </summary>
    public class FlowCalValues : System.ComponentModel.INotifyPropertyChanged
    {
        #region public Properties
        public float GW
        {
            get
            {
                return _GW;
            }

            set
            {
                _GW = value;
                Notify("GW");
            }
        }

        public float Vols
        {
            get
            {
                return _Vols;
            }

            set
            {
                _Vols = value;
                Notify("Vols");
            }
        }

        public float Gain
        {
            get
            {
                return _Gain;
            }

            set
            {
                _Gain = value;
                Notify("Gain");
            }
        }

        public float alpha
        {
            get
            {
                return _alpha;
            }

            set
            {
                _alpha = value;
                Notify("alpha");
            }
        }

        public float beta
        {
            get
            {
                return _beta;
            }

            set
            {
                _beta = value;
                Notify("beta");
            }
        }
        #endregion

        #region private fields
        private float _GW;
        private float _Vols;
        private float _Gain;
        private float _alpha;
        private float _beta;
        #endregion

        #region INotifyPropertyChanged members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the same snapshot-then-invoke step as the other classes, without exception
        /// handling, so a throwing handler propagates out of the setter.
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
