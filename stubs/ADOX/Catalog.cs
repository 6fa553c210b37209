// Stand-in for the ADOX (Microsoft ADO Extensions) catalog COM library, which no registry
// serves. The EDB reader uses it only in the advance scan of files of 5 GB or more, to create a
// Jet database; the Jet OLE DB provider exists on Windows alone, so Create refuses and the
// catalog holds no tables.
using System;
using System.Collections.Generic;

namespace ADOX
{
	public class CatalogClass
	{
		#region MemberVariables
		Tables m_objTables = new Tables();
		#endregion MemberVariables

		#region Properties
		/// <summary>
		/// The connection string the catalog was opened on; it reads no tables from it.
		/// </summary>
		public object ActiveConnection { get; set; }

		public Tables Tables
		{
			get { return m_objTables; }
		}
		#endregion Properties

		#region Public_Methods
		public void Create(string ConnectString)
		{
			throw new PlatformNotSupportedException("ADOX stand-in: the Jet OLE DB provider exists on Windows only; cannot create \"" + ConnectString + "\"");
		}
		#endregion Public_Methods
	}

	public class Tables
	{
		#region MemberVariables
		List<Table> m_lstTables = new List<Table>();
		#endregion MemberVariables

		#region Properties
		public Table this[object Item]
		{
			get { return m_lstTables[Convert.ToInt32(Item)]; }
		}

		public int Count
		{
			get { return m_lstTables.Count; }
		}
		#endregion Properties
	}

	public class Table
	{
		public string Name { get; set; }
	}
}
