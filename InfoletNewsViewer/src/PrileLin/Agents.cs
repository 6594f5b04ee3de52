/*
 * Stores news agents as named records with source and filter settings, and keeps them in a
 * list-backed collection that can be loaded from and saved to an XML file. Loading reads a whole
 * collection into a temporary instance and appends its agents to the new one. Saving writes the
 * current list out again.
 */
using Sollanor.Licensing;
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PrileLin
{
	/// <summary>
	/// Describes a news agent: its name, the sources it reads and an optional filter.
	/// </summary>
	public class Agent
	{
			#region Fields
			public bool UseFilter = false;
			public int Version = 1;
			public string Name = "";
			public string Sources = "*";
			public string Filter = "";
			#endregion Fields

			#region Constructors
			public Agent() {
			}

			public Agent(string name) {
				Name = name;
			}

			public Agent(string name, string sources, string filter, bool bUseFilter) {
				Name = name;
				Sources = sources;
				Filter = filter;
				UseFilter = bUseFilter;
			}
			#endregion Constructors

			#region Methods
			/// <summary>
			/// Overwrites every field of the given agent with this one's values, including Version.
			/// </summary>
			public void CopyTo(Agent agent) {
				agent.Version = this.Version;
				agent.Name = this.Name;
				agent.Sources = this.Sources;
				agent.Filter = this.Filter;
				agent.UseFilter = this.UseFilter;
			}
			#endregion Methods
	}

	public class AgentCollection : ICollection
	{

		#region Fields
		/// <summary>
		/// The XML serializer handles ICollection types through their public Count, int indexer and
		/// Add, so those members carry the stored agents.
		/// </summary>
		[XmlArray("Agents")]
		System.Collections.ArrayList col = new System.Collections.ArrayList();
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Instantiate a new Agent Collection with no agents.
		/// </summary>
		public AgentCollection()
		{

		}

		/// <summary>
		/// Instantiate a new Agent collection from an Agent collection file.
		/// </summary>
		/// <param name="filename">Filename of the Agent Collection file.</param>
		public AgentCollection(string filename) {
			XmlSerializer xs = new XmlSerializer(typeof(AgentCollection));
			FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			XmlReaderSettings settings = new XmlReaderSettings();
			// With DTDs prohibited and no resolver, a file that contains a DTD makes
			// deserialization throw instead of being processed.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(fs, settings);
			try {
				// The deserialized collection is temporary, and its agents are appended to this
				// one, which starts empty.
				AgentCollection ac = (AgentCollection)xs.Deserialize(reader);
				foreach(Agent agent in ac){
					Add(agent);
				}
			} finally {
				// The stream closes even when deserialization throws, and the exception still
				// reaches the caller.
				fs.Close();
			}
		}
		#endregion Constructors

		#region Methods

		public void Save(string filename) {
			XmlSerializer xs = new XmlSerializer(typeof(AgentCollection));
			TextWriter tw = new StreamWriter(filename);
			xs.Serialize(tw, this);
			tw.Close();
		}

		/// <summary>
		/// Returns the internal list itself, so changes to it change this collection.
		/// </summary>
		public ArrayList GetArrayList() {
			return col;
		}

		#endregion Methods

		#region Public Methods
		public void Add(Agent agent)
		{
			col.Add(agent);
		}

		public void Remove(Agent agent)
		{
			col.Remove(agent);
		}
		#endregion Public Methods

		#region Properties
		public int Count
		{
			get { return col.Count; }
		}

		public Agent this[int index]
		{
			get { return (Agent) col[index]; }
		}
		#endregion Properties

		public void Clear()
		{
			col.Clear();
		}

		public Agent[] GetAgents()
		{
			// The new array holds the same agent objects, not copies.
			Agent[] agents = new Agent[Count];
			for(int i=0;i<Count;i++) {
				agents[i] = this[i];
			}
			return agents;
		}

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			col.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return col.GetEnumerator();
		}

		#endregion

	}
}
