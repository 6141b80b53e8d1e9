/*
 * Stores one remote type's registration data: assembly, type name, URI and activation mode. The
 * constructor drops the URI for client-activated types.
 */
using System.Runtime.Remoting;

namespace BELMEDOR.CommHandler
{
	public class RemoteObject
	{
		string _assembly;
		string _typeName;
		string _typeUri;
		ACTIVATION_MODE _activationMode;

		/// <summary>
		/// Public accessors for data members
		/// </summary>
		public string Assembly
		{
			get{		return _assembly;		}
			set{		_assembly = value;		}
		}
		
		public string TypeName
		{
			get{		return _typeName;		}
			set{		_typeName = value;		}
		}

		public string TypeUri
		{
			get{		return _typeUri;		}
			set{		_typeUri = value;		}
		}

		public ACTIVATION_MODE ActivationMode
		{
			get{		return _activationMode;		}
			set{		_activationMode = value;		}
		}
		
		/// <summary>
		/// Constructor that sets all data members.
		/// </summary>
		public RemoteObject( string assembly,
			string typeName, string typeUri, ACTIVATION_MODE activationMode)
		{
			_assembly = assembly;
			_typeName = typeName;
			_activationMode = activationMode;
			// A client-activated type keeps an empty URI whatever was passed in, so a configured
			// URI is discarded for that mode.
			if( activationMode == ACTIVATION_MODE.CLIENT_ACTIVATED )
				_typeUri = "";
			else 
				_typeUri = typeUri;
			
		}

	}
}
