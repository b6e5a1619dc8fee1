/*
 * Drives the real controller and model end to end through a form subclass that records what would
 * be displayed and a shower subclass that answers every dialog from its fields. Each test gets a
 * fresh form, shower, model and controller from the constructor, and loads this test assembly as
 * the source to localize. Buttons are clicked by reflection, and rows are read or edited through
 * their English and Translation properties. The shower's file name and culture must be set before
 * the click that opens a dialog, and reported errors collect in m_errors instead of a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace Localizer.Tests
{
	/// <summary>
	/// The main form without controls: it records what the controller shows, and its buttons are
	/// clicked through the form's own private handlers.
	/// </summary>
	public class TestForm : FrmLocalizer
	{
		/// <summary>
		/// Last list passed to LoadDataSource; it stays null until a load succeeds, which the
		/// failed-load test checks.
		/// </summary>
		public IList m_page;
		public string m_strPageNumber;

		public TestForm() : base(false) {}

		public override void LoadDataSource(Object obj)
		{
			m_page = (IList)obj;
		}

		public override void SetPageNumber(string strPageNumber)
		{
			m_strPageNumber = strPageNumber;
		}

		/// <summary>
		/// The handler is looked up on FrmLocalizer rather than the runtime type because GetMethod
		/// on a derived type does not return a base class's private methods. A misspelled name
		/// yields null and a NullReferenceException, and exceptions from the handler arrive wrapped
		/// in TargetInvocationException.
		/// </summary>
		public void ClickButton(string strHandler)
		{
			typeof(FrmLocalizer).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(this, new object[] { this, EventArgs.Empty });
		}
	}

	/// <summary>
	/// Answers every dialog with the file name or culture the test sets, and records errors.
	/// </summary>
	public class TestShower : Shower
	{
		public string m_strFileName;
		public CultureInfo m_culture;
		public List<Exception> m_errors = new List<Exception>();

		public TestShower(Form parent) : base(parent) {}

		/// <summary>
		/// Setting m_strFileName to null makes all three file dialogs return null, which the tests
		/// treat as a cancelled dialog.
		/// </summary>
		public override String PopupOpenFileDialog(String strTitle, String strFileFilter) { return m_strFileName; }
		public override String PopupImportFileDialog(String fileFilter, String title) { return m_strFileName; }
		public override String PopupExportFileDialog(String fileFilter, String title) { return m_strFileName; }
		/// <summary>
		/// Returns null until a test sets m_culture, so an early save sees no culture chosen.
		/// </summary>
		public override CultureInfo PopupCultureChooser() { return m_culture; }
		public override void PopupErrorMessageBox(Exception ex) { m_errors.Add(ex); }
	}

	public class LocalizerTests
	{
		private const string JUNK = "XXXXXXXXXXXXXXXXXXXX";
		/// <summary>
		/// Serves both as the assembly to localize and as the folder beside which the satellite
		/// directory appears.
		/// </summary>
		private static readonly string s_strAssembly = typeof(LocalizerTests).Assembly.Location;

		/// <summary>
		/// Field initializers run before the constructor body, so the form already exists when it
		/// becomes the shower's parent.
		/// </summary>
		private TestForm m_frm = new TestForm();
		private TestShower m_shower;

		/// <summary>
		/// Joins the real model and controller to the test form and shower, as Main does.
		/// </summary>
		public LocalizerTests()
		{
			m_shower = new TestShower(m_frm);
			// The controller is not stored; tests reach it only through the form's handlers and
			// the shower.
			new LocalizerController(m_frm, new LocalizerModel(), m_shower);
		}

		private void LoadTestAssembly()
		{
			m_shower.m_strFileName = s_strAssembly;
			m_frm.ClickButton("m_btnLoadAss_Click");
		}

		/// <summary>
		/// GetProperty returns null for a missing property, which surfaces here as a
		/// NullReferenceException.
		/// </summary>
		private static string Get(object row, string strProperty)
		{
			return (string)row.GetType().GetProperty(strProperty).GetValue(row);
		}

		/// <summary>
		/// Searches only the page currently shown, so a row on another page throws with the page
		/// number in the message.
		/// </summary>
		private object RowOf(string strEnglish)
		{
			foreach (object row in m_frm.m_page)
			{
				if (Get(row, "English") == strEnglish)
				{
					return row;
				}
			}
			throw new Exception(strEnglish + " is not on page " + m_frm.m_strPageNumber);
		}

		private void Translate(string strEnglish, string strTranslation)
		{
			object row = RowOf(strEnglish);
			row.GetType().GetProperty("Translation").SetValue(row, strTranslation);
		}

		/// <summary>
		/// The set drops duplicates, so a page whose translations are all empty equals { "" }.
		/// </summary>
		private SortedSet<string> Column(string strProperty)
		{
			SortedSet<string> values = new SortedSet<string>();
			foreach (object row in m_frm.m_page)
			{
				values.Add(Get(row, strProperty));
			}
			return values;
		}

		[Fact]
		public void LoadAssemblyShowsFirstPageWithoutSkippedEntries()
		{
			LoadTestAssembly();

			Assert.Empty(m_shower.m_errors);
			Assert.Equal("1", m_frm.m_strPageNumber);
			Assert.Equal(new SortedSet<string> { "Hello", "Open" }, Column("English"));
			Assert.Equal(new SortedSet<string> { "" }, Column("Translation"));
		}

		[Fact]
		public void PagingWrapsAtBothEnds()
		{
			LoadTestAssembly();

			// Previous from page 1 lands on page 2 as the last page, so the source holds two
			// pages; two Next clicks from 1 go to 2 and back to 1.
			m_frm.ClickButton("m_btnPrevious_Click");
			Assert.Equal("2", m_frm.m_strPageNumber);
			Assert.Equal(new SortedSet<string> { "Good morning" }, Column("English"));
			m_frm.ClickButton("m_btnNext_Click");
			Assert.Equal("1", m_frm.m_strPageNumber);
			m_frm.ClickButton("m_btnNext_Click");
			m_frm.ClickButton("m_btnNext_Click");
			Assert.Equal("1", m_frm.m_strPageNumber);
			Assert.Equal(new SortedSet<string> { "Hello", "Open" }, Column("English"));
		}

		[Fact]
		public void EditStaysAfterPagingAwayAndBack()
		{
			LoadTestAssembly();
			Translate("Hello", "Hallo");

			m_frm.ClickButton("m_btnNext_Click");
			m_frm.ClickButton("m_btnPrevious_Click");

			Assert.Equal("Hallo", Get(RowOf("Hello"), "Translation"));
		}

		[Fact]
		public void JunkOverwritesEveryPageAndReloadsTheCurrentOne()
		{
			LoadTestAssembly();
			Translate("Hello", "Hallo");
			m_frm.ClickButton("m_btnNext_Click");

			// Page 2 is shown when junk is applied; paging back checks that page 1, including the
			// edited Hello row, was overwritten too.
			m_frm.ClickButton("m_btnOverwriteWithJunk_Click");

			Assert.Equal("2", m_frm.m_strPageNumber);
			Assert.Equal(new SortedSet<string> { JUNK }, Column("Translation"));
			m_frm.ClickButton("m_btnPrevious_Click");
			Assert.Equal(new SortedSet<string> { JUNK }, Column("Translation"));
		}

		[Fact]
		public void SavedXmlLoadsBackIntoANewModel()
		{
			string strFile = Path.GetTempFileName();
			try
			{
				LoadTestAssembly();
				Translate("Hello", "Hallo");
				m_shower.m_strFileName = strFile;
				m_frm.ClickButton("m_btnSaveXML_Click");
				// GetTempFileName has already created an empty file, so the save overwrites it.
				// The first two bytes FF FE are the UTF-16 little-endian byte order mark that
				// Encoding.Unicode writes.
				byte[] bom = File.ReadAllBytes(strFile);
				Assert.Equal(new byte[] { 0xFF, 0xFE }, new byte[] { bom[0], bom[1] });

				// A second LocalizerTests instance supplies an independent form, shower, model and
				// controller.
				LocalizerTests other = new LocalizerTests();
				other.m_shower.m_strFileName = strFile;
				other.m_frm.ClickButton("m_btnLoadXML_Click");

				Assert.Empty(other.m_shower.m_errors);
				Assert.Equal("1", other.m_frm.m_strPageNumber);
				Assert.Equal("Hallo", Get(other.RowOf("Hello"), "Translation"));
				Assert.Equal("", Get(other.RowOf("Open"), "Translation"));
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		[Fact]
		public void FailedLoadIsShownAndCancelledDialogsChangeNothing()
		{
			string strFile = Path.GetTempFileName();
			try
			{
				File.WriteAllText(strFile, "not an assembly");
				m_shower.m_strFileName = strFile;
				m_frm.ClickButton("m_btnLoadAss_Click");
				Assert.Single(m_shower.m_errors);
				Assert.Null(m_frm.m_page);

				LoadTestAssembly();
				m_frm.ClickButton("m_btnNext_Click");
				IList page = m_frm.m_page;
				// With every dialog cancelled, none of the three handlers may report an error,
				// replace the page or move off page 2.
				m_shower.m_strFileName = null;
				m_frm.ClickButton("m_btnLoadAss_Click");
				m_frm.ClickButton("m_btnLoadXML_Click");
				m_frm.ClickButton("m_btnSaveXML_Click");

				Assert.Single(m_shower.m_errors);
				Assert.Same(page, m_frm.m_page);
				Assert.Equal("2", m_frm.m_strPageNumber);
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		[Fact]
		public void GenerateBuildsTheSatelliteAssemblyOnly()
		{
			DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(s_strAssembly), "de-DE"));
			try
			{
				LoadTestAssembly();
				Translate("Hello", "Hallo");
				m_frm.ClickButton("m_btnNext_Click");
				Translate("Good morning", "Guten Morgen");

				// No culture has been chosen yet, so this save must not create the directory.
				m_frm.ClickButton("m_btnSave_Click");
				Assert.False(dir.Exists);

				m_shower.m_culture = new CultureInfo("de-DE");
				m_frm.ClickButton("m_btnSave_Click");

				Assert.Empty(m_shower.m_errors);
				FileInfo[] files = dir.GetFiles();
				Assert.Equal("Localizer.Tests.resources.dll", Assert.Single(files).Name);
				// Loading from bytes leaves the file unlocked, so the finally block can delete the
				// directory.
				Assembly satellite = Assembly.Load(File.ReadAllBytes(files[0].FullName));
				SortedDictionary<string, string> entries = new SortedDictionary<string, string>();
				foreach (string strName in satellite.GetManifestResourceNames())
				{
					using (ResourceReader reader = new ResourceReader(satellite.GetManifestResourceStream(strName)))
					{
						foreach (DictionaryEntry entry in reader)
						{
							// Add throws on a duplicate key, so a name appearing in two resources
							// fails the test.
							entries.Add((string)entry.Key, (string)entry.Value);
						}
					}
				}
				Assert.Equal(new SortedDictionary<string, string> { { "Greeting", "Guten Morgen" }, { "Title", "Hallo" } }, entries);
			}
			finally
			{
				// DirectoryInfo caches Exists from its earlier query, so Refresh is needed before
				// deciding whether to delete.
				dir.Refresh();
				if (dir.Exists)
				{
					dir.Delete(true);
				}
			}
		}
	}
}
