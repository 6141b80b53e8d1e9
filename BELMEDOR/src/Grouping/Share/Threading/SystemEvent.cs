using System;
using System.Threading;

using BELMEDOR.WinAPI;

namespace BELMEDOR.Grouping.Share.Threading
{
	/// <summary>
	/// Allocates a system-defined object for synchronizing multiple processes and threads.
	/// </summary>
	public class SystemEvent: IDisposable
	{
		#region Data Members
		
		/// <summary>
		/// Handle to signal event.
		/// </summary>
		public event SystemSignalEventHandler Signal;

		/// <summary>
		/// Passed to CreateEvent, so instances with the same name share one kernel event; also
		/// prefixes listener thread names.
		/// </summary>
		private string				_name;
		/// <summary>
		/// Zero before Create, or when Create fails.
		/// </summary>
		private IntPtr              _eventHandle;
		private SystemEventType     _eventType;
		private bool                _initSignalled;
        private Thread              _listenThread;
        /// <summary>
        /// Set only by Dispose; the listener checks it once per one-second wait.
        /// </summary>
        private bool                _terminate = false;
        /// <summary>
        /// Goes up on start and down when the wait ends, so it only alternates between 0 and 1.
        /// </summary>
        private int                 _threadCount = 0;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SystemEvent"/> class.
		/// </summary>
		/// <param name="name">The name of event created by CreateEvent call.</param>
		/// <param name="initSignalled">Specifies whether object initial state is signalled or not.</param>
		public SystemEvent( string name, bool initSignalled ) : this( name, initSignalled, SystemEventType.MANUAL_RESET_EVENT )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SystemEvent"/> class.
		/// </summary>
		/// <param name="name">The name of event created by CreateEvent call.</param>
		/// <param name="initSignalled">Specifies whether object initial state is signalled or not.</param>
		/// <param name="eventType">Specifies the type of event</param>
		public SystemEvent( string name, bool initSignalled, SystemEventType eventType )
		{
			this._name = name;
			this._eventType = eventType;
			this._initSignalled = initSignalled;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Create and initialise event object.
		/// </summary>
		/// <returns><see langword="true"/> when event object is created and initialised successfully.</returns>
		public bool Create()
		{
			// A manual-reset event stays signalled until Reset; an auto-reset event clears after
			// releasing one waiter.
			int manualReset = ( this._eventType == SystemEventType.MANUAL_RESET_EVENT ) ? 1 : 0;
			int initSignalled = ( this._initSignalled ) ? 1 : 0;
			this._eventHandle = WinAPIFunction.CreateEvent( IntPtr.Zero, manualReset, initSignalled, this._name );
			
			return( this._eventHandle != IntPtr.Zero );
		}
        
		/// <summary>
		/// Sets the <b>Signalled</b> state of  event to available.
		/// </summary>
		/// <returns><see langword="true"/> when operation is successful.</returns>
		public bool Set()
		{
			int result = WinAPIFunction.SetEvent(this._eventHandle);

			return ( result > 0 );
		}

		/// <summary>
		/// Pulse 
		/// </summary>
		/// <returns><see langword="true"/> when operation is successful.</returns>
		public bool Pulse()
		{
			int result = WinAPIFunction.PulseEvent( this._eventHandle );

			return ( result > 0 );
		}

		/// <summary>
		/// Reset the state of <see cref="SystemEvent"/> to <b>Not Signalled</b> state. 
		/// </summary>
		/// <returns><see langword="true"/> when operation is successful.</returns>
		public bool Reset()
		{
			int result = WinAPIFunction.ResetEvent( this._eventHandle );

			return ( result > 0 );
		}

		/// <summary>
		/// Start a new thread which listes for events.
		/// </summary>
		public void StartListener()
		{
			//Check that thread is started?
			if(this._listenThread != null)
			{
				// Only one listener per instance; further calls do nothing while one runs.
				return;
			}

			_threadCount++;

			ThreadStart start = new ThreadStart( this.WaitForEventSignal );
			this._listenThread = new Thread( start );
			this._listenThread.Name = this._name + "-" + this._threadCount;
			this._listenThread.Start();
		}

		/// <summary>
		/// Thread function waiting for events
		/// </summary>
		private void WaitForEventSignal()
		{			
			this.WaitForSingleEvent();

			this._threadCount--;
			// Cleared before the StartListener call below, which would otherwise return without
			// starting a new thread.
			this._listenThread = null;

			// After Dispose there is neither a notification nor a restart.
			if(this._terminate)
			{
				return;
			}

			//Signal event when thread terminated.
			if ( this.Signal != null )
			{
				SystemEventArgs eventArgs = new SystemEventArgs( 0, "WaitForEventSignal: " + this._name);
                
				// Runs on the listener thread, so a Windows Forms handler must marshal to its UI
				// thread before touching controls.
				this.Signal( this, eventArgs );
			}
            
			//Restart listening thread after event occurs.
			this.StartListener();
		}

		/// <summary>
		/// This function wait for event signal object.
		/// It monitors a single synchronization object..
		/// </summary>
		private void WaitForSingleEvent()
		{
			uint result = 0x00000102;	//Wait timeout.

            //Wait for milliseconds until event signal
            while ( result == 0x00000102  )
            {
				if( this._terminate)
				{
					// The listener closes the handle itself, because Dispose skips CloseHandle
					// while a listener thread exists.
					result = (uint)WinAPIFunction.CloseHandle( this._eventHandle );
					break;
				}
				
                // Any result other than the timeout ends the wait and is treated as a signal,
                // whether signalled, abandoned or failed.
                result = WinAPIFunction.WaitForSingleObject( this._eventHandle, 1000 );
			}        
        }

		/// <summary>
		/// Pulse event by its name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool Pulse( string name )
		{
			// A pulse releases only threads already waiting; with none waiting it has no lasting
			// effect.
			SystemEvent se = new SystemEvent( name, false );
			bool result = se.Create();

			if ( result )
				result = se.Pulse();

			// No listener was started, so Dispose closes the handle directly.
			se.Dispose();

			return result;
		}

		#endregion

		#region Finalizer and implementing Dispose pattern

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public void Dispose()
		{
			this.Dispose( true );
			// Take yourself off of the finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Dispose objects.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if ( disposing )
			{
				// Set first so the listener sees it on its next wake.
				this._terminate = true;
				// 1200 ms is just over one wait cycle, giving the listener time to close the
				// handle.
				if ( this._listenThread != null )
					this._listenThread.Join( 1200 );
				else if ( this._eventHandle != IntPtr.Zero )
				{
					WinAPIFunction.CloseHandle( this._eventHandle );
					// Zeroed so that a second Dispose does not close it again.
					this._eventHandle = IntPtr.Zero;
				}
			}
		}

		#endregion
	}
}
