/*
 * Hands out Windows performance counters from one category through a wrapper that turns into a
 * no-op when the real counter cannot be opened. Callers reach the manager through the lazily
 * created Singleton, ask GetCounter for a CounterId, and then call Increment, Decrement or
 * RawValue on the returned WrappedCounter. The counter name used is the enum member's name, which
 * is also the Name stored in the manager's description table. If the category is missing or
 * opening fails, every wrapper member skips the real counter and returns a fixed fallback such as
 * -1, so measuring code needs no failure checks.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class PerformanceCounterManager
	{
		/// <summary>
		/// Category name that GetCounter checks with PerformanceCounterCategory.Exists and opens
		/// each counter in.
		/// </summary>
		public const string c_KategorieName = "SICAM PAS UI";
		public const string c_KategorieHelp = "This category holds all PerformanceCounter for SICAM PAS UI.";

		//
		// helper class -> holds a complete performance counter description
		//
		internal class PerformanceCounterDescription
		{
			/// <summary>
			/// Counter name inside the category; the manager's constructor fills it from a
			/// CounterId member name, the same string GetCounter passes when opening the counter.
			/// </summary>
			public string Name;
			public PerformanceCounterType Type;
			public string Help;

			public PerformanceCounterDescription(string p_Name,PerformanceCounterType p_Type, string p_Help)
			{
				Name = p_Name;
				Type = p_Type;
				Help = p_Help;
			}	// c`tor
		}	// class


		//
		// spezifies each performance counter we use
		//
		public enum CounterId : int 
		{
			// Business Layer
			NumberOfBusinessObjects=0,
			NumberOfPresentationObjects,
			CommandsPerTimeInBusiness,
			CommandsPerTimeInPresentation,
			CommandsPerTimeInView,
			TimePerCommandInBusiness,
			/// <summary>
			/// Each TimeBase member directly follows its TimePer member, and the description array
			/// keeps that order.
			/// </summary>
			TimeBasePerCommandInBusiness,
			TimePerCommandInPresentation,
			TimeBasePerCommandInPresentation,
			TimePerCommandInView,
			TimeBasePerCommandInView,
			EventsPerCommandInBusiness,
			EventsPerCommandInPresentation,
			EventsPerCommandInView,
			EventHandlerConnected,
			EventHandlerConnectedAtPresentation
		}	// enum

		//singleton 
		private static PerformanceCounterManager m_Singleton = null;
		public static PerformanceCounterManager Singleton
		{
			get
			{
				// Created on first access; every later access returns the same instance.
				if (m_Singleton == null)
					m_Singleton = new PerformanceCounterManager();
				return m_Singleton;
			}
		}	//Singleton

		// holds all available performance counter
		internal PerformanceCounterDescription[] m_CounterDescriptions = null;
		
		/// <summary>
		/// Protected, so outside code reaches the manager only through Singleton or a subclass.
		/// </summary>
		protected PerformanceCounterManager()
		{
			// One description per CounterId, sixteen in all, in enum order starting at zero, so
			// m_CounterDescriptions[(int)id] describes id. Each AverageBase entry directly follows
			// its AverageTimer32 entry, the order Windows needs to pair an average counter with
			// its base when a category is created from them.
			m_CounterDescriptions = new PerformanceCounterDescription[] 
			{
				new PerformanceCounterDescription(CounterId.NumberOfBusinessObjects.ToString(),                 PerformanceCounterType.NumberOfItems32,"This counter holds the 'number of Business Objects' that are currently managed in Business Layer"),
				new PerformanceCounterDescription(CounterId.NumberOfPresentationObjects.ToString(),             PerformanceCounterType.NumberOfItems32,"This counter holds the number of Presentation Objects that are currently managed in Presentation Layer"),
				new PerformanceCounterDescription(CounterId.CommandsPerTimeInBusiness.ToString(),               PerformanceCounterType.RateOfCountsPerSecond32,"This counter holds the number of 'commands per time' in Business Layer"),
				new PerformanceCounterDescription(CounterId.CommandsPerTimeInPresentation.ToString(),           PerformanceCounterType.RateOfCountsPerSecond32,"This counter holds the number of 'commands per time' in Presentation Layer"),
				new PerformanceCounterDescription(CounterId.CommandsPerTimeInView.ToString(),                   PerformanceCounterType.RateOfCountsPerSecond32,"This counter holds the number of 'commands per time' in View Layer"),
				new PerformanceCounterDescription(CounterId.TimePerCommandInBusiness.ToString(),                PerformanceCounterType.AverageTimer32,"This counter holds the 'time per commands' in Business Layer"),
				new PerformanceCounterDescription(CounterId.TimeBasePerCommandInBusiness.ToString(),            PerformanceCounterType.AverageBase,"This counter holds the 'time base per commands' in Business Layer"),
				new PerformanceCounterDescription(CounterId.TimePerCommandInPresentation.ToString(),            PerformanceCounterType.AverageTimer32,"This counter holds the 'time per commands' in Presentation Layer"),
				new PerformanceCounterDescription(CounterId.TimeBasePerCommandInPresentation.ToString(),        PerformanceCounterType.AverageBase,"This counter holds the 'time base per commands' in Business Layer"),
				new PerformanceCounterDescription(CounterId.TimePerCommandInView.ToString(),                    PerformanceCounterType.AverageTimer32,"This counter holds the 'time per commands' in View Layer"),
				new PerformanceCounterDescription(CounterId.TimeBasePerCommandInView.ToString(),                PerformanceCounterType.AverageBase,"This counter holds the 'time base per commands' in Business Layer"),
				new PerformanceCounterDescription(CounterId.EventsPerCommandInBusiness.ToString(),              PerformanceCounterType.NumberOfItems32,"This counter holds the number of 'event per command' in Business Layer"),
				new PerformanceCounterDescription(CounterId.EventsPerCommandInPresentation.ToString(),          PerformanceCounterType.NumberOfItems32,"This counter holds the number of 'event per command' in Presentation Layer"),
				new PerformanceCounterDescription(CounterId.EventsPerCommandInView.ToString(),                  PerformanceCounterType.NumberOfItems32,"This counter holds the number of 'event per command' in View Layer"),
				new PerformanceCounterDescription(CounterId.EventHandlerConnected.ToString(),                   PerformanceCounterType.NumberOfItems32,"This counter holds the 'number of EventHandler' that are currently connected."),
				new PerformanceCounterDescription(CounterId.EventHandlerConnectedAtPresentation.ToString(),     PerformanceCounterType.NumberOfItems32,"This counter holds the 'number of EventHandler' that are currently connected to the Presentation Layer")
			};
		}	// c`tor

		//
		//
		// returns a wrapped counter - if the category doesn't exist an empty counter is returned
		//
		public WrappedCounter GetCounter(CounterId ID)
		{
			try
			{
				// A missing category yields an empty wrapper instead of an attempt to open the
				// counter; readOnly false opens it for writing so Increment and the RawValue
				// setter take effect. Any exception from the check also yields an empty wrapper.
				if (PerformanceCounterCategory.Exists(c_KategorieName))
					return new WrappedCounter(c_KategorieName,ID.ToString(),false);
				else
					return new WrappedCounter();
				
			} // try
			catch (Exception)
			{
				//return empty counter
				return new WrappedCounter();
			} // try/catch
		} // GetCounter
		
		//
		// Wrapper of system performance counter
		//
		public class WrappedCounter
		{
			//members of class
			bool m_CounterInitialized=false;
			/// <summary>
			/// Stays null in an empty wrapper; every member tests m_CounterInitialized before
			/// touching it.
			/// </summary>
			private PerformanceCounter m_Counter;

			//event occurred when the counter is disposed
			public virtual event EventHandler Disposed;


			/// <summary>
			/// Builds the empty wrapper: m_CounterInitialized stays false, so each member returns
			/// its fallback value.
			/// </summary>
			public WrappedCounter()
			{}


			public WrappedCounter(string categoryName,
				string counterName,
				bool readOnly)
			{
				try
				{
					// If this constructor throws, the flag is never set to true and the catch
					// leaves the wrapper empty.
					m_Counter =  new PerformanceCounter(categoryName,counterName,readOnly);
					m_CounterInitialized = true;
					// Subscribed only after the counter was created, so the wrapper's Disposed
					// event can fire only for a real counter.
					m_Counter.Disposed += new EventHandler(m_Counter_Disposed);
				} // try
				catch (Exception)
				{
					//dont initialize it
					m_CounterInitialized=false;	
				} // try/catch
			}	// WrappedCounter


			#region ------------------------ Wrapped Them! --------------------------

			public void BeginInit()
			{	
				// Forwarded only when a real counter exists; on an empty wrapper the call does
				// nothing, as do Close, Dispose, EndInit and RemoveInstance.
				if (m_CounterInitialized)
					m_Counter.BeginInit();
			}	// BeginInit



			public void Close()
			{
				if (m_CounterInitialized)
					m_Counter.Close();
			}	// Close



			/// <summary>
			/// Static and tied to no wrapper instance; any exception is swallowed, so callers need
			/// no try block around it.
			/// </summary>
			public static void CloseSharedResources()
			{
				try
				{
					PerformanceCounter.CloseSharedResources();
				}
				catch (Exception)
				{
					// dont handle -> don`t log
				}
			}	// CloseSharedResource


			/// <summary>
			/// Returns the counter's new value, or -1 for an empty wrapper.
			/// </summary>
			public long Decrement()
			{
				if (m_CounterInitialized)
					return m_Counter.Decrement();
				// default
				return -1;
			}	// Decrement


			public void Dispose()
			{
				if (m_CounterInitialized)
					m_Counter.Dispose();
			}	// Dispose

		
			/// <summary>
			/// Relays the inner counter's Disposed with the original sender, so handlers receive
			/// the PerformanceCounter, not the wrapper.
			/// </summary>
			private void m_Counter_Disposed(object sender, EventArgs e)
			{
				// fire event
				if (Disposed != null)
					Disposed(sender,e);
			}



			public void EndInit()
			{
				if (m_CounterInitialized)
					m_Counter.EndInit();
			}	// EndInit



			public long Increment()
			{
				if (m_CounterInitialized)
					return m_Counter.Increment();
				// default
				return -1;
			}	// Increment



			/// <summary>
			/// Adds val to the real counter and returns the new value; an empty wrapper ignores val
			/// and returns -1.
			/// </summary>
			public long IncrementBy(long val)
			{
				if (m_CounterInitialized)
					return m_Counter.IncrementBy(val);
				//default
				return -1;
			}	// IncrementBy



			/// <summary>
			/// CounterSample.Empty stands in for a sample when no counter is open.
			/// </summary>
			public CounterSample NextSample()
			{
				if (m_CounterInitialized)
					return m_Counter.NextSample();
				//default
				return CounterSample.Empty;
			}	// NextSample



			public float NextValue()
			{
				if (m_CounterInitialized)
					return m_Counter.NextValue();
				//default
				return -1;
			}	// NextValue

			public void RemoveInstance()
			{
				if (m_CounterInitialized)
					m_Counter.RemoveInstance();
			}	// RemoveInstance



			/// <summary>
			/// An empty wrapper returns a fixed error text, the same text the string property
			/// getters below return.
			/// </summary>
			public override string ToString()
			{
				if (m_CounterInitialized)
					return m_Counter.ToString();
				//default
				return "Error, performance counter not initialized!";
			}	// ToString

			#endregion
			#region ------------------------ Properties --------------------------

			public string CategoryName
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.CategoryName;
					//default
					return "Error, performance counter not initialized!";
				}
				// On an empty wrapper the assignment is dropped; the setters of CounterName,
				// InstanceName, MachineName, RawValue and ReadOnly behave the same way.
				set
				{
					if (m_CounterInitialized)
						m_Counter.CategoryName = value;
				}
			}	// CategoryName



			/// <summary>
			/// Null when no counter is open.
			/// </summary>
			public IContainer Container
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.Container;
					//default
					return null;
				}
			}	// Container



			public string CounterHelp
			{
				get
				{   
					if (m_CounterInitialized)
						return m_Counter.CounterHelp;
					//default
					return "Error, performance counter not initialized!";

				}
			}	// CounterHelp



			public string CounterName
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.CounterName;
					//default
					return "Error, performance counter not initialized!";
				}
				set
				{
					if (m_CounterInitialized)
						m_Counter.CounterName = value;
				}
			}	// CounterName



			/// <summary>
			/// The literal 0 converts to PerformanceCounterType, so an empty wrapper reports that
			/// value, not the type of a real counter.
			/// </summary>
			public PerformanceCounterType CounterType
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.CounterType;
					//default
					return 0;
				}
			}	// CounterType



			public string InstanceName
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.InstanceName;
					//default
					return "Error, performance counter not initialized!";
				}
				set
				{
					if (m_CounterInitialized)
						m_Counter.InstanceName = value;
				}
			}	// InstanceName



			public string MachineName
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.MachineName;
					//default
					return "Error, performance counter not initialized!";

				}
				set
				{
					if (m_CounterInitialized)
						m_Counter.MachineName = value;
				}
			}	// MachineName



			public long RawValue
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.RawValue;
					//default
					return -1;
				}
				set
				{
					if (m_CounterInitialized)
						m_Counter.RawValue = value;
				}
			}	// RawValue



			/// <summary>
			/// An empty wrapper reports true, which fits that writes to it have no effect.
			/// </summary>
			public bool ReadOnly
			{
				get
				{
					if (m_CounterInitialized)
						return m_Counter.ReadOnly;
					//default
					return true;
				}
				set
				{
					if (m_CounterInitialized)
						m_Counter.ReadOnly = value;
				}
			}	// ReadOnly

			#endregion
		}	// class
	}	// class
}	// namespace
