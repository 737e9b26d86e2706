/*
 * Chooses the base data directory once. It is a relative "serverdata" folder when a debugger is
 * attached, and a fixed drive path otherwise.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core.Xml;
	using System.Diagnostics;
	using System.Xml.Serialization;

	public static class PimServer
	{
		public static readonly string BaseDir;
		static PimServer()
		{
			if (Debugger.IsAttached)
			{
				BaseDir = "serverdata";
			}
			else
			{
				BaseDir = @"C:\PIM";
			}
		}
	}
}
