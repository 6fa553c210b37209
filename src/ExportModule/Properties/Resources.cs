using System.Drawing;

namespace ExportModule.Properties
{
	/// <summary>
	/// The images the validation controls show beside a checked entry. Blank placeholders: the
	/// program's own pictures are not part of the source.
	/// </summary>
	internal static class Resources
	{
		private static readonly Image m_imgValid = new Bitmap(16, 16);
		private static readonly Image m_imgInvalid = new Bitmap(16, 16);

		internal static Image valid
		{
			get { return m_imgValid; }
		}

		internal static Image Invalid
		{
			get { return m_imgInvalid; }
		}
	}
}
