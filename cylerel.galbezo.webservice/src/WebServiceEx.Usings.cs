using System.Web.Services;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using cylerel.dal;
using System.Timers;
namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
    }
}
