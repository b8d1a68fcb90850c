using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// The start of screen UID02206B: each request runs the action's OnInit, Process and Render.
	/// </summary>
	public class UID02206BHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext context)
		{
			UID02206BUI objAction = new UID02206BUI();
			objAction.OnInit(context);
			objAction.Process();
			context.Response.ContentType = "text/html";
			objAction.Render(new HtmlTextWriter(context.Response.Output));
		}
	}
}
