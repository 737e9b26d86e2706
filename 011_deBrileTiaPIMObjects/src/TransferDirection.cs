/*
 * Two values: Down, which is the default 0, and Up, which is 1.
 */
namespace de.BrileTia.PIM.Objects
{
	public enum TransferDirection
	{
		Down,
		Up
	}
}
