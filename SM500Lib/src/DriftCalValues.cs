/*
 * Holds sixteen float values and reports every assignment through INotifyPropertyChanged: seven
 * carry a _cold suffix, seven a _warm suffix, plus alpha_k and beta_k. Each setter stores the
 * value in its backing field, then calls Notify with the property's own name. Notify reads the
 * shared propertyChanged delegate and invokes it on the calling thread. Subscribing and
 * unsubscribing go through custom add and remove accessors, which update that same field with a
 * compare-and-swap loop instead of a lock. No value is range-checked or compared with the old one
 * before it is stored.
 */
using System;
using System.ComponentModel;

namespace SM500Lib
{
    public class DriftCalValues : INotifyPropertyChanged
    {

        /// <summary>
        /// Holds the combined invocation list of all subscribers; null means there are none. Only
        /// the add and remove accessors write it, and Notify only reads it.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged = null;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Delegate.Combine returns a new list with value appended, so subscribing the same
            // handler twice makes it run twice per notification; combining with a null list just
            // yields value.
            add
            {
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    // CompareExchange returns the value it found. If another thread changed the
                    // field meanwhile, that value differs from previous and the loop retries with it,
                    // so a concurrent add or remove is not lost.
                    current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
            // Delegate.Remove drops the last occurrence of value, so one remove undoes one add of
            // a duplicate. An unsubscribed handler gives back the same list, so the exchange
            // succeeds on the first pass and nothing changes. Removing the last handler leaves the
            // field null.
            remove
            {
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    // As in add, a returned value other than previous means another thread
                    // replaced the list first, and the removal is redone on that newer list.
                    current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
                }
                while (!ReferenceEquals(current, previous));
            }
        }

        /// <summary>
        /// All backing fields start at 0 until a setter runs, and the setters accept any float,
        /// including NaN and infinities.
        /// </summary>
        private float _Ta_cold;

        private float _T_Start_cold;

        private float _T_Stop_cold;

        private float _f_Start_cold;

        private float _f_Stop_cold;

        private float _alpha_cold;

        private float _beta_cold;

        private float _Ta_warm;

        private float _T_Start_warm;

        private float _T_Stop_warm;

        private float _f_Start_warm;

        private float _f_Stop_warm;

        private float _alpha_warm;

        private float _beta_warm;

        private float _alpha_k;

        private float _beta_k;


        /// <summary>
        /// Every setter stores before it notifies, so a handler that reads the property sees the
        /// new value. The event fires even when the value equals the old one.
        /// </summary>
        public float Ta_cold
        {
            get
            {
                return this._Ta_cold;
            }
            set
            {
                this._Ta_cold = value;
                // Listeners match on this string, so it must equal the property name exactly; a
                // rename that misses the string leaves them without updates.
                Notify("Ta_cold");
            }
        }


        public float T_Start_cold
        {
            get
            {
                return this._T_Start_cold;
            }
            set
            {
                this._T_Start_cold = value;
                Notify("T_Start_cold");
            }
        }


        public float T_Stop_cold
        {
            get
            {
                return this._T_Stop_cold;
            }
            set
            {
                this._T_Stop_cold = value;
                Notify("T_Stop_cold");
            }
        }


        public float f_Start_cold
        {
            get
            {
                return this._f_Start_cold;
            }
            set
            {
                this._f_Start_cold = value;
                Notify("f_Start_cold");
            }
        }


        public float f_Stop_cold
        {
            get
            {
                return this._f_Stop_cold;
            }
            set
            {
                this._f_Stop_cold = value;
                Notify("f_Stop_cold");
            }
        }


        public float alpha_cold
        {
            get
            {
                return this._alpha_cold;
            }
            set
            {
                this._alpha_cold = value;
                Notify("alpha_cold");
            }
        }


        public float beta_cold
        {
            get
            {
                return this._beta_cold;
            }
            set
            {
                this._beta_cold = value;
                Notify("beta_cold");
            }
        }


        public float Ta_warm
        {
            get
            {
                return this._Ta_warm;
            }
            set
            {
                this._Ta_warm = value;
                Notify("Ta_warm");
            }
        }


        public float T_Start_warm
        {
            get
            {
                return this._T_Start_warm;
            }
            set
            {
                this._T_Start_warm = value;
                Notify("T_Start_warm");
            }
        }


        public float T_Stop_warm
        {
            get
            {
                return this._T_Stop_warm;
            }
            set
            {
                this._T_Stop_warm = value;
                Notify("T_Stop_warm");
            }
        }


        public float f_Start_warm
        {
            get
            {
                return this._f_Start_warm;
            }
            set
            {
                this._f_Start_warm = value;
                Notify("f_Start_warm");
            }
        }


        public float f_Stop_warm
        {
            get
            {
                return this._f_Stop_warm;
            }
            set
            {
                this._f_Stop_warm = value;
                Notify("f_Stop_warm");
            }
        }


        public float alpha_warm
        {
            get
            {
                return this._alpha_warm;
            }
            set
            {
                this._alpha_warm = value;
                Notify("alpha_warm");
            }
        }


        public float beta_warm
        {
            get
            {
                return this._beta_warm;
            }
            set
            {
                this._beta_warm = value;
                Notify("beta_warm");
            }
        }


        public float alpha_k
        {
            get
            {
                return this._alpha_k;
            }
            set
            {
                this._alpha_k = value;
                Notify("alpha_k");
            }
        }


        public float beta_k
        {
            get
            {
                return this._beta_k;
            }
            set
            {
                this._beta_k = value;
                Notify("beta_k");
            }
        }

        /// <summary>
        /// Copying the field into a local before the null test means a remove on another thread
        /// that empties the list after the test cannot turn the call into a null call. Handlers run
        /// synchronously in subscription order. If one throws, the exception leaves the setter with
        /// the field already updated and the later handlers not called.
        /// </summary>
        private void Notify(string propertyName)
        {
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
