/*
 * Factory methods on a session: each builds a new object, passes it to the inherited AddObject and
 * only then returns it.
 */
using BELMEDOR.CommHandler;
using BELMEDOR.Grouping;
using BELMEDOR.Grouping.Licensing;

namespace BELMEDOR.API
{
    public class Session : BaseSession
    {
        public virtual GroupContainer NewGroupContainer()
        {
            // The container handed out is a MasterGroupContainer, though callers see only
            // GroupContainer.
            GroupContainer grp = new MasterGroupContainer();
            AddObject(grp);
            return grp;
        }

        public virtual GroupLicensing NewGroupLicensing()
        {
            GroupLicensing grp = new GroupLicensing();
            AddObject(grp);
            return grp;
        }

        public virtual DBConfig NewDBConfig()
        {
            DBConfig obj = new DBConfig();
            AddObject(obj);
            return obj;
        }
    }
}
