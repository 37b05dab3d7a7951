/*
 * Holds helpers for a venue billing web service. They read the current business date, build SMS
 * texts for daily totals and per-employee gifts, and total a room's bill from its order lines.
 * They also pick time-window prices, minimum spend and card score ratios from rule strings, pull
 * fields out of log text, do XML serialization, and build printer ticket text. CalcRoomBill calls
 * GetZhekoulv and CalcFuwufei for each line, then applies the minimum-spend rules and writes every
 * result onto the open-room record. JudgePrice, JudgeRoomMinConsume and JudgeCardScoreBili share
 * one rule layout, checked through JudgeTime and ranked by JudgeCycle. The ticket builders size
 * columns through the Yun* padding helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using cylerel.common;
using cylerel.log;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice {
    /// <summary>
    /// 程序 额外 方法
    /// </summary>
    public class AppFun {
        /// <summary>
        /// 得到 当前营业日期
        /// </summary>
        /// <returns></returns>
        public string GetCurBalanceDate() {
            // Value is returned as stored after loading the config row coded "BalanceDate", with
            // no parsing or formatting.
            string str = "";
            SyConfigEx config = new SyConfigEx();
            config.Code = "BalanceDate";
            config.Load("Code");
            str = config.Value;
            return str;
        }
        /// <summary>
        /// 构建 营业日结 短信消息
        /// </summary>
        /// <param name="balanceDate"></param>
        /// <returns></returns>
        public string BuildBalanceSms(string balanceDate) {
            // The parse is not inside a try, so a balanceDate that is not a date throws to the
            // caller. The same parsed date is passed as both GetAll arguments.
            DateTime dtBalanceDate = DateTime.Parse(balanceDate);
            RptBillSum[] bills = new RptBillSum().GetAll(dtBalanceDate, dtBalanceDate);
            // The header keeps balanceDate as the caller wrote it. Each bill row then adds
            // "category amount;", and the place name is appended last with no separator.
            string msg = "营业日期:" + balanceDate + "。开台数 " + new OpOpenRoomEx().GetBalanceDateOpenTimes(balanceDate) + ";";
            // With a null bill list the message holds only the header and the place name.
            if (bills != null) {
                foreach (RptBillSum bill in bills) {
                    msg += bill.类别 + " " + bill.金额 + ";";
                }
            }
            msg += new SystemParam().GetParaByCode("txtPlaceName").ParaValue;
            return msg;
        }

        /// <summary>
        /// 构建  赠送统计 短信消息
        /// </summary>
        /// <param name="balanceDate"></param>
        /// <returns></returns>
        public string BuildPersonlPresentSms(string balanceDate,string phone) {
            // Returns "" when no employee has this phone number or the day's gift total is zero.
            // If an exception is raised after msg is first assigned, the partly built text is
            // returned.
            string msg = "";
            // This parse sits outside the try, so a bad date string is not caught by the handler
            // below.
            DateTime dtBalanceDate = DateTime.Parse(balanceDate);
            try {
               
                SyEmployeeEx user = new SyEmployeeEx();
                user.MobileTel = phone;
                // The employee is loaded only when a row with this MobileTel exists; otherwise msg
                // stays "".
                if (user.Exist("MobileTel")) {
                    user.Load("MobileTel");
                    // Both totals come from fresh SyEmployeeEx instances given the loaded user and
                    // the raw date string.
                    decimal presentMonth = new SyEmployeeEx().UserPresent_Month(user, balanceDate);
                    decimal present = new SyEmployeeEx().UserPresent_Date(user, balanceDate);
                    if (present == 0) {//当天赠送为0不发送
                        return "";
                    }
                    msg = user.EmpName + "，" + balanceDate + " 你共赠送 " + present + ";本月已赠送 " + presentMonth;
                    //判断 是否 为  金额赠送方式
                    if (user.PresentWay.Contains("金额")) {
                        // The remainder is not floored at zero: a monthly amount of 500 with 620
                        // already given prints -120.
                        msg += ";本月剩余额度 " + (user.AmountOfMonth - presentMonth);
                    }
                    msg += "。" + new SystemParam().GetParaByCode("txtPlaceName").ParaValue;
                }
            } catch (Exception e) {
                // Only the exception message is logged, and the method still returns normally.
                Log.WriteError(e.Message);
            }
            return msg;
        }
        /// <summary>
        /// 计算 开房单 的 账单数据
        /// </summary>
        /// <param name="openroom">开台单</param>
        /// <param name="orders">账单实体</param>
        public static void CalcRoomBill(OpOpenRoomEx openroom, RoomOrder[] orders) {
            // Each switch defaults to "false" when the parameter is missing. bool.Parse throws on
            // any value other than true/false in any letter case, and nothing here catches it.
            bool _IsRoomPresentOnlyEmp = bool.Parse(new SystemParam().GetParaByCode("IsRoomPresentOnlyEmp", "false").ParaValue);//开房赠送只允许 员工赠送
            bool isServiceAmountDiscount = bool.Parse(new SystemParam().GetParaByCode("IsServiceAmountDiscount", "false").ParaValue);//服务费参与折扣
            bool isMinConsumeAfterDiscount = bool.Parse(new SystemParam().GetParaByCode("IsMinConsumeAfterDiscount", "false").ParaValue);//折扣后补足最低消费
            decimal _CostAmount = 0; //成本金额
            decimal _ServiceAmount = 0; //服务费用
            decimal _PresentAmount = 0; //赠送金额
            decimal _DiscountAmount = 0; //折扣金额
            decimal businessAmount = 0;//营业内 消费金额
            decimal nonBusinessAmount = 0;//非营业内 消费金额
            decimal minConsume = 0; //低消
            decimal noMinConsumeAmount = 0; //不计消费金额

            // Canceled gifts are left out of the per-way remarks. The loop below also skips
            // canceled orders for cost, present, consume and the other totals.
            RoomOrder[] customOrder = orders.Where(item => item.IsPresent && !item.IsCanceled).ToArrayEx();//客赠

            // Remarks list each gift way once with its summed SubTotal, in order of first
            // appearance. Gifts of way A for 30 and 20 plus way B for 15 give "A:50;B:15;".
            string preSentWays = "";//赠送的方式
            if (customOrder != null) {
                IEnumerable<IGrouping<string, RoomOrder>> query = from item in customOrder group item by item.PresentWay;
                foreach (var iitem in query) {
                    preSentWays += iitem.Key + ":" + iitem.Sum(item => item.SubTotal) + ";";
                }
            }
            // PresentRemarks is overwritten on every call, and becomes "" when there are no gifts.
            openroom.PresentRemarks = preSentWays;
            foreach (RoomOrder item in orders) {
                if (item.IsCanceled) {
                    continue;
                }
                // Cost is counted for every non-canceled order, gifts included, before the gift branch.
                _CostAmount += item.CostPrice;//成本金额(明细的成本已是整行成本)
                if (item.IsPresent) {
                    /**
                     * 判断 赠送 ，是否 只能 员工赠送
                     */
                    if (_IsRoomPresentOnlyEmp) {
                        if (item.PresentWay == "员工赠送" || item.PresentWay == "有限超送" || item.PresentWay == "超送") {
                            _PresentAmount += item.SubTotal;
                        }
                    } else {
                        _PresentAmount += item.SubTotal;
                    }
                } else {
                    // Every non-gift line lands in exactly one of minConsume or
                    // noMinConsumeAmount. Both sums feed ConsumeAmount and TotalAmount.
                    if (item.IsMinConsume) {
                        minConsume += item.SubTotal;
                    } else {
                        noMinConsumeAmount += item.SubTotal;
                    }

                    // Discount and line service charge apply only to lines without a PosID. A 200
                    // line at rate 80 adds 200*(100-80)/100 = 40 to the discount.
                    if (!item.PosID.HasValue) {
                        int zhekoulv = GetZhekoulv(openroom, item);
                        _DiscountAmount += (item.SubTotal * (100 - zhekoulv)) / 100;
                        //计算服务费
                        if (openroom.IsService) {
                            _ServiceAmount += CalcFuwufei(openroom, item);
                        }
                    }
                    //进行分类统计
                    if (item.IsBusiness) {
                        businessAmount += item.SubTotal;
                    } else {
                        nonBusinessAmount += item.SubTotal;
                    }
                }
            }
            //判断低消
            decimal _MinConsumeLackAmount = 0; //低消用
            // Worked case with MinConsume 500, minConsume 400 and discount 30: the lack is 100, or
            // 130 when the after-discount switch is on (370 < 500). The switch can also create a
            // lack when the raw amount suffices: 510 with discount 30 gives 20.
            if (openroom.IsMinConsume) {//判断是否收低消
                if (minConsume < openroom.MinConsume) {//判断本次消费是否够低消
                    _MinConsumeLackAmount = openroom.MinConsume - minConsume;//本次不够低消的金额
                }
                if (isMinConsumeAfterDiscount)//补足是否 按照 折扣后的 补足
                {
                    if (minConsume - _DiscountAmount < openroom.MinConsume) {//判断本次消费是否够低消
                        _MinConsumeLackAmount = openroom.MinConsume - minConsume + _DiscountAmount;//本次不够低消的金额
                    }
                }
                // This check uses the raw minConsume, not the discounted one. When it falls short,
                // service is raised to at least MinConsume*ServiceRate/100 (500 at rate 10 gives
                // 50), but only if the room charges service.
                if (minConsume < openroom.MinConsume) {
                    decimal serVice = openroom.MinConsume * openroom.ServiceRate / 100;
                    if (openroom.IsService && _ServiceAmount < serVice) {
                        _ServiceAmount = serVice;
                    }
                }
            }
            //计算加服务费是否也要 折扣
            if (isServiceAmountDiscount) {
                // The service discount uses the room's DiscountRate, not per-line rates, and is
                // taken after the minimum-service floor. For example, service 50 at rate 90 adds
                // 5.
                _DiscountAmount += _ServiceAmount * (100 - openroom.DiscountRate) / 100;
            }
            openroom.BusinessAmount = businessAmount; //营业内消费金额
            openroom.NonBusinessAmount = nonBusinessAmount;
            openroom.CostAmount = _CostAmount; //成本金额
            openroom.ConsumeAmount = minConsume + noMinConsumeAmount; //折扣 服务费 低消 不计 合计
            openroom.DiscountAmount = _DiscountAmount; //折扣金额
            openroom.ServiceAmount = _ServiceAmount; //服务费用
            openroom.MinConsumeLackAmount = _MinConsumeLackAmount;//补足最低消费 金额
            openroom.PresentAmount = _PresentAmount; //赠送金额
            // With consume 400, discount 30, service 50 and lack 130, the total is 400 - 30 + 50 +
            // 130 = 550. The ceiling then rounds any fraction up, so 123.4 becomes 124.
            openroom.TotalAmount = (minConsume + noMinConsumeAmount) - _DiscountAmount + _ServiceAmount + _MinConsumeLackAmount;
            openroom.TotalAmount = Math.Ceiling(openroom.TotalAmount);//向上取整
            // Only properties are set here; no save call is made on openroom.
            openroom.Edited = true;
            openroom.UpdateTime = DateTime.Now;
        }
        /// <summary>
        /// 计算 服务费
        /// </summary>
        /// <param name="openroom"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        private static decimal CalcFuwufei(OpOpenRoomEx openroom, RoomOrder detail) {
            // The rate is a whole-number percent of the line subtotal: 200 at rate 10 gives 20.
            // Lines not marked IsService add 0.
            if (detail.IsService) {//账单服务费不等于零
                int Rate = openroom.ServiceRate;
                return detail.SubTotal * Rate / 100;
            }
            return 0;
        }
        /// <summary>
        /// Returns the percent of the price that is charged, so 100 means no discount. A
        /// discountable line takes the larger of its MaxDazhe and the room rate: 85 and 70 give 85,
        /// which is a 15% discount. Whole-bill discount overrides this with the room rate even for
        /// lines that are not discountable. The result is clamped to 0–100.
        /// </summary>
        private static int GetZhekoulv(OpOpenRoomEx openroom, RoomOrder detail) {
            int zheKou = 100;
            if (detail.IsDazhe) {
                zheKou = Math.Max(detail.MaxDazhe, openroom.DiscountRate);
            }
            //是整单 打折
            if (openroom.IsFullDiscount) {
                zheKou = openroom.DiscountRate;
            }
            if (zheKou < 0) {
                zheKou = 0;
            }
            if (zheKou > 100) {
                zheKou = 100;
            }
            return zheKou;
        }

        #region 价格 判断
        /// <summary>
        /// 判断 日期时间 是否 满足时段
        /// </summary>
        /// <param name="date">日期 多个用逗号分割</param>
        /// <param name="time">时间 </param>
        /// <param name="cycle">时段周期</param>
        /// <param name="judgeTime">判断时间</param>
        /// <returns></returns>
        public static bool JudgeTime(string date, string time, string cycle, DateTime judgeTime) {

            // date is a comma list and time is "start-end". cycle is 年, 月, 日 or 周. The first item
            // that matches returns true. Any exception, such as a missing '-', a bad date or an
            // unknown weekday, makes the whole call false, even if a later item would have
            // matched.
            bool isOk = false;
            try {
                string[] arrDate = date.Split(',');
                // The ends are compared as text, so they follow clock order only when both are
                // zero-padded HH:mm.
                string[] strTime = time.Split('-');
                string dateF = "MM-dd";
                string nowMonth = "";//当前 月份
                foreach (string item in arrDate) {
                    if (cycle == "年" || cycle == "月") {
                        if (cycle == "月") {
                            // For the "月" cycle the month of judgeTime is put in front of item, so
                            // item is a day number. For "年", item must already be "MM-dd". ParseExact
                            // without a year uses the current year.
                            nowMonth = judgeTime.Month.ToString("00") + "-";
                        }
                        DateTime Dt1 = DateTime.ParseExact(nowMonth + item + " " + strTime[0], dateF + " HH:mm",
                                                           System.Globalization.CultureInfo.CurrentCulture);
                        DateTime Dt2 = DateTime.ParseExact(nowMonth + item + " " + strTime[1], dateF + " HH:mm",
                                                           System.Globalization.CultureInfo.CurrentCulture);
                        // An end at or before the start means the window crosses midnight. For
                        // item 15 and "22:00-02:00" the window runs from the 15th 22:00 to the
                        // 16th 02:00. So 01:00 on the 15th matches only if 14 is also listed.
                        if (strTime[1].CompareTo(strTime[0]) <= 0) {
                            Dt2 = Dt2.AddDays(1);
                        }
                        if (judgeTime >= Dt1 && judgeTime <= Dt2) {
                            isOk = true;
                            break;
                        }
                    } else if (cycle == "日") {
                        // The date item plays no part here, so every item runs the same check. An
                        // empty date still yields one item "" and works.
                        string t = judgeTime.ToString("HH:mm");
                        if (strTime[1].CompareTo(strTime[0]) > 0) {//判断大小
                            if (t.CompareTo(strTime[0]) < 0 || t.CompareTo(strTime[1]) > 0) {
                                continue;
                            } else {
                                isOk = true;
                                break;
                            }
                        } else {
                            // In the wrapped case only times between end and start are skipped.
                            // With "22:00-02:00", 23:30 and 01:00 match, and 12:00 does not.
                            if (t.CompareTo(strTime[0]) < 0 && t.CompareTo(strTime[1]) > 0) {
                                continue;
                            } else {
                                isOk = true;
                                break;
                            }
                        }
                    } else if (cycle == "周") {
                        // Item must name a weekday from EnumWeekend. Its 0–6 order matches
                        // DayOfWeek, which makes the casts below valid.
                        EnumWeekend week = (EnumWeekend)(Enum.Parse(typeof(EnumWeekend), item));
                        string t = judgeTime.ToString("HH:mm");
                        // A wrapped weekly window covers the named day from the start time onward,
                        // and the next day up to the end time. The next day index wraps from
                        // Saturday (6) to Sunday (0).
                        if (strTime[1].CompareTo(strTime[0]) <= 0) {
                            //受影响的一天
                            if ((judgeTime.DayOfWeek != (DayOfWeek)week || t.CompareTo(strTime[0]) < 0)
                                && ((int)judgeTime.DayOfWeek != (((int)week) + 1) % 7 || t.CompareTo(strTime[1]) > 0)) {
                                // Example for 星期五 with "22:00-02:00": Friday 23:00 and Saturday
                                // 01:00 match, and Friday 01:00 is skipped.
                                continue;
                            } else {
                                isOk = true;
                                break;
                            }
                        } else {
                            // In a non-wrapping window the day must match and both ends are
                            // inclusive.
                            if ((int)judgeTime.DayOfWeek == (int)week && t.CompareTo(strTime[0]) >= 0 && t.CompareTo(strTime[1]) <= 0) {
                                isOk = true;
                                break;
                            }
                        }
                    }
                }
            } catch (Exception) {
                isOk = false;
            }
            return isOk;
        }
        public static bool JudgeTime(string date, string time, string cycle) {
            // Judges against the current clock, which is how JudgePrice checks its rules.
            return JudgeTime(date, time, cycle, DateTime.Now);
        }
        /// <summary>
        /// 判断 房间商品 在 不同时段的 价格
        /// </summary>
        /// <param name="room"> 开台空间信息</param>
        /// <param name="openroom">开台信息</param>
        /// <param name="goods">商品</param>
        /// <returns></returns>
        public static decimal JudgeRommGoodsPrice(RmRoomEx room, OpOpenRoomEx openroom, OpGoodsEx goods, bool isMember) {
            decimal goodsPrice = 0; //商品价格
            // Schemes 0, 1 and 2 each pair a base price with its rule string. Any other scheme
            // value returns 0.
            switch (room.PriceScheme) {
                case 0:
                    goodsPrice = JudgePrice(goods.HallPrice, goods.OtherPrice1, isMember);
                    break;
                case 1:
                    goodsPrice = JudgePrice(goods.RoomPrice, goods.OtherPrice2, isMember);
                    break;
                case 2:
                    goodsPrice = JudgePrice(goods.MemberPrice, goods.OtherPrice3, isMember);
                    break;
            }
            return goodsPrice;
        }
        /// <summary>
        /// 判断 房间商品 在 不同时段的 价格
        /// </summary>
        /// <param name="room"> 开台空间信息</param>
        /// <param name="openroom">开台信息</param>
        /// <param name="goods">商品</param>
        /// <returns></returns>
        public static decimal JudgeRommGoodsPrice(RmRoomEx room, OpOpenRoomEx openroom, OpGoodsEx goods) {
            // The member flag is taken from the open-room record.
            return JudgeRommGoodsPrice(room, openroom, goods, openroom.IsMember);
        }
        /// <summary>
        /// 判断 价格 是否 满足 其他 的 包含关系的价格
        /// </summary>
        /// <param name="basePrice">默认价格</param>
        /// <param name="otherPrice">其他时段的 价格</param>
        /// <param name="isMember">是会员否</param>
        /// <returns></returns>
        public static decimal JudgePrice(decimal basePrice, string otherPrice, bool isMember) {
            // Rules are split by "~~" into fields split by "|": enabled flag, value, dates, time
            // range, cycle and member flag. A rule applies only when its member flag "是" equals
            // isMember. Later matches replace the price only when JudgeCycle allows. A short rule
            // or a bad number throws here, because nothing catches it.
            string level = ""; //循环跳出的 级别 年 月 周 日
            if (!otherPrice.IsEmptyOrNull()) {
                string[] arrOther = otherPrice.Split(new string[] { "~~" }, StringSplitOptions.None);
                foreach (string item in arrOther) {
                    string[] arrCondition = item.Split('|');
                    bool isOther = arrCondition[5] == "是" ? true : false;

                    if (arrCondition[0] == "是" && isMember == isOther && JudgeTime(arrCondition[2], arrCondition[3], arrCondition[4])
                        && JudgeCycle(level, arrCondition[4])) {
                        level = arrCondition[4];
                        basePrice = decimal.Parse(arrCondition[1]);
                    }
                }
            }
            return basePrice;
        }
        /// <summary>
        /// Ranks cycles. The first match of any cycle is taken. After a 周 match only 年 or 月 can
        /// replace it, and after 月 only 年 can. A 年 or 日 match is final. So rules [周 80, 年 120] give
        /// 120, and [日 50, 周 60] give 50.
        /// </summary>
        private static bool JudgeCycle(string old, string cur) {
            if (old == "") {
                return true;
            }
            if (old == "周" && "年月".Contains(cur)) {
                return true;
            }
            if (old == "月" && "年".Contains(cur)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断 房间最低消费 价格
        /// </summary>
        /// <param name="baseConsume"></param>
        /// <param name="otherConsume"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int JudgeRoomMinConsume(int baseConsume, string otherConsume, DateTime dt) {

            // The result starts at baseConsume and is replaced by each rule that matches at dt and
            // passes JudgeCycle.
            int minConsume = baseConsume;
            if (!otherConsume.IsEmptyOrNull()) {
                string[] arrOther = otherConsume.Split(new string[] { "~~" }, StringSplitOptions.None);
                string level = ""; //循环跳出的 级别 年 月 周 日
                foreach (string item in arrOther) {
                    string[] arrCondition = item.Split('|');

                    // Uses the same rule layout as JudgePrice but with no member field. The check
                    // runs against the dt argument.
                    if (arrCondition[0] == "是" && JudgeTime(arrCondition[2], arrCondition[3], arrCondition[4], dt) && JudgeCycle(level, arrCondition[4])) {
                        level = arrCondition[4];
                        minConsume = arrCondition[1].ToInt32();
                    }
                }
            }
            return minConsume;
        }
        #endregion

        #region 积分 比例 计算
        /// <summary>
        /// 计算 卡片 的 积分比例
        /// </summary>
        /// <param name="cardType"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static decimal JudgeCardScoreBili(MbCardTypeEx cardType, DateTime dt) {
            // On a value that fails TryParse, score becomes 0 and the level still advances, so
            // that rule wins with 0.
            decimal score = cardType.ScoreBili;
            if (!cardType.OtherScoreBili.IsEmptyOrNull()) {
                string[] arrOther = cardType.OtherScoreBili.Split(new string[] { "~~" }, StringSplitOptions.None);
                string level = ""; //循环跳出的 级别 年 月 周 日
                foreach (string item in arrOther) {
                    string[] arrCondition = item.Split('|');
                    if (arrCondition[0] == "是" && JudgeTime(arrCondition[2], arrCondition[3], arrCondition[4], dt) && JudgeCycle(level, arrCondition[4])) {
                        level = arrCondition[4];
                        decimal.TryParse(arrCondition[1], out score);
                    }
                }
            }
            return score;
        }
        #endregion


        #region 判断日期
        /// <summary>
        /// Matches only on dates, with no time range. 年 compares "MM-dd" text and 月 compares
        /// two-digit days, so "05" matches and "5" does not. 周 compares weekday numbers. Cycle 日
        /// never matches. Exceptions give false.
        /// </summary>
        private static bool JudgeTime(string date, string cycle, DateTime judgeTime) {
            bool isOk = false;
            try {
                string[] arrDate = date.Split(',');
                foreach (string item in arrDate) {
                    if (cycle == "年" && judgeTime.ToString("MM-dd") == item) {
                        isOk = true;
                        break;
                    } else if (cycle == "月" && judgeTime.ToString("dd") == item) {
                        isOk = true;
                        break;
                    } else if (cycle == "周") {
                        EnumWeekend week = (EnumWeekend)(Enum.Parse(typeof(EnumWeekend), item));
                        if (judgeTime.DayOfWeek.ToInt32() == (int)week) {
                            isOk = true;
                            break;
                        }
                    }
                }
            } catch (Exception) {
                isOk = false;
            }
            return isOk;
        }
        #endregion
        #region 分割 日志 操作
        public static string Log_GetField(string log, string field) {
            // Uses full-width separators. The first segment that merely contains field anywhere is
            // taken. For "名称：A；金额：30" with field "金额" the result is "30". A matched segment
            // without "：" throws on index 1.
            string[] arr = log.Split('；');
            string rec = arr.FirstOrDefault(item => item.Contains(field));
            if (rec.IsEmptyOrNull()) {
                return "";
            }
            return rec.Split('：')[1];
        }
        /// <summary>
        /// 获得 日志 中 指定 的 键值 
        /// </summary>
        /// <param name="log"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string Log_GetFieldEng(string log, string field) {
            // Uses ASCII separators and needs an exact key. Segments with more than one ':', such
            // as "time:12:30", are skipped. Returns "" when no segment matches.
            string[] arr = log.Split(';');
            string[] rec;
            foreach (string item in arr) {
                rec = item.Split(':');
                if (rec.Length == 2 && rec[0] == field) {
                    return rec[1];
                }
            }
            return "";
        }
        #endregion

        #region 序列化和反序列化
        /// <summary>
        /// 序列化 实体对象
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serializer(Type type, object obj) {
            System.IO.MemoryStream Stream = new System.IO.MemoryStream();
            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(type);
            try {
                // A failed serialization is swallowed, so the result is whatever was written
                // before the failure, possibly "".
                xml.Serialize(Stream, obj);
            } catch (Exception) {
            }
            // The stream is rewound so the reader starts at the beginning of the written XML.
            Stream.Position = 0;
            System.IO.StreamReader sr = new System.IO.StreamReader(Stream);
            string str = sr.ReadToEnd();
            return str;
        }
        /// <summary>
        /// 反序列化 实体对象
        /// </summary>
        /// <param name="type"></param>
        /// <param name="strXmlInfo"></param>
        /// <returns></returns>
        public static object Deserializer(Type type, string strXmlInfo) {
            using (System.IO.StringReader sr = new System.IO.StringReader(strXmlInfo)) {
                System.Xml.Serialization.XmlSerializer xmldes = new System.Xml.Serialization.XmlSerializer(type);
                // Errors here are not caught and reach the caller. The caller casts the returned
                // object to the expected type.
                return xmldes.Deserialize(sr);
            }
        }

        #endregion
        #region 星期枚举
        /// <summary>
        /// The declaration order must stay Sunday-first, because the 周 checks cast between this
        /// enum and DayOfWeek by number.
        /// </summary>
        private enum EnumWeekend {
            星期日,
            星期一,
            星期二,
            星期三,
            星期四,
            星期五,
            星期六
        }
        #endregion

        #region 点单打印方法
        /// <summary>
        /// 点单
        /// </summary>
        /// <param name="details"></param>
        /// <param name="produceSerialNumber"></param>
        /// <param name="produceSite"></param>
        /// <returns></returns>
        public string YunPrinterMainContent(OpOrderDetailEx[] details, string produceSerialNumber, BaProduceSiteEx produceSite) {
            // details must be non-empty, or this throws before the try. Only the first line's
            // order header is used for the whole ticket.
            OpOrdersEx order = details[0].Order;//获取本次点单信息________

            OpPosEx pos = new OpPosEx();
            pos.OpCode = order.OpCode;
            pos.Load("OpCode");
            RmRoomEx room = new RmRoomEx().Room_Load(order.RoomID); //获取房间定义信息
            OpOpenRoomEx openRoom = new OpOpenRoomEx();//获取开房记录信息
            openRoom.OpCode = order.OpCode;
            openRoom.Load("OpCode");
            string _PlaceName = new SystemParam().GetParaByCode("txtPlaceName").ParaValue.DropNullAndEmpty(); //场所名称
            #region 点单单据
            StringBuilder strAll = new StringBuilder();
            // Anything thrown inside the try is appended to the ticket as text, so a partial
            // ticket is still returned.
            try {
                strAll.Append("<CB>" + _PlaceName + "</CB><BR>");
                strAll.Append("<CB>" + room.RoomName + "</CB><BR>");
                strAll.Append("订房人: " + room.ReservationUser + "<BR>");
                // Substring(8) drops the first eight characters of the serial number and throws if
                // it is shorter. That error goes into the ticket text.
                strAll.Append(@"订单号: " + YunCreateString(produceSerialNumber.Substring(8), 10) + "日期: " + order.CreateTime.ToString("yy-MM-dd") + "<BR>");
                strAll.Append(@"点单员: " + YunCreateString(order.CreateUserName, 10) + "时间: " + order.CreateTime.ToString("HH:mm:ss") + "<BR>");
                // Column widths of 19, 6 and 7 bytes add to 32, matching the 32-dash rule lines.
                strAll.Append(YunCreateGoodsName("菜品"));
                strAll.Append(YunCreateGoodsCount("数量"));
                strAll.Append(YunCreateGoodsSubTotal("小计"));
                strAll.Append("<BR>");
                strAll.Append("--------------------------------<BR>");
                foreach(OpOrderDetailEx detail in details){
                    strAll.Append(YunCreateGoodsName(detail.Goods.GoodsName));
                    strAll.Append(YunCreateGoodsCount(detail.GoodsCount.ToString()));
                    strAll.Append(YunCreateGoodsSubTotal(detail.SubTotal.ToString("f1")));
                    strAll.Append("<BR>");
                }
                //数据 结束
                strAll.Append(@"--------------------------------<BR>");

                // The total sums only the lines passed in, while the paid figure comes from the
                // POS record loaded by OpCode.
                strAll.Append("<CB>合计:" + details.Sum(ITemplate=>ITemplate.SubTotal) + "元</CB><BR>");
                strAll.Append("<CB>实收:" + pos.TruePayAmount + "元</CB><BR>");
            } catch (Exception ex) {
                strAll.Append(ex.Message);
            }
            #endregion
            return strAll.ToString();
        }
        /// <summary>
        /// 出品
        /// </summary>
        /// <param name="details"></param>
        /// <param name="produceSerialNumber"></param>
        /// <param name="produceSite"></param>
        /// <returns></returns>
        public string YunPrinterProduceContent(OpOrderDetailEx[] details, string produceSerialNumber, BaProduceSiteEx produceSite){
            OpOrdersEx order = details[0].Order;//获取本次点单信息________

            // The room is loaded by ID here, not through Room_Load as on the order ticket.
            RmRoomEx room = new RmRoomEx(); //获取房间定义信息
            room.ID = order.RoomID;
            room.Load();
            OpOpenRoomEx openRoom = new OpOpenRoomEx();//获取开房记录信息
            openRoom.OpCode = order.OpCode;
            openRoom.Load("OpCode");
            string _PlaceName = new SystemParam().GetParaByCode("txtPlaceName").ParaValue.DropNullAndEmpty(); //场所名称
            #region
            StringBuilder strAll = new StringBuilder();
            try {
                strAll.Append("<CB>" + _PlaceName + "</CB><BR>");
                strAll.Append("<CB>" + room.RoomName + "</CB><BR>");
                strAll.Append(@"订单号: " + YunCreateString(produceSerialNumber.Substring(8), 10) + "日期: " + order.CreateTime.ToString("yy-MM-dd") + "<BR>");
                strAll.Append(@"点单员: " + YunCreateString(order.CreateUserName, 10) + "时间: " + order.CreateTime.ToString("HH:mm:ss") + "<BR>");
                strAll.Append(@"出品点: " + YunCreateString(produceSite.ProduceSiteName, 16) + "<BR>");
                strAll.Append("--------------------------------<BR>");
                foreach(OpOrderDetailEx detail in details){
                    strAll.Append("<B>" + YunCreateString(detail.Goods.GoodsName, 16));
                    strAll.Append("</B><BR>");
                    // The second line of each item is 16 columns: remarks right-aligned in 12,
                    // then count plus unit right-aligned in 4. For example, "3pc" needs one
                    // leading space.
                    strAll.Append("<B>"+YunCreateTailString(detail.Remarks.DropNullAndEmpty(), 12) + YunCreateTailString(detail.GoodsCount.ToString() + detail.Goods.Unit, 4)+"</B>");
                    strAll.Append("<BR>");
                }
                strAll.Append("--------------------------------<BR>");
            } catch (Exception ex) {
                strAll.Append(ex.Message);
            }
            #endregion
            return strAll.ToString();
        }
        private string YunCreateBigString(string str, int length) {
            // Widths are in bytes of Encoding.Default with each byte counted twice. "AB" at width
            // 10 has a shortfall of 10 - 4 = 6.
            int len = Encoding.Default.GetBytes(str).Length;
            if (length > len * 2)
                str = cylerel.common.Utility.FillTail(str, ' ', length - len * 2);
            return str;
        }
        private string YunCreateBigTailString(string str, int length) {
            int len = Encoding.Default.GetBytes(str).Length;
            if (length > len * 2)
                str = cylerel.common.Utility.FillHead(str, ' ', length - len * 2);
            return str;
        }
        private string YunCreateString(string str, int length) {
            // Width is counted in bytes of Encoding.Default, so under a double-byte code page a
            // CJK character uses two columns. Longer strings come back unchanged. "abc" at width
            // 10 has a shortfall of 7, filled at the tail.
            int len = Encoding.Default.GetBytes(str).Length;
            if (length > len)
                str = cylerel.common.Utility.FillTail(str, ' ', length - len);
            return str;
        }
        private string YunCreateTailString(string str, int length) {
            // Same byte measure as YunCreateString, but the shortfall is filled at the head to
            // right-align the text.
            int len = Encoding.Default.GetBytes(str).Length;
            if (length > len) str = cylerel.common.Utility.FillHead(str, ' ', length - len);
            return str;

        }
        private string YunCreateGoodsName(string goodsName) {
            // Left-aligned item column of 19 bytes.
            return YunCreateString(goodsName, 19);
        }

        private string YunCreateGoodsCount(string count) {
            // Right-aligned count column of 6 bytes.
            return YunCreateTailString(count, 6);
        }

        private string YunCreateGoodsSubTotal(string subTotal) {
            // Right-aligned subtotal column of 7 bytes.
            return YunCreateTailString(subTotal, 7);
        }

        #endregion
    }
}
