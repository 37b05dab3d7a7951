using System.Web.Services;
using cylerel.framework;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using cylerel.dal;
using cylerel.dm;
using cylerel.dal.mssql;
using System.Timers;
using cylerel.galbezo.print.sunmi;
namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
    }
}
