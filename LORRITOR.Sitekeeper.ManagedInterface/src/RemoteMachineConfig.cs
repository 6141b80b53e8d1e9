/*
 * Keeps a machine's remote-reporting settings (network-connection flag, bandwidth, admin e-mail
 * and a start schedule) and moves them to and from the native SKCore library as an XML string.
 * Save writes the current fields into a RemoteMachine element and hands it to
 * SetRemoteMachineConfig. Load asks GetRemoteMachineConfig for a string and reads the fields back
 * with the two XPath helpers. Setters store values unchecked.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using LORRITOR.Sitekeeper.Scheduler;

namespace LORRITOR.Sitekeeper.ManagedInterface
{

	public class RemoteMachineConfig: MarshalByRefObject
	{
		private TriggerType _scheduleType;
		private DaysOfTheWeek _weeks;
		private int startHr;
		private int startMnt;
		private bool _sendOnNetConnection=false;
		private int _bandWidth=56;
		private string _adminEmail="";


		public RemoteMachineConfig()
		{
		}
		public bool SendOnNetConnection{
			get{
				return _sendOnNetConnection;
			}
			set{
				_sendOnNetConnection=value;
			}
		}
		
		public int Bandwidth{
			get{
				return _bandWidth;
			}
			set{
				_bandWidth=value;
			}
		}
		

		public string  AdminEmail{
			get{
				return _adminEmail;
			}
			set{
				_adminEmail=value;
			}
		}
		
		public TriggerType ScheduleType{
			get{
				return _scheduleType;
			}set{
				_scheduleType=value;
			}
		}

		
		public DaysOfTheWeek Weeks{
			get{
				return this._weeks;
			}set{
				_weeks=value;
			}
		}

		public void SetTimeStart(int hr,int mnt)
		{
			this.startHr=hr;
			this.startMnt=mnt;
		}
		
		public void GetTimeStart(ref int hr,ref int mnt)
		{
			hr=this.startHr;
			mnt=this.startMnt;
		}
		
		public void Save()
		{
			XmlTextWriter xmlWriter=null;
			try
			{
				StringBuilder datastr= new StringBuilder();
				System.IO.StringWriter stringWriter=new System.IO.StringWriter(datastr);
				xmlWriter= new XmlTextWriter(stringWriter);

				xmlWriter.WriteStartElement("RemoteMachine");
				xmlWriter.WriteElementString("ConfiguredAsRemoteMachine","1");
				string netConnection=_sendOnNetConnection?"1":"0";
				xmlWriter.WriteElementString("SendOnNetConnection",netConnection);
				xmlWriter.WriteElementString("Bandwidth",_bandWidth.ToString());
				xmlWriter.WriteElementString("AdminEmail",_adminEmail);
				xmlWriter.WriteStartElement("ScheduleInfo");
				xmlWriter.WriteAttributeString("TriggerType",((int)_scheduleType).ToString());
				
				
				// Weeks is written only for a Weekly trigger, and Load reads it back only in that
				// case, so _weeks is left unchanged otherwise.
				if(_scheduleType==TriggerType.Weekly)
				{
					xmlWriter.WriteAttributeString("Weeks",((int)_weeks).ToString());
				}
				// Hour and minute are written without padding: 9 and 5 give "9:5".
				string timestart=this.startHr.ToString()+":"+this.startMnt.ToString();
				xmlWriter.WriteAttributeString("TimeStart",timestart);
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();

				string strConfig=datastr.ToString();
				SKCore.SetRemoteMachineConfig(0,strConfig);
				
			}
			finally
			{
				if(null!=xmlWriter)
				{
					xmlWriter.Close();
				}
			}
		}


		public void Load()
		{
			// Any failure ends Load silently, so fields assigned before the failing step keep
			// their new values and the later fields keep their old ones.
			try
			{
				StringBuilder config=new StringBuilder(1024);
				// The 1024-character buffer and its size are passed together, and the machine name
				// is empty.
				SKCore.GetRemoteMachineConfig("",config,1024);
				XmlDocument TargetNode=new XmlDocument();
				TargetNode.XmlResolver=null;
				TargetNode.LoadXml(config.ToString());
				
	
				XmlNode configRootNode=TargetNode as XmlNode;
				// Only the exact text "0" gives false, so a missing element, which reads as an
				// empty string, gives true.
				this._sendOnNetConnection=GetXmlNodeText(configRootNode,"//SendOnNetConnection")=="0"?false:true;
				this._bandWidth=int.Parse(GetXmlNodeText(configRootNode,"//Bandwidth"));
				this._adminEmail=GetXmlNodeText(configRootNode,"//AdminEmail");

				this._scheduleType=(TriggerType)int.Parse(GetXMLAttributeValue(configRootNode,"//ScheduleInfo","TriggerType"));
				
		
				if(this._scheduleType==TriggerType.Weekly)
				{
					this._weeks=(DaysOfTheWeek)int.Parse(GetXMLAttributeValue(configRootNode,"//ScheduleInfo","Weeks"));
					
				}
				string timestart=GetXMLAttributeValue(configRootNode,"//ScheduleInfo","TimeStart");
				// For "9:5" pos is 1, which gives hour 9 and minute 5; with no colon pos is -1 and
				// Substring throws.
				int pos=timestart.IndexOf(":");
				this.startHr=int.Parse(timestart.Substring(0,pos));
				this.startMnt=int.Parse(timestart.Substring(pos+1));
			}
			catch
			{}
		}
		/// <summary>
		/// Returns the inner text of the first node the XPath selects, or an empty string when
		/// nothing matches or the selection throws.
		/// </summary>
		protected string GetXmlNodeText(XmlNode node,string xPath)
		{
			string retstr="";
			try
			{
				XmlNode targetNode=node.SelectSingleNode(xPath);
				if(targetNode!=null)
				{
					retstr=targetNode.InnerText;
				}
			}
			catch
			{
			}
			return retstr;
		}

		protected string GetXMLAttributeValue(XmlNode node,string xPath,string xattib)
		{
			string retstr="";
			try
			{
				XmlNode targetNode=node.SelectSingleNode(xPath);
				if(targetNode!=null)
				{
					// A missing attribute makes the cast yield null and the dereference throw, and
					// the catch turns that into an empty string.
					retstr=(targetNode.Attributes[xattib] as XmlNode).Value;
				}
			}
			catch
			{
			}
			return retstr;
		}

	}


}
