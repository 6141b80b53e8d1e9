using System;
using System.Runtime.Remoting.Lifetime;
using System.Collections;

namespace BELMEDOR.CommHandler
{
	/// <summary>
	/// This base class is used to keep session between WebServerComm and AppServerComm objects. 
	/// </summary>
	public class BaseSession: MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Milliseconds. 120000 ms is 120 s, which LeaseTimeInSeconds reports.
		/// </summary>
		public const int DEFAULT_LEASE_TIME = 120000;
		public const int POLL_BEFORE_TIME_IN_SECONDS = 60;
		private	int		_leaseTime;
		private string  _userName;
		private Hashtable _otherObjects;

		public BaseSession()
		{
			_userName = "";
			_leaseTime = DEFAULT_LEASE_TIME; 
			_otherObjects = new Hashtable();
		}

		public virtual string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				// The user name can be set only once. Later assignments are ignored while it is
				// non-empty, though assigning "" leaves it settable.
				if( _userName.Equals("") )
					_userName = value;
			}
		}

		public virtual int LeaseTimeInSeconds
		{
			get
			{
				return _leaseTime / 1000;
			}
			set
			{
				// Seconds become milliseconds (90 gives 90000), and every tracked object is
				// renewed at once with the new time.
				_leaseTime = value * 1000;
				this.KeepAlive();
			}
		}
		
		/// <summary>
		/// Takes milliseconds, unlike LeaseTimeInSeconds, and renews nothing; tracked objects get
		/// the new time at the next KeepAlive.
		/// </summary>
		public virtual void SetLeaseTime(int leaseTime)
		{
			_leaseTime = leaseTime;
		}		

		public virtual void SetUserName(string userName)
		{
			this.UserName = userName;
		}

		public virtual uint AuthenticateClient(string userName, bool bImpersonate)
		{
			this.UserName = userName;
			return 0;
		}
		
		private void SetObjectLease(object obj, long leaseTime)
		{
			if( obj != null )
			{
				// Throws InvalidCastException for an object that is not a MarshalByRefObject. A
				// null lease (infinite lifetime) is left alone.
				ILease objLease = (ILease) ((MarshalByRefObject)obj).GetLifetimeService();
				if( objLease != null )
				{
					objLease.Renew( TimeSpan.FromMilliseconds(leaseTime) );
				}
			}
		}

		/// <summary>
		/// This function sets the lease time to a remote object given.
		/// </summary>
		public void SetObjectLease(object obj)
		{
			SetObjectLease(obj, _leaseTime);
		}
		
		/// <summary>
		/// This function is used to update lease time to all of the objects 
		/// that should live with this object.
		/// All of the methods should call this function to bump up lease time.
		/// </summary>
		public virtual void KeepAlive()
		{
			ArrayList remoteObjectList;
			foreach( DictionaryEntry entry in _otherObjects )
			{
				remoteObjectList = (ArrayList) entry.Value;
				// Each table value is the ArrayList of one group; every entry is cast to
				// MarshalByRefObject.
				foreach( MarshalByRefObject remoteObject in remoteObjectList )
				{
					SetObjectLease( remoteObject );
				}
			}
		}
		
		/// <summary>
		/// This function is used to add an object to array list.
		/// This making sure to keep the session alive.
		/// </summary>
		public void AddObject(string groupName, object remoteObject)
		{
			SetObjectLease(remoteObject);
			// The lease is renewed before this check, so adding an object already in the group
			// still bumps its lease without duplicating it. Identity is by reference.
			if( _otherObjects.ContainsKey(groupName) )
			{
				ArrayList al = (ArrayList) _otherObjects[groupName];
				// Search if the object already exits in the list
				foreach( object o in al )
				{
					if( o == remoteObject )
						return;
				}
				al.Add( remoteObject );
				_otherObjects[groupName] = al;
			}
			else
			{
				ArrayList al = new ArrayList();
				al.Add( remoteObject );
				_otherObjects.Add(groupName, al);
			}
		}
		
		/// <summary>
		/// This function overloads AddObject function.
		/// This object is added to the default group name.
		/// </summary>
		public void AddObject(object remoteObject)
		{
			AddObject(string.Format(@"common"), remoteObject);
		}
		
		/// <summary>
		/// This function overloads DeleteObject function.
		/// This object is deleted from the default group name.
		/// </summary>
		public void DeleteObject(object remoteObject)
		{
			DeleteObject(@"common", remoteObject);
		}

		public void DeleteObject(string groupName, object remoteObject)
		{
			if( _otherObjects.ContainsKey(groupName) )
			{
				ArrayList al = (ArrayList) _otherObjects[groupName];
				
				foreach(MarshalByRefObject objRef in al )
				{
					if( objRef == remoteObject )
					{
						ILease l = (ILease) objRef.GetLifetimeService();
						l.Renew( TimeSpan.Zero );
						// The break right after Remove is required; continuing the foreach over a
						// modified ArrayList would throw.
						al.Remove( objRef );
						// Now update the list
						_otherObjects[groupName] = al;
						break;
					}
				}
			}

			// To insure that the remote object will be removed. 
			SetObjectLease(remoteObject, 0);
			
		}
		
		public void DeleteObject(string groupName)
		{
			if( _otherObjects.ContainsKey(groupName) )
			{
				ArrayList al = (ArrayList) _otherObjects[groupName];
				
				foreach(MarshalByRefObject objRef in al )
				{
					if( objRef != null )
					{
						// A zero renewal lets the lease manager drop the object at its next check.
						ILease l = (ILease) objRef.GetLifetimeService();
						l.Renew( TimeSpan.Zero );
					}
				}
				// Now clear the array.
				al.Clear();
				// Now update the list
				_otherObjects.Remove(groupName);
			}
		}
		
		/// <summary>
		/// This function is used to set the lease in the remoting object level.  
		/// While the lease is in its initial state, the initial lease time, the 
		/// sponsorship timeout and the renew-on-call time are all set to the 
		/// session's lease time.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			// First get the lease object that we are supposed to get back.
			ILease lease = (ILease)base.InitializeLifetimeService();
			// Lease properties may only be changed while the lease is still Initial.
			if(lease.CurrentState == LeaseState.Initial)
			{
				// This property indicates the amount of time that should be allowed to elapse 
				// after the creation of the object before the garbage collector sees it 
				// as a candidate for collection. 
				lease.InitialLeaseTime = System.TimeSpan.FromMilliseconds(_leaseTime);
				
				// This property indicates the amount of time allocated to a client to call an object.
				lease.SponsorshipTimeout = System.TimeSpan.FromMilliseconds(_leaseTime);
				
				// This property indicates how much additional time is given to the object to 
				// process a client's call when that call occurs at the very end of the lease time. 
				lease.RenewOnCallTime = System.TimeSpan.FromMilliseconds(_leaseTime);
			}
			return lease;

		}

		public void Dispose()
		{
			// After this the group table is null, so no member that uses it may be called again,
			// Dispose included.
			_leaseTime = 0;
			_otherObjects.Clear();
			_otherObjects = null;
			System.GC.Collect();
			System.GC.SuppressFinalize(this);
		}
	
	}
}
