/*
 * Holds the base types for the screens' server side. For each request, BaseAction, as an ASP.NET
 * handler, runs OnInit, then Process, which picks a virtual event method from ZZEventArgs, then
 * Render into the response; subclasses override these hooks. BLogic and XEventArgs carry shared
 * state such as the StreamContext and logon id, and XStatus copies the window's status fields out
 * of the request.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// A screen's action, as the HTTP handler of its page: OnInit, Process, Render.
	/// Process reads ZZEventArgs as ACTION or ACTION;CODE and calls the event.
	/// </summary>
	public class BaseAction : IHttpHandler
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable
		{
			// A new instance serves each request, because the fields hold that request's state.
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			OnInit(objHttpContext);
			Process();
			HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objTextWriter);
			objTextWriter.Flush();
		}

		public virtual void OnInit(HttpContext objHttpContext)
		{
		}

		public virtual void Process()
		{
			// The appended ';' guarantees that cArgs[1] exists: "ADDNEW" gives ADDNEW and "",
			// while "RETRIEVE;LOOKUP" gives RETRIEVE and LOOKUP. Any text after a second ';' is
			// ignored.
			string[] cArgs = (ZZEventArgs + ";").Split(';');
			switch (cArgs[0])
			{
				// An empty ZZEventArgs is handled as RETRIEVE with an empty code.
				case "":
				case "RETRIEVE": OnRetrieve(cArgs[1]); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				default: OnUserDef(cArgs[0], cArgs[1]); break;
			}
		}

		public virtual void Render(HtmlTextWriter objTextWriter)
		{
		}

		public virtual void OnRetrieve(string cDefined_Code)
		{
		}

		public virtual void OnDefault()
		{
		}

		public virtual void OnAddNew()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnDelete()
		{
		}

		public virtual void OnUserDef(string cAction_Code, string cDefined_Code)
		{
		}
	}

	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public int Top = 0;
		public VContexts Data = new VContexts();
	}

	/// <summary>The window's status and event fields, from the request into hidden fields and back</summary>
	public class XStatus : VContexts
	{
		public void OnInit(HttpContext objHttpContext)
		{
			// Each listed field is copied from the request through ZZGeneral.XRequest, and
			// VContexts stores a null result as "".
			foreach (string cName in ("ZZLiveBlock,LOGON_LANG,ZZVIEW_STATUS_CODE,ZZVIEW_STAGEU_CODE,ZZXUID_CODE,ZZUSQL_CODE,IsPostBack,"
				+ "ZZEventArgs,ZZEventOpts,ZZEventStatus,ZZEventStage").Split(','))
				this[cName] = ZZGeneral.XRequest(cName);
		}
	}
}
