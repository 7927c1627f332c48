/*
 * Holds 24 double values, each paired with a bool property of the same name plus _valid, along
 * with the unpaired flags IrDA, USB and HsDate. It notifies listeners of every assignment through
 * INotifyPropertyChanged. Setters write the backing field, then call Notify with the property
 * name, which invokes the shared propertyChanged delegate on the calling thread. The add and
 * remove accessors maintain that delegate with a compare-and-swap retry loop rather than a lock. A
 * value and its _valid flag are separate properties with separate events, and nothing links them,
 * so callers must set and read both themselves.
 */
using System;
using System.ComponentModel;

namespace SM500Lib
{
	/// <summary>
	/// Formatters that honor SerializableAttribute, such as BinaryFormatter, copy the private
	/// fields directly and do not call the setters, so a deserialized instance raises no
	/// PropertyChanged for the values it receives.
	/// </summary>
	[Serializable]
	public class ReportValues : INotifyPropertyChanged
	{
		/// <summary>
		/// Null until the first subscription and again after the last removal. It is written only
		/// by the accessors below through Interlocked.CompareExchange and read once per Notify
		/// call.
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged
		{
			// Delegate.Combine builds a new list with value at the end and leaves the old list
			// untouched, which is what lets the exchange compare lists by reference. Adding the
			// same handler twice makes it run twice.
			add
			{
				PropertyChangedEventHandler current = propertyChanged;
				PropertyChangedEventHandler previous;
				do
				{
					previous = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
					// A mismatch between current and previous means another thread published a list
					// first. The combine is then redone on that newer list.
					current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
				}
				while (!ReferenceEquals(current, previous));
			}
			// Delegate.Remove takes out only the last matching entry, and an unknown handler
			// yields the same list in a single pass. The loop retries as in add when another
			// thread changed the field first.
			remove
			{
				PropertyChangedEventHandler current = propertyChanged;
				PropertyChangedEventHandler previous;
				do
				{
					previous = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, updated, previous);
				}
				while (!ReferenceEquals(current, previous));
			}
		}

		/// <summary>
		/// Every double starts at 0 and every _valid flag starts at false, so a fresh instance
		/// reports all flags false until callers set them.
		/// </summary>
		private double _Mstf_soll;

		private bool _Mstf_soll_valid;

		private double _Mstf_ist;

		private bool _Mstf_ist_valid;

		private double _MstDrift_ist;

		private bool _MstDrift_ist_valid;

		private double _MstDrift_ist_60;

		private bool _MstDrift_ist_60_valid;

		private double _Mstf_offset;

		private bool _Mstf_offset_valid;

		private double _Vols45_ist;

		private bool _Vols45_ist_valid;

		private double _Vols30_ist;

		private bool _Vols30_ist_valid;

		private double _COH_soll;

		private bool _COH_soll_valid;

		private double _COH_ist;

		private bool _COH_ist_valid;

		private double _CO_soll;

		private bool _CO_soll_valid;

		private double _CO_ist;

		private bool _CO_ist_valid;

		private double _O2_soll;

		private bool _O2_soll_valid;

		private double _O2_ist;

		private bool _O2_ist_valid;

		private double _TA190_soll;

		private bool _TA190_soll_valid;

		private double _TA190_ist;

		private bool _TA190_ist_valid;

		private double _TA25_soll;

		private bool _TA25_soll_valid;

		private double _TA25_ist;

		private bool _TA25_ist_valid;

		private double _PD50_soll;

		private bool _PD50_soll_valid;

		private double _PD50_ist;

		private bool _PD50_ist_valid;

		private double _PD_offset;

		private bool _PD_offset_valid;

		private bool _IrDA;

		private bool _USB;

		private double _Dicht_soll;

		private bool _Dicht_soll_valid;

		private double _Dicht_ist;

		private bool _Dicht_ist_valid;

		private double _CalTemperature;

		private bool _CalTemperature_valid;

		private double _CalAmbientPressure;

		private bool _CalAmbientPressure_valid;

		private bool _HsDate;

		/// <summary>
		/// Setters store and notify unconditionally, so assigning the current value again still
		/// raises an event, and no value setter touches its matching _valid flag.
		/// </summary>
		public double Mstf_soll
		{
			get
			{
				return _Mstf_soll;
			}
			set
			{
				_Mstf_soll = value;
				Notify("Mstf_soll");
			}
		}

		/// <summary>
		/// Setting a value and then its flag raises two events in that order, so a listener
		/// reacting to the first still sees the old flag.
		/// </summary>
		public bool Mstf_soll_valid
		{
			get
			{
				return _Mstf_soll_valid;
			}
			set
			{
				_Mstf_soll_valid = value;
				Notify("Mstf_soll_valid");
			}
		}

		public double Mstf_ist
		{
			get
			{
				return _Mstf_ist;
			}
			set
			{
				_Mstf_ist = value;
				Notify("Mstf_ist");
			}
		}

		public bool Mstf_ist_valid
		{
			get
			{
				return _Mstf_ist_valid;
			}
			set
			{
				_Mstf_ist_valid = value;
				Notify("Mstf_ist_valid");
			}
		}

		public double MstDrift_ist
		{
			get
			{
				return _MstDrift_ist;
			}
			set
			{
				_MstDrift_ist = value;
				Notify("MstDrift_ist");
			}
		}

		public bool MstDrift_ist_valid
		{
			get
			{
				return _MstDrift_ist_valid;
			}
			set
			{
				_MstDrift_ist_valid = value;
				Notify("MstDrift_ist_valid");
			}
		}

		public double MstDrift_ist_60
		{
			get
			{
				return _MstDrift_ist_60;
			}
			set
			{
				_MstDrift_ist_60 = value;
				Notify("MstDrift_ist_60");
			}
		}

		public bool MstDrift_ist_60_valid
		{
			get
			{
				return _MstDrift_ist_60_valid;
			}
			set
			{
				_MstDrift_ist_60_valid = value;
				Notify("MstDrift_ist_60_valid");
			}
		}

		public double Mstf_offset
		{
			get
			{
				return _Mstf_offset;
			}
			set
			{
				_Mstf_offset = value;
				Notify("Mstf_offset");
			}
		}

		public bool Mstf_offset_valid
		{
			get
			{
				return _Mstf_offset_valid;
			}
			set
			{
				_Mstf_offset_valid = value;
				Notify("Mstf_offset_valid");
			}
		}

		public double Vols45_ist
		{
			get
			{
				return _Vols45_ist;
			}
			set
			{
				_Vols45_ist = value;
				Notify("Vols45_ist");
			}
		}

		public bool Vols45_ist_valid
		{
			get
			{
				return _Vols45_ist_valid;
			}
			set
			{
				_Vols45_ist_valid = value;
				Notify("Vols45_ist_valid");
			}
		}

		public double Vols30_ist
		{
			get
			{
				return _Vols30_ist;
			}
			set
			{
				_Vols30_ist = value;
				Notify("Vols30_ist");
			}
		}

		public bool Vols30_ist_valid
		{
			get
			{
				return _Vols30_ist_valid;
			}
			set
			{
				_Vols30_ist_valid = value;
				Notify("Vols30_ist_valid");
			}
		}

		public double COH_soll
		{
			get
			{
				return _COH_soll;
			}
			set
			{
				_COH_soll = value;
				Notify("COH_soll");
			}
		}

		public bool COH_soll_valid
		{
			get
			{
				return _COH_soll_valid;
			}
			set
			{
				_COH_soll_valid = value;
				Notify("COH_soll_valid");
			}
		}

		public double COH_ist
		{
			get
			{
				return _COH_ist;
			}
			set
			{
				_COH_ist = value;
				Notify("COH_ist");
			}
		}

		public bool COH_ist_valid
		{
			get
			{
				return _COH_ist_valid;
			}
			set
			{
				_COH_ist_valid = value;
				Notify("COH_ist_valid");
			}
		}

		public double CO_soll
		{
			get
			{
				return _CO_soll;
			}
			set
			{
				_CO_soll = value;
				Notify("CO_soll");
			}
		}

		public bool CO_soll_valid
		{
			get
			{
				return _CO_soll_valid;
			}
			set
			{
				_CO_soll_valid = value;
				Notify("CO_soll_valid");
			}
		}

		public double CO_ist
		{
			get
			{
				return _CO_ist;
			}
			set
			{
				_CO_ist = value;
				Notify("CO_ist");
			}
		}

		public bool CO_ist_valid
		{
			get
			{
				return _CO_ist_valid;
			}
			set
			{
				_CO_ist_valid = value;
				Notify("CO_ist_valid");
			}
		}

		public double O2_soll
		{
			get
			{
				return _O2_soll;
			}
			set
			{
				_O2_soll = value;
				Notify("O2_soll");
			}
		}

		public bool O2_soll_valid
		{
			get
			{
				return _O2_soll_valid;
			}
			set
			{
				_O2_soll_valid = value;
				Notify("O2_soll_valid");
			}
		}

		public double O2_ist
		{
			get
			{
				return _O2_ist;
			}
			set
			{
				_O2_ist = value;
				Notify("O2_ist");
			}
		}

		public bool O2_ist_valid
		{
			get
			{
				return _O2_ist_valid;
			}
			set
			{
				_O2_ist_valid = value;
				Notify("O2_ist_valid");
			}
		}

		public double TA190_soll
		{
			get
			{
				return _TA190_soll;
			}
			set
			{
				_TA190_soll = value;
				Notify("TA190_soll");
			}
		}

		public bool TA190_soll_valid
		{
			get
			{
				return _TA190_soll_valid;
			}
			set
			{
				_TA190_soll_valid = value;
				Notify("TA190_soll_valid");
			}
		}

		public double TA190_ist
		{
			get
			{
				return _TA190_ist;
			}
			set
			{
				_TA190_ist = value;
				Notify("TA190_ist");
			}
		}

		public bool TA190_ist_valid
		{
			get
			{
				return _TA190_ist_valid;
			}
			set
			{
				_TA190_ist_valid = value;
				Notify("TA190_ist_valid");
			}
		}

		public double TA25_soll
		{
			get
			{
				return _TA25_soll;
			}
			set
			{
				_TA25_soll = value;
				Notify("TA25_soll");
			}
		}

		public bool TA25_soll_valid
		{
			get
			{
				return _TA25_soll_valid;
			}
			set
			{
				_TA25_soll_valid = value;
				Notify("TA25_soll_valid");
			}
		}

		public double TA25_ist
		{
			get
			{
				return _TA25_ist;
			}
			set
			{
				_TA25_ist = value;
				Notify("TA25_ist");
			}
		}

		public bool TA25_ist_valid
		{
			get
			{
				return _TA25_ist_valid;
			}
			set
			{
				_TA25_ist_valid = value;
				Notify("TA25_ist_valid");
			}
		}

		public double PD50_soll
		{
			get
			{
				return _PD50_soll;
			}
			set
			{
				_PD50_soll = value;
				Notify("PD50_soll");
			}
		}

		public bool PD50_soll_valid
		{
			get
			{
				return _PD50_soll_valid;
			}
			set
			{
				_PD50_soll_valid = value;
				Notify("PD50_soll_valid");
			}
		}

		public double PD_offset
		{
			get
			{
				return _PD_offset;
			}
			set
			{
				_PD_offset = value;
				Notify("PD_offset");
			}
		}

		public bool PD_offset_valid
		{
			get
			{
				return _PD_offset_valid;
			}
			set
			{
				_PD_offset_valid = value;
				Notify("PD_offset_valid");
			}
		}

		public double PD50_ist
		{
			get
			{
				return _PD50_ist;
			}
			set
			{
				_PD50_ist = value;
				Notify("PD50_ist");
			}
		}

		public bool PD50_ist_valid
		{
			get
			{
				return _PD50_ist_valid;
			}
			set
			{
				_PD50_ist_valid = value;
				Notify("PD50_ist_valid");
			}
		}

		/// <summary>
		/// IrDA, USB and HsDate have no _valid companion; the bool itself is the stored value.
		/// </summary>
		public bool IrDA
		{
			get
			{
				return _IrDA;
			}
			set
			{
				_IrDA = value;
				Notify("IrDA");
			}
		}

		public bool USB
		{
			get
			{
				return _USB;
			}
			set
			{
				_USB = value;
				Notify("USB");
			}
		}

		public double Dicht_soll
		{
			get
			{
				return _Dicht_soll;
			}
			set
			{
				_Dicht_soll = value;
				Notify("Dicht_soll");
			}
		}

		public bool Dicht_soll_valid
		{
			get
			{
				return _Dicht_soll_valid;
			}
			set
			{
				_Dicht_soll_valid = value;
				Notify("Dicht_soll_valid");
			}
		}

		public double Dicht_ist
		{
			get
			{
				return _Dicht_ist;
			}
			set
			{
				_Dicht_ist = value;
				Notify("Dicht_ist");
			}
		}

		public bool Dicht_ist_valid
		{
			get
			{
				return _Dicht_ist_valid;
			}
			set
			{
				_Dicht_ist_valid = value;
				Notify("Dicht_ist_valid");
			}
		}

		public double CalTemperature
		{
			get
			{
				return _CalTemperature;
			}
			set
			{
				_CalTemperature = value;
				Notify("CalTemperature");
			}
		}

		public bool CalTemperature_valid
		{
			get
			{
				return _CalTemperature_valid;
			}
			set
			{
				_CalTemperature_valid = value;
				Notify("CalTemperature_valid");
			}
		}

		public double CalAmbientPressure
		{
			get
			{
				return _CalAmbientPressure;
			}
			set
			{
				_CalAmbientPressure = value;
				Notify("CalAmbientPressure");
			}
		}

		public bool CalAmbientPressure_valid
		{
			get
			{
				return _CalAmbientPressure_valid;
			}
			set
			{
				_CalAmbientPressure_valid = value;
				Notify("CalAmbientPressure_valid");
			}
		}

		public bool HsDate
		{
			get
			{
				return _HsDate;
			}
			set
			{
				_HsDate = value;
				Notify("HsDate");
			}
		}

		/// <summary>
		/// Reading the field once into a local means a concurrent remove that sets it to null after
		/// the test cannot cause a null call. The name passed in is what listeners receive as
		/// PropertyName, so a typo, or a rename not mirrored in the string, silently stops updates
		/// for that property. An exception from a handler propagates out of the setter after the
		/// field has already changed.
		/// </summary>
		private void Notify(string propertyName)
		{
			PropertyChangedEventHandler handler = propertyChanged;
			if (handler != null)
			{
				// Handlers run in subscription order on the setter's thread, and each receives
				// this instance as the sender.
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
