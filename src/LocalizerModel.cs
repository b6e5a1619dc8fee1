/*
 * Holds every translatable string in a typed data set of three tables: resource files, string
 * rows, and a link table joining each row to its file. Loading an assembly reads its embedded
 * .resources streams into these tables, and loading XML replaces them wholesale. Each resource
 * file is one page, chosen by a current index that wraps around at both ends. Generating a
 * satellite assembly is a fixed sequence: write one .resources file per page into a folder named
 * after the culture, write a batch file that calls al.exe on them, run it, and then delete the
 * intermediate files.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Diagnostics;
using AlraLio.Utility;

namespace Localizer
{
    /// <summary>
    /// Model for localization, handles the reading/writing of data
    /// </summary>
    public class LocalizerModel
	{
        /// <summary>
        /// Represents a row in the DataGrid
        /// </summary>
        private class RowObject
        {
            /// <summary>
            /// Wraps a data set row so the grid shows just two columns. Edits to Translation go
            /// straight into the data set, which saving and XML export then read.
            /// </summary>
            private TranslationDataSet.RowsRow m_row;

            public RowObject(TranslationDataSet.RowsRow row)
            {
                m_row = row;
            }

            public string Translation
            {
                get { return m_row.Translation; }
                set { m_row.Translation = value; }
            }

            public string English
            {
                get { return m_row.Value; }
            }
        };

        #region Member Variables

		private TranslationDataSet m_transDS;

		/// <summary>
		/// Zero-based position in the Resources table; -1 after a reset means no page has been
		/// shown yet.
		/// </summary>
		private int m_iCurrentIndex;

		private Assembly m_ass;

		#endregion


		#region Constructors
		
		public LocalizerModel()
		{
			m_transDS = new TranslationDataSet();
			m_iCurrentIndex = 0;
		}

		#endregion


        #region Public

        #region Properties

        public virtual int CurrentIndex
		{
			get
			{
				return m_iCurrentIndex;	
			}
		}

        #endregion

        #region Methods

        public virtual void WriteJunk()
		{
			foreach(TranslationDataSet.RowsRow row in m_transDS.Rows.Rows)
			{
				row.Translation = "XXXXXXXXXXXXXXXXXXXX";
			}
		}

		public virtual Object GetPreviousRow()
		{
			m_iCurrentIndex--;

			// With three pages, moving back from index 0 gives -1, which wraps to 2.
			int totalPages = m_transDS.Resources.Count;
			if(CurrentIndex < 0)
			{
				m_iCurrentIndex = totalPages - 1;
			}

			return GetCurrentRow();
		}

		public virtual Object GetNextRow()
		{
			m_iCurrentIndex++;

			int totalPages = m_transDS.Resources.Count;
			// With three pages, moving forward from index 2 gives 3, which equals the count and
			// wraps to 0. When no pages are loaded, the index cannot land on a valid row, so
			// GetCurrentRow's lookup throws and the controller reports it.
			if(CurrentIndex == totalPages)
			{
				m_iCurrentIndex = 0;
			}

			return GetCurrentRow();
		}

		public virtual Object GetCurrentRow()
		{
			int fileID = m_transDS.Resources[CurrentIndex].reFileID;

			// Collects the link rows for the current file, sorted by row ID so the grid keeps the
			// order the entries were read in.
			DataRow[] rows = m_transDS.ResourceRows.Select("reroFileID = " + fileID , "reroRowID ASC");

			ArrayList arr = new ArrayList();

			foreach(TranslationDataSet.ResourceRowsRow r in rows)
			{
				arr.Add(new RowObject(r.RowsRow));
			}

            return arr;
		}

		public virtual void SaveAsXML(String strFileName)
		{
            IO.WriteDataSetToFileInUnicode(m_transDS, strFileName);
		}

		public virtual void ReadXML(String strFileName)
		{
			ResetData();
			m_transDS.ReadXml(strFileName);
		}

		#endregion

		private void ResetData()
		{
			m_transDS.Clear();
			// Setting -1 rather than 0 makes the next GetNextRow show the first page.
			m_iCurrentIndex = -1;
		}

		public virtual void LoadAssemblyFile(String strFileName)
		{
			LoadAssembly(Assembly.LoadFrom(strFileName));
		}

		public virtual void RemoveResourceFiles(CultureInfo ci) 
		{
			// This is the same culture folder that SaveResourceFiles and WriteBatchFile use. Only
			// .resources and .bat files are deleted, so the generated dll stays.
			DirectoryInfo dir = new DirectoryInfo(new FileInfo(m_ass.Location).DirectoryName + "\\"+ ci.Name);

			if (dir.Exists) 
			{
				foreach (FileInfo file in dir.GetFiles("*.resources")) 
				{
					file.Delete();
				}

				foreach (FileInfo file in dir.GetFiles("*.bat")) 
				{
					file.Delete();
				}


			}
		}

		public virtual void CreateSatelliteAssembly(CultureInfo ci)
		{
			FileInfo fileinfo = WriteBatchFile(ci);
			
			// Only the file name is passed; the working directory points at the culture folder,
			// where the batch file and its relative /embed and /out names resolve.
			ProcessStartInfo postartinfo = new ProcessStartInfo(fileinfo.Name);
			postartinfo.WorkingDirectory = fileinfo.Directory.FullName;
			
			Process p = null;
			try 
			{
				p = Process.Start(postartinfo);
				p.WaitForExit();
				int result = p.ExitCode;
				if (result != 0)
				{
					throw new ApplicationException("satellite assembly was not made error code [" + result + "]");
				}
			} 
			finally 
			{
                // Reached with the process still running only if waiting was cut short by an
                // exception; the process is then killed so it does not outlive the call.
                if (p != null && !p.HasExited) 
				{
					p.Kill();
				}
				if (p != null)
				{
					p.Dispose();
				}
			}
		}

		private FileInfo WriteBatchFile(CultureInfo ci)
		{
			DirectoryInfo dir = new DirectoryInfo(new FileInfo(m_ass.Location).DirectoryName+ "\\"+ ci.Name);

			//get the assembly name
			String filename = new FileInfo(m_ass.Location).Name;
			// Drops the extension, so "App.exe" yields "App" and the output becomes
			// "App.resources.dll".
			String assemblyname = filename.Substring(0,filename.LastIndexOf("."));

			//get all the resource files for that culture
			FileInfo[] files = dir.GetFiles("*" + ci.Name + "*.resources");

			StreamWriter w = null;
			String batfile = dir.FullName + "\\GenerateAssembly.bat";
			try
			{
				w= new StreamWriter(new FileStream(batfile,FileMode.Create,FileAccess.Write));

				// al.exe is looked for beside the running program's own assembly, not beside the
				// assembly being translated.
				String alpath = "\"" + Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					
				w.Write(alpath + "\\al.exe\" /t:lib ");
				for(int i = 0; i < files.Length;i++)
				{
					w.Write("\"/embed:" +files[i].Name +"\" ");
				}
				w.Write("/culture:" +ci.Name +" ");
				w.Write("\"/out:" +assemblyname +".resources.dll\"");
				w.Flush();
			}
			finally
			{
				if(w != null)
				{
					w.Close();
				}
			}

			return new FileInfo(batfile);

		}
		public virtual void SaveResourceFiles(CultureInfo ci)
		{
			IResourceWriter writer = null;
			DirectoryInfo dir = new DirectoryInfo(new FileInfo(m_ass.Location).DirectoryName+ "\\"+ ci.Name);
			if (!dir.Exists) 
			{
				dir.Create();
			}

			for(int j = 0;j < m_transDS.Resources.Count;j++)
			{
				
				// Each output file is named after the embedded resource; for culture fr-FR,
				// "App.Form1.resources" becomes "App.Form1.fr-FR.resources".
				String filepath = dir.FullName + "\\" + ConvertFileName(m_transDS.Resources[j].Name,ci);
				try
				{
					writer = new ResourceWriter(filepath);
					
					TranslationDataSet.ResourceRowsRow[] rows = (TranslationDataSet.ResourceRowsRow[])m_transDS.ResourceRows.Select("reroFileID = " + m_transDS.Resources[j].reFileID);
				
					foreach(TranslationDataSet.ResourceRowsRow rerorow in rows)
					{
                        // Untranslated entries are left out, so at run time those keys fall back
                        // to the neutral resources. A file is still written for a resource even if
                        // all its entries are left out.
                        if ( !rerorow.RowsRow.Translation.Equals("") )
						{
                            writer.AddResource(rerorow.RowsRow.Key, rerorow.RowsRow.Translation);
						}
					}
				}
				finally
				{
					if(writer != null)
					{
						writer.Close();
					}
				}
			}
		}

		private String ConvertFileName(String strCurrentName,CultureInfo ci)
		{
			// Cuts at the last dot, so only the trailing ".resources" is replaced and any earlier
			// dots stay.
			return strCurrentName.Substring(0,strCurrentName.LastIndexOf(".")) +"."+ci.Name+".resources";
		}

        public void LoadAssembly(Assembly myAss)
		{
			m_ass = myAss;
			ResetData();
			
			String[] resources = m_ass.GetManifestResourceNames();
	
			ResourceReader r = null;
			TranslationDataSet.ResourcesRow resourcesRow = null;
			TranslationDataSet.RowsRow rowsRow;
			string strKey, strValue;
            bool bAddedFile = false;

            foreach (string s in resources)
            {
                Stream st = m_ass.GetManifestResourceStream(s);
                bAddedFile = false;

				try 
                {
					try 
                    {
						r = new ResourceReader(st);
					} 
                    catch(Exception)
                    {
						// Embedded streams that are not in resource format are skipped, and they
						// add no page.
						continue; //not an object file; skip it
					}

					IDictionaryEnumerator enumerator = r.GetEnumerator();
					while (enumerator.MoveNext())
					{
						strKey = enumerator.Key as String;
						strValue = enumerator.Value as String;

                        // Only non-empty string values are kept; keys starting with ">>" or ending
                        // in ".Name" are skipped.
                        if (strKey != null && strValue != null && !strKey.StartsWith(">>") && !strKey.EndsWith(".Name") && !strValue.Equals(""))
						{
                            // The file row is created lazily on the first kept entry, so a
                            // resource with nothing to translate never becomes an empty page.
                            if (!bAddedFile)
                            {
								//add the filename into
                                resourcesRow = m_transDS.Resources.NewResourcesRow();
                                resourcesRow.Name = s;
                                m_transDS.Resources.AddResourcesRow(resourcesRow);
                                bAddedFile = true;
                            }

							//add the resource into
							rowsRow = m_transDS.Rows.NewRowsRow();
							rowsRow.Key = strKey;
                            rowsRow.Value = strValue;
							rowsRow.Translation = "";
                            m_transDS.Rows.AddRowsRow(rowsRow);

							//add the joint between the two to the ResourceRows table
							m_transDS.ResourceRows.AddResourceRowsRow(resourcesRow,rowsRow);
						}
					}
				} 
				finally 
                {
					if (r != null) 
                    {
						r.Close();
					}
				}
            }
		}

		#endregion
	}
}
