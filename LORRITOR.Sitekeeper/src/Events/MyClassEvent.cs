/*
 * Passes an integer to any subscribed handlers, from an object reached by reference across
 * remoting boundaries and never expired.
 */
using System;

namespace LORRITOR.Sitekeeper.Events
{
    public delegate void NewNumber(int num);

    public class MyClassEvent : MarshalByRefObject
    {
        public event NewNumber eNewNumberLocal;

        public override Object InitializeLifetimeService()
        {
            return null;
        }

        public void FireLocally(int num)
        {
            // The local copy keeps the null check and the call on the same handler list.
            NewNumber handler = eNewNumberLocal;
            if (handler != null)
                handler(num);
        }
    }
}
