/*
 * Handles ASP.NET application and session events for the service. Only Application_Start does any
 * work, switching off automatic installation of the WinForms synchronization context once per
 * application domain, before requests are served.
 */
using System;
using System.Web;
using System.Web.SessionState;

using System.Web.Services;
using System.Web.UI;


namespace cylerel.galbezo.webservice
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            // 服务没有消息循环:打印类创建的 WinForms 控件不得在请求线程上留下同步上下文
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
