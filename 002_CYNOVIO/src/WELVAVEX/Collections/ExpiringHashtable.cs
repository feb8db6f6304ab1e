using System;
using System.Collections;
using System.Threading;

namespace WELVAVEX.Collections
{
	/// <summary>
	/// Hashtable class with expiration of entries.
	/// </summary>
	public class ExpiringHashtable : IDisposable
	{
		/// <summary>
		/// Hashtable class with expiration of entries.
		/// </summary>
		public ExpiringHashtable(int iTimeout, int iCheckInterval)
		{
			// Renewal on read is on by default for this overload, so any indexer read keeps an
			// entry alive.
			_Initialise(iTimeout, iCheckInterval, true);
		}

		/// <summary>
		/// Hashtable class with expiration of entries, optionally renewing entries when they are read.
		/// </summary>
		public ExpiringHashtable(int iTimeout, int iCheckInterval, bool bRenewOnRead)
		{
			_Initialise(iTimeout, iCheckInterval, bRenewOnRead);
		}

		#region "Common Members"
		protected Hashtable m_oaData;
		protected Hashtable m_oaTimestamps;
		protected Timer m_oTimer;
		protected int m_iTimeout;

		#region "_Initialise"
		/// <summary>
		/// common intialisation members
		/// </summary>
		protected void _Initialise(int iTimeoutSeconds, int iCheckIntervalSeconds, bool bRenewOnRead)
		{
			m_oaData = new Hashtable();
			m_oaTimestamps = new Hashtable();
			// timout cannot be negative, so set 0 if it is
			m_iTimeout = (iTimeoutSeconds >= 0 ? iTimeoutSeconds : 0);
			m_bRenewOnRead = bRenewOnRead;
			// check interval must not be negative, set to 0
			iCheckIntervalSeconds = (iCheckIntervalSeconds >= 0 ? iCheckIntervalSeconds : 0);

			// create our check timer
			// only if the timeout does not equal zero
			if (m_iTimeout > 0)
			{
				TimerCallback oTimerCallback =
					new TimerCallback(_TimerCallback);
				// Seconds are converted to milliseconds here, e.g. a 30 second interval gives
				// 30000. An interval of 0 fires the callback once at once and never again.
				m_oTimer = new Timer(
					oTimerCallback,
					null,
					iCheckIntervalSeconds * 1000,
					iCheckIntervalSeconds * 1000
					);
			}
		}
		#endregion
		#region "_UpdateTimestamp"
		/// <summary>
		/// sets the timestamp of a key to now
		/// </summary>
		protected void _UpdateTimestamp(Object oKey)
		{
			// shove it in the dictionary
			if (m_oaTimestamps.Contains(oKey))
			{
				// The timestamp is a local-clock value. The expiry check compares it with
				// DateTime.Now, so a clock change shifts when entries expire.
				m_oaTimestamps[oKey] = DateTime.Now;
			}
			else
			{
				// it's new, add it
				m_oaTimestamps.Add(oKey, DateTime.Now);
			}
		}
		#endregion
		#region "_TimerCallback"
		/// <summary>
		/// callback function called at every check interval to remove expired entries
		/// </summary>
		/// <param name="oArgs"></param>
		protected void _TimerCallback(Object oArgs)
		{
			// ensure that all accesses to the hashtable are thread-safe with the lock keyword
			// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
			// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
			lock (this)
			{
				// look for keys/data that have timed out, in a separate list
				ArrayList oaExpired = new ArrayList(); // list of keys
				// Expired keys are gathered first and removed after the loop, because removing
				// from a Hashtable while enumerating its Keys throws.
				foreach (object oKey in m_oaData.Keys)
				{
					// get the timestamp of this value
					DateTime dtmStamp = Convert.ToDateTime(m_oaTimestamps[oKey]);
					// evaluate the difference in seconds
					if ((DateTime.Now - dtmStamp).TotalSeconds > m_iTimeout)
					{
						// expired, add to list to be removed
						oaExpired.Add(oKey);
					}
				}
				// now remove the expiring entries from the list
				if (oaExpired.Count > 0)
				{
					// Each value is disposed before it is removed, so a caller still holding the
					// value may find it disposed.
					foreach (object oKey in oaExpired)
					{
						// get the object at this key
						object oValue = m_oaData[oKey];

						// if the object is disposable, dispose of it                    
						_DisposeObject(oValue);

						// now remove it
						m_oaData.Remove(oKey);
						m_oaTimestamps.Remove(oKey);
					}
				}

				// if there are any expired objects, call the garbage
				// collector
				if (oaExpired.Count > 0)
				{
					// force garbage collection and wait until it is done
					GC.Collect();
					// This runs while the lock is held, so every other caller waits until the
					// collection and finalizers have finished.
					GC.WaitForPendingFinalizers();
				}

			}
		}
		#endregion

		#region "_DisposeObject"
		/// <summary>
		/// disposes of an object, if it can be disposed
		/// </summary>
		/// <param name="oValue"></param>
		protected void _DisposeObject(object oValue)
		{
			if ((oValue != null) &&
				(oValue is IDisposable))
			{
				((IDisposable)oValue).Dispose();
			}
		}
		#endregion
		#endregion
		#region "Dispose members"
		/// <summary>
		/// cleanup
		/// </summary>
		public void Dispose()
		{
			// is there a timer active
			if (m_oTimer != null)
			{
				// stop the timer
				m_oTimer.Dispose();
				// The timer is stopped but stored values are not disposed. Entries left in the
				// table stay live.
				m_oTimer = null;
			}
		}
		#endregion
		#region "Hashtable wrapper data & functions"

		/// <summary>
		/// whether of not we renew the timestamp on reading an object value
		/// </summary>
		protected bool m_bRenewOnRead = true;

		/// <summary>
		/// add an entry to the hashtable
		/// </summary>
		public void Add(object oKey, object oValue)
		{
			// ensure that all accesses to the hashtable are thread-safe with the lock keyword
			// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
			// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
			Monitor.Enter(this);
			try
			{
				bool bErr = false;
				try
				{
					// Adding an existing key throws inside Hashtable. The error is swallowed so
					// the first value and its timestamp stay unchanged.
					m_oaData.Add(oKey, oValue);
				}
				catch (Exception)
				{
					bErr = true;
				}
				if (!bErr)
				{
					_UpdateTimestamp(oKey);
				}
			}
			finally { Monitor.Exit(this); }
		}

		/// <summary>
		/// remove an entry from the 'hashtable'
		/// </summary>
		/// <param name="oKey"></param>
		public void Remove(object oKey)
		{
			// ensure that all accesses to the hashtable are thread-safe with the lock keyword
			// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
			// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
			Monitor.Enter(this);
			try
			{
				// proceed
				try
				{
					// Hashtable.Remove ignores missing keys. The data entry and the timestamp are
					// removed independently, so a failure in one still lets the other go.
					m_oaData.Remove(oKey);
				}
				catch
				{
				}
				// remove the timestamp
				try
				{
					m_oaTimestamps.Remove(oKey);
				}
				catch
				{
				}
			}
			finally { Monitor.Exit(this); }
		}

		/// <summary>
		/// test if the hashtable contains a key
		/// </summary>
		/// <param name="oKey"></param>
		/// <returns></returns>
		public bool Contains(object oKey)
		{
			bool bContains = false;
			Monitor.Enter(this);
			try
			{
				// proceed
				bContains = m_oaData.Contains(oKey);
			}
			finally { Monitor.Exit(this); }
			return bContains;
		}
		/// <summary>
		/// gets the number of entries in the hashtable
		/// </summary>
		public int Count
		{
			get
			{
				int iCount = 0;
				Monitor.Enter(this);
				try
				{
					// proceed
					iCount = m_oaData.Count;
				}
				finally { Monitor.Exit(this); }
				return iCount;
			}
		}

		/// <summary>
		/// indexer based retrieval
		/// </summary>
		/// <param name="oKey"></param>
		/// <returns></returns>
		public object this[object oKey]
		{
			// A missing key yields null. If renewal is on, the read also creates a timestamp for
			// that key, even though no value is stored.
			get
			{
				// ensure that all accesses to the hashtable are thread-safe with the lock keyword
				// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
				// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
				Monitor.Enter(this);
				try
				{
					// proceed
					object oVal = null;
					bool bErr = false;
					try
					{
						oVal = m_oaData[oKey];
					}
					catch (Exception)
					{
						bErr = true;
					}
					if (!bErr && m_bRenewOnRead)
					{
						// update the timestamp for the object to now
						_UpdateTimestamp(oKey);
					}
					return oVal;
				}
				finally { Monitor.Exit(this); }
			}
			set
			{
				// ensure that all accesses to the hashtable are thread-safe with the lock keyword
				// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
				// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
				Monitor.Enter(this);
				try
				{
					// proceed
					bool bErr = false;
					try
					{
						// Setting a value through the indexer adds or replaces the entry and
						// always restarts its timeout.
						m_oaData[oKey] = value;
					}
					catch (Exception)
					{
						bErr = true;
					}
					if (!bErr)
					{
						// update the timestamp for the object to now
						_UpdateTimestamp(oKey);
					}
				}
				finally { Monitor.Exit(this); }
			}
		}

		/// <summary>
		/// gets a collection of keys for enumeration
		/// </summary>
		public ICollection Keys
		{
			get
			{
				ICollection oKeys = null;
				// ensure that all accesses to the hashtable are thread-safe with the lock keyword
				// so long as all access uses 'lock', it should be OK since all access to the internals of this class controlled
				// by this lock! (the monitor counter increments though, nested locks must be released - now used Monitor class)
				Monitor.Enter(this);
				try
				{
					// This returns the live key collection, not a copy. Enumerating it outside the
					// lock can fail if the timer callback removes entries meanwhile.
					oKeys = m_oaData.Keys;
				}
				finally { Monitor.Exit(this); }
				return oKeys;
			}
		}
		#endregion
	}
}
