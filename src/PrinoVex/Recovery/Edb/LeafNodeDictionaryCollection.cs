/*
 * Stores key/value pairs for a recovery run either in memory or in a Jet database table, chosen
 * once per shared ApplicationVariables by the size of the EDB file. In memory, entries fill up to
 * g_iTotalCollectionCount (ten) dictionaries in turn, each paired with an ArrayList of its keys.
 * SortAllArrayLists must sort those lists before Search or SearchTest can binary-search them
 * through SearchKey. In database mode the constructor or createDBConnetion prepares the file and
 * connection, the first Add fixes the table, and Search reads the whole table back and sorts its
 * keys with CustomComparer. Keys are compared as hexadecimal numbers through IntX in both modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Oyster.Math;
using System.Data.OleDb;
using ADOX;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Instances share one ApplicationVariables, so the persist decision, database path and
    /// connection set up by the first instance apply to all later ones; TableId, the dictionaries
    /// and the key lists belong to each instance.
    /// </summary>
    [Serializable]
    internal class LeafNodeDictionaryCollection<TKey, TValue>
    {
        #region Constructors

        /// <summary>
        /// Works in two steps: decide the storage mode if no instance has done so yet, then set up
        /// either the in-memory arrays or the shared database.
        /// </summary>
        public LeafNodeDictionaryCollection(EdbEngine.ApplicationVariables p_appVariables)
        {

            m_appVariables = p_appVariables;
            
           // IsPersistSet makes the size check run once; later instances take m_blPersist as it
           // stands.
           if(!m_appVariables.IsPersistSet)
            {
                #region PersitSet
                FileInfo eFile = new FileInfo(m_appVariables.m_strEdbPath);
                // LIMIT and GBCOUNT are field initializers, so they are set before this body runs.
                // Integer division rounds down to whole GiB: a file of 4.9 GiB gives 4, below
                // LIMIT 5, so entries stay in memory; a file of exactly 5 GiB gives 5 and switches
                // to the database.
                long lenInGb = eFile.Length / GBCOUNT;
                if (lenInGb < LIMIT)
                {
                    m_appVariables.m_blPersist = false;
                }
                else
                {
                    m_appVariables.m_blPersist = true;
                }
                eFile = null;
                m_appVariables.IsPersistSet = true;
                #endregion
            }

            if (!m_appVariables.m_blPersist)
            {
                #region NoPersit

                m_iTotalCount = 0;
                m_iCurrentDictInUse = 0;
                // Both arrays get g_iTotalCollectionCount slots but only slot 0 is filled here;
                // Add fills the next slot when the current one is full, so slots above
                // m_iCurrentDictInUse stay null.
                m_DictArrList = new Dictionary<TKey, TValue>[g_iTotalCollectionCount];
                m_arlLocalKeys = new ArrayList[g_iTotalCollectionCount];
                m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();
                // The enumerator receives the array objects themselves, not copies, so
                // dictionaries that Add later puts into higher slots land in the same arrays it
                // was given.
                m_SysIEnum = new PrinoVexDictEnum<TKey, TValue>(m_DictArrList, m_arlLocalKeys);

                #endregion
            }
            else
            {
                #region Persist
                ADOX.Tables tables = null;
                int rows = 0;
                string sql = "";
                // m_blIsDBCreated is shared, so only the first instance in database mode builds
                // the file and clears its tables; later instances skip this block.
                if (!m_appVariables.m_blIsDBCreated)
                {
                    // The file name is the reader GUID text plus .mdb inside the destination
                    // folder, so each reader gets its own database file.
                    m_appVariables.DBPath = m_appVariables.m_strDestFolderPath + @"\" + m_appVariables.m_ReaderGuid.ToString() + ".mdb";
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Path : " + m_appVariables.DBPath);
                    CatalogClass cat = new CatalogClass();
                    // An existing file is kept; only a missing one is created as a Jet database
                    // with engine type 5.
                    if (!File.Exists(m_appVariables.DBPath))
                        cat.Create("Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + m_appVariables.DBPath + ";Jet OLEDB:Engine Type = 5");
                    // The connection is opened once and kept on the shared m_oleDbObjects, where
                    // every later command in this class picks it up.
                    if (m_appVariables.m_oleDbObjects.m_objConnection == null)
                    {
                        m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                        m_appVariables.m_oleDbObjects.m_objConnection.Open();
                        m_appVariables.IsConnected = true;
                    }

                    tables = cat.Tables;
                    // An existing file keeps its old tables, so every table the catalog lists is
                    // dropped before new rows arrive; each failure is logged and the loop goes on
                    // to the next table.
                    for (int i = 0; i < tables.Count; i++)
                    {
                        try
                        {
                            sql = "DROP table " + tables[i].Name.ToString();
                            rows = -1;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                            rows = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Error in deleting table : " + tables[i].Name.ToString());
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        }
                    }

                    m_appVariables.m_blIsDBCreated = true;

                    EdbEngine.ObjectHolder.m_objLogFile.Info("Database created successfully");

                    if (m_appVariables.m_oleDbObjects.m_objConnection == null && !m_appVariables.IsConnected)
                    {
                        m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                        m_appVariables.m_oleDbObjects.m_objConnection.Open();
                    }

                    if (cat != null)
                    {
                        tables = cat.Tables;
                        // A second pass drops the remaining tables except the four MSys system
                        // tables; unlike the first pass, a failed DROP here is not caught and
                        // leaves the constructor with that exception.
                        for (int i = 0; i < tables.Count; i++)
                        {
                            if (tables[i].Name.ToString() == "MSysACEs" ||
                                tables[i].Name.ToString() == "MSysObjects" ||
                                tables[i].Name.ToString() == "MSysQueries" ||
                                tables[i].Name.ToString() == "MSysRelationships")
                            {
                                continue;
                            }
                            sql = "DROP table " + tables[i].Name.ToString();
                            rows = -1;
                            m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                            rows = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                        }
                    }
                    if (cat != null)
                    {
                        // Releases the COM catalog object now instead of waiting for the garbage
                        // collector; the OleDb connection stays open for Add and Search.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(cat);
                    }
                    cat = null;
                    tables = null;
                    sql = null;
                    m_appVariables.m_blIsDBCreated = true;
                }
                #endregion
            }
        }

        /// <summary>
        /// Reopens the database at m_appVariables.DBPath with a fresh m_oleDbObjects, then drops
        /// every table the catalog lists, system tables included. Returns true only when this call
        /// opened the new connection; a failed DROP is logged and does not change the result, and
        /// any other failure returns false.
        /// </summary>
        public static bool createDBConnetion(EdbEngine.ApplicationVariables m_appVariables)
        {
            bool blresult = false;
            try
            {
                ADOX.Tables tables = null;
                int rows = 0;
                string sql = "";
                CatalogClass cat = new CatalogClass();
                try
                {
                    // Create throws when the file already exists. The catch then opens the catalog
                    // on the existing file so it is reused.
                    cat.Create("Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + m_appVariables.DBPath + ";Jet OLEDB:Engine Type = 5");
                }
                catch (Exception)
                {
                    cat.ActiveConnection = "Provider = Microsoft.Jet.OLEDB.4.0;Data Source = " + m_appVariables.DBPath;
                }

                try
                {
                    // This replaces the connection and command holder on the shared variables, so
                    // every instance's later commands use the connection opened below.
                    m_appVariables.m_oleDbObjects = new EdbEngine.OleDbObjects();
                    if (m_appVariables.m_oleDbObjects.m_objConnection == null)
                    {
                        m_appVariables.m_oleDbObjects.m_objConnection = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;data source=" + m_appVariables.DBPath + ";");
                        m_appVariables.m_oleDbObjects.m_objConnection.Open();
                        m_appVariables.IsConnected = true;
                        // blresult turns true only on this branch, so success means this call
                        // itself opened a connection.
                        blresult = true;
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error("Error in connection of database...");
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    m_appVariables.IsConnected = false;
                    blresult = false;
                }

                tables = cat.Tables;
                // Each table is dropped inside its own try, so one failure does not stop the rest.
                for (int i = 0; i < tables.Count; i++)
                {
                    try
                    {
                        sql = "DROP table " + tables[i].Name.ToString();
                        rows = -1;
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        rows = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error in deleting table : " + tables[i].Name.ToString());
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }
                if (cat != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(cat);
                }
                cat = null;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                blresult = false;
            }
            return blresult;
        }
        #endregion

        #region Variable Declaration
        
        object lockObject = null;
        internal EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// One dictionary per slot; in memory mode slots 0 through m_iCurrentDictInUse are
        /// non-null, and in database mode the array stays null.
        /// </summary>
        internal Dictionary<TKey, TValue>[] m_DictArrList;
        /// <summary>
        /// Parallel to m_DictArrList: slot i holds the keys of dictionary i in insertion order
        /// until SortAllArrayLists sorts it for SearchKey.
        /// </summary>
        internal ArrayList[] m_arlLocalKeys;
        /// <summary>
        /// Caps the number of dictionaries; with MAX_LIMIT entries each, memory mode holds at most
        /// 10 × 20,000,000 = 200,000,000 entries.
        /// </summary>
        internal int g_iTotalCollectionCount = 10;
        /// <summary>
        /// Counts only successful in-memory Adds; database inserts leave it unchanged.
        /// </summary>
        internal int m_iTotalCount = 0;
        /// <summary>
        /// Index of the slot Add writes to; nothing in this class lowers it, and every search scans
        /// slots 0 to this value inclusive.
        /// </summary>
        internal int m_iCurrentDictInUse = 0;

        FileInfo exeFile = null;
      
        /// <summary>
        /// Set by the first database-mode Add, which fixes TableId from its tabId; tabId arguments
        /// of later calls are ignored.
        /// </summary>
        bool IsTableIdSet = false;
        /// <summary>
        /// Also the table's name: SQL here uses the number's text, so a tabId of 17 gives table 17.
        /// </summary>
        int TableId = 0;
        int LIMIT = 5;//5GB
        int GBCOUNT = 1073741824;//1GB

        /// <summary>
        /// Null in database mode; there Clear and Remove end in their catch blocks and
        /// GetEnumerator returns null.
        /// </summary>
        internal PrinoVexDictEnum<TKey, TValue> m_SysIEnum = null;
         
        /// <summary>
        /// Entry count at which Add moves on to a fresh dictionary, apart from the
        /// OutOfMemoryException rollover.
        /// </summary>
        int MAX_LIMIT = 20000000; //2 crore records
        #endregion

        #region Properties
        /// <summary>
        /// Reflects in-memory entries only, so it stays 0 in database mode.
        /// </summary>
        public int Count
        {
            get { return m_iTotalCount; }
        }

        
        /// <summary>
        /// Returns default(TValue) for a missing key, so a missing key and a stored default value
        /// look the same; the lookup goes through TryGetValue and so finds entries in memory mode
        /// only.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                value = default(TValue);
                TryGetValue(key, out value);                
                return value;
            }
        }
        #endregion

        #region Custom Functions
        /// <summary>
        /// Scans the slots from 0 up and stops at the first dictionary holding the key. Add only
        /// rejects a duplicate inside the current dictionary, so a key can sit in two slots, and
        /// the earlier slot wins. Any exception, such as the null arrays of database mode, is
        /// logged and gives false.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            bool blresult = false;
            value = default(TValue);
           
            try
            {
                // The bound is inclusive because m_iCurrentDictInUse is the last filled slot, not
                // a count.
                for (int i = 0; i <= m_iCurrentDictInUse; i++)
                {
                    if (m_DictArrList[i].Count > 0)
                    {
                        blresult = m_DictArrList[i].TryGetValue(key, out value);
                        if (blresult)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                return false;
            }
            return blresult;
        }

        /// <summary>
        /// In database mode this returns false for every key without looking anything up.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            TValue value = default(TValue);            
            bool blresult = false;
            if (!m_appVariables.m_blPersist)
            {
                try
                {
                    blresult = TryGetValue(key, out value);
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    return false;
                }
            }
            return blresult;
        }

        /// <summary>
        /// In memory mode it adds to the current dictionary and its key list, moving to the next
        /// slot when the dictionary reaches MAX_LIMIT or the add throws OutOfMemoryException. In
        /// database mode it inserts the key text and value as one row in the table fixed by the
        /// first call. A duplicate key in the current dictionary makes Dictionary.Add throw
        /// ArgumentException, which is logged as a collection error and gives false.
        /// </summary>
        public bool Add(int tabId, TKey key, TValue value)
        {
            bool blresult = false;
            try
            {
                if (!m_appVariables.m_blPersist)
                {
                    #region Persist False
                    // The cap is checked before adding, so a dictionary holds at most MAX_LIMIT
                    // entries.
                    if (m_DictArrList[m_iCurrentDictInUse].Count < MAX_LIMIT)
                    {
                        try
                        {
                            // Dictionary.Add runs first; when it throws, the key list is not
                            // touched, so the two stay in step.
                            m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                            m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                            blresult = true;
                        }
                        catch (Exception ex)
                        {
                            OutOfMemoryException ex1 = new OutOfMemoryException();
                            // The type names are compared as strings, so only an exception whose
                            // type is exactly OutOfMemoryException takes the rollover path; a
                            // subclass such as InsufficientMemoryException lands in the
                            // collection-error branch.
                            if (ex.GetType().ToString().CompareTo(ex1.GetType().ToString()) == 0)
                            {
                                // With ten slots, rollover works while the current index is 0 to
                                // 8; at index 9 the entry is dropped, a fatal message is logged,
                                // and Add returns false.
                                if (m_iCurrentDictInUse + 1 < g_iTotalCollectionCount)
                                {
                                    m_iCurrentDictInUse++;
                                    m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                                    m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();
                                    m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                                    m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                                    blresult = true;
                                    EdbEngine.ObjectHolder.m_objLogFile.Fatal("New dictionary added. New count : " + m_iCurrentDictInUse.ToString());
                                }
                                else
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Fatal("last dictionary reached");
                                }
                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error("Collection error");
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                            }
                        }
                    }
                    else
                    {
                        // Reached when the current dictionary already holds MAX_LIMIT entries:
                        // after 20,000,000 adds to slot 0, the next one opens slot 1 and goes
                        // there.
                        if (m_iCurrentDictInUse + 1 < g_iTotalCollectionCount)
                        {
                            m_iCurrentDictInUse++;
                            m_DictArrList[m_iCurrentDictInUse] = new Dictionary<TKey, TValue>();
                            m_arlLocalKeys[m_iCurrentDictInUse] = new ArrayList();
                            m_DictArrList[m_iCurrentDictInUse].Add(key, value);
                            m_arlLocalKeys[m_iCurrentDictInUse].Add(key);
                            blresult = true;
                            EdbEngine.ObjectHolder.m_objLogFile.Fatal("New dictionary added. New count : " + m_iCurrentDictInUse.ToString());
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Fatal("last dictionary reached");
                        }
                    }    
                    // Only stored entries count, so dropped or duplicate entries leave Count
                    // unchanged.
                    if (blresult) m_iTotalCount++;
                    #endregion
                }
                else
                {
                    #region Persist True
                    try
                    {
                        string sql = "";
                        int retVal = 0;

                        // Only the first database-mode call creates the table; its tabId becomes
                        // TableId for every later call.
                        if (!IsTableIdSet)
                        {
                            try
                            {
                                #region Create Table
                                TableId = tabId;
                                IsTableIdSet = true;
                                // The table name is the bare number, with a text column for the
                                // key and an int column for the value.
                                sql = "create table " + TableId.ToString() + "(LocalKey varchar,PageNumber int)";
                                retVal = -1;
                                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                                retVal = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                m_appVariables.m_arlTables.Add(TableId);
                                #endregion
                            }
                            catch (Exception)
                            {                                
                                #region Table Already exist
                                // A failed CREATE, such as when the table already exists in the
                                // file, still fixes TableId and records it, then inserts this
                                // entry and returns here, skipping the insert below.
                                TableId = tabId;
                                IsTableIdSet = true;
                                m_appVariables.m_arlTables.Add(TableId);
                                sql = "insert into " + TableId.ToString() + " values(?,?)";
                                retVal = -1;
                                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                                // The key is stored as its ToString text, which SearchKey and
                                // CustomComparer later parse as hexadecimal.
                                m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@LocalKey", Convert.ToString(key));
                                m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@PageNumber", value);
                                retVal = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                blresult = true;
                                if (retVal != 1)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Error in inserting record :");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Table : " + TableId.ToString() + "\tkey : " + key.ToString() + "\tvalue : " + value.ToString());
                                }
                                return blresult;
                                #endregion
                            }
                        }

                        // OleDb binds ? placeholders by position, so the two AddWithValue calls
                        // must stay in the column order LocalKey, PageNumber; their names are not
                        // used for matching.
                        sql = "insert into " + TableId.ToString() + " values(?,?)";
                        retVal = -1;
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@LocalKey", Convert.ToString(key));
                        m_appVariables.m_oleDbObjects.m_objCommand.Parameters.AddWithValue("@PageNumber", value);
                        retVal = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteNonQuery();
                                                
                        // Success is set once ExecuteNonQuery returns, even when it reports some
                        // count other than one row; that case is only logged.
                        blresult = true;
                        if (retVal != 1)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Error in inserting record :");
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Table : " + TableId.ToString() + "\tkey : " + key.ToString() + "\tvalue : " + value.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                blresult = false;
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }

            return blresult;
        }

        /// <summary>
        /// Sorts every key list in place with ArrayList's default ordering, which SearchKey needs
        /// before Search or SearchTest. SearchKey reads keys as hexadecimal numbers, so this
        /// default order must match that numeric order. A stop event leaves the later lists
        /// unsorted. Does nothing in database mode, where Search sorts on each call.
        /// </summary>
        public void SortAllArrayLists()
        {
            if (!m_appVariables.m_blPersist)
            {
                int iDictIndex = 0;
                try
                {
                    iDictIndex = 0;
                    while (iDictIndex <= m_iCurrentDictInUse)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        m_arlLocalKeys[iDictIndex].Sort();
                        iDictIndex++;
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }
            }
        }
        
        /// <summary>
        /// Finds the stored neighbours of key: value1 gets the value of the key itself or of the
        /// next larger one, and value2 that of the next smaller one. In memory mode the lists must
        /// already be sorted; in database mode the whole table is read and sorted on each call.
        /// </summary>
        public bool Search(TKey key, out TValue value1, out TValue value2)
        {
            value1 = default(TValue);
            value2 = default(TValue);
            bool blresult = false;
            int index = 0;
            int iDictIndex = 0;
            if (!m_appVariables.m_blPersist)
            {
                try
                {
                    #region Persist False
                    // An exact hit in the current dictionary returns at once with only value1 set;
                    // keys in earlier dictionaries go through the sorted search below.
                    if (m_DictArrList[m_iCurrentDictInUse].ContainsKey(key))
                    {
                        value1 = m_DictArrList[m_iCurrentDictInUse][key];
                        blresult = true;
                        return blresult;
                    }
                    iDictIndex = 0;                    
                    while (iDictIndex <= m_iCurrentDictInUse)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // The high bound is Count, so SearchKey returns Count when every key is
                        // smaller than the search key. It returns -1 only on a stop event or an
                        // exception. A list whose keys are all smaller passes on to the next one,
                        // and only the last list may end the loop at Count.
                        index = SearchKey(0, m_arlLocalKeys[iDictIndex].Count, m_arlLocalKeys[iDictIndex], key);
                        if (index != -1 && (index < m_arlLocalKeys[iDictIndex].Count || iDictIndex == m_iCurrentDictInUse))
                        {
                            break;
                        }
                        iDictIndex++;
                    }

                    if (index != -1)
                    {
                        // Here the key is above every key of the last list, so value1 takes the
                        // largest key's value and value2 the second largest. Example: sorted keys
                        // 0A, 1F, 3C and key 40 give index 3, so value1 comes from 3C and value2
                        // from 1F. With fewer than two keys, the index - 2 read throws, which is
                        // logged, and the method returns false.
                        if (index == m_arlLocalKeys[iDictIndex].Count)
                        {
                            TKey keylocal = (TKey)m_arlLocalKeys[iDictIndex][index - 1];
                            value1 = m_DictArrList[iDictIndex][keylocal];

                            keylocal = (TKey)m_arlLocalKeys[iDictIndex][index - 2];
                            value2 = m_DictArrList[iDictIndex][keylocal];
                            blresult = true;
                            return blresult;
                        }
                        // Otherwise index is the first key not below the search key. With keys 0A,
                        // 1F, 3C a search for 20 gives index 2, so value1 comes from 3C and value2
                        // from 1F; a search for 1F gives index 1, so value1 comes from 1F and
                        // value2 from 0A.
                        TKey key1 = (TKey)m_arlLocalKeys[iDictIndex][index];
                        value1 = m_DictArrList[iDictIndex][key1];
                        // At index 0 there is no smaller key in this list, so value2 stays
                        // default.
                        if (index - 1 >= 0)
                        {
                            key1 = (TKey)m_arlLocalKeys[iDictIndex][index - 1];
                            value2 = m_DictArrList[iDictIndex][key1];
                        }
                    }
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Wrong Index from Arraylist, SearchKey fail");
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }
            }
            else
            {
                #region Persist True
                string sql = "";
                int retVal = 0;
                OleDbDataAdapter dataAdapter = null;
                try
                {
                    OleDbDataReader oleRead;
                    ArrayList arlLocalKeys = new ArrayList();
                    ArrayList arlKeys = new ArrayList();
                    IEnumerator dictEnumerator = null;
                    Dictionary<IntX, TValue> dictLocal = new Dictionary<IntX, TValue>();
                    int index_1;
                    string sKey1;
                    string sKey2;
                    string sTempKey;
                    try
                    {                        
                        if (m_appVariables.isStopEventRaised) return false;
                        sql = "select * from " + TableId.ToString();
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        dataAdapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                        oleRead = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                        using (oleRead)
                        while (oleRead.Read())
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            // dictLocal maps each key's numeric value to its first row's value, so
                            // a repeated key keeps its first value, while arlKeys keeps every key
                            // text including repeats. The (TValue) cast on the boxed column value
                            // is an unboxing cast, so it succeeds only when TValue is the exact
                            // type the provider returns for the int column.
                            if(!dictLocal.ContainsKey(IntX.Parse(oleRead.GetValue(0).ToString(),16)))
                                dictLocal.Add(IntX.Parse(oleRead.GetValue(0).ToString(),16), (TValue)oleRead.GetValue(1));
                            arlKeys.Add(oleRead.GetValue(0));
                        }
                        // CustomComparer orders by hexadecimal value, the same order SearchKey
                        // assumes.
                        arlKeys.Sort(new CustomComparer());//sort key
                        // The high bound is Count - 1, not Count, so a key above every stored key
                        // gives the last index rather than one past it. Example: keys 0A, 1F, 3C
                        // and key 40 give 2, so value1 comes from 3C and value2 from 1F; key 05
                        // gives 0, so only value1 is set, from 0A. On an empty table SearchKey
                        // returns -1 and the arlKeys read below throws, which is logged.
                        index_1 = SearchKey(0, arlKeys.Count - 1, arlKeys, key);
                        
                        sKey1 = "";
                        sKey2 = "";
                        if (index_1 == 0)
                        {
                            sKey1 = (string)arlKeys[index_1];
                        }
                        else
                        {
                            // As in the in-memory path, value1 comes from the key found and
                            // value2 from the lower neighbour.
                            sKey1 = (string)arlKeys[index_1];
                            sKey2 = (string)arlKeys[index_1 - 1];
                        }

                        if (m_appVariables.isStopEventRaised) return false;
                        // The second pass picks out the rows whose key text equals sKey1 or sKey2
                        // exactly and reads their values from dictLocal.
                        sql = "select * from " + TableId.ToString();
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        dataAdapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                        oleRead = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                        sTempKey = "";
                        using (oleRead)
                        while (oleRead.Read())
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            sTempKey = oleRead.GetValue(0).ToString();
                            if (sTempKey.Equals(sKey1))
                            {
                                dictLocal.TryGetValue(IntX.Parse(sKey1, 16), out value1);
                            }
                            if (sTempKey.Equals(sKey2))
                            {                               
                                dictLocal.TryGetValue(IntX.Parse(sKey2, 16), out value2);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }                
                
                #endregion
            }

            return blresult;
        }

        /// <summary>
        /// Recursive lower-bound search over the range from p_intLow up to, but not including,
        /// p_intHigh. It returns the first index whose key, read as hexadecimal, is not below
        /// p_Key, or p_intHigh when every key in the range is smaller. Each call halves the range,
        /// so the depth is about log2 of the count, around 25 for 20,000,000 keys. It returns -1 on
        /// a stop event or when reading a listed key throws; a failure parsing p_Key reaches the
        /// caller, because that parse sits outside the try.
        /// </summary>
        private int SearchKey(int p_intLow, int p_intHigh, ArrayList p_arlKeys, TKey p_Key)
        {
            int iIndex = -1;
            string sKey = p_Key.ToString();
            IntX iKey = IntX.Parse(sKey,16);
            try
            {
                if (m_appVariables.isStopEventRaised)
                {
                    return iIndex;
                }
                // An empty range ends the search; this is the only normal exit, reached once the
                // halving steps close the range.
                if (p_intLow == p_intHigh)
                    return p_intLow;
                // While p_intLow < p_intHigh the midpoint stays below p_intHigh, so a high bound
                // of Count is never read as an element.
                if (IntX.Parse(p_arlKeys[p_intLow + ((p_intHigh - p_intLow) / 2)].ToString(),16) >= iKey)
                    p_intHigh = p_intLow + ((p_intHigh - p_intLow) / 2);
                else
                    p_intLow = ((p_intLow + ((p_intHigh - p_intLow) / 2))) + 1;
                return SearchKey(p_intLow, p_intHigh, p_arlKeys, p_Key);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            return iIndex;
        }

        /// <summary>
        /// Returns the value column of every row in this instance's table, in the order the
        /// provider returns the rows, repeated keys included. A stop event or a failure returns the
        /// values read up to that point.
        /// </summary>
        public ArrayList GetAllLeafPages()
        {
            ArrayList arlResult = new ArrayList();
            OleDbDataAdapter dataAdapter = null;
            OleDbDataReader oleRead;
            string sql = "";
            try
            {                
                if (m_appVariables.isStopEventRaised) return arlResult;
                sql = "select * from " + TableId.ToString();
                m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                dataAdapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                oleRead = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                while (oleRead.Read())
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Column 1 is PageNumber, the value that Add binds second.
                    arlResult.Add(oleRead.GetValue(1));
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            return arlResult;
        }
        public static void CloseCollection()
        {
        }

        /// <summary>
        /// Like Search, but in memory mode it also returns the next larger neighbour in value3. The
        /// memory loop stops at the first list for which SearchKey does not return -1, which is
        /// list 0 unless a stop event or a failure occurs there. A key above every key of that list
        /// gives index Count, and reading that index throws, which is logged.
        /// </summary>
        public bool SearchTest(TKey key, out TValue value1, out TValue value2, out TValue value3)
        {
            value1 = default(TValue);
            value2 = default(TValue);
            value3 = default(TValue);
            bool blresult = false;
            int index = 0;
            int iDictIndex = 0;
            bool blFound = false;
            if (!m_appVariables.m_blPersist)
            {
                #region Persist False
                try
                {
                    iDictIndex = 0;
                    while (iDictIndex <= m_iCurrentDictInUse)
                    {
                        index = SearchKey(0, m_arlLocalKeys[iDictIndex].Count, m_arlLocalKeys[iDictIndex], key);
                        if (index != -1)
                        {
                            break;
                        }
                        iDictIndex++;
                    }

                    if (index != -1)
                    {
                        TKey key1 = (TKey)m_arlLocalKeys[iDictIndex][index];
                        value1 = m_DictArrList[iDictIndex][key1];
                        if (index - 1 >= 0)
                        {
                            key1 = (TKey)m_arlLocalKeys[iDictIndex][index - 1];
                            value2 = m_DictArrList[iDictIndex][key1];
                        }
                        // value3 is set only when another key follows index in the same list.
                        if (index + 1 <= m_arlLocalKeys[iDictIndex].Count - 1)
                        {
                            key1 = (TKey)m_arlLocalKeys[iDictIndex][index + 1];
                            value3 = m_DictArrList[iDictIndex][key1];
                        }
                    }
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Wrong Index from Arraylist, SearchKey fail");
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }
                #endregion
            }
            else
            {
                #region Persist True
                string sql = "";
                int retVal = 0;
                OleDbDataAdapter dataAdapter = null;
                try
                {
                    OleDbDataReader oleRead;
                    ArrayList arlLocalKeys = new ArrayList();
                    ArrayList arlKeys = new ArrayList();
                    IEnumerator dictEnumerator = null;
                    Dictionary<IntX, TValue> dictLocal = new Dictionary<IntX, TValue>();
                    int index_1;
                    string sKey1;
                    string sKey2;
                    string sTempKey;
                    try
                    {
                        // This path has no stop-event checks, so it reads the whole table in both
                        // passes.
                        sql = "select * from " + TableId.ToString();
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        dataAdapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                        oleRead = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                        while (oleRead.Read())
                        {
                            if (!dictLocal.ContainsKey(IntX.Parse(oleRead.GetValue(0).ToString(),16)))
                                dictLocal.Add(IntX.Parse(oleRead.GetValue(0).ToString(),16), (TValue)oleRead.GetValue(1));
                            arlKeys.Add(oleRead.GetValue(0));
                        }
                        arlKeys.Sort(new CustomComparer());//sort key
                        index_1 = SearchKey(0, arlKeys.Count - 1, arlKeys, key);

                        sKey1 = "";
                        sKey2 = "";
                        if (index_1 == 0)
                        {
                            sKey1 = (string)arlKeys[index_1];
                        }
                        else
                        {
                            // Unlike Search, here sKey1 is the lower neighbour and sKey2 the key
                            // found, so value1 and value2 come back in the opposite roles; value3
                            // is never set in database mode.
                            sKey1 = (string)arlKeys[index_1 - 1];
                            sKey2 = (string)arlKeys[index_1];
                        }

                        sql = "select * from " + TableId.ToString();
                        m_appVariables.m_oleDbObjects.m_objCommand = new OleDbCommand(sql, m_appVariables.m_oleDbObjects.m_objConnection);
                        dataAdapter = new OleDbDataAdapter(m_appVariables.m_oleDbObjects.m_objCommand);
                        oleRead = m_appVariables.m_oleDbObjects.m_objCommand.ExecuteReader();
                        sTempKey = "";
                        while (oleRead.Read())
                        {
                            sTempKey = oleRead.GetValue(0).ToString();
                            if (sTempKey.Equals(sKey1))
                            {
                                dictLocal.TryGetValue(IntX.Parse(sKey1, 16), out value1);
                            }
                            if (sTempKey.Equals(sKey2))
                            {
                                dictLocal.TryGetValue(IntX.Parse(sKey2, 16), out value2);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                }

                #endregion

            }

            return blresult;
        }

        /// <summary>
        /// Returns the single enumerator built by the constructor, the same object on every call;
        /// null in database mode.
        /// </summary>
        public PrinoVexDictEnum<TKey, TValue> GetEnumerator()
        {
            return m_SysIEnum;
        }

        /// <summary>
        /// The enumerator does the emptying and Count is reset; m_iCurrentDictInUse is left as it
        /// is, so later Adds continue in the current slot.
        /// </summary>
        public void Clear()
        {
            try
            {
                m_SysIEnum.Clear();
                m_iTotalCount = 0;                                    
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// Count drops only when the enumerator reports a removal, and never below zero.
        /// </summary>
        public bool Remove(TKey key)
        {
            bool blResult = false;
            try
            {
                blResult = m_SysIEnum.Remove(key);
                if (blResult && m_iTotalCount > 0)
                    m_iTotalCount--;
                   
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                return false;
            }
            return blResult;
        }
        #endregion Custom Functions
    }

    /// <summary>
    /// Orders objects by the hexadecimal number their text spells, so 0A sorts after 9 because 10
    /// &gt; 9, although as plain text it sorts before.
    /// </summary>
    public class CustomComparer : IComparer
    {
        private Comparer _comparer;

        public int Compare(object x, object y)
        {
            return _comparer.Compare(IntX.Parse(x.ToString(),16), IntX.Parse(y.ToString(), 16));
        }
        public CustomComparer()
        {
            // Comparer applies the culture only when both operands are strings, which the IntX
            // values compared here are not.
            _comparer = new Comparer(System.Globalization.CultureInfo.CurrentCulture);
        }
    }
    
}
