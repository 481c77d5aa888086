/*
 * Checks the screen's writing paths: ADD with defaults and the audit and security columns,
 * validation messages, duplicate codes, EDIT with SAVEU, DELETE, the rights of each live block,
 * and row-level data permission. The live block chosen on open sets the user, so DEMO, NORTH,
 * CLERK and NOBODY each act with their own rights and security codes. The last test also drives
 * the UID02119AM model directly with its own StreamContext and checks the database afterwards with
 * Screen.Sql.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02119A.Tests
{
	public class EditTests
	{
		private Screen s = new Screen();

		/// <summary>
		/// Opens the live block, clicks ADD, then SAVEA with the given fields; Screen.Click may
		/// blank the form inputs first, so only the listed fields carry values.
		/// </summary>
		private string Add(string cLiveBlock, params string[] cFields)
		{
			string page = s.Click(s.Open("ZZLiveBlock=" + cLiveBlock), "ADD");
			return s.Click(page, "SAVEA", cFields);
		}

		[Fact]
		public void AddFillsTheDefaultsAndSavesWithAuditAndSecurityCodes()
		{
			// ADD leaves the code blank but fills COMP_CODE with IX01 and CTRY_CODE with TW as
			// defaults.
			string page = s.Click(s.Open("ZZLiveBlock=DEMO"), "ADD");
			Assert.Equal("", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			Assert.Equal("IX01", Screen.Value(page, "Txt_BPNRTBM_COMP_CODE"));
			Assert.Equal("TW", Screen.Value(page, "Txt_BPNRTBM_CTRY_CODE"));
			Assert.Contains("name=\"Txt_BPNRTBM_BPN_CODE\" value=\"\" class=\"ZZInput\" size=\"8\" maxlength=\"8\">", page);
			Assert.Contains("name=\"btn_SAVEA\"", page);
			// The code is posted with a leading space, yet the saved and shown code is B0100, so
			// the space is expected to be dropped.
			page = s.Click(page, "SAVEA", "Txt_BPNRTBM_BPN_CODE= B0100", "Txt_BPNRTBM_ABBR_NAME=ALPINE", "Txt_BPNRTBM_BPN_NAME01=Alpine AG");
			Assert.Empty(Screen.Messages(page));
			Assert.Equal("VIEW", Screen.Value(page, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("B0100", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			Assert.Contains("<span id=\"Txt_BPNRTBM_UZADD_USER\">ADMIN</span>", page);
			// The trailing '|' shows ZSECURITY_CODE1 left empty for DEMO's user, while the NORTH
			// save below is expected to store N.
			Assert.Equal("Alpine AG|IX01|TW|ADMIN|", s.Sql("SELECT BPN_NAME01 || '|' || COMP_CODE || '|' || CTRY_CODE || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 FROM BPNRTBM WHERE BPN_CODE = 'B0100'"));
			Add("NORTH", "Txt_BPNRTBM_BPN_CODE=B0101", "Txt_BPNRTBM_ABBR_NAME=N", "Txt_BPNRTBM_BPN_NAME01=North");
			Assert.Equal("N", s.Sql("SELECT ZSECURITY_CODE1 FROM BPNRTBM WHERE BPN_CODE = 'B0101'"));
		}

		[Fact]
		public void VerifyRejectsMissingAndUnknownValuesAndKeepsTheTypedOnes()
		{
			// Code, short name and name are missing and four codes are unknown: each gives one
			// message in field order, nothing is inserted and the typed 555 is posted back.
			string page = Add("DEMO", "Txt_BPNRTBM_COMP_CODE=ZZ", "Txt_BPNRTBM_DELY_CODE=ZZ", "Txt_BPNRTBM_CTRY_CODE=ZZ", "Txt_BPNRTBM_REGN_CODE=ZZ", "Txt_BPNRTBM_BPN_TEL=555");
			Assert.Equal(new[] { "Partner code: a value is required", "Short name: a value is required", "Name: a value is required",
				"Company: not found (ZZ)", "Delivery term: not found (ZZ)", "Country: not found (ZZ)", "Region: not found (ZZ)" }, Screen.Messages(page));
			Assert.Equal("ADDNEW", Screen.Value(page, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("555", Screen.Value(page, "Txt_BPNRTBM_BPN_TEL"));
			Assert.Equal("5", s.Sql("SELECT COUNT(*) FROM BPNRTBM"));
		}

		[Fact]
		public void AddingAnExistingCodeSaysDataExist()
		{
			// B0002 already exists, so the save is refused and the stored name stays unchanged.
			string page = Add("DEMO", "Txt_BPNRTBM_BPN_CODE=B0002", "Txt_BPNRTBM_ABBR_NAME=X", "Txt_BPNRTBM_BPN_NAME01=X");
			Assert.Equal(new[] { "Partner code: already exists (B0002)" }, Screen.Messages(page));
			Assert.Equal("Sakura Trading K.K.", s.Sql("SELECT BPN_NAME01 FROM BPNRTBM WHERE BPN_CODE = 'B0002'"));
		}

		[Fact]
		public void EditSavesEveryFieldButTheCode()
		{
			// NEXT then EDIT puts B0002 in UPDATE mode, where the code input is readonly and the
			// other inputs editable.
			string page = s.Click(s.Click(s.Open("ZZLiveBlock=DEMO"), "NEXT"), "EDIT");
			Assert.Equal("UPDATE", Screen.Value(page, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("name=\"Txt_BPNRTBM_BPN_CODE\" value=\"B0002\" class=\"ZZInput\" size=\"8\" maxlength=\"8\" readonly>", page);
			Assert.Contains("name=\"Txt_BPNRTBM_ABBR_NAME\" value=\"SAKURA\" class=\"ZZInput\" size=\"12\" maxlength=\"12\">", page);
			// SAVEU stores the new short name and region and records ADMIN as ZCHG_USER.
			page = s.Click(page, "SAVEU", "Txt_BPNRTBM_ABBR_NAME=SAKURA KK", "Txt_BPNRTBM_REGN_CODE=EURO");
			Assert.Empty(Screen.Messages(page));
			Assert.Equal("VIEW", Screen.Value(page, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("SAKURA KK|EURO|ADMIN", s.Sql("SELECT ABBR_NAME || '|' || REGN_CODE || '|' || ZCHG_USER FROM BPNRTBM WHERE BPN_CODE = 'B0002'"));
			Assert.Contains("<span id=\"Txt_BPNRTBM_UZCHG_USER\">ADMIN</span>", page);
			// A trigger aborting every update makes the next save fail in the database; the page
			// shows one request-failed message and stays in UPDATE.
			s.Sql("CREATE TRIGGER LOCKED BEFORE UPDATE ON BPNRTBM BEGIN SELECT RAISE(ABORT, 'partner is locked'); END");
			page = s.Click(s.Click(page, "EDIT"), "SAVEU", "Txt_BPNRTBM_ABBR_NAME=SAKURA");
			Assert.StartsWith("Business partners: the request failed (", Screen.Messages(page).Single());
			Assert.Equal("UPDATE", Screen.Value(page, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void DeleteRemovesThePartnerAndShowsTheNext()
		{
			// Deleting B0002 shows the next partner, B0003, and removes the row.
			string page = s.Click(s.Click(s.Open("ZZLiveBlock=DEMO"), "NEXT"), "DELETE");
			Assert.Equal("B0003", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			Assert.Equal("0", s.Sql("SELECT COUNT(*) FROM BPNRTBM WHERE BPN_CODE = 'B0002'"));
		}

		[Fact]
		public void WithoutTheRightNothingChanges()
		{
			// NOBODY may not open the screen; CLERK may view but not delete, edit or add, each
			// refusal gives one message, and the last query shows five rows and B0001's name
			// unchanged.
			Assert.Equal(new[] { "Business partners: you have no right to open this screen" }, Screen.Messages(s.Open("ZZLiveBlock=NOBODY")));
			string page = s.Open("ZZLiveBlock=CLERK");
			Assert.Equal("B0001", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			Assert.Equal(new[] { "Business partners: you have no right to delete" }, Screen.Messages(s.Click(page, "DELETE")));
			Assert.Equal(new[] { "Business partners: you have no right to edit" },
				Screen.Messages(s.Click(s.Click(page, "EDIT"), "SAVEU", "Txt_BPNRTBM_ABBR_NAME=X")));
			Assert.Equal(new[] { "Business partners: you have no right to add" },
				Screen.Messages(Add("CLERK", "Txt_BPNRTBM_BPN_CODE=B0100", "Txt_BPNRTBM_ABBR_NAME=X", "Txt_BPNRTBM_BPN_NAME01=X")));
			Assert.Equal("5|FORMOSA", s.Sql("SELECT COUNT(*) || '|' || (SELECT ABBR_NAME FROM BPNRTBM WHERE BPN_CODE = 'B0001') FROM BPNRTBM"));
		}

		[Fact]
		public void DataPermissionKeepsRowsOfAnotherSecurityCodeOutOfReach()
		{
			// NORTH sees only rows of its security code: two NEXTs reach B0005, and B0003 and
			// B0004 are out of reach as the lines below show.
			string page = s.Click(s.Click(s.Open("ZZLiveBlock=NORTH"), "NEXT"), "NEXT");
			Assert.Equal("B0005", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			// Linking to B0003 as NORTH shows an empty form instead of the partner.
			Assert.Equal("", Screen.Value(s.Open("ZZLiveBlock=NORTH&lnk_BPNRTBM_BPN_CODE=B0003"), "Txt_BPNRTBM_BPN_NAME01"));
			// Changing the code during EDIT to B0003 targets a hidden row, so the update's
			// condition finds nothing.
			page = s.Click(s.Click(page, "EDIT"), "SAVEU", "Txt_BPNRTBM_BPN_CODE=B0003", "Txt_BPNRTBM_CTRY_CODE=DE", "Txt_BPNRTBM_ABBR_NAME=X");
			Assert.Equal(new[] { "Partner code: not found" }, Screen.Messages(page));
			// DELETE is posted directly as an event, with no toolbar click, against B0004.
			page = s.Post(page, "Txt_BPNRTBM_BPN_CODE=B0004", "ZZEventArgs=DELETE", "ZZEventStatus=VIEW");
			Assert.Equal(new[] { "Partner code: not found" }, Screen.Messages(page));

			// The model needs its StreamContext and logon set before Initialize, and Initialize
			// before Verify, Retrieves or Delete.
			StreamContext objTrans = new StreamContext(ZZGeneral.DbName());
			UID02119AM objModel = new UID02119AM();
			objModel.Trans = objTrans;
			objModel.ZZLOGON_ID = "NORTH";
			objModel.Initialize();
			objModel.Verify(new UID02119AE { REGN_CODE = "EURO" });
			// Retrieving B0003 as NORTH yields the status Unproven rather than the row.
			Assert.Equal("Unproven", objModel.Retrieves(new XEventArgs(), new UID02119AE { BPN_CODE = "B0003" }).DATA_STATUS_CODE);
			objModel.Verify(new UID02119AE { REGN_CODE = "EURO" });
			Assert.Equal("DataNotFd", objModel.Delete(new UID02119AE { BPN_CODE = "B0003" }).Exceptions.Single().Logistic);
			// B0003 still reads RHEIN and the table still holds 5 rows, so neither page nor model
			// changed it.
			Assert.Equal("RHEIN|5", s.Sql("SELECT ABBR_NAME || '|' || (SELECT COUNT(*) FROM BPNRTBM) FROM BPNRTBM WHERE BPN_CODE = 'B0003'"));
		}
	}
}
