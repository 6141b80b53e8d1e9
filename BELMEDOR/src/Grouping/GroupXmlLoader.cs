/*
 * Rebuilds group entries and their machines from GroupTree XML, either from one document string or
 * from each document a GroupXmlWriter yields when enumerated. Each top-level g element, and
 * recursively each nested g, becomes an entry that is reused from the group table or the existing
 * tree when its original ID is known, or created otherwise. Each entry then has its fields,
 * properties and machine filled in. Whether optional state elements are read is decided from the
 * first document whose first group has a non-empty gs element, and it then stays on for the
 * loader's lifetime.
 */
using System;
using System.Xml;

namespace BELMEDOR.Grouping
{
    public class GroupXmlLoader : IDisposable
    {
        GroupTable _groupTable;
        MachineTable _machineTable;
        GroupEntry _rootGroup;
        bool _includeState;

        public GroupXmlLoader(GroupEntry treeRoot, GroupTable groupTable, MachineTable machineTable)
        {
            _groupTable = groupTable;
            _machineTable = machineTable;
            _rootGroup = treeRoot;
            _includeState = false;
        }
        public void Load(string xmlData)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities that the
            // input refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlData);
            ProcessDocument(null, xmlDoc);
        }

        public void Load(GroupXmlWriter xmlWriter)
        {
            GroupEntry parent = null;
            XmlDocument xmlDoc = null;
            // Each string the writer yields is a complete GroupTree document, so each is parsed on
            // its own; the parent stays null because parent links come from the p elements.
            foreach (string docSnippet in xmlWriter)
            {
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(docSnippet);
                ProcessDocument(parent, xmlDoc);
                parent = null;
            }
        }

        void ProcessDocument(GroupEntry parent, XmlDocument xmlDoc)
        {
            XmlNode xml = xmlDoc.SelectSingleNode("/GroupTree/g");
            // Once state is detected it is never switched off, so later documents still have o,
            // gs, da and ds read; missing numeric ones become 0, but da must be present because an
            // empty string fails int.Parse.
            if (!_includeState && xml != null)
            {
                string gs = GetXmlNodeText(xml, "gs");
                _includeState = (gs.Length > 0);
            }

            foreach (XmlNode xmlGEntry in xmlDoc.SelectNodes("/GroupTree/g"))
            {
                ProcessGroupNode(xmlGEntry, parent);
            }
        }
        void ProcessGroupNode(XmlNode node, GroupEntry parent)
        {
            GroupEntry groupEntry = ConvertNodeToGroup(node, parent);
            if (groupEntry == null)
            {
                return;
            }

            // Only direct g children are descended into; the g list inside a machine's m element
            // sits one level lower and is not picked up here.
            XmlNodeList groupXml = node.SelectNodes("g");
            foreach (XmlNode cEntryXml in groupXml)
            {
                ProcessGroupNode(cEntryXml, groupEntry);
            }
        }

        GroupEntry ConvertNodeToGroup(XmlNode node, GroupEntry parent)
        {
            if (node == null)
            {
                return null;
            }
            int groupID = GetXmlNodeInt32(node, "i");
            // Without state the o element is ignored, and the node's own ID doubles as the lookup
            // key.
            int origID = (_includeState ? GetXmlNodeInt32(node, "o") : groupID);
            // The writer emits the type in hexadecimal, so it is parsed with HexNumber; a missing
            // t gives an empty string, and int.Parse throws on it.
            int gType = int.Parse(GetXmlNodeText(node, "t"), System.Globalization.NumberStyles.HexNumber);
            GroupEntry entry = GetAddGroup(groupID, origID, gType, GetXmlNodeText(node, "n"));

            string pIdStr = GetXmlNodeText(node, "p");
            if (pIdStr.Length > 0)
            {
                int pId = int.Parse(pIdStr);
                // The parent is looked up by ID from the table or tree, and the link changes only
                // when that parent is found and differs. An empty p leaves the entry's current
                // parent as it is.
                parent = Find(pId);
                if (entry.Parent != parent && parent != null)
                {
                    entry.Parent = parent;
                }
            }

            entry.SubType = GetXmlNodeInt32(node, "s");
            entry.Selected = (uint)GetXmlNodeInt32(node, "l");
            entry.EnabledFeatures = (uint)GetXmlNodeInt32(node, "e");
            entry.Description = GetXmlNodeText(node, "d");
            entry.Query = GetXmlNodeText(node, "q");

            // Machine data is read only for machine-type groups; a missing m element sets Machine
            // to null.
            if (entry.IsGroupType(GroupTypeEnum.MACHINE))
            {
                entry.Machine = ConvertNodeToMachine(entry, node.SelectSingleNode("m"));
            }

            XmlNodeList yNodes = node.SelectNodes("y");
            foreach (XmlNode yNode in yNodes)
            {
                string key = GetXmlNodeText(yNode, "k");
                // Each y element carries a key, a value and an attribute number; a missing a
                // defaults to 0.
                entry.SetProperty(key, GetXmlNodeText(yNode, "v"), GetXmlNodeInt32(yNode, "a"));
            }

            if (_includeState)
            {
                entry.GroupState = GetXmlNodeInt32(node, "gs");
                entry.SetDefaultPropertyAttributes(int.Parse(GetXmlNodeText(node, "da")));
                entry.DataState = (DataStateEnum)GetXmlNodeInt32(node, "ds");
            }
            return entry;
        }
        Machine ConvertNodeToMachine(GroupEntry entry, XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            int machineID = GetXmlNodeInt32(node, "i");
            // Machines are shared by ID, so an existing one keeps its name and domain and only has
            // its flags and feature masks overwritten.
            Machine machine = _machineTable.Get(machineID);
            if (machine == null)
            {
                machine = new Machine(machineID, GetXmlNodeText(node, "n"), GetXmlNodeText(node, "d"));
                _machineTable.Add(machine);
            }
            machine.Flags = GetXmlNodeInt32(node, "f");
            machine.EnabledFeatures = (uint)GetXmlNodeInt32(node, "e");
            machine.AssociatedFeatures = (uint)GetXmlNodeInt32(node, "a");
            machine.OrigEnabledFeatures = (uint)GetXmlNodeInt32(node, "o");

            if (_includeState)
            {
                machine.State = GetXmlNodeInt32(node, "ms");
                // The entry being loaded is linked first and its own ID is then skipped in the g/i
                // list. Listed groups that cannot be found yet are skipped rather than created.
                machine.AddGroup(entry);
                int gId;
                GroupEntry gEntry;
                foreach (XmlNode gIdXml in node.SelectNodes("g/i"))
                {
                    gId = int.Parse(gIdXml.InnerText);
                    if (gId != entry.GroupID)
                    {
                        gEntry = Find(gId);
                        if (gEntry != null)
                        {
                            machine.AddGroup(gEntry);
                        }
                    }
                }
            }
            return machine;
        }

        // Helper Methods
        int GetXmlNodeInt32(XmlNode node, string xPath)
        {
            // A missing element reads as 0, but text that is present and empty or not an integer
            // makes int.Parse throw.
            XmlNode xNode = node.SelectSingleNode(xPath);
            if (xNode == null)
            {
                return 0;
            }
            return int.Parse(xNode.InnerText);
        }

        long GetXmlNodeInt64(XmlNode node, string xPath)
        {
            // Follows the same rule as the 32-bit helper, for 64-bit values.
            XmlNode xNode = node.SelectSingleNode(xPath);
            if (xNode == null)
            {
                return 0;
            }
            return long.Parse(xNode.InnerText);
        }

        string GetXmlNodeText(XmlNode node, string xPath)
        {
            // A missing element reads as an empty string, which callers treat as absent, as for p
            // and gs.
            XmlNode xmlVal = node.SelectSingleNode(xPath);
            if (xmlVal == null)
            {
                return string.Empty;
            }
            return xmlVal.InnerText;
        }

        string GetXMLAttributeValue(XmlNode node, string xPath, string xattib)
        {
            // Selects a node and returns one of its attributes, or an empty string when the node
            // is missing.
            XmlNode xmlVal = node.SelectSingleNode(xPath);
            if (xmlVal == null)
            {
                return string.Empty;
            }
            return xmlVal.Attributes[xattib].Value;
        }

        GroupEntry Find(int groupID)
        {
            // Checks the table first, then searches the existing tree from the root; a tree hit is
            // cached in the table so later lookups for the same ID skip the search.
            GroupEntry entry = _groupTable.Get(groupID);
            if (entry == null) 
            {
                entry = _rootGroup.Find(groupID);
                if (entry != null)
                {
                    _groupTable.Add(groupID, entry);
                }
            }
            return entry;
        }
        GroupEntry GetAddGroup(int groupID, int origID, int groupType, string groupName)
        {
            bool add = false;
            // The lookup uses origID, the ID the group had when written. For example, if the table
            // holds an entry under 5 and the node has i=9, o=5, the entry is found, removed from
            // key 5 and re-added under 9. When i equals o and the entry is already in the table,
            // nothing is re-added.
            GroupEntry entry = _groupTable.Get(origID);
            if (entry == null)
            {
                add = true;
                // First check the root node
                entry = _rootGroup.Find(origID);
                // A new entry is built from the node's type and name only when neither the table
                // nor the tree knows origID.
                if (entry == null)
                {
                    entry = new GroupEntry(groupType, groupName);
                }
            }
            else if (groupID != origID)
            {
                _groupTable.Remove(origID);
                add = true;
            }

            if (add)
            {
                _groupTable.Add(groupID, entry);
            }

            // An ID that is already assigned (non-negative) is kept, while OrigGroupID always
            // records the ID from this document.
            if (entry.GroupID < 0)
            {
                entry.GroupID = groupID;
            }
            entry.OrigGroupID = groupID;

            return entry;
        }

        public void Dispose()
        {
            // Drops the references to the shared tables and tree, so the loader cannot be used
            // after Dispose.
            _groupTable = null;
            _machineTable = null;
            _rootGroup = null;
        }
    }
}
