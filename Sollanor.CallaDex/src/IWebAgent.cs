namespace Sollanor.CallaDex
{
	/// <summary>Raised by a web agent when its step is done.</summary>
	public delegate void Acted();

	/// <summary>One step of scripted browsing, run in order by WebAgentCollection.</summary>
	public interface IWebAgent
	{
		void Act(CallaDexExplorer browser);
		event Acted Acted;
	}
}
