using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
	/// <summary>
	/// Looks up the program's texts by key in the resources of an assembly, in the language asked
	/// for; a language without texts of its own falls back to the neutral (English) ones.
	/// </summary>
	public class ClassResourceManager
	{
		private readonly ResourceManager m_objResourceManager;

		/// <param name="p_strBaseName">Root name of the resources, e.g. "ExportModule.UserControls.ExportModule".</param>
		public ClassResourceManager(string p_strBaseName, Assembly p_objAssembly)
		{
			m_objResourceManager = new ResourceManager(p_strBaseName, p_objAssembly);
		}

		/// <param name="p_strCulture">Culture name such as "en" or "ru".</param>
		public string GetString(string p_strKey, string p_strCulture)
		{
			return m_objResourceManager.GetString(p_strKey, CultureInfo.GetCultureInfo(p_strCulture));
		}
	}
}
