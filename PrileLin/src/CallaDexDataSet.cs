using System.Data;

namespace PrileLin
{
	/// <summary>
	/// The data set the designer gave Form1 and OptionsForm; nothing reads tables from it.
	/// </summary>
	public class CallaDexDataSet : DataSet
	{
	}
}
