namespace EdbEngine
{
	/// <summary>
	/// A reader of one version of Exchange store (Edb2003, Edb2007, Edb2010, Edb2013).
	/// </summary>
	public interface IEDBEngine : TORTEZA.Reader.IReader, TORTEZA.Reader.Reader2.IReader2
	{
	}
}
