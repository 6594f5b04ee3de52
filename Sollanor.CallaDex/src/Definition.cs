/*
 * Holds a source URL and result text, and raises a change event whenever either is set to a
 * different value.
 */
using System;

namespace Sollanor.CallaDex
{
	public class Definition
	{
		public delegate void DefinitionDelegate();
		private string sourceURL;
		public event DefinitionDelegate SourceURLChanged;
		private string resultInfo;
		public event DefinitionDelegate ResultInfoChanged;

		public string SourceURL
		{
			get
			{
				return this.sourceURL;
			}
			set
			{
				if(this.sourceURL != value)
				{
					// Handlers run before the field is assigned, so reading the property inside
					// them still gives the old value; setting an equal string raises nothing.
					if(SourceURLChanged != null)
					{
						SourceURLChanged();
					}
					this.sourceURL = value;
				}
			}
		}

		public string ResultInfo
		{
			get
			{
				return this.resultInfo;
			}
			set
			{
				if(this.resultInfo != value)
				{
					if(ResultInfoChanged != null)
					{
						ResultInfoChanged();
					}
					this.resultInfo = value;
				}
			}
		}
	}
}
