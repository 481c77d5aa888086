/*
 * Drives the business-partner screen through Screen and checks browsing: toolbar navigation with
 * its end-of-data messages, the ZZOrderByAsc and ZZLOOKUP_ANY_COLUMN settings, a quick lookup that
 * also filters the grid, picking a grid row, opening by link or query, and grid paging. Each test
 * makes its own Screen, so each starts from a fresh copy of the seeded partners B0001 to B0005.
 */
using System.Linq;
using System.Web;
using Ixlelin.Framework.Util;
using Xunit;

namespace UID02119A.Tests
{
	public class BrowseTests
	{
		private Screen s = new Screen();

		private string Code(string page)
		{
			return Screen.Value(page, "Txt_BPNRTBM_BPN_CODE");
		}

		[Fact]
		public void NavigatesWithEofAndBofMessages()
		{
			// A first open with no key shows the first partner, B0001, so NEXT from here is
			// expected to land on B0002.
			string page = s.Open("ZZLiveBlock=DEMO");
			page = s.Click(page, "NEXT");
			Assert.Equal("B0002", Code(page));
			page = s.Click(page, "LAST");
			Assert.Equal("B0005", Code(page));
			// NEXT past the last record keeps B0005 and only adds a message, prefixed by the code
			// column's caption.
			page = s.Click(page, "NEXT");
			Assert.Equal("B0005", Code(page));
			Assert.Equal(new[] { "Partner code: this is the last record" }, Screen.Messages(page));
			// PREV is clicked on the page FIRST returned, so the beginning-of-data message is
			// checked from B0001.
			page = s.Click(s.Click(page, "FIRST"), "PREV");
			Assert.Equal("B0001", Code(page));
			Assert.Equal(new[] { "Partner code: this is the first record" }, Screen.Messages(page));
			page = s.Click(page, "PREV");
			Assert.Equal("B0001", Code(page));
		}

		[Fact]
		public void FirstOnAnEmptyTableSaysDataBlank()
		{
			string page = s.Open("ZZLiveBlock=DEMO");
			// The rows are deleted after the page is built, so FIRST is posted from a page whose
			// record no longer exists.
			s.Sql("DELETE FROM BPNRTBM");
			Assert.Equal(new[] { "Partner code: there are no records" }, Screen.Messages(s.Click(page, "FIRST")));
		}

		[Fact]
		public void OrderByAscNoTurnsTheOrderRound()
		{
			// With ZZOrderByAsc off the order is descending: FIRST gives B0005, NEXT B0004 and
			// LAST B0001; LAST is clicked on the FIRST page, not the NEXT one.
			s.Sql("UPDATE ZZSETTING SET SET_VALUE = 'NO' WHERE SET_CODE = 'ZZOrderByAsc'");
			string page = s.Click(s.Open("ZZLiveBlock=DEMO"), "FIRST");
			Assert.Equal("B0005", Code(page));
			Assert.Equal("B0004", Code(s.Click(page, "NEXT")));
			Assert.Equal("B0001", Code(s.Click(page, "LAST")));
		}

		[Fact]
		public void LookupOnAnyColumnShowsTheFirstMatchAndFiltersTheGridUntilChanged()
		{
			string page = s.Open("ZZLiveBlock=DEMO");
			// With any-column lookup on, no column chooser select is rendered.
			Assert.DoesNotContain("<select", page);
			// Osaka matches only B0005, which becomes both the record shown and the grid's single
			// row.
			page = s.Post(page, "Txt_Quick_Search=Osaka", "ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW");
			Assert.Equal("B0005", Code(page));
			Assert.Equal(new[] { "B0005" }, Screen.Grid(page));
			// Posting an empty search box with FIRST does not drop the filter: after EDIT the box
			// shows Osaka again and the grid still lists only B0005.
			page = s.Post(page, "Txt_Quick_Search=", "ZZEventArgs=RETRIEVE;FIRST", "ZZEventStatus=VIEW");
			page = s.Click(page, "EDIT");
			Assert.Equal("Osaka", Screen.Value(page, "Txt_Quick_Search"));
			Assert.Equal(new[] { "B0005" }, Screen.Grid(page));
			// A new LOOKUP replaces the filter; ASIA matches three partners and the first of them
			// is shown.
			page = s.Post(page, "Txt_Quick_Search=ASIA", "ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW");
			Assert.Equal("B0001", Code(page));
			Assert.Equal(new[] { "B0001", "B0002", "B0005" }, Screen.Grid(page));
		}

		[Fact]
		public void LookupOnTheChosenColumnWhenAnyColumnIsOff()
		{
			// With ZZLOOKUP_ANY_COLUMN off the page offers a column select, and Txt_Quick_Field
			// sends the chosen column.
			s.Sql("UPDATE ZZSETTING SET SET_VALUE = 'NO' WHERE SET_CODE = 'ZZLOOKUP_ANY_COLUMN'");
			string page = s.Open("ZZLiveBlock=DEMO");
			Assert.Contains("<option value=\"BPNRTBM.ABBR_NAME\">Short name</option>", page);
			page = s.Post(page, "Txt_Quick_Field=BPNRTBM.ABBR_NAME", "Txt_Quick_Search=PACI", "ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW");
			Assert.Equal("B0004", Code(page));
			Assert.Equal(new[] { "B0004" }, Screen.Grid(page));
			// Osaka is not in any short name, so the grid empties while the shown record stays
			// B0004.
			page = s.Post(page, "Txt_Quick_Field=BPNRTBM.ABBR_NAME", "Txt_Quick_Search=Osaka", "ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW");
			Assert.Equal("B0004", Code(page));
			Assert.Empty(Screen.Grid(page));
		}

		[Fact]
		public void PicksARowOfTheGridAndMarksIt()
		{
			string page = s.Open("ZZLiveBlock=DEMO");
			// A grid row's key is the Base64 of "BPN_CODE=B0004", posted as ZZEventOpts of
			// RETRIEVE;PICKUP.
			string key = ZZGeneral.Base64Encoder("BPN_CODE=B0004");
			Assert.Contains("onclick=\"ZZPost('RETRIEVE;PICKUP','VIEW',0,'" + key + "')\"", page);
			page = s.Post(page, "ZZEventArgs=RETRIEVE;PICKUP", "ZZEventStatus=VIEW", "ZZEventOpts=" + key);
			Assert.Equal("B0004", Code(page));
			Assert.Contains("<tr class=\"ZZPointer\" onclick=\"ZZPost('RETRIEVE;PICKUP','VIEW',0,'" + key + "')\"><td>B0004</td>", page);
		}

		[Fact]
		public void OpensThePartnerOfTheLink()
		{
			// A lnk_ parameter named after the table and column opens that partner directly.
			Assert.Equal("B0003", Code(s.Open("ZZLiveBlock=DEMO&lnk_BPNRTBM_BPN_CODE=B0003")));
			// The lookup can also come on the first request's query, where %3B encodes the ';'.
			string page = s.Open("ZZLiveBlock=DEMO&ZZEventArgs=RETRIEVE%3BLOOKUP&Txt_Quick_Search=B0004");
			Assert.Equal("B0004", Code(page));
			// ZZPanels holds the panel state as a query string; after the lookup its
			// UID02119A.column entry is BPN_CODE.
			Assert.Equal("BPN_CODE", HttpUtility.ParseQueryString(Screen.Value(page, "ZZPanels"))["UID02119A.column"]);
		}

		[Fact]
		public void PagesTheGridAndKeepsThePage()
		{
			// Twenty more partners make 25 rows: page 1 shows 15 and a link to page 2, which holds
			// the last ten, C0020 to C0029.
			for (int i = 10; i < 30; i++) s.Sql("INSERT INTO BPNRTBM (BPN_CODE, ABBR_NAME, BPN_NAME01) VALUES ('C00" + i + "', 'X', 'X')");
			string page = s.Open("ZZLiveBlock=DEMO");
			Assert.Equal(15, Screen.Grid(page).Length);
			Assert.Contains("href=\"javascript:ZZPage('Wxf',2)\"", page);
			// ACTIVETAB with Wxf_PAGE=2 changes the grid page while the shown record stays B0001.
			page = s.Post(page, "Wxf_PAGE=2", "ZZEventArgs=RETRIEVE;ACTIVETAB", "ZZEventStatus=VIEW");
			Assert.Equal("B0001", Code(page));
			Assert.Equal(Enumerable.Range(20, 10).Select(i => "C00" + i), Screen.Grid(page));
			// NEXT moves the record to B0002 but the grid stays on page 2.
			page = s.Click(page, "NEXT");
			Assert.Equal("B0002", Code(page));
			Assert.Equal("C0020", Screen.Grid(page)[0]);
		}
	}
}
