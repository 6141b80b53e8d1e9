/*
 * Streams the rows of a SQL query into XML in batches and nests the elements by a table of tag
 * rules. The constructor turns each config row (tag, parent tag, key column, key value filter)
 * into a TagRule and links it to its parent rule. Fetch runs the command once and, for each row,
 * compares every rule's key column with the previous row's value. It closes elements from the
 * first changed level down, reopens them and counts finished root nodes. InitQuery must set up the
 * command before the first Fetch, subclasses write element content in WriteXmlElementData, and
 * GetData returns the last batch's XML.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

namespace LORRITOR.Sitekeeper.Reports
{
	public abstract class AbstractXmlReport : BaseReport, IDisposable
	{
		protected SqlCommand		_sqlCmd;
		protected SqlDataReader	_sqlReader;
		protected StringBuilder		_buff;
		/// <summary>
		/// Estimated characters per root node, multiplied by the fetch count in InitBuffer to size
		/// the buffer.
		/// </summary>
		protected int				_dataNodeSize = 100;

		private SqlConnection		_sqlConn;
		private	bool				_isOpen=false;
		/// <summary>
		/// Per rule, indexed like _rules: the rule's key column value on the previous and the
		/// current row.
		/// </summary>
		private RowIDInfo[]			_nodeIDState;
		/// <summary>
		/// Per rule: whether its element is open, and whether it must be closed before the next
		/// elements are written.
		/// </summary>
		private TagInfo[]			_tagState;

		private int					_numRules;
		private	TagRule[]			_rules;

		private System.Collections.ArrayList _rulesLst = new System.Collections.ArrayList();
		private bool _isStarted = false;
		/// <summary>
		/// Becomes false once the reader has passed the last row; after that Fetch returns 0.
		/// </summary>
		private bool _moreAvail = false;

		public AbstractXmlReport(object[,] configInfo)
		{
			// Rules keep the order of the config rows, and WriteXmlElements closes higher indices
			// first, so a parent's row should come before its children.
			_numRules = configInfo.GetLength(0);
			_rules = new TagRule[_numRules];
			_rulesLst = new System.Collections.ArrayList(_numRules);

			for(int i=0; i < _numRules; i++){
				TagRule tr = new TagRule((string)configInfo[i,0],
					(string)configInfo[i,1],
					(int)configInfo[i,2],
					configInfo[i,3]);
				_rulesLst.Add(tr);
			}
			
			for(int i=0; i < _numRules; i++){
				TagRule tr = (TagRule)_rulesLst[i];
				// A rule is linked to the first rule whose tag equals its parent tag; if none
				// matches, ParentRule stays null and no parent filter applies.
				if(tr.ParentRule == null && tr.ParentTag != null){
					for(int j = 0; j < _numRules; j++){
						TagRule tr2 = (TagRule)_rulesLst[j];
						if(tr2.XmlTag.Equals(tr.ParentTag)){
							tr.ParentRule = tr2;
							break;
						}
					}
				}
			}

			_rulesLst.CopyTo(_rules);
		}

		private class TagRule
		{
			public string			XmlTag;
			public string			ParentTag;
			public int				KeyColumn;
			public object			KeyValue;
			public TagRule			ParentRule;

			public TagRule(string tag, string parentTag, int col, object val){
				XmlTag	= tag;
				ParentTag = parentTag;
				KeyColumn = col;
				KeyValue = val;
				ParentRule = null;
			}
		
			/// <summary>
			/// Identity is tag plus parent tag, so _rulesLst.IndexOf finds the first rule with the
			/// same pair.
			/// </summary>
			public override int GetHashCode(){
				string tmp = XmlTag + "/" + (ParentTag == null ? "" : ParentTag);
				return tmp.GetHashCode();
			}

			public override bool Equals(object obj){
				TagRule other = obj as TagRule;
				if(other == null) return false;
				return (XmlTag.Equals(other.XmlTag) && string.Equals(ParentTag, other.ParentTag));
			}
		}

		private struct TagInfo
		{
			public bool		IsOpen;
			public bool		CloseTag;
			
			public TagInfo(bool isOpen, bool closeTag){
				IsOpen = isOpen;
				CloseTag = closeTag;
			}
		}

		private struct RowIDInfo
		{
			public object	PrevID;
			public object	CurrentID;
		}

		public override int Fetch(int numToFetch){
			if(!IsOpen()){
				OpenConnection();
			}

			// one time initialization: Executing of the reader and 
			// initialization of reader.
			if (!_isStarted){
				_isStarted = true;
				_moreAvail = true;
				_sqlReader = _sqlCmd.ExecuteReader();
				// The reader now sits on the first row; each later call resumes on the row the
				// previous call stopped on.
				_sqlReader.Read();
			}

			if (!_moreAvail)
			{
				return 0;
			}


			
			InitBuffer(numToFetch);
			StringWriter sw = new StringWriter(_buff);
			XmlTextWriter xmlw = new XmlTextWriter(sw);
			WriteStartDocument(xmlw);

			// Clearing every PrevID makes the first row of each batch reopen all levels inside the
			// new Report element.
			InitFetch();


			int rowsRead=0;
			try {
				if (_sqlReader.HasRows){
					SetCurrentRowIDs();
			
					rowsRead=0;
					// numToFetch 0 means no limit. With root keys A, A, B, C and numToFetch 2,
					// rows A, A and B are written and the count reaches 2 when C is read, so 2 is
					// returned and C starts the next batch.
					while(rowsRead < numToFetch || numToFetch == 0){
						WriteXmlElements(xmlw);
						if(!_sqlReader.Read()) {
							_moreAvail = false;
							rowsRead++;
							break;
						}

						// This check runs before SetCurrentRowIDs, so the root ID of the row just
						// written is compared with the newly read row.
						if(IsNewRootNode())
							rowsRead++;
						SetCurrentRowIDs();	
					}
				}
				else 
					_moreAvail = false;
			
				// Closes every element that is still open, Report included.
				xmlw.WriteEndDocument();

			}
			catch(Exception ex){
				throw ex;
			}
			finally {
				xmlw.Close();
			}

			return rowsRead;
		}

		public override string GetData()
		{
		
			return _buff.ToString();
		}

		protected virtual void WriteStartDocument(XmlTextWriter xmlw){
			xmlw.WriteStartDocument();
			xmlw.WriteStartElement("Report");
		}

		protected virtual void InitFetch(){
			if(_tagState == null){
				_nodeIDState = new RowIDInfo[_numRules];
				_tagState = new TagInfo[_numRules];
				for(int k=0; k < _numRules; k++){
					_nodeIDState[k] = new RowIDInfo();
					_tagState[k] = new TagInfo();
				}
			}
			else{
				for(int k=0; k < _numRules; k++){
					_nodeIDState[k].PrevID = null;
					_nodeIDState[k].CurrentID = null;
					_tagState[k].IsOpen = false;
					_tagState[k].CloseTag = false;
				}
			}
		}

		protected virtual void SetCurrentRowIDs(){
			for (int k=0; k < _numRules; k++){
				_nodeIDState[k].PrevID = _nodeIDState[k].CurrentID;
				_nodeIDState[k].CurrentID = _sqlReader.GetValue(_rules[k].KeyColumn);
			}
		}

		protected virtual bool IsNewRootNode(){
			bool isNew = true;
			// GetValue gives DBNull rather than null for SQL NULL, so Equals can be called on the
			// stored ID.
			if (_numRules > 0 && (_nodeIDState[0].CurrentID).Equals(_sqlReader.GetValue(_rules[0].KeyColumn))){
				isNew = false;
			}
			
			return isNew;
		}
		
		protected virtual void WriteXmlElements(XmlTextWriter xmlw){
			int i, j;
			int minChange = -1;

			// Finds the shallowest rule whose key changed, that passes its own KeyValue filter,
			// and whose ancestors' filters all match their current IDs.
			for(i=0; i < _numRules; i++){
				if(!_nodeIDState[i].CurrentID.Equals(_nodeIDState[i].PrevID)){
					if(_rules[i].KeyValue == null || _rules[i].KeyValue.Equals((_nodeIDState[i].CurrentID))){
						TagRule tr = _rules[i];
						bool doWrite = false;
						while((tr = tr.ParentRule) != null){
							if (tr.KeyValue != null && !tr.KeyValue.Equals((_nodeIDState[_rulesLst.IndexOf(tr)].CurrentID))){
								doWrite = true;
								break;
							}
						}
						if (!doWrite){
							minChange = i;
							// An earlier rule on the same key column moves the change point up to
							// that rule.
							for(j=0; j < minChange; j++){
								if(_rules[j].KeyColumn == _rules[minChange].KeyColumn){
							
									minChange = j;
									break;
								}
							}

							// Clearing PrevID makes every level from the change point onward count
							// as changed in the reopening pass below.
							for(j=minChange; j < _numRules; j++){
								_tagState[j].CloseTag = _tagState[j].IsOpen;
								_nodeIDState[j].PrevID = null;
							}
						
							break;
						} 
					}
				}
			}

			if(minChange > -1 ){
				// Closes from the deepest level upward, matching the order in which XmlTextWriter
				// closes nested elements.
				for (i=_numRules-1; i >= minChange; i--){
					if(_tagState[i].CloseTag){
						xmlw.WriteEndElement();
						xmlw.Flush();
						_tagState[i].IsOpen = false;
						_tagState[i].CloseTag = false;
					}
				}
			
				for(i=minChange; i < _numRules; i++){
					if(!_nodeIDState[i].CurrentID.Equals(_nodeIDState[i].PrevID)){
						if(_rules[i].KeyValue == null || _rules[i].KeyValue.Equals(_nodeIDState[i].CurrentID)){
							TagRule tr = _rules[i];
							bool doWrite = false;
							while((tr = tr.ParentRule) != null){
								// This checks the same ancestor filters against the reader's
								// current row; SetCurrentRowIDs has already stored those values.
								if(tr.KeyValue != null && !tr.KeyValue.Equals(_sqlReader.GetValue(tr.KeyColumn))){
									doWrite = true;
									break;
								}
							}
							if(!doWrite){
								// The open tag gets the raw column value, and the subclass then
								// writes this level's content.
								WriteXmlOpenTag(xmlw, _rules[i].XmlTag, _rules[i].KeyColumn, _sqlReader.GetValue(_rules[i].KeyColumn));
								_tagState[i].IsOpen = true;
								WriteXmlElementData(xmlw, _rules[i].KeyColumn, _nodeIDState[i].CurrentID); 
							}
						}
					}
				}				
			}
		}

		protected virtual void WriteXmlOpenTag(XmlTextWriter xmlw, string xmlTag, int colNo, object colData){
			xmlw.WriteStartElement(xmlTag);
		}
		protected abstract void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData);

		protected bool IsOpen()
		{
			return _isOpen;
		}

		protected virtual void InitQuery(string query, string user, string configName)
		{
			SqlConnection conn = GetConnection(user, configName);
			InitQuery(query, conn);
		}

		protected virtual void InitQuery(string query, SqlConnection conn)
		{
			_sqlConn = conn;
			_sqlCmd = new SqlCommand(query, conn);
		}

		/// <summary>
		/// Passing isOpen true lets the caller supply an open connection, so Fetch does not open it
		/// again.
		/// </summary>
		protected virtual void SetConnection(SqlConnection conn, bool isOpen)
		{
			_sqlConn = conn;
			_isOpen = isOpen;
		}

		protected virtual bool OpenConnection()
		{
			// Opens the connection only once; it must be the connection the command from InitQuery
			// uses.
			if(!_isOpen){
				_isOpen=true;
				_sqlConn.Open();
			}
			return true;
		}

		protected virtual void InitBuffer(int fetchCount){
			// A fetch count of 0 sizes the buffer for 100 nodes, e.g. 100 * 100 = 10000
			// characters.
			if (fetchCount == 0) fetchCount = 100;
			if (_buff == null){
				_buff = new StringBuilder(fetchCount * _dataNodeSize);
			}
			else {
				if(fetchCount * _dataNodeSize > _buff.Capacity)
					_buff.EnsureCapacity(fetchCount * _dataNodeSize);
		
				// Empties the previous batch, so GetData holds only the latest Fetch.
				_buff.Length = 0;
			}
		}

		protected virtual int GetInt32(int colNo){
			// SQL NULL becomes 0 here; the string getters below return "".
			if(! _sqlReader.IsDBNull(colNo))
				return _sqlReader.GetInt32(colNo);
			else
				return 0;
		}

		protected virtual string GetString(int colNo){
			if(! _sqlReader.IsDBNull(colNo))
				return (string)_sqlReader.GetString(colNo);
			else
				return "";
		}

		protected virtual string GetInt32String(int colNo){
			if(! _sqlReader.IsDBNull(colNo))
				return _sqlReader.GetInt32(colNo).ToString();
			else
				return "";
		}
		protected virtual string GetDecimalString(int colNo){
			if(! _sqlReader.IsDBNull(colNo))
				return _sqlReader.GetDecimal(colNo).ToString();
			else
				return "";
		}

		protected virtual string GetSqlDateTimeString(int colNo){
			if(! _sqlReader.IsDBNull(colNo))
				return _sqlReader.GetSqlDateTime(colNo).ToString();
			else
				return "";
		}

		protected virtual SqlConnection GetConnection(string user, string configName){
			LORRITOR.Sitekeeper.ManagedInterface.SKDBSettings skdb 
				= new LORRITOR.Sitekeeper.ManagedInterface.SKDBSettings(user, configName);
			
			return skdb.GetSqlConnection();
		}

		
		public override void Dispose()
		{
			Dispose(true);			
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			// Close errors are ignored, including when no reader was ever created because Fetch
			// never ran.
			if(disposing){
				_isOpen = false;
				try {
					_sqlReader.Close();
				}
				catch(Exception e){e=e;} 

				try {
					_sqlCmd.Connection.Close();
				}
				catch(Exception e){e=e;}
			}
		}
		
		/// <summary>
		/// The finalizer passes false, so the reader and the connection are not touched on this
		/// path.
		/// </summary>
		~AbstractXmlReport(){
			Dispose(false);
		}
	}
}
