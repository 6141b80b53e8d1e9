using System;
using System.Configuration;
using System.Runtime.Remoting.Lifetime;


namespace BELMEDOR.CommHandler
{
	/// <summary>
	/// Remotable base whose lease times come from application settings, so each derived type can be
	/// tuned without rebuilding.
	/// </summary>
	public class ExtendedMRBObject : MarshalByRefObject
	{
		private string _leaseTime = "";
		private string _renewOnCallTime = "";
		private string _sponsorshipTimeout = "";
		
		//
		// Getting lease, renewOnCall, and sponsorship values from remote method
		//
		public string LeaseTime
		{
			get 
			{
				return _leaseTime;
			}
		}

		public string RenewOnCallTime
		{
			get 
			{
				return _renewOnCallTime;
			}
		}

		public string SponsorshipTimeout
		{
			get 
			{
				return _sponsorshipTimeout;
			}
		}

		
		public virtual string GetLeaseTime()
		{
			return this._leaseTime;
		}
		
		public virtual string GetRenewOnCallTime()
		{
			return this._renewOnCallTime;
		}
		
		public virtual string GetSponsorshipTimeout()
		{
			return this._sponsorshipTimeout;
		}
		
		
		
		/// <summary>
		/// Reads the lease, renew-on-call and sponsorship times (in milliseconds) from the 
		/// application settings keyed by the full type name. A missing, empty or "forever" 
		/// lease time gives the object an infinite lifetime.
		/// </summary>
		
		public override System.Object InitializeLifetimeService()
		{
			// Uses the runtime type, so keys look like "Namespace.Derived_LeaseTime" and each
			// subclass has its own settings.
			string prefix = GetType().FullName;

			_leaseTime = ConfigurationSettings.AppSettings[prefix + "_LeaseTime"];
			_renewOnCallTime = ConfigurationSettings.AppSettings[prefix + "_RenewOnCallTime"];
			_sponsorshipTimeout = ConfigurationSettings.AppSettings[prefix + "_SponsorshipTimeout"];
			
			// Returning null instead of a lease gives the object an unlimited lifetime.
			if ( _leaseTime == null || _leaseTime.Equals("") || _leaseTime.Equals("forever"))
				return null;
			else
			{
				ILease lease = (ILease) base.InitializeLifetimeService();
				if (lease.CurrentState == LeaseState.Initial)
				{
					// Values are milliseconds parsed with the current culture: "1500" gives 1.5 s.
					// Non-numeric text throws.
					lease.InitialLeaseTime = System.TimeSpan.FromMilliseconds(double.Parse(_leaseTime));

					// only set when _renewOnCallTime is configured
                    if (_renewOnCallTime != null)
						lease.RenewOnCallTime = System.TimeSpan.FromMilliseconds(double.Parse(_renewOnCallTime));

					// only set when _sponsorshipTimeout is configured
					if (_sponsorshipTimeout != null)
						lease.SponsorshipTimeout = System.TimeSpan.FromMilliseconds(double.Parse(_sponsorshipTimeout));
					
				}

				return lease;
			}

		}

	}
}
