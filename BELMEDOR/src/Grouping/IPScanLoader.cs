/*
 * Builds an IP-network group from an address range or a network/netmask pair, then fills it with
 * one child group and machine for each resource the scan yields for the domain. CreateRoot makes
 * the top group and stores the domain, both addresses and a Y/N netmask flag as string properties.
 * LoadLive adds children under a given parent while holding that parent's monitor. Children are
 * matched by name, so running LoadLive again on the same parent adds only resources not already
 * present.
 */
using System;
using BELMEDOR.Net;

namespace BELMEDOR.Grouping
{
    public class IPScanLoader : AbstractGroupEntryLoader, IDisposable
    {
        IPNetworkScan mIPScanner;
        string mDomain;

        public IPScanLoader(string domain, string ipStr1, string ipStr2, bool useNetmask)
        {
            mDomain = domain;
            mIPScanner = new IPNetworkScan(ipStr1, ipStr2, useNetmask);
        }

        public override void Close()
        {
        }

        public override GroupEntry CreateRoot()
        {
            // The name reads "Address1 Netmask Address2 (domain)" for a netmask pair and "Address1
            // To Address2 (domain)" for a range.
            string groupName = (mIPScanner.IsNetworkNetmask() ?
                mIPScanner.Address1 + " Netmask " + mIPScanner.Address2 :
            mIPScanner.Address1 + " To " + mIPScanner.Address2)
                + " (" + mDomain + ")";
            GroupEntry rootEntry = new GroupEntry(GroupTypeEnum.IP_NETWORK, groupName);
            rootEntry.SetGroupType(GroupTypeEnum.ROOT_CHILD, true);
            rootEntry.SetDefaultPropertyAttributes(1);
            rootEntry.SetString("domain", mDomain);
            rootEntry.SetString("ipaddr1", mIPScanner.Address1);
            rootEntry.SetString("ipaddr2", mIPScanner.Address2);
            string netMask = (mIPScanner.IsNetworkNetmask() ? "Y" : "N");
            rootEntry.SetString("netmask", netMask);
            return rootEntry;
        }

        public override int LoadLive(GroupEntry parent)
        {
            // Enter and Exit are paired in a try/finally, so an exception during the scan still
            // releases the parent.
            System.Threading.Monitor.Enter(parent);
            try
            {
            GroupEntry entry;
            Machine machine;
            foreach (IPScanResource ipResource in mIPScanner)
            {
                // An existing child with the same name is left untouched, so no machine state
                // changes for it.
                entry = parent.GetChild(ipResource.Name);
                if (entry == null)
                {
                    entry = new GroupEntry(GroupTypeEnum.IP_NETWORK, ipResource.Name);
                    entry.SetGroupState(GroupStateEnum.ORIGIN_LIVE, true);
                    entry.SetDefaultPropertyAttributes(1); 
                    entry.Parent = parent;
                    machine = LoadMachine(entry, ipResource.Name, mDomain);
                    machine.SetState(MachineStateEnum.MACHINE_FROM_NETHOOD, true);
                    machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_NETHOOD, false);
                    // INFO_SET is cleared only for machines that are not also marked as coming
                    // from AD.
                    if (machine.IsState(MachineStateEnum.MACHINE_FROM_AD) == false)
                    {
                        machine.SetState(MachineStateEnum.MACHINE_INFO_SET, false);
                    }
                }
            }
            }
            finally
            {
                System.Threading.Monitor.Exit(parent);
            }
            // The count includes children that existed before this call, not only the ones just
            // added.
            return parent.Children.Count;
        }

        public override void Dispose()
        {
        }
    }   // End Class IPScanLoader
}
