/*
 * Exposes one generic SOAP service that loads, counts and saves data objects of whatever entity
 * type the client sends, choosing that entity's own methods by reflection. Each web method calls
 * ValidateIdentity, Validate and Begin before the work and End after it, passing the caller's
 * address, process id and credentials. The entity type comes from the runtime type of obj, or of
 * objs[0] in the batch methods. Most lookups go through GetHashMethod and GetHashProperty, which
 * cache reflection results in a static Hashtable shared by all requests. ClientInfo is a plain
 * data holder that can travel in the same messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.EnterpriseServices;
using System.Collections;
using System.Reflection;
using System.Xml.Serialization;
using cylerel.galbezo.dal;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    // The XmlInclude list tells the XML serializer about each concrete type that may arrive or
    // leave through the object and object[] parameters and return values; a type missing from this
    // list cannot pass through these untyped signatures.
    [XmlInclude(typeof(SmsLogingEx))]
    [XmlInclude(typeof(MbMemberCategoryEx))]
    [XmlInclude(typeof(MbMemberEventEx))]
    [XmlInclude(typeof(MbMemberGoodsEx))]
    [XmlInclude(typeof(MbMemberPresentEx))]
    [XmlInclude(typeof(MbMemberTypeGoodsEx))]
    [XmlInclude(typeof(MbScoreExchangeSetEx))]
    [XmlInclude(typeof(OpEventEx))]
    [XmlInclude(typeof(OpGoodsEx))]
    [XmlInclude(typeof(OpGoodsTypeEx))]
    [XmlInclude(typeof(OpIPEx))]
    [XmlInclude(typeof(OpKeepBeerEx))]
    [XmlInclude(typeof(OpOpenRoomEx))]
    [XmlInclude(typeof(OpOrderDetailEx))]
    [XmlInclude(typeof(OpOrdersEx))]
    [XmlInclude(typeof(OpOrderCustomerEx))]
    [XmlInclude(typeof(OpPickBeerEx))]
    [XmlInclude(typeof(OpPosEx))]
    [XmlInclude(typeof(OpPosDetailEx))]
    [XmlInclude(typeof(OpReservationEx))]
    [XmlInclude(typeof(OpRoomServiceEx))]
    [XmlInclude(typeof(PtItemEx))]
    [XmlInclude(typeof(PtPaperEx))]
    [XmlInclude(typeof(RmRoomEx))]
    [XmlInclude(typeof(RmRoomAreaEx))]
    [XmlInclude(typeof(RmRoomGoodsEx))]
    [XmlInclude(typeof(RmRoomStateEx))]
    [XmlInclude(typeof(RmRoomTypeEx))]
    [XmlInclude(typeof(SmsLogedEx))]
    [XmlInclude(typeof(MbMemberCardEx))]
    [XmlInclude(typeof(StGoodsEx))]
    [XmlInclude(typeof(StGoodsTypeEx))]
    [XmlInclude(typeof(StInStockTypeEx))]
    [XmlInclude(typeof(StOutStockTypeEx))]
    [XmlInclude(typeof(StProviderEx))]
    [XmlInclude(typeof(StStockEx))]
    [XmlInclude(typeof(StStockCEx))]
    [XmlInclude(typeof(MbMemberEx))]
    [XmlInclude(typeof(StStockOEx))]
    [XmlInclude(typeof(StStoreEx))]
    [XmlInclude(typeof(SyConfigEx))]
    [XmlInclude(typeof(SyDepartmentEx))]
    [XmlInclude(typeof(SyEmployeeEx))]
    [XmlInclude(typeof(SyModuleEx))]
    [XmlInclude(typeof(SyParamSetEx))]
    [XmlInclude(typeof(SyRightsEx))]
    [XmlInclude(typeof(SyRoomPresentGoodsEx))]
    [XmlInclude(typeof(SyUserPresentGoodsEx))]
    [XmlInclude(typeof(SyUserRightsEx))]
    [XmlInclude(typeof(SqlDescribe))]
    [XmlInclude(typeof(ClientInfo))]
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [XmlInclude(typeof(StStockIEx))]
    [XmlInclude(typeof(BaSysPresentEx))]
    [XmlInclude(typeof(BaBuySendEx))]
    [XmlInclude(typeof(BaOrderRequireEx))]
    [XmlInclude(typeof(BaPayModeEx))]
    [XmlInclude(typeof(BaProduceSiteEx))]
    [XmlInclude(typeof(BaProduceTypeEx))]
    [XmlInclude(typeof(BaProductSiteRoomEx))]
    [XmlInclude(typeof(BaUnitEx))]
    [XmlInclude(typeof(MbCardEx))]
    [XmlInclude(typeof(MbCardTypeEx))]
    public class AutoGeneration : System.Web.Services.WebService
    {
        #region 私有方法

        // Runs first in every web method, receiving the credentials and the target object (objs[0]
        // in the batch methods) before any reflection work.
        private void ValidateIdentity(string ipAddr, string PID, string user, string pwd, object obj)
        {
        }

        private void Validate(string ipAddr, string PID, string user, string pwd, object obj)
        {
        }

        // Begin and End bracket each operation with its name and objects; no call is wrapped in
        // try/finally, so End is reached only when nothing in between threw.
        private void Begin(string ipAddr, string PID, string user, string pwd, string operate, object[] obj)
        {

        }

        private void End(string ipAddr, string PID, string user, string pwd, string operate, object[] obj)
        {

        }

        private void LogAuto(string ipAddr, string PID, string user, string pwd, string operate, object[] obj)
        {

        }

        // Looks up a public parameterless method such as Load, Save or MarkAdded.
        private MethodInfo GetHashMethod(string key, Type type)
        {
            return GetHashMethod(key, type, new Type[] { });
        }

        // Caches under key + type.Name, e.g. Save on OpGoodsEx is stored as "SaveOpGoodsEx". The
        // parameter types are not part of the key, so the first signature looked up for a name and
        // type is what later calls get. A method that is not found is cached and returned as null,
        // and the caller's Invoke then throws.
        private MethodInfo GetHashMethod(string key, Type type, Type[] args)
        {
            string skey = key + type.Name;

            MethodInfo md;

            // Reads happen outside the lock, which Hashtable supports alongside a single writer;
            // the lock keeps writers to one at a time.
            if (hashTable.ContainsKey(skey))

                md = hashTable[skey] as MethodInfo;

            else
            {

                md = type.GetMethod(key, args);

                lock (sLock)
                {
                    // Two requests can both miss and reach this point; the second check keeps Add
                    // from throwing on a duplicate key.
                    if (!hashTable.ContainsKey(skey))
                        hashTable.Add(skey, md);
                }

            }

            return md;
        }

        // Uses the same cache table, key form and locking as GetHashMethod, but for public
        // properties; a missing property is cached as null.
        private PropertyInfo GetHashProperty(string key, Type type)
        {
            string skey = key + type.Name;

            PropertyInfo pi;

            if (hashTable.ContainsKey(skey))

                pi = hashTable[skey] as PropertyInfo;

            else
            {

                pi = type.GetProperty(key);

                lock (sLock)
                {
                    if (!hashTable.ContainsKey(skey))
                        hashTable.Add(skey, pi);
                }

            }

            return pi;
        }
        #endregion
        #region 静態變量
        // Static, so every service instance shares this one lock for writes to hashTable.
        private static object sLock = new Object();
        // Process-wide cache of MethodInfo and PropertyInfo values, keyed by member name plus type
        // name; entries are only added, never removed.
        private static Hashtable hashTable = new Hashtable();
        #endregion

        #region 載入
        // Invokes the parameterless Load on the instance the client sent and ignores its return
        // value. The same instance is sent back, so the reply differs from the input only if Load
        // fills the object in place.
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object WS_LoadByID(string ipAddr, string PID, string user, string pwd, object obj)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "LoadByID", new object[] { obj });

            Type type = obj.GetType();
            string method = "Load";
            MethodInfo load = GetHashMethod(method, type);

            load.Invoke(obj, null);

            End(ipAddr, PID, user, pwd, "LoadByID", new object[] { obj });

            return obj;
        }
        #endregion
        #region 取得全部
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object[] WS_LoadAll(string ipAddr, string PID, string user, string pwd, object obj)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "LoadAll", new object[] { obj });

            Type type = obj.GetType();
            string method = "LoadAll";
            MethodInfo loadall = GetHashMethod(method, type);
            object result = loadall.Invoke(obj, null);

            End(ipAddr, PID, user, pwd, "LoadAll", new object[] { obj });

            // An array of any reference entity type converts to object[] through array covariance;
            // any other return type from LoadAll throws InvalidCastException.
            return (object[])result;
        }
        #endregion
        #region 固定搜尋
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object[] WS_LoadByStoredProcedure(string ipAddr, string PID, string user, string pwd, object obj, int curPage, int rowsPerPage, string[] fieldValue)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "LoadByStoredProcedure", new object[] { obj });

            Type type = obj.GetType();
            string method = "LoadByStoredProcedure";

            // The procedure name is "pr" plus the runtime type name, e.g. prOpGoodsEx for
            // OpGoodsEx. The entity must declare LoadByStoredProcedure(string, int, int,
            // string[]), and curPage, rowsPerPage and fieldValue are passed through unchanged.
            MethodInfo loadbyProc = GetHashMethod(method, type, new Type[] { typeof(string), typeof(int), typeof(int), typeof(string[]) });
            object results = loadbyProc.Invoke(obj, new object[] { "pr" + type.Name, curPage, rowsPerPage, fieldValue });

            End(ipAddr, PID, user, pwd, "LoadByStoredProcedure", new object[] { obj });
            return (object[])results;
        }
        #endregion
        #region 固定統計
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public int WS_CountByStoredProcedure(string ipAddr, string PID, string user, string pwd, object obj, string[] fieldValue)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "CountByStoredProcedure", new object[] { obj });

            Type type = obj.GetType();
            string method = "CountByStoredProcedure";
            // Follows the same naming rule, e.g. prRmRoomEx for RmRoomEx, and needs a
            // CountByStoredProcedure(string, string[]) overload.
            MethodInfo counts = GetHashMethod(method, type, new Type[] { typeof(string), typeof(string[]) });
            object result = counts.Invoke(obj, new object[] { "pr" + type.Name, fieldValue });

            End(ipAddr, PID, user, pwd, "CountByStoredProcedure", new object[] { obj });

            int a = ObjectExtend.ToInt32(result);

            return a;
        }
        #endregion
        #region 條件統計
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual int WS_CountByDescribe(string ipAddr, string PID, string user, string pwd, object obj, SqlDescribe[] describes)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "CountByDescribe", new object[] { obj });

            Type type = obj.GetType();
            // Type.GetMethod runs on every call instead of using the cache. A type without
            // CountByDescribe(SqlDescribe[]) yields null, and the Invoke below throws.
            MethodInfo counts = type.GetMethod("CountByDescribe", new Type[] { typeof(SqlDescribe[]) });

            object result = counts.Invoke(obj, new object[] { describes });

            End(ipAddr, PID, user, pwd, "CountByDescribe", new object[] { obj });

            int a = ObjectExtend.ToInt32(result);

            return a;
        }
        #endregion
        #region 條件搜尋
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object[] WS_LoadByDescribe(string ipAddr, string PID, string user, string pwd, object obj, int curPage, int rowsPerPage, SqlDescribe[] describes)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, obj);
            Validate(ipAddr, PID, user, pwd, obj);
            Begin(ipAddr, PID, user, pwd, "LoadByDescribe", new object[] { obj });

            Type type = obj.GetType();

            // This lookup is also uncached and requires LoadByDescribe(int, int, SqlDescribe[]).
            // Its result is cast under the same rule as in WS_LoadAll.
            MethodInfo load = type.GetMethod("LoadByDescribe", new Type[] { typeof(int), typeof(int), typeof(SqlDescribe[]) });

            object result = load.Invoke(obj, new object[] { curPage, rowsPerPage, describes });

            End(ipAddr, PID, user, pwd, "LoadByDescribe", new object[] { obj });

            return (object[])result;
        }
        #endregion


        #region 批次保存
        // Saves each object and returns only those whose Deleted property was false, in input
        // order. Save and Deleted are resolved once from objs[0], so all objects must share that
        // runtime type. An empty array throws at objs[0].
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object[] WS_SaveMore(string ipAddr, string PID, string user, string pwd, object[] objs)
        {

            ValidateIdentity(ipAddr, PID, user, pwd, objs[0]);
            Validate(ipAddr, PID, user, pwd, objs[0]);
            Begin(ipAddr, PID, user, pwd, "SaveMore", objs);

            List<object> arr = new List<object>();
            Type type = objs[0].GetType();

            string save = "Save";
            string deletedKey = "Deleted";MethodInfo save1 = GetHashMethod(save, type);

            PropertyInfo deleted = GetHashProperty(deletedKey, type);

            // Deleted is read before Save runs on each object. Both branches call Save; the only
            // difference is whether the object is added to the result.
            foreach (object obj in objs)

                if (!((bool)deleted.GetValue(obj, null)))
                {
                    arr.Add(obj);
                    // If a Save throws, the loop stops: earlier objects have already been saved
                    // and End is not called. TransactionOption.Disabled opens no COM+ transaction
                    // for the method.
                    save1.Invoke(obj, null);
                }
                else
                {
                    save1.Invoke(obj, null);
                }
            End(ipAddr, PID, user, pwd, "SaveMore", objs);

            return arr.ToArray();
        }
        #endregion
        #region 批次新增
        // Calls MarkAdded and then Save on each object. It returns the same instances in input
        // order, carrying whatever Save wrote into them.
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual object[] WS_AddMore(string ipAddr, string PID, string user, string pwd, object[] objs)
        {

            ValidateIdentity(ipAddr, PID, user, pwd, objs[0]);
            Validate(ipAddr, PID, user, pwd, objs[0]);
            Begin(ipAddr, PID, user, pwd, "AddMore", objs);

            List<object> arr = new List<object>();
            Type type = objs[0].GetType();

            string markAdded = "MarkAdded";

            MethodInfo mark = GetHashMethod(markAdded, type);

            string save = "Save";

            MethodInfo save1 = GetHashMethod(save, type);
            foreach (object obj in objs)
            {
                mark.Invoke(obj, null);

                save1.Invoke(obj, null);
                arr.Add(obj);
            }
            End(ipAddr, PID, user, pwd, "AddMore", objs);

            return arr.ToArray();
        }
        #endregion
        #region 批次編輯
        // Follows the batch pattern with MarkEdited. Nothing is returned, so values Save writes
        // into the objects do not reach the client.
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual void WS_EditMore(string ipAddr, string PID, string user, string pwd, object[] objs)
        {

            ValidateIdentity(ipAddr, PID, user, pwd, objs[0]);
            Validate(ipAddr, PID, user, pwd, objs[0]);
            Begin(ipAddr, PID, user, pwd, "EditMore", objs);

            Type type = objs[0].GetType();
            string markEdited = "MarkEdited";
            MethodInfo mark = GetHashMethod(markEdited, type);
            string save = "Save";

            MethodInfo save1 = GetHashMethod(save, type);
            foreach (object obj in objs)
            {
                mark.Invoke(obj, null);

                save1.Invoke(obj, null);
            }
            End(ipAddr, PID, user, pwd, "EditMore", objs);

        }
        #endregion
        #region 批次刪除
        // Follows the batch pattern with MarkDeleted. Like the other batch methods, it needs a
        // non-empty array of one runtime type.
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public virtual void WS_DeleteMore(string ipAddr, string PID, string user, string pwd, object[] objs)
        {
            ValidateIdentity(ipAddr, PID, user, pwd, objs[0]);
            Validate(ipAddr, PID, user, pwd, objs[0]);
            Begin(ipAddr, PID, user, pwd, "DeleteMore", objs);

            Type type = objs[0].GetType();
            string markDeleted = "MarkDeleted";
            MethodInfo mark = GetHashMethod(markDeleted, type);

            string save = "Save";
            MethodInfo save1 = GetHashMethod(save, type);
            foreach (object obj in objs)
            {
                mark.Invoke(obj, null);

                save1.Invoke(obj, null);

            }
            End(ipAddr, PID, user, pwd, "DeleteMore", objs);
        }
        #endregion

    }
    #region ClientInfo
    /// <summary>
    /// A serializable set of get/set properties over private fields with no logic. It is listed in
    /// the service's XmlInclude attributes so instances can pass through its object parameters.
    /// </summary>
    public class ClientInfo
    {
        ///<summary>
        ///客户端IP
        ///</summary>
        private string _IPAddr;
        private string _ProcessID;
        private string _User;
        private int _UserID;
        private string _Password;
        private int _ClientPort;
        private string _ClientModel;

        #region Getters And Setters
        public string IPAddr
        {
            get { return _IPAddr; }
            set { _IPAddr = value; }
        }

        public string ProcessID
        {
            get { return _ProcessID; }
            set { _ProcessID = value; }
        }

        public string User
        {
            get { return _User; }
            set { _User = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        public int ClientPort
        {
            get { return _ClientPort; }
            set { _ClientPort = value; }
        }

        public string ClientModel
        {
            get { return _ClientModel; }
            set { _ClientModel = value; }
        }

        #endregion
    }
    #endregion
}
