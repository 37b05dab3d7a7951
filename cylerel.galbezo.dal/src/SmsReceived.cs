/*
 * Holds one row of table SmsReceived: Indx, MsgCenter, Telphone, Sms, ReceiveTime and ExpireTime,
 * the IsHandeled flag, OpID, SendSms and Remarks. InitOrm overrides the DataObject<T> member and
 * lists each column with its field name, type code and length. The properties read and write the
 * fields without checks. T is the concrete subclass that closes the generic.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
    /// <summary>
    /// T must derive from SmsReceived&lt;T&gt; and have a public parameterless constructor, like
    /// the other generic records in this namespace.
    /// </summary>
    [Serializable]
    [cache.Cache]
    public class SmsReceived<T> : DataObject<T> where T : SmsReceived<T>, new()
    {
        // Fields
        protected string _Indx;
        protected string _MsgCenter;
        protected string _Telphone;
        protected string _Sms;
        /// <summary>
        /// Because DateTime is a value type, both DateTime fields hold DateTime.MinValue until they
        /// are set or loaded.
        /// </summary>
        protected DateTime _ReceiveTime;
        protected DateTime _ExpireTime;
        /// <summary>
        /// IsHandeled is false on a new instance.
        /// </summary>
        protected bool _IsHandeled;
        protected int _OpID;
        protected string _SendSms;
        protected string _Remarks;

        // Methods
        public SmsReceived()
        {
        }


        /// <summary>
        /// Adds thirteen FieldMaps in a fixed sequence: the base key ID, TS and DF, then the ten
        /// columns declared here. BuildReflectinfo is called last.
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // The table name is fixed as "SmsReceived", while the type name passed is that of the
            // runtime subclass, so every subclass maps to this table.
            orm.TableMap.Init("SmsReceived", this.GetType().FullName, this.GetType());
            FieldMap item = new FieldMap();
            // ID is the only column with IsKey set to true.
            item.ColumnName = "ID";
            item.FieldName = "_ID";
            item.IsKey = true;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "TS";
            item.FieldName = "_TS";
            item.IsKey = false;
            item.MaxLength = 8;
            item.DataType = "DT";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "DF";
            item.FieldName = "_DF";
            item.IsKey = false;
            item.MaxLength = 1;
            item.DataType = "B";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Indx";
            item.FieldName = "_Indx";
            item.IsKey = false;
            // String lengths recorded here are 10 for Indx and MsgCenter, 20 for Telphone, 100 for
            // Sms and SendSms, and 200 for Remarks. The setters do not trim longer values.
            item.MaxLength = 10;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "MsgCenter";
            item.FieldName = "_MsgCenter";
            item.IsKey = false;
            item.MaxLength = 10;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Telphone";
            item.FieldName = "_Telphone";
            item.IsKey = false;
            item.MaxLength = 20;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Sms";
            item.FieldName = "_Sms";
            item.IsKey = false;
            item.MaxLength = 100;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            // ReceiveTime and ExpireTime both use the "DT" code with MaxLength 8, the same as TS.
            item.ColumnName = "ReceiveTime";
            item.FieldName = "_ReceiveTime";
            item.IsKey = false;
            item.MaxLength = 8;
            item.DataType = "DT";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "ExpireTime";
            item.FieldName = "_ExpireTime";
            item.IsKey = false;
            item.MaxLength = 8;
            item.DataType = "DT";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            // IsHandeled is mapped with code "B" and MaxLength 1, matching DF.
            item.ColumnName = "IsHandeled";
            item.FieldName = "_IsHandeled";
            item.IsKey = false;
            item.MaxLength = 1;
            item.DataType = "B";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "OpID";
            item.FieldName = "_OpID";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "SendSms";
            item.FieldName = "_SendSms";
            item.IsKey = false;
            item.MaxLength = 100;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Remarks";
            item.FieldName = "_Remarks";
            item.IsKey = false;
            item.MaxLength = 200;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            // Runs once every map has been added. Adding a column therefore needs a FieldMap
            // before this call, plus a protected field and a property.
            orm.BuildReflectinfo();
        }







        // Properties
        public string Indx
        {
            get
            {
                return this._Indx;
            }
            set
            {
                this._Indx = value;
            }
        }

        public string MsgCenter
        {
            get
            {
                return this._MsgCenter;
            }
            set
            {
                this._MsgCenter = value;
            }
        }

        /// <summary>
        /// The column name and the field name both use the Telphone spelling. The ColumnName and
        /// FieldName strings must stay in step with the table and with the field.
        /// </summary>
        public string Telphone
        {
            get
            {
                return this._Telphone;
            }
            set
            {
                this._Telphone = value;
            }
        }

        public string Sms
        {
            get
            {
                return this._Sms;
            }
            set
            {
                this._Sms = value;
            }
        }

        public DateTime ReceiveTime
        {
            get
            {
                return this._ReceiveTime;
            }
            set
            {
                this._ReceiveTime = value;
            }
        }

        public DateTime ExpireTime
        {
            get
            {
                return this._ExpireTime;
            }
            set
            {
                this._ExpireTime = value;
            }
        }

        /// <summary>
        /// The setter only stores the value; nothing in this class writes it back to the table.
        /// </summary>
        public bool IsHandeled
        {
            get
            {
                return this._IsHandeled;
            }
            set
            {
                this._IsHandeled = value;
            }
        }

        public int OpID
        {
            get
            {
                return this._OpID;
            }
            set
            {
                this._OpID = value;
            }
        }

        public string SendSms
        {
            get
            {
                return this._SendSms;
            }
            set
            {
                this._SendSms = value;
            }
        }

        /// <summary>
        /// Remarks is the longest string column mapped in this class, at MaxLength 200.
        /// </summary>
        public string Remarks
        {
            get
            {
                return this._Remarks;
            }
            set
            {
                this._Remarks = value;
            }
        }
    }
}
