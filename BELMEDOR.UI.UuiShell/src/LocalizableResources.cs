/*
 * Looks up strings and objects for the application's current culture from one embedded resource
 * set, named after this class's namespace plus "LocalizableResources", in this class's assembly.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace BELMEDOR.UI.UuiShell
{
	/// <summary>
	/// Provides localized strings and objects for the current culture.
	/// </summary>
	public class LocalizableResources
	{
		protected static ResourceManager _resources;
		protected static Type _type;

		static LocalizableResources ()
		{
			_resources = null;
			_type = typeof (LocalizableResources);
			
			_resources = new ResourceManager(_type.Namespace + ".LocalizableResources", _type.Assembly);
		}

		/// <summary>
		/// Returns an empty string instead of null, both when no manager exists and when the name
		/// is not found.
		/// </summary>
		public static String GetString (String resourceName)
		{
			if (_resources == null)
			{
				return "";
			}

			String resource = _resources.GetString (resourceName, Application.CurrentCulture);

			if (resource == null)
			{
				return "";
			}

			return resource;
		}

		public static object GetObject (String resourceName)
		{
			if (_resources == null)
			{
				return null;
			}

			return _resources.GetObject (resourceName, Application.CurrentCulture);
		}

		/// <summary>
		/// The as cast yields null when the resource is missing or is not an Image.
		/// </summary>
		public static Image GetImage (String resourceName)
		{
			return (GetObject (resourceName) as Image);
		}
	}
}
