/*
 * Checks a hardware key through the native elet1.dll and copies licence data from it into static
 * properties. CheckSenseLock finds and opens the key, asks it to compute a value from four
 * parameters, and compares that with the same formula computed here. It then reads the user code,
 * the expiry date, the client count and one more block through a 512-byte buffer. It returns an
 * empty string on success and the exception message otherwise, and closes the key in its finally
 * block. The properties are process-wide static state with public setters.
 */
using System;
using System.Runtime.InteropServices;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    public class SenseLock
    {
        /// <summary>
        /// 编码加密锁
        /// </summary>
        public static string UserNo
        {
            get
            {
                return _UserNo;
            }
            set
            {
                _UserNo = value;
            }
        }

        /// <summary>
        /// 软件有效期
        /// </summary>
        public static string SoftExpireDate
        {
            get
            {
                return _SoftExpireDate;
            }
            set
            {
                _SoftExpireDate = value;
            }
        }

        /// <summary>
		/// 客户端数量
		/// </summary>
		public static int ClientCount
        {
            get
            {
                return _ClientCount;
            }
            set
            {
                _ClientCount = value;
            }
        }

        #region 系统变量
        private static string _UserNo = "";
        private static string _SoftExpireDate = "";//软件有效期
        /// <summary>
        /// -1 marks that no client count has been read yet.
        /// </summary>
        private static int _ClientCount = -1;

        #endregion

        #region 模块常量
        private const uint ELE_T1_FIND = 1;         //查找加密锁
        private const uint ELE_T1_FIND_NEXT = 2;    //查找下一个加密锁
        private const uint ELE_T1_OPEN = 3;//打开加密锁
        private const uint ELE_T1_CLOSE = 4;//关闭加密锁
        private const uint ELE_T1_READ = 5;//读加密锁的内部EEPROM
        private const uint ELE_T1_WRITE = 6;//写加密锁的内部EEPROM
        private const uint ELE_T1_RANDOM = 7;//取一个随机数
        private const uint ELE_T1_SEED = 8;//写加密锁的算法种子
        private const uint ELE_T1_WRITE_USERID = 9;//写用户自定义编码
        private const uint ELE_T1_READ_USERID = 10;//读用户自定义编码
        private const uint ELE_T1_SET_MOUDLE = 11;//设置加密锁的算法常量
        private const uint ELE_T1_CHECK_MOUDLE = 12;//校验加密锁是否正确设定了算法常量
        private const uint ELE_T1_WRITE_ARITHMETIC = 13;//设置加密锁的算法公式
        private const uint ELE_T1_CALCULATE1 = 14;//加密锁的数学运算(用户自定义公式)
        private const uint ELE_T1_CALCULATE2 = 15;//加密锁的数学运算(种子运算)
        private const uint ELE_T1_CALCULATE3 = 16;//加密锁的数学运算(RC4)
        private const uint ELE_T1_DECREASE = 17;//红外减值
        private const uint ELE_T1_WRITE_TABLELEN = 18;//设置加密锁的密码表长度
        private const uint ELE_T1_WRITE_TABLE = 19;//写加密锁的密码表

        #endregion

        #region 错误码常量
        private const uint ERR_SUCCESS = 0; //操作成功
        private const uint ERR_NO_LOCK = 3;//没找到指定的加密锁
        private const uint ERR_INVALID_PASSWORD = 4;//超级密码错
        private const uint ERR_INVALID_PASSWORD_OR_ID = 5;//产品号或用户密码错
        private const uint ERR_INVALID_ADDR_OR_SIZE = 7;//无效的地址或长度
        private const uint ERR_READ = 10;//读失败
        private const uint ERR_WRITE = 11;//写失败
        private const uint ERR_RANDOM = 12;//取随机数失败
        private const uint ERR_SEED = 13;//计算失败
        private const uint ERR_CALCULATE = 14;//计算失败
        private const uint ERR_NOMORE = 17;//搜索完毕
        private const uint ERR_NEED_FIND = 18;//没有搜索
        private const uint ERR_DECREASE = 19;//红外减值失败
        private const uint ERR_AR_BADCOMMAND = 20;//算法命令不正确
        private const uint ERR_AR_FLAG = 21;//算法表达式中带非法标志
        private const uint ERR_UNKNOWN = 65535;//未知错误
        #endregion

        /// <summary>
        /// Every key operation goes through this one export, chosen by Fid. The int parameters are
        /// passed by reference and carry both inputs and results. Passing buffer[0] by reference
        /// hands the native side the start of the array.
        /// </summary>
        [DllImport("elet1.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int Elet1(uint Fid, ref int handle, ref int lp1, ref int lp2, ref int p1, ref int p2, ref int p3, ref int p4, ref byte buffer);

        /// <summary>
        /// Set after a successful open and cleared in finally; a call that finds it set waits one
        /// second before searching.
        /// </summary>
        private static bool LockIsOpened = false;
        public static string CheckSenseLock(ref int N_a, int N_b, int N_c, int N_d)
        {
            //初始化变量
            int handle = 0;
            int lp1 = 0;
            int lp2 = 0;
            byte[] buffer = new byte[512];
            int status = 0;
            int V0 = 1812;
            int V1 = 4358;
            int V2 = 1809;
            int V3 = 5126;
            try
            {

                if (LockIsOpened) System.Threading.Thread.Sleep(1000);
                //查找加密锁
                status = Elet1(ELE_T1_FIND, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS)
                {
                    throw new Exception("没有发现专用加密锁,请确认锁已经插入在服务器上！:001");
                }
                //打开加密锁
                status = Elet1(ELE_T1_OPEN, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS) throw new Exception("没有发现专用加密锁,请确认锁已经插入在服务器上！:002");
                else LockIsOpened = true;
                //写加密锁的私用参数
                lp1 = 0;
                lp2 = 0;
                V0 = N_a; //私用参数α
                V1 = N_b;//私用参数β
                V2 = N_c;//私用参数ψi
                V3 = N_d;//私用参数Ω
                status = Elet1(ELE_T1_CALCULATE1, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                // N_a is passed by ref, so the caller's value is overwritten with the expected
                // result before the comparison. For example, N_a 2, N_b 3, N_c 4 and N_d 5 give
                // 3*4*5 + 2 - 4*5 + 2 = 44, which must equal the V0 returned by the key.
                N_a = N_b * N_c * N_d + N_a - N_c * N_d + N_a;
                if (N_a != V0)//已经写入的加密锁里的参数
                {
                    throw new Exception("没有发现专用加密锁,请确认锁已经插入在服务器上！:002");
                }
                //读用户编码
                lp1 = 0;
                status = Elet1(ELE_T1_READ_USERID, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS) throw new Exception("读用户编码错误:005");
                // The user code comes back in lp1 and is stored as lower-case hex, so 255 becomes
                // ff.
                UserNo = lp1.ToString("x");

                //读取软件授予有效期日期
                V0 = 0; V1 = 16;
                // Each read passes a pair of values in V0 and V1 and fills buffer. The whole
                // 512-byte buffer is then decoded with the system default encoding.
                status = Elet1(ELE_T1_READ, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS) throw new Exception("读有效期日期错误:006");
                string s = System.Text.Encoding.Default.GetString(buffer);
                try
                {
                    DateTime dt;
                    // The TryParse result is ignored. Text that does not parse leaves dt at
                    // DateTime.MinValue, and that value is what gets formatted.
                    DateTime.TryParse(s, out dt);
                    SoftExpireDate = dt.ToString("yyyy-MM-dd");
                }
                catch
                {
                    throw new Exception("加密锁有效日期错误.008");
                }

                //读取客户端数量
                V0 = 16; V1 = 32;
                status = Elet1(ELE_T1_READ, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS) throw new Exception("读客户端数量错误:007");
                string s1 = System.Text.Encoding.Default.GetString(buffer);
                try
                {
                    // Int32.Parse throws on text that is not an integer, and that exception
                    // becomes error 009.
                    ClientCount = Int32.Parse(s1);
                }
                catch
                {
                    throw new Exception("读客户端数量错误.009");
                }

                //读财务服务器IP
                V0 = 48; V1 = 80;
                status = Elet1(ELE_T1_READ, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
                if (status != ERR_SUCCESS) throw new Exception("读财务服务器IP错误:006");
                string s2 = System.Text.Encoding.Default.GetString(buffer);
                // Reaching this point means every earlier step passed; the empty string is the
                // success signal.
                return "";
            }
            catch (Exception ex)
            {
                // Every failure, from the checks above or from the native calls, is returned as
                // its message rather than thrown.
                return ex.Message;
            }
            finally
            {
                // The flag is cleared and the close call is made even when an earlier step failed.
                // The status of the close call is not examined.
                LockIsOpened = false;
                //关闭加密锁
                Elet1(ELE_T1_CLOSE, ref handle, ref lp1, ref lp2, ref V0, ref V1, ref V2, ref V3, ref buffer[0]);
            }
        }
    }
}
