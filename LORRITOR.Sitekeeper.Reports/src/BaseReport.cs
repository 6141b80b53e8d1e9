/*
 * Abstract report contract joining GroupReport and IDisposable, passed by reference across
 * application domains.
 */
using System;

namespace LORRITOR.Sitekeeper.Reports
{

  public abstract class BaseReport : MarshalByRefObject, GroupReport, IDisposable
  {
    public abstract int Fetch (int numToFetch);
    public abstract string GetData ();
    public abstract void Dispose ();
  }

}
