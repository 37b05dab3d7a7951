/*
 * Issues per-code serials held in syConfig rows, each an eight-character day taken from the
 * BalanceDate row plus a four-digit counter. LoadConfigValue creates the row on first use, or else
 * bumps or resets its counter, then saves. Each Load* wrapper only passes its own code.
 */
using System;

namespace cylerel.galbezo.dal
{
	[Serializable]
	public class SyConfigEx : SyConfig<SyConfigEx>
	{
		public SyConfigEx()
			: base()
		{ 
		
		}

		/// <summary>
		/// Static, so every instance in the process shares it; LoadConfigValue holds it for its
		/// whole read-update-save.
		/// </summary>
		private static object sLock = new object();

		public string LoadBalanceDate()
		{
            var str = "";
            SyConfigEx sc = new SyConfigEx();
            sc.Code = "BalanceDate";
            sc.Load("Code");
            str = sc.Value;//20120130
            return str;
		}

        public string LoadConfigValue(string code)
        {
            lock (sLock)
            {
                // Dashes are stripped so a dashed balance date can still match the eight-character
                // prefix.
                string date = LoadBalanceDate().Replace("-","");
                SyConfigEx config = new SyConfigEx();
                config.Code = code;
                if (!config.Exist("Code"))
                {
                    config.Value = date + "0001";
                    config.MarkAdded();
                    config.Save();
                    return config.Value;
                }
                config.Load("Code");
                string serial = config.Value;
                // Expects the stored value to be at least eight characters long.
                string day = serial.Substring(0, 8);
                string value = serial.Substring(8);
                // With a prefix equal to that day and a counter of 0041, the result is that day
                // plus 0042. Any other prefix restarts at that day plus 0001. Past 9999 the "0000"
                // format gives five digits.
                if (day == date)
                {
                    value = (value.ToInt32() + 1).ToString("0000");
                }
                else
                { 
                    day = date;
                    value = "0001";
                }
                config.Value = day + value;
                config.MarkEdited();
                config.Save();
                return config.Value;
            }
        }
        public string LoadProduceSerialNumber()
        {
            return LoadConfigValue("ProduceSerialNumber");
        }
        public string LoadKeepNumber()
        {
            return LoadConfigValue("KeepBeerNumber"); 
        }
        public string LoadOpCode()
        {
            return LoadConfigValue("OpCode");
        }
        public string LoadStockInNumber()
        {
            return LoadConfigValue("StockInNo"); 
        }
        public string LoadStockOutNumber()
        {
            return LoadConfigValue("StockOutNo");
        }
        public string LoadStockCheckNumber()
        {
            return LoadConfigValue("StockCheck"); 
        }
        public string LoadPosNumber()
        {
            return LoadConfigValue("PosCode");
        }
	}

}
