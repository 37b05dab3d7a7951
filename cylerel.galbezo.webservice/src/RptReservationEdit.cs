/*
 * Turns events of type 修改订房人 into report rows by parsing their free-text log. The log is split on
 * the full-width '；' into five segments in a fixed order. The text after the full-width '：' in
 * each segment becomes one field, and the operation time is taken from the event itself.
 */
using System;
using System.Web;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptReservationEdit : ReadOnlyDataObject<RptReservationEdit>
    {
        public RptReservationEdit() { }

        /// <summary>
        /// 房台号
        /// </summary>
        public string 房台号;
        /// <summary>
        /// 原订房人
        /// </summary>
        public string 原订房人;
        /// <summary>
        /// 修改后订房人
        /// </summary>
        public string 修改后订房人;
        /// <summary>
        /// 责任人
        /// </summary>
        public string 责任人;
        /// <summary>
        /// 操作人
        /// </summary>
        public string 操作人;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime 操作时间;


        public RptReservationEdit ConvertTo(OpEventEx events)
        {
            // Any other event type throws, so callers must pass only 修改订房人 events.
            if (events.EventType != "修改订房人")
            {
                throw new Exception("错误的日志类型.");
            }
            RptReservationEdit item = new RptReservationEdit();
            var arr = events.EventLog.Split('；');
            // With the log 'a：1；b：2；c：3；d：4；e：5', 房台号 becomes 1 and 操作人 becomes 5. Fewer than five
            // segments, or a segment without '：', throws IndexOutOfRangeException.
            item.房台号 = arr[0].Split('：')[1];
            item.原订房人 = arr[1].Split('：')[1];
            item.修改后订房人 = arr[2].Split('：')[1];
            item.责任人 = arr[3].Split('：')[1];
            item.操作人 = arr[4].Split('：')[1];
            item.操作时间 = events.CreateTime;
            return item;
        }

        public RptReservationEdit[] ConvertTo(OpEventEx[] events)
        {
            // Null input returns null, and one malformed event fails the whole batch.
            if (events == null)
            {
                return null;
            }
            RptReservationEdit[] arr = new RptReservationEdit[events.Length];
            for(int i=0;i<events.Length;i++)
            {
                arr[i] = ConvertTo(events[i]);
            }

            return arr;
        }
    }
}
