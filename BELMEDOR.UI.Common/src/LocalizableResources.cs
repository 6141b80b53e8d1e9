/*
 * Looks up localized strings, objects and images for the application's current culture. The lookup
 * uses one resource set named after this class's namespace plus ".LocalizableResources", found in
 * this class's assembly.
 */
using System;
using System.Resources;
using System.Drawing;

namespace BELMEDOR.UI.Common
{
	/// <summary>
	/// Summary description for LocalizableResources.
	/// </summary>
	public class LocalizableResources
	{
		protected static ResourceManager _resources = null;

		protected static Type _type;
		static LocalizableResources()
		{
			_type = typeof(LocalizableResources);

			_resources = new ResourceManager(_type.Namespace + ".LocalizableResources",
				_type.Assembly);
		}

		public static string GetString(string resourceName)
		{
			if(_resources == null)
				return "";
			// A missing string comes back as "" rather than null, so callers can concatenate the
			// result directly.
			string temp = _resources.GetString(resourceName, System.Windows.Forms.Application.CurrentCulture);

			if(temp == null)
				return "";

			return temp;	
		}

		public static object GetObject(string resourceName)
		{
			if(_resources == null)
				return null;
			object temp = _resources.GetObject(resourceName, System.Windows.Forms.Application.CurrentCulture);

			return temp;
		}

		public static Image GetImage(string resourceName)
		{
			// Returns null when the resource is missing or is not an Image.
			return GetObject(resourceName) as Image;
		}

        public LocalizableResources()
		{
		}
	}
}
