using System;
using System.Collections;

namespace BELMEDOR.UI.Common
{
    /// <summary>
    /// Interface for the Uui Shell Object
    /// </summary>
    public interface IUuiShell
    {
        /// <summary>
        /// Uui App's hash table
        /// </summary>
        Hashtable UuiApps { get; }

        /// <summary>
        /// Launches a UUI application with the specified
        /// starting AppPage.
        /// </summary>
        /// <param name="uuiAppName">
        /// The fully qualified name of the AppPage
        /// object.
        /// </param>
        /// <returns>
        /// The UUI App object, or
        /// null if an error occurred.
        /// </returns>
        UuiApp LaunchUuiApp(string uuiAppName);
        /// <summary>
        /// Launches a UUI application with the specified
        /// starting AppPage.
        /// </summary>
        /// <param name="uuiAppObj">
        /// The type of the AppPage object.
        /// </param>
        /// <returns>
        /// The UUI App object, or
        /// null if an error occurred.
        /// </returns>
        UuiApp LaunchUuiApp(object uuiAppObj);
        /// <summary>
        /// Overloads take a name, an arbitrary object or an existing app; each returns the app or
        /// null on error.
        /// </summary>
        UuiApp LaunchUuiApp(UuiApp uuiApp);

        /// <summary>
        /// Configures the trial banner: tryBuy switches it, buyUrl is the purchase target, nDays
        /// the trial days and bannerText the shown text.
        /// </summary>
        void SetTryBuy(bool tryBuy, string buyUrl, int nDays, string bannerText);
    }
}
