/*
 * Exercises screen parts directly and through the page: the model's stored-query search with its
 * filter, row cap and keys, a user event that keeps the record, rendering of custom fields,
 * dependencies and code lists, caption rights for the security and audit columns, and
 * StreamContext's commit rule with CriteriaRetrieve's nested conditions. Tests that use
 * StreamContext directly open it on ZZGeneral.DbName() and close it themselves.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02119A.Tests
{
	public class ScreenPartsTests
	{
		private Screen s = new Screen();

		[Fact]
		public void SearchRunsTheStoredQueryWithItsFilterAndKeys()
		{
			// Twenty extra partners bring the table to 25 rows, so the row cap set through Top can
			// be seen.
			for (int i = 10; i < 30; i++) s.Sql("INSERT INTO BPNRTBM (BPN_CODE, ABBR_NAME, BPN_NAME01) VALUES ('C00" + i + "', 'X', 'X')");
			StreamContext objTrans = new StreamContext(ZZGeneral.DbName());
			objTrans.Writeable = true;
			UID02119AM objModel = new UID02119AM();
			objModel.Trans = objTrans;
			objModel.ZZLOGON_ID = "ADMIN";
			objModel.Initialize();
			XEventArgs objArgs = new XEventArgs();
			objArgs.Top = 10;
			// The T1 and V1 pair names a column and its value; CTRY_CODE JP matches two partners.
			objArgs.Data["T1"] = "BPNRTBM.CTRY_CODE";
			objArgs.Data["V1"] = "JP";

			Wxf objWxf = objModel.Search(objArgs, new UID02119AE()).Wxf;
			// The stored query returns 15 columns, with rows ordered so that Sakura comes before
			// Nippon.
			Assert.Equal(15, objWxf.Columns.Count);
			Assert.Equal(new[] { "Sakura Trading K.K.", "Nippon Steelworks Ltd." }, objWxf.Rows.Select(r => r["BPN_NAME01"]));
			// A row's PK_DATA is Base64 of key pairs; Spliter with DecodeBase64 reads BPN_CODE
			// back, B0005 for the second JP row.
			Spliter objSpliter = new Spliter(objWxf.Rows[1]["PK_DATA"]);
			objSpliter.DecodeBase64 = true;
			objSpliter.Split();
			Assert.Equal("B0005", objSpliter["BPN_CODE"]);

			objArgs.Data["V1"] = "";
			objArgs.Top = 20;
			// With the filter dropped and Top 20, the 25 rows are expected to come back as 21.
			Assert.Equal(21, objModel.Search(objArgs, new UID02119AE()).Wxf.Rows.Count);

			// Changing the logon on the same model rechecks access, and NOBODY gets a single
			// NotAccessRight exception.
			objModel.ZZLOGON_ID = "NOBODY";
			Assert.Equal("NotAccessRight", objModel.Search(objArgs, new UID02119AE()).Exceptions.Single().Logistic);
			objTrans.Close();
		}

		[Fact]
		public void AUserEventKeepsTheRecord()
		{
			string page = s.Click(s.Open("ZZLiveBlock=DEMO"), "NEXT");
			// PRINT;LABEL is a user event, so the record B0002 and its name stay and no message is
			// shown.
			page = s.Post(page, "ZZEventArgs=PRINT;LABEL", "ZZEventStatus=VIEW");
			Assert.Equal("B0002", Screen.Value(page, "Txt_BPNRTBM_BPN_CODE"));
			Assert.Equal("Sakura Trading K.K.", Screen.Value(page, "Txt_BPNRTBM_BPN_NAME01"));
			Assert.Empty(Screen.Messages(page));
		}

		[Fact]
		public void TheFormShowsCustomFieldsDependenciesAndCodeLists()
		{
			// Adds two custom fields, one of type L and one of type C with width 30, beside
			// CONTRACT and CREDIT, which the script already defines.
			s.Sql("INSERT INTO ZZCDF VALUES ('UID02119A', 'ACTIVE', 'Active', 'L', 1, 0, 'UPDATE', 1, '', 102500), "
				+ "('UID02119A', 'NOTE', 'Note', 'C', 30, 0, 'ADDNEW,UPDATE', 1, '', 132000)");
			string page = s.Open("ZZLiveBlock=DEMO");
			// In view mode custom inputs are readonly; CONTRACT renders as a date, CREDIT as a
			// number step 0.01 marked required.
			Assert.Contains("<th>Contract date</th><td colspan=\"1\" rowspan=\"1\"><input type=\"date\" name=\"Txt_CDF_CONTRACT\" value=\"\" class=\"ZZInput\" size=\"10\" maxlength=\"10\" readonly>", page);
			Assert.Contains("<th>Credit limit<b>*</b></th><td colspan=\"1\" rowspan=\"1\"><input type=\"number\" name=\"Txt_CDF_CREDIT\" value=\"\" class=\"ZZInput\" size=\"12\" maxlength=\"12\" step=\"0.01\" readonly>", page);
			Assert.Contains("<th>Note</th><td colspan=\"1\" rowspan=\"1\"><input type=\"text\" name=\"Txt_CDF_NOTE\"", page);
			// ACTIVE is placed between the code and company fields rather than after the table's
			// columns.
			Assert.True(page.IndexOf("Txt_BPNRTBM_BPN_CODE") < page.IndexOf("Txt_CDF_ACTIVE") && page.IndexOf("Txt_CDF_ACTIVE") < page.IndexOf("Txt_BPNRTBM_COMP_CODE"));

			// After EDIT, ACTIVE Y renders as a checked checkbox and the note is editable with
			// size 30.
			page = s.Click(page, "EDIT", "Txt_CDF_ACTIVE=Y", "Txt_CDF_NOTE=call first");
			Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_ACTIVE\" value=\"Y\" class=\"ZZInput\" checked>", page);
			Assert.Contains("name=\"Txt_CDF_NOTE\" value=\"call first\" class=\"ZZInput\" size=\"30\" maxlength=\"30\">", page);
			// The dependency clears REGN_CODE whenever CTRY_CODE changes; the region input also
			// gets a datalist of codes and an XREF refresh on blur.
			Assert.Contains("name=\"Txt_BPNRTBM_CTRY_CODE\" value=\"TW\" class=\"ZZInput\" size=\"8\" maxlength=\"8\" onchange=\"this.form['Txt_BPNRTBM_REGN_CODE'].value='';\"", page);
			Assert.Contains("<datalist id=\"lst_Txt_BPNRTBM_REGN_CODE\"><option value=\"AMER\"><option value=\"ASIA\"><option value=\"EURO\"></datalist>", page);
			Assert.Contains("onblur=\"RefreshData(&#39;REGN_CODE&#39;,&#39;XREF&#39;,&#39;Txt_BPNRTBM_REGN_CODE&#39;);\" list=\"lst_Txt_BPNRTBM_REGN_CODE\">", page);
		}

		[Fact]
		public void SecurityCaptionsNeedTheSecurityCodeRight()
		{
			string page = s.Open("ZZLiveBlock=DEMO");
			// DEMO sees the security and audit captions; CLERK lacks the security-code right, so
			// those rows vanish while Screen stays.
			Assert.Contains("<th>Security code 1</th><td colspan=\"1\" rowspan=\"1\"><span id=\"Txt_BPNRTBM_USECURITY_CODE1\">N</span>", page);
			Assert.Contains("<span id=\"Txt_BPNRTBM_UZADD_DATE\">2026/01/05 09:00:00</span>", page);
			Assert.Contains("<th>Screen</th><td colspan=\"1\" rowspan=\"1\"><span id=\"Txt_BPNRTBM_XUID_CODE\">UID02119A</span>", page);
			page = s.Open("ZZLiveBlock=CLERK");
			Assert.DoesNotContain("Security code 1", page);
			Assert.DoesNotContain("Added on", page);
			Assert.Contains("<th>Screen</th>", page);
		}

		[Fact]
		public void WritesOnlyWhatIsCommittedAndConditionsGroupTheirChildren()
		{
			StreamContext objTrans = new StreamContext(ZZGeneral.DbName());
			objTrans.Writeable = true;
			BPNRTBMEntity objEntity = new BPNRTBMEntity();
			objEntity.BPN_CODE = "B0009";
			// SaveChanges without Commit is dropped by Close, so the count stays 0.
			objTrans.SaveChanges(objEntity);
			objTrans.Close();
			Assert.Equal("0", s.Sql("SELECT COUNT(*) FROM BPNRTBM WHERE BPN_CODE = 'B0009'"));
			// The first save marked the entity Verified, so it is reset for the second save to
			// insert again, which Commit then keeps.
			objEntity.Verified = false;
			objTrans.SaveChanges(objEntity);
			objTrans.Commit();
			objTrans.Close();
			Assert.Equal("1", s.Sql("SELECT COUNT(*) FROM BPNRTBM WHERE BPN_CODE = 'B0009'"));

			// Orders by BPN_CODE descending; the child conditions are grouped so either child may
			// match, while CTRY_CODE = JP still holds for all.
			CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(BPNRTBMEntity));
			objCriteria.OrderBy("BPN_CODE", false);
			Condition objCondition = objCriteria.NewCondition();
			objCondition.Equals("CTRY_CODE", "JP");
			objCondition.NewCondition().Expression("BPNRTBM.BPN_NAME01", "Nippon");
			objCondition.NewCondition().Expression("BPNRTBM.ABBR_NAME", "SAKURA");
			// An empty column adds nothing: the result is still B0005 and B0002.
			objCondition.NewCondition().Expression("", "x");
			Assert.Equal(new[] { "B0005", "B0002" }, objTrans.RetrieveEntitys<BPNRTBMEntity>(objCriteria).Select(e => e.BPN_CODE));
			// A further child cannot widen the result beyond CTRY_CODE = JP, so the count stays 2.
			objCondition.NewCondition().Expression("BPN_ADR02", "Duisburg");
			Assert.Equal(2, objTrans.RetrieveEntitys(objCriteria).Count);
		}
	}
}
