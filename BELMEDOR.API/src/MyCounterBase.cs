/*
 * A remotable base class whose virtual GetCount returns zero unless overridden.
 */
using System;

namespace BELMEDOR.API
{
    public class MyCounterBase : MarshalByRefObject
    {
        public MyCounterBase()
        {}

        public virtual int GetCount()
        {
            return 0;
        }
    }
}
