using System;
using System.IO;
using System.Collections;


namespace PrinoVex.Recovery.Edb
{
	/// <summary>
	/// Walks the page tree of the database file to collect leaf pages and to find the leaf that
	/// holds a given key. Page bodies are read through EdbHelper; stopping is polled through
	/// isStopEventRaised on the shared application variables.
	/// </summary>
	internal class B_PlusTree
	{
		private EdbEngine.ApplicationVariables  m_appVariables;
		public	string	m_strEdbPath;
		public	bool		boolLeafFound;
		internal static log4net.ILog	m_objLogFile = log4net.LogManager.GetLogger("");
		
		/// <summary>
		/// Constructor initializes objects.
		/// </summary>
		/// <param name="p_appVariables"></param>
		internal B_PlusTree(EdbEngine.ApplicationVariables p_appVariables)
		{
			m_appVariables	= p_appVariables;
			boolLeafFound	= false;
		}

		/// <summary>
		/// Reads B+Tree of the given database.
		/// </summary>
		/// <param name="p_intRootId">Root node id</param>
		/// <returns>List of leaf node ids</returns>
		internal ArrayList TraverseBTree(int p_intRootId)
		{
			// Stays null if the branch read throws before returning, and the caller then gets null
			// rather than an empty list.
			ArrayList	leafPgArry	= null;

			try
			{
				leafPgArry	 = ReadBranchPageAdvance(p_intRootId);
				
				// The tree walk may miss leaves under pages with unreadable flags, so the sibling
				// chain of each found leaf is followed to fill in the rest.
				TraverseLinkList(ref leafPgArry);
			}
			catch(Exception excSyst)
			{
				m_objLogFile.Error(excSyst.Message);
				m_objLogFile.Error(excSyst.StackTrace);
			}
			
			return leafPgArry;
		}
		/// <summary>
		/// Collects the children of one branch page that carry both leaf bits (0x802). Any failure
		/// is swallowed and the pages gathered so far are returned.
		/// </summary>
		private	ArrayList	ReadParentOfLeaf(int p_intPage)
		{
			ArrayList			leafPgArry  = null;
			int					labelCount	= 1;
			try
			{
				leafPgArry	= new ArrayList();

				EdbPage		pgPage				= EdbHelper.GetEdbPageInstance(p_intPage, m_appVariables);
		
				// Tag entries sit at the end of the page body, four bytes each, read backwards.
				// Tag 0 is at body size minus 4, so starting at 8 skips it and begins with tag 1.
				int		intBytesToSkip			= 8;

				short		i16TagSize				= 0;
				short		i16TagOffset			= 0;
				short		i16TagFlg				= 0;
				
				byte[]		btTagFld				= new byte[4];
				byte[]		btOriginalPageBody		= pgPage.pageBody;
		

				Stream			streamPage			= new MemoryStream(btOriginalPageBody);
				BinaryReader	binReaderPage		= new BinaryReader(streamPage);

				// Tag 0 is skipped, so labelCount starts at 1. TagMicFree is the count of tags in
				// use, and with 5 tags this reads tags 1 to 4.
				while(labelCount < pgPage.m_pgHead.TagMicFree)
				{
					binReaderPage.BaseStream.Seek((m_appVariables.m_intPgBodySize - intBytesToSkip), SeekOrigin.Begin);

					btTagFld			= binReaderPage.ReadBytes(4);
				
					i16TagOffset		= 0;
				
					if(EdbTable.ScanPageTag(ref btTagFld, out i16TagOffset, out i16TagFlg, out i16TagSize,m_appVariables.m_intPageSize))
					{
						// An offset of zero or one beyond the page size cannot hold a record, so
						// the tag is ignored instead of read out of bounds.
						if(i16TagOffset < m_appVariables.m_intPageSize && i16TagOffset > 0)
						{
							BranchRecord	brBranchRecord					= GetBranchPageRecord(ref btOriginalPageBody, i16TagOffset, ref i16TagFlg, i16TagSize);
							EdbPage		pgChildPage					= EdbHelper.GetEdbPageInstance(brBranchRecord.m_intChildPgNo, m_appVariables);
						
							if((pgChildPage.m_pgHead.Flags & 0x802) == 0x802)
							{
								leafPgArry.Add(brBranchRecord.m_intChildPgNo);
							}
						}
					}

					intBytesToSkip += 4;
					labelCount++;
				}
			}
			catch(Exception) 
			{
			}

			return leafPgArry;
		}

		/// <summary>
		/// The good thing we have is an advantage of doubling linked list.
		/// So, we don't have to read entire BTree to get all the leaf pages.
		/// We take any leaf page from this list. And then traverse the
		/// linked list to get all the leaf pages passed.
		/// </summary>
		/// <param name="p_objPglst"></param>
		/// <returns></returns>
		internal bool TraverseLinkList(ref ArrayList p_objPglst)
		{
			// Given a starting page, pgPg is never null in the finally block below, even if the
			// list is null.
			EdbPage	pgPg				= new EdbPage();
			bool	boolStatus			= false;
			
			try
			{
				if (p_objPglst != null)
				{
					// The list grows while it is iterated, so Count is read on every pass and the
					// pages that were just added are visited too.
					for (int intLoopCount = 0; intLoopCount < p_objPglst.Count; intLoopCount++)
					{
						if(m_appVariables.isStopEventRaised == true)
						{
							break;
						}
						pgPg = EdbHelper.GetEdbPageInstance((int)p_objPglst[intLoopCount], m_appVariables);

						// Walks back through previous-page links until it reaches a page already
						// listed or link 0. The Contains check keeps a looping chain in a damaged
						// file from running forever.
						while (!p_objPglst.Contains(pgPg.m_pgHead.PreviousPageNumber) && pgPg.m_pgHead.PreviousPageNumber != 0)
						{
							if(m_appVariables.isStopEventRaised == true)
							{
								break;
							}

							p_objPglst.Add(pgPg.m_pgHead.PreviousPageNumber);
							pgPg = EdbHelper.GetEdbPageInstance(pgPg.m_pgHead.PreviousPageNumber, m_appVariables);
						}

						// The forward chain is walked from every entry in the list. Pages added by
						// that walk extend the loop, which then checks their previous links.
						pgPg = EdbHelper.GetEdbPageInstance((int)p_objPglst[intLoopCount], m_appVariables);

						while (!p_objPglst.Contains(pgPg.m_pgHead.NextPageNumber) && pgPg.m_pgHead.NextPageNumber != 0)
						{
							if(m_appVariables.isStopEventRaised == true)
							{
								break;
							}

							p_objPglst.Add(pgPg.m_pgHead.NextPageNumber);
							pgPg = EdbHelper.GetEdbPageInstance(pgPg.m_pgHead.NextPageNumber, m_appVariables);
						}
					}
				}
				// Also true when the list was null or the walk was stopped early, so true only
				// means that nothing threw.
				boolStatus = true;
			}
			catch(Exception exc)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
			}
			finally  
			{
				pgPg.pageBody = null;
			}
			
			return boolStatus;
		}
		
		/// <summary>
		/// Recursively reads branch pages to get all the leaf nodes.
		/// ** Initially everything was Ok. but we found pages with Unknown flag ( value = 0 )
		/// In this case it is difficult to ascertain wheteher node is branch or leaf. 
		/// If I work with the algo I will have to do multiple checks which will make the process slow and less reliable.
		/// In this case, I found the parents of the leaf pages.(These nodes also had unknown flag values).
		/// By using node skipping I will be able to get all the leaf nodes correctly.
		/// ** Also anothe sceanrio when above considered, fails.
		/// Sometimes we are unable to ascertain initial node , by doubling section it helps in getting atleast 2-3 parents. 
		/// By reading node between these attempt to get. Almost all of them. Though doubling linked list
		/// will complete the job. But this is safety net for personal structure db files.
		/// </summary>
		/// <param name="p_intNodeId">Root id</param>
		/// <returns>List of B+Tree leaf nodes</returns>
		private ArrayList ReadBranchPageAdvance(int p_intNodeId) 
		{	
			ArrayList		leafNodeList 				= null;
			ArrayList		leafNodeArry 				= null;

			int				labelCount					= 1;

			Stream			streamPage					= null;
			BinaryReader	binReaderPage				= null;

			byte[]			btTagFld					= null;
			byte[]			btOriginalPageBody			= null;

			EdbPage			pgPage						= new EdbPage();
			EdbPage			pgPgTemp						= new EdbPage();
			
			
			try
			{
				leafNodeList								= new ArrayList();
				pgPage										= EdbHelper.GetEdbPageInstance(p_intNodeId,m_appVariables);
		
				int		intBytesToSkip						= 8;

				short		i16TagSize							= 0;
				short		i16TagOffset						= 0;
				short		i16TagFlg							= 0;
				
				btTagFld									= new byte[4];
				btOriginalPageBody							= pgPage.pageBody;
		

				streamPage									= new MemoryStream(btOriginalPageBody);
				binReaderPage								= new BinaryReader(streamPage);

				// A root that is itself a leaf is returned alone. TraverseBTree then finds its
				// siblings through the links.
				if((pgPage.m_pgHead.Flags & 0x802) == 0x802)
				{
					leafNodeList.Add(p_intNodeId);
				}

				else
				{
					while(labelCount < pgPage.m_pgHead.TagMicFree)
					{
						binReaderPage.BaseStream.Seek((m_appVariables.m_intPgBodySize - intBytesToSkip), SeekOrigin.Begin);

						btTagFld			= binReaderPage.ReadBytes(4);
				
						i16TagOffset		= 0;
				
						if(EdbTable.ScanPageTag(ref btTagFld, out i16TagOffset, out i16TagFlg, out i16TagSize,m_appVariables.m_intPageSize))
						{
							if(i16TagOffset < m_appVariables.m_intPageSize && i16TagOffset > 0)
							{
								if(m_appVariables.isStopEventRaised == true)
								{
									break;
								}

								// A bad record or unreadable child page skips just that tag, so
								// one damaged entry does not end the scan of the page.
								try
								{
									BranchRecord	brBranchRecord				= GetBranchPageRecord(ref btOriginalPageBody, i16TagOffset, ref i16TagFlg, i16TagSize);
									pgPgTemp				= EdbHelper.GetEdbPageInstance(brBranchRecord.m_intChildPgNo,m_appVariables);
								
									// A child with bit 1 set, or with bit 2 clear, is treated as a
									// non-leaf. It is recursed into unless it is page 0 or the
									// current page itself.
									if((pgPgTemp.m_pgHead.Flags & 1) == 1 || !((pgPgTemp.m_pgHead.Flags & 2) == 2))
									{
										if(p_intNodeId != brBranchRecord.m_intChildPgNo && brBranchRecord.m_intChildPgNo != 0)
										{
											leafNodeArry		= ReadBranchPageAdvance(brBranchRecord.m_intChildPgNo);
											leafNodeList.AddRange(leafNodeArry);
										}
									}
									else
									{
										if((pgPgTemp.m_pgHead.Flags & 0x802) == 0x802)
										{
											leafNodeList.Add(brBranchRecord.m_intChildPgNo);
										}

						
									}	
								}
								catch(Exception )
								{

								}
							}
						}

						intBytesToSkip += 4;
						labelCount++;
					}
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				if(streamPage != null)
				{
					streamPage.Close();
					streamPage = null;
				}

				if(binReaderPage != null)
				{
					binReaderPage.Close();
					binReaderPage = null;
				}

				// Only the list returned by the last recursion is cleared. Its items have already
				// been copied into leafNodeList by AddRange.
				if (leafNodeArry != null)
				{
					leafNodeArry.Clear();
					leafNodeArry = null;
				}

				// pgPage and pgPgTemp are created before the try block, so they are never null
				// here even when a read fails early.
				pgPage.pageBody = null;
				pgPgTemp.pageBody = null;
				btTagFld			= null;
				btOriginalPageBody	= null;
			}
			
			return leafNodeList;
		}

		/// <summary>
		/// Recursively reads branch pages to get all the leaf nodes.
		/// ** Initially everything was Ok. but we found pages with Unknown flag ( value = 0 )
		/// In this case it is difficult to ascertain wheteher node is branch or leaf. 
		/// If I work with the algo I will have to do multiple checks which will make the process slow and less reliable.
		/// In this case, I found the parents of the leaf pages.(These nodes also had unknown flag values).
		/// By using node skipping I will be able to get all the leaf nodes correctly.
		/// </summary>
		/// <param name="p_intNodeId">Root id</param>
		/// <returns>List of B+Tree leaf nodes</returns>
		private ArrayList	ReadBranchPage(int p_intNodeId, ref bool p_boolisUnwind)
		{
			ArrayList		leafNodeArry	= null;
			byte[]			btTagFld		= null;
			byte[]			btPageBody		= null;
			Stream			streamPage		= null;
			BinaryReader	binReaderPage	= null;
			int				labelCount		= 1;

			try
			{
				leafNodeArry			= new ArrayList();
				EdbPage	pgPage				= EdbHelper.GetEdbPageInstance(p_intNodeId, m_appVariables);
				
				int		intBytesToSkip			= 8;

				short		i16TagSize				= 0;
				short		i16TagOffset			= 0;
				short		i16TagFlg				= 0;
				
				btTagFld				= new byte[4];
				btPageBody				= pgPage.pageBody;

				streamPage				= new MemoryStream(btPageBody);
				binReaderPage			= new BinaryReader(streamPage);

				if((pgPage.m_pgHead.Flags & 0x802) == 0x802)
				{
					leafNodeArry.Add(p_intNodeId);
					pgPage						= EdbHelper.GetEdbPageInstance(p_intNodeId, m_appVariables);
					
					// The first leaf is already added, and each pass adds the next page number
					// before moving to it. The loop ends only at a next link of 0, since nothing
					// here guards against a looping chain.
					while(pgPage.m_pgHead.NextPageNumber != 0)
					{
						if((pgPage.m_pgHead.Flags & 0x802) == 0x802)
						{
							leafNodeArry.Add(pgPage.m_pgHead.NextPageNumber);
						}
						
						pgPage = EdbHelper.GetEdbPageInstance(pgPage.m_pgHead.NextPageNumber, m_appVariables);
					}

					p_boolisUnwind	= true;
				}
				else
				{
					while(labelCount < pgPage.m_pgHead.TagMicFree)
					{
						binReaderPage.BaseStream.Seek((m_appVariables.m_intPgBodySize - intBytesToSkip), SeekOrigin.Begin);

						btTagFld			= binReaderPage.ReadBytes(4);
				
						i16TagOffset		= 0;
				
						if(EdbTable.ScanPageTag(ref btTagFld, out i16TagOffset, out i16TagFlg, out i16TagSize,m_appVariables.m_intPageSize))
						{
							if(i16TagOffset < m_appVariables.m_intPageSize && i16TagOffset > 0)
							{
								BranchRecord	brBranchRecord				= GetBranchPageRecord(ref btPageBody, i16TagOffset, ref i16TagFlg, i16TagSize);
								EdbPage			pgTempPage					= EdbHelper.GetEdbPageInstance(brBranchRecord.m_intChildPgNo, m_appVariables);
								if((pgTempPage.m_pgHead.Flags & 1) == 1 ||
									!((pgTempPage.m_pgHead.Flags & 2) == 2))
								{
									ArrayList	leafNodeTemp	 = ReadBranchPage(brBranchRecord.m_intChildPgNo, ref p_boolisUnwind);
									leafNodeArry.AddRange(leafNodeTemp);

									// Once a leaf chain has been walked it holds every leaf to its
									// right, so the other tags need not be scanned.
									if(p_boolisUnwind == true) break;
								}
								else
								{
									if((pgTempPage.m_pgHead.Flags & 0x802) == 0x802)
									{
										leafNodeArry.Add(brBranchRecord.m_intChildPgNo);
										pgTempPage = EdbHelper.GetEdbPageInstance(brBranchRecord.m_intChildPgNo, m_appVariables);
										EdbEngine.ObjectHolder.m_objLogFile.Info("Child " + brBranchRecord.m_intChildPgNo.ToString());
										while(pgTempPage.m_pgHead.NextPageNumber != 0)
										{
											if((pgTempPage.m_pgHead.Flags & 0x802) == 0x802)
											{
												// Contains stops a page already added from being
												// listed twice, but it does not end the loop.
												if(!leafNodeArry.Contains(pgTempPage.m_pgHead.NextPageNumber))
													leafNodeArry.Add(pgTempPage.m_pgHead.NextPageNumber);
											}
						
											pgTempPage = EdbHelper.GetEdbPageInstance(pgTempPage.m_pgHead.NextPageNumber, m_appVariables);
										}
										p_boolisUnwind	= true;
										break;
									}

						
								}
							}
						}

						intBytesToSkip += 4;
						labelCount++;
					}
				}
	
			}
			catch(EdbException virExc)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(virExc.Message + "at page : " + p_intNodeId.ToString());
				EdbEngine.ObjectHolder.m_objLogFile.Error(virExc.StackTrace.ToString());
			}

			catch(Exception exc)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error("Error occurred while reading branch page : " + p_intNodeId.ToString());
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
			}
			finally
			{
				btTagFld				= null;
				btPageBody				= null;

				if(streamPage != null)
				{
					streamPage.Close();
					streamPage = null;
				}

				if(binReaderPage != null)
				{
					binReaderPage.Close();
					binReaderPage = null;
				}
			}


			return leafNodeArry;
		}

		/// <summary>
		/// Reads page record into branch page rec.
		/// </summary>
		/// <param name="p_btPageBody">Page body</param>
		/// <param name="p_intRecOffset">Record offset</param>
		/// <param name="p_i16TagFlg">Tag flag</param>
		/// <param name="p_i16Size">Record size</param>
		/// <returns>Branch page record</returns>
		private BranchRecord	GetBranchPageRecord
			(ref byte[] p_btPageBody, int p_intRecOffset, ref short p_i16TagFlg, short p_i16Size)
		{
			Stream			streamPage			= null;
			BinaryReader	binReaderPage		= null;			
			BranchRecord	brPageRecBranch		= null;
			byte[]			btTemp				= null;

			try
			{
				streamPage			= new MemoryStream(p_btPageBody);
				binReaderPage		= new BinaryReader(streamPage);
			
				brPageRecBranch		= new BranchRecord();

				binReaderPage.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);

				#region OFFICE 2007
				// For these two page sizes the tag flag is stored in the top bits of the record's
				// first word and not in the tag entry. It is read here and the position is stepped
				// back 2 bytes, so the key-size fields below read that same word.
				if(m_appVariables.m_intPageSize == 0x8000 || m_appVariables.m_intPageSize == 0x3FBE)
				{
					ushort	bcdBitsEndPos	= binReaderPage.ReadUInt16();

					p_i16TagFlg					= (short)EdbTable.GetPageTagFlag(ref bcdBitsEndPos);
					binReaderPage.BaseStream.Position = binReaderPage.BaseStream.Position - 2;
				}
				#endregion

				// Flag bit 4 means a common-key size word comes first. The low 13 bits (mask
				// 0x1FFF) hold the size, and the higher bits are flag bits.
				if((short)(p_i16TagFlg & 4) == 4)
					brPageRecBranch.m_ui16CommonPgKeySize	= (ushort)((binReaderPage.ReadUInt16()) & 0x1FFF);

				brPageRecBranch.m_ui16LocalPgKeySz		= (ushort)((binReaderPage.ReadUInt16()) & 0x1FFF);
				btTemp									= new byte[(int)brPageRecBranch.m_ui16LocalPgKeySz];
				
				btTemp									= binReaderPage.ReadBytes((int)brPageRecBranch.m_ui16LocalPgKeySz);

				// The key is kept as uppercase hex with no separators, so bytes 0A 1B become
				// "0A1B". These strings are compared as numbers in base 16 later on.
				brPageRecBranch.m_strLocalPgKey			= BitConverter.ToString(btTemp);
				brPageRecBranch.m_strLocalPgKey			= brPageRecBranch.m_strLocalPgKey.Replace("-", "");

				// The child page number follows the local key as a 4-byte little-endian integer.
				brPageRecBranch.m_intChildPgNo			= binReaderPage.ReadInt32();
			}
			catch(Exception exc)
			{
				// All read errors are wrapped in EdbException, which ReadBranchPage logs together
				// with the page number.
				throw new EdbException(0xE0000005, "Error occurred while reading branch record offset : " + 
					p_intRecOffset + System.Environment.NewLine + "Error: " + exc.Message);
			}
			finally
			{
				btTemp			= null;
				
				if (streamPage != null)
				{
					streamPage.Close();
					streamPage = null;
				}
				
				if (binReaderPage != null)
				{
					binReaderPage.Close();
					binReaderPage = null;
				}
			}


			return brPageRecBranch;
		}

		private	EdbPage	GetEdbPageInstance(int p_intPgNum)
		{
			EdbPage	pgReadPage		= new EdbPage();

			return pgReadPage;
		}
		/// <summary>
		/// Search a leaf page containing given primary key.
		/// </summary>
		/// <param name="p_intBranchPgNo">Branch page no to start search.</param>
		/// <param name="p_strSearchKey">Primary page key to search.</param>
		/// <returns>Leaf page containing primary key passed. If not found it returns pos 0.</returns>
		internal int	SearchLeafPage(int p_intBranchPgNo, ref string p_strSearchKey)
		{
			int				leafPageNo			= 0;
			int				labelCounter		= 0;
			byte[]			btTagFld			= null;
			byte[]			btPageBody			= null;
			Stream			streamPage			= null;
			BinaryReader	binReaderPage		= null;

			
			try
			{
				EdbPage	pgPage = EdbHelper.GetEdbPageInstance(p_intBranchPgNo, m_appVariables);
				// This walk starts at 4 because tag 0 holds the common key prefix of the page, not
				// a branch record.
				int		intBytesToSkip			= 4;

				string	strCommonKeyRtf			= "";

				short		i16TagSize				= 0;
				short		i16TagOffset			= 0;
				short		i16TagFlg				= 0;
				
				btTagFld				= new byte[4];
				btPageBody				= pgPage.pageBody;

				streamPage				= new MemoryStream(btPageBody);
				binReaderPage			= new BinaryReader(streamPage);
				EdbEngine.ObjectHolder.m_objLogFile.Info("In Search Leaf " + pgPage.m_pgHead.TagMicFree.ToString());
				if((pgPage.m_pgHead.Flags & 0x802) == 0x802)
				{
					leafPageNo	= p_intBranchPgNo;
				}
				else
				{
					while(labelCounter < pgPage.m_pgHead.TagMicFree)
					{
						if(m_appVariables.isStopEventRaised == true)
						{
							break;
						}

						binReaderPage.BaseStream.Seek((m_appVariables.m_intPgBodySize - intBytesToSkip), SeekOrigin.Begin);

						btTagFld			= binReaderPage.ReadBytes(4);
				
						if(EdbTable.ScanPageTag(ref btTagFld, out i16TagOffset, out i16TagFlg, out i16TagSize, m_appVariables.m_intPageSize))
						{
							// A tag offset at or past the page size ends the scan. Unlike the
							// other scans, an offset of 0 is not rejected here.
							if(i16TagOffset < m_appVariables.m_intPageSize)
							{
								BranchRecord	brBranchRecord	= null;

								if(labelCounter == 0)
								{
									if(!((pgPage.m_pgHead.Flags & 1) == 1))
										strCommonKeyRtf				= GetCommonPageKey(ref btPageBody, i16TagOffset, i16TagFlg, i16TagSize);
								}
								else
								{
									string	strKey	= "";
									brBranchRecord				= GetBranchPageRecord(ref btPageBody, i16TagOffset, ref i16TagFlg, i16TagSize);
						
						
									// A last entry with an empty key has no upper bound, so any
									// search key falls under it and the search goes down to that
									// child.
									if (brBranchRecord.m_strLocalPgKey == "" && 
										labelCounter == pgPage.m_pgHead.TagMicFree - 1)
									{

										EdbEngine.ObjectHolder.m_objLogFile.Info("**************Key Less entry**********");
										leafPageNo	= this.SearchLeafPage(brBranchRecord.m_intChildPgNo, ref p_strSearchKey);
										break;
									}


									if((short)((i16TagFlg) & 4) == 4)
									{
										// The shared prefix is hex text, so it is cut to two
										// characters per byte. A common size of 3 takes the first
										// 6 characters.
										strKey = strCommonKeyRtf.Substring(0, brBranchRecord.m_ui16CommonPgKeySize * 2);
									}

									strKey += brBranchRecord.m_strLocalPgKey;

									try
									{
										// Returns the first child whose separator key is strictly
										// greater than the search key. An equal key goes on to the
										// next entry.
										if(IsSearchKeyGreaterThanLocalPageKey(p_strSearchKey, strKey))
										{
											leafPageNo	= this.SearchLeafPage(brBranchRecord.m_intChildPgNo, ref p_strSearchKey);
											break;
										}
									}
									catch(EdbException exEDB)
									{
										EdbEngine.ObjectHolder.m_objLogFile.Error(exEDB.m_strErrorMsg);
										EdbEngine.ObjectHolder.m_objLogFile.Error(exEDB.StackTrace.ToString());
									}
								}
							}
							else
							{
								break;
							}
						}

						// A tag that ScanPageTag rejects is skipped, and the counter and the
						// offset still move on to the next entry.
						labelCounter++;
						intBytesToSkip += 4;
					}
				}
			}
			catch(EdbException exEDB)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(exEDB.m_uintErrorCode.ToString() + " : " + exEDB.m_strErrorMsg + " Page No :" + p_intBranchPgNo.ToString());
				EdbEngine.ObjectHolder.m_objLogFile.Error(exEDB.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(exEDB.StackTrace.ToString());
			}
			catch(Exception exc)
			{
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
				EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
			}
			finally
			{
				btTagFld			= null;
				btPageBody				= null;

				
				if(streamPage != null)
				{
					streamPage.Close();
					streamPage = null;
				}

				if(binReaderPage != null)
				{
					binReaderPage.Close();
					binReaderPage = null;
				}
			}

			return leafPageNo;
		}

		/// <summary>
		/// Compares two hex keys as big unsigned numbers with IntX, so they need not fit in a
		/// fixed-width integer.
		/// </summary>
		private	bool	IsSearchKeyGreaterThanLocalPageKey(string p_strIndexKey, string p_strLocalPgKey)
		{
			bool isGreater      = false;

			try
			{
				// The shorter key is padded on the right with zeros, which makes it a prefix
				// at the same scale. "1A" against "1A05" becomes "1A00", so it is smaller.
				if(p_strLocalPgKey.Length < p_strIndexKey.Length)
				{
					while(p_strLocalPgKey.Length != p_strIndexKey.Length)
					{
						p_strLocalPgKey += "0";
					}
				}
				p_strIndexKey = p_strIndexKey.PadRight(p_strLocalPgKey.Length, '0');
				Oyster.Math.IntX intIndexKey = Oyster.Math.IntX.Parse(p_strIndexKey, 16);
				Oyster.Math.IntX intLocalKey = Oyster.Math.IntX.Parse(p_strLocalPgKey, 16);

				if(intLocalKey == intIndexKey) EdbEngine.ObjectHolder.m_objLogFile.Info("Keys are equal!!");
				if(intLocalKey > intIndexKey)
					isGreater = true;
				else
					isGreater = false;

			}
			catch(Exception exc)
			{
				throw new EdbException(0xE0000007, "Error occurred while comparing keys : " + 
					"Idx key - " + p_strIndexKey + " Local Key - " + p_strLocalPgKey + System.Environment.NewLine + exc.Message);
			}

			return isGreater;
		}
	
		internal	string	GetCommonPageKey(ref byte[] p_btPageBody, int p_intRecOffset, short p_i16TagFlg, short p_i16Size)
		{
			Stream			streamPage			= null;
			BinaryReader	binReaderPage		= null;			
			string			strCommonPgKey		 = null;
			byte[]			btTemp				= null;
			
			try
			{
				streamPage			= new MemoryStream(p_btPageBody);
				binReaderPage		= new BinaryReader(streamPage);
			
				binReaderPage.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);

				btTemp					= new byte[(int)p_i16Size];
				
				btTemp					= binReaderPage.ReadBytes((int)p_i16Size);

				strCommonPgKey			= BitConverter.ToString(btTemp);
				strCommonPgKey			= strCommonPgKey.Replace("-", "");
			}
			catch(Exception)
			{
				throw new EdbException(0xE0000006, "Error occurred while reading common page key.");
			}
			finally
			{
				// binReaderPage is still null if the MemoryStream could not be built, and this
				// call would then throw from the finally block.
				binReaderPage.Close();
				btTemp			= null;
			}

			return strCommonPgKey;
		}

	}
}
