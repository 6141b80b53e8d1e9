/*
 * Sends scan progress to subscribers: job and task ids, task name, description, status and
 * percentage completed. It does this from a remotable object whose null lease never expires.
 */
using System;

namespace LORRITOR.Sitekeeper.SKAPI
{
    public delegate void OnScanUpdate(uint jobid, uint taskid, string szTaskName, string szDescrption, uint nTaskStatus, uint perCentageCompleted);

    public class TaskEvents:MarshalByRefObject
    {
        public event OnScanUpdate eOnScanUpdate;

        public override Object InitializeLifetimeService()
        {
            return null;
        }

        public void Fire(uint jobid, uint taskid, string szTaskName, string szDescrption, uint nTaskStatus, uint perCentageCompleted)
        {
            // Copying first means an unsubscribe after the null check cannot cause a null call.
            OnScanUpdate handler = eOnScanUpdate;
            if (handler != null)
                handler(jobid, taskid, szTaskName, szDescrption, nTaskStatus, perCentageCompleted);
        }
    }
}
