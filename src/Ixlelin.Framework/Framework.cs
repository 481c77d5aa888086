using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
	/// <summary>Labels and messages of the screens (ZZCAPTION)</summary>
	public class ZZCaptions
	{
		public string DbName = "";
		private VContexts _Captions = new VContexts();

		public void LoadCaption()
		{
			foreach (VContexts v in new StreamContext(DbName).Select("SELECT UID_CODE || '.' || LABEL_ID AS LABEL, CAPTION FROM ZZCAPTION"))
				_Captions[v["LABEL"]] = v["CAPTION"];
		}

		/// <summary>The caption of the label, or the label itself when there is none</summary>
		public string Caption(string cUID_CODE, string cLabel)
		{
			string cCaption = _Captions[cUID_CODE + "." + cLabel];
			return cCaption == "" ? cLabel : cCaption;
		}
	}

	public class XConvert
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public string ToString(object oValue)
		{
			return Convert.ToString(oValue);
		}

		public string ToDateTimeString(DateTime dValue)
		{
			return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}

	/// <summary>The signed-in users by live block (ZZLIVEBLOCK): LOGON_ID, LOGON_LANG</summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string cLiveBlock]
		{
			get { return new StreamContext(DbName).Select("SELECT * FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", cLiveBlock).FirstOrDefault() ?? new VContexts(); }
		}
	}

	/// <summary>Settings (ZZSETTING): the user's row, else everyone's (LOGON_ID '')</summary>
	public class ZZSetting
	{
		public StreamContext Trans;
		public string ZZLOGON_ID = "";

		public bool getBoolean(string cCode, string cDefault)
		{
			return (Trans.Value("SELECT SET_VALUE FROM ZZSETTING WHERE SET_CODE = @p0 AND LOGON_ID IN ('', @p1) ORDER BY LOGON_ID DESC",
				cCode, ZZLOGON_ID) ?? cDefault).ToUpper() == "YES";
		}
	}

	/// <summary>The screens' default values by column (ZZDEFAULT)</summary>
	public class ZZDefault
	{
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
		public StreamContext Trans;

		public string getDefault(string cColumn, string cCurrent)
		{
			if (cCurrent != "") return cCurrent;
			return Trans.Value("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, cColumn) ?? "";
		}
	}

	/// <summary>The users' rights on the screens (ZZDOCSRIGHT): ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE</summary>
	public class ZZDocsPermission
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRight)
		{
			return Trans.Value("SELECT RIGHT_CODE FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
				cUID_CODE, cLOGON_ID, cRight) != null;
		}
	}

	/// <summary>
	/// The users' security codes by table (ZZDATARIGHT). For each SECURITY_CODEn that the user's row for
	/// TABLE_NAME sets, a row's ZSECURITY_CODEn must equal it; no row, no restriction.
	/// </summary>
	public class ZZDataPermission
	{
		public string ZZLiveBlock = "";
		public string TABLE_NAME = "";
		public string ZZLOGON_ID = "";
		public StreamContext Trans;
		public VContexts ACCESS_AUTH = new VContexts();

		private List<VContexts> Rights()
		{
			return Trans.Select("SELECT * FROM ZZDATARIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
		}

		public void DataAccessRight()
		{
			ACCESS_AUTH = Rights().FirstOrDefault() ?? new VContexts();
		}

		public void AccessCondition(Condition objCondition)
		{
			foreach (VContexts v in Rights())
				for (int i = 1; i <= 6; i++)
					if (v["SECURITY_CODE" + i] != "") objCondition.Equals("ZSECURITY_CODE" + i, v["SECURITY_CODE" + i]);
		}

		public void UpdateCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}
	}

	public class ZZCOLUMN
	{
		public StreamContext Trans;
		public bool PK_COLUMN_BIT = false;

		public void getDefault(string cTable, string cColumn)
		{
			PK_COLUMN_BIT = Trans.Keys(cTable).Contains(cColumn);
		}
	}

	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	public class ZZHDKeyLib
	{
		public StreamContext Trans;
	}

	/// <summary>The screen's custom fields (ZZCDF)</summary>
	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = Trans.Select("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>The screen's dependencies (ZZDEPEND): changing DEPEND_NAME clears FIELD_NAME</summary>
	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> Depends = new List<VContexts>();

		public void Process()
		{
			Depends = Trans.Select("SELECT * FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	/// <summary>The screen's panels, with the values posted back</summary>
	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels;

		public void Create()
		{
			Panels = new WebPanels();
			Panels.Values = WebPanels.Decode(ZZGeneral.XRequest("ZZPanels"));
		}
	}

	/// <summary>The buttons of the ';' listed sets (ZZBTNS) of the class, that the data status allows</summary>
	public class ZZBTNS
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string DATA_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public StreamContext Trans;
		public WebBTNS BTNS;

		public void Process()
		{
			BTNS = new WebBTNS();
			foreach (string cCode in BTNS_CODE.Split(';'))
				BTNS.AddRange(Trans.Select("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND BTN_CLASS_CODE IN ('', @p1)"
					+ " AND DATA_STATUS_CODE IN ('', @p2) ORDER BY ORDINAL", cCode, BTN_CLASS_CODE, DATA_STATUS_CODE));
		}
	}

	public class dbToolbar : ZZBTNS
	{
		public WebBTNS XWebBTNS
		{
			get { return BTNS; }
		}
	}
}
