/*
 * Loads localized strings and objects for the UI from the assembly's LocalizableResources resource
 * set, using the application's current culture.
 */
using System;

namespace LORRITOR.Sitekeeper.UI
{
	using System.Resources;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Drawing;

	public class LocalizableResources
	{
		protected static ResourceManager	_resources = null;
		protected static Type				_type;
		
		static LocalizableResources()
		{
			_type = typeof(LocalizableResources);
			// The base name is this class's namespace plus ".LocalizableResources", read from the
			// assembly that holds this class.
			_resources = new ResourceManager(_type.Namespace +".LocalizableResources", _type.Assembly);
		}

		/// <summary>
		/// Never returns null: a missing manager or a missing key both yield an empty string.
		/// </summary>
		public static string GetString(string resourceName)
		{
			if (_resources == null) return "";

			string s = _resources.GetString(resourceName, Application.CurrentCulture);
			if (s == null) return "";
			return s;
		}

		public static object GetObject(string resourceName)
		{
			if (_resources == null)	return null;
			return _resources.GetObject(resourceName, Application.CurrentCulture);
		}

		public static Image GetImage(string resourceName)
		{
			object o = GetObject(resourceName);
			return o as Image;
		}
	}
}
