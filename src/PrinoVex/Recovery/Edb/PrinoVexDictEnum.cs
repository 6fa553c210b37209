using System;
using System.Collections;
using System.Collections.Generic;
using EdbEngine;
namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Walks an array of dictionaries as one sequence of key/value pairs, moving on to the next
    /// dictionary when the current one runs out.
    /// </summary>
    [Serializable]
    class PrinoVexDictEnum<TKey, TValue> : IEnumerator
    {
        KeyValuePair<TKey, TValue> m_CurrentElement;
        internal IEnumerator<KeyValuePair<TKey, TValue>> m_IEnum = null;
        internal Dictionary<TKey, TValue>[] m_DictArrList = null;
        internal int m_iCurrentdict;
        internal ArrayList[] m_arlArrayList = null;
        public PrinoVexDictEnum(Dictionary<TKey, TValue>[] p_dictArray)
        {
            m_DictArrList = p_dictArray;
            m_iCurrentdict = 0;
        }

        public PrinoVexDictEnum(Dictionary<TKey, TValue>[] p_dictArray, ArrayList[] p_arlLocalkeys)
        {
            m_DictArrList = p_dictArray;
            m_iCurrentdict = 0;
            m_arlArrayList = p_arlLocalkeys;
        }

        public object Current
        {
            get
            {
                return m_CurrentElement;
            }
        }

        public bool MoveNext()
        {
            bool bIsEnd = false;
            try
            {

                // The enumerator is created on the first call; an empty array leaves it null, and
                // the resulting exception is logged and false is returned.
                if (m_IEnum == null && m_DictArrList.Length > 0)
                    m_IEnum = m_DictArrList[m_iCurrentdict].GetEnumerator();

                bIsEnd = m_IEnum.MoveNext();
                if (!bIsEnd)
                {
                    // Only one dictionary is stepped over per call, so an empty dictionary in the
                    // middle ends the enumeration early. A null entry also ends it.
                    if ((m_DictArrList.Length - m_iCurrentdict) > 1)
                    {
                        m_iCurrentdict++;
                        if (m_DictArrList[m_iCurrentdict] != null)
                        {
                            m_IEnum = m_DictArrList[m_iCurrentdict].GetEnumerator();
                            bIsEnd = m_IEnum.MoveNext();
                        }
                    }
                }

                if (bIsEnd)
                {
                    // Current keeps the last pair after the end is reached.
                    m_CurrentElement = (KeyValuePair<TKey, TValue>)m_IEnum.Current;
                }
            }
            catch (System.Exception ex)
            {

                ObjectHolder.m_objLogFile.Info(ex.Message);
                ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            return bIsEnd;
        }

        /// <summary>
        /// Stops at the first null dictionary, then points the enumerator back at the first
        /// dictionary. The dictionary index is left unchanged.
        /// </summary>
        public void Reset()
        {
            try
            {
                for (int i = 0; i < m_DictArrList.Length; i++)
                {
                    if (m_DictArrList[i] == null)
                        break;

                    if (m_DictArrList[i].Count > 0)
                        if (m_DictArrList[i] != null)
                        {
                            m_IEnum = m_DictArrList[i].GetEnumerator();
                            m_IEnum.Reset();
                        }
                }
                if (m_DictArrList.Length > 0)
                    if (m_DictArrList[0] != null)
                        m_IEnum = m_DictArrList[0].GetEnumerator();
            }
            catch (System.Exception ex)
            {
                ObjectHolder.m_objLogFile.Info(ex.Message);
                ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// clear's all the elements from dictionaries
        /// </summary>
        public void Clear()
        {
            try
            {
                for (int i = 0; i < m_DictArrList.Length; i++)
                {
                    if (m_DictArrList[i] == null)
                        break;
                    m_DictArrList[i].Clear();
                    // The key lists are indexed in step with the dictionaries, so this needs at
                    // least as many lists as there are non-null dictionaries; with none given, the
                    // exception is logged and clearing stops.
                    m_arlArrayList[i].Clear();
                }
            }
            catch (System.Exception ex)
            {
                ObjectHolder.m_objLogFile.Info(ex.Message);
                ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
        }

        /// <summary>
        /// remove the element from the dictionaries
        /// </summary>
        public bool Remove(TKey key)
        {
            bool bret = false;
            try
            {
                // Removes the key only from the first dictionary that holds it.
                for (int i = 0; i < m_DictArrList.Length; i++)
                {
                    if (m_DictArrList[i] == null)
                        break;
                    bret = m_DictArrList[i].Remove(key);
                    if (bret)
                        break;
                }
            }
            catch (System.Exception ex)
            {
                ObjectHolder.m_objLogFile.Info(ex.Message);
                ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                return false;
            }
            return bret;
        }
    }
}
