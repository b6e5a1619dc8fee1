// Stand-in for the maker's utility library AlraLio.Utility, which no registry serves: only the member
// that Localizer calls.
using System.Data;
using System.IO;
using System.Text;

namespace AlraLio.Utility
{
	public class IO
	{
		/// <summary>
		/// Writes the data set as XML to the file in UTF-16, replacing the file if it exists.
		/// </summary>
		public static void WriteDataSetToFileInUnicode(DataSet ds, string strFileName)
		{
			using (StreamWriter w = new StreamWriter(strFileName, false, Encoding.Unicode))
			{
				ds.WriteXml(w);
			}
		}
	}
}
