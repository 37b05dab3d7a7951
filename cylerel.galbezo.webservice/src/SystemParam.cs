/*
 * Looks up a system parameter record by its ParaCode, with an overload that falls back to a
 * default value when the code is absent.
 */
using cylerel.galbezo.dal;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    public class SystemParam
    {
        public SyParamSetEx GetParaByCode(string code)
        {
            SyParamSetEx p = new SyParamSetEx();
            p.ParaCode = code;
            // An existence check runs before Load, and a missing code returns null.
            if (p.Exist("ParaCode"))
            {
                p.Load("ParaCode");
            }
            else
            {
                return null;
            }
            return p;
        }

        public SyParamSetEx GetParaByCode(string code, string defaultValue)
        {
            SyParamSetEx p = GetParaByCode(code);
            if (p == null)
            {
                // The fallback object carries only ParaValue, its other fields keep their
                // defaults, and nothing is saved.
                p = new SyParamSetEx { ParaValue = defaultValue };
            }
            return p;
        }
    }
}
