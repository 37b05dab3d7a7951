/*
 * Provides web service calls for member card loss replacement with an event log, goods deletion,
 * weighted-average cost price upkeep, stock checks and stock-in bills. A replacement copies
 * balances from the old card to the new one, points the member card at the new card, then writes
 * an event through MemberCard_Log. Stock-in calls save bill rows, change store stock through
 * UpdateStockQty, and pass the changed quantity to StGoods_CostpriceUpdate so that the cost price
 * follows quantities. The string-returning calls catch exceptions and return the message, with an
 * empty string on success. Card_GetLog returns null on failure, while Stock_Load,
 * StockCheck_Query, StockCheck_QueryByBillNo and StockCk_Add let exceptions through.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.EnterpriseServices;
using cylerel.galbezo.print;
using cylerel.galbezo.dal;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
  public partial class WebServiceEx : AutoGeneration
  {
    #region UserDefined

    /// <summary>
    /// 挂失补办
    /// </summary>
    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string Member_LoseHandle(MbMemberCardEx membercard, MbCardEx newCard, ClientInfo client)
    {
      string result = "";
      try
      {
        // Amounts, charge and present totals, and scores move from the old card so the member
        // keeps them on the new card; the old card record is not saved here.
        newCard.CurrentAmount = membercard.Card.CurrentAmount;
        newCard.CurrentChargeAmount = membercard.Card.CurrentChargeAmount;
        newCard.CurrentPresentAmount = membercard.Card.CurrentPresentAmount;
        newCard.TotalChargeAmount = membercard.Card.TotalChargeAmount;
        newCard.TotalPresentAmount = membercard.Card.TotalPresentAmount;
        newCard.CurrentScore = membercard.Card.CurrentScore;
        newCard.TotalScore = membercard.Card.TotalScore;
        newCard.TotalPresentScore = membercard.Card.TotalPresentScore;
        newCard.LastPresentDate = membercard.Card.LastPresentDate;
        newCard.CurrentAmount = membercard.Card.CurrentAmount;
        newCard.IsActived = true;
        newCard.Status = "正常";
        newCard.MarkEdited();
        newCard.Save();
        // newCard is saved before its ID is copied into membercard.CardID, and the member card is
        // saved after that.
        membercard.CardID = newCard.ID;
        membercard.MarkEdited();
        membercard.Save();
        //记录日志
        string eventLog = "原卡号："+membercard.Card.CardNo+"；新卡号："+newCard.CardNo +"；会员名："+membercard.Member.MemberName+"；操作人："+client.User;
        // The string returned by MemberCard_Log is ignored, so a failed log write still leaves
        // this method's result empty.
        MemberCard_Log(membercard, "挂失补办", eventLog, client);
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }
    /// <summary>
    /// 记录日志
    /// </summary>
    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string MemberCard_Log(MbMemberCardEx membercard, string eventType, string eventLog, ClientInfo client)
    {
      string result = "";
      try
      {
        MbCardEx card = membercard.Card;
        // The card is loaded before GetCardLog builds the snapshot stored in CardLog.
        card.Load();
        // BalanceDate comes from AppFun's current balance date, not from CreateTime.
        string balanceDate = new AppFun().GetCurBalanceDate();
        MbMemberEventEx entity = new MbMemberEventEx();
        entity.MemberID = membercard.MemberID;
        entity.CardID = card.ID;
        entity.EventType = eventType;
        entity.EventLog = eventLog;
        entity.CardLog = new MemberCard().GetCardLog(card);
        entity.CreateTime = System.DateTime.Now;
        entity.CreateUserName = client.User;
        entity.BalanceDate = balanceDate;
        entity.MarkAdded();
        entity.Save();
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public MbMemberEventEx[] Card_GetLog(DateTime start, DateTime end, string eventType, string cardNo, ClientInfo client)
    {
      try
      {
        // Any exception is swallowed here and null is returned instead of a message.
        return new MemberCard().GetMemberCardLog(start, end, eventType, cardNo);
      }
      catch (Exception)
      {
        return null;
      }
    }
    /// <summary>
    /// 物品删除
    /// </summary>
    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string StGoods_Delete(StGoodsEx goods, ClientInfo client)
    {
      string result = "";
      try
      {
        OpGoodsEx opgoods = new OpGoodsEx();
        opgoods.StGoodsID = goods.ID;
        // Exist looks for an OpGoodsEx row with this StGoodsID; if one exists, nothing is deleted
        // and the thrown message becomes the result.
        if (opgoods.Exist("StGoodsID"))
        {
          throw new Exception("该货品已经与销售菜品关联，不能删除!");
        }
        // Rows for this goods ID are removed from the four stock tables before the goods record
        // itself is deleted.
        string sql = "delete stStock where GoodsID = " + goods.ID;
        new DbHelper().ExcuteNonQuery(sql);
        sql = "delete stStockC where GoodsID = " + goods.ID;
        new DbHelper().ExcuteNonQuery(sql);
        sql = "delete stStockI where GoodsID = " + goods.ID;
        new DbHelper().ExcuteNonQuery(sql);
        sql = "delete stStockO where GoodsID = " + goods.ID;
        new DbHelper().ExcuteNonQuery(sql);
        goods.MarkDeleted();
        goods.Save();
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }
    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string StGoods_CostpriceUpdate(StStockIEx si, decimal stockNum, ClientInfo client)
    {
      string result = "";
      try
      {
        StGoodsEx goods = new StGoodsEx();
        goods.ID = si.GoodsID;
        goods.Load();
        decimal sellprice = 0;
        // 采购单位的单价折成库存单位的单价
        decimal unitPrice = si.Unit == goods.PurchaseUnit && !StringExtend.IsEmptyOrNull(goods.PurchaseUnit) ? si.Price / goods.PurchaseUnitCount : si.Price;
        // This is a weighted average: 100 units at cost 4 plus 20 at 5 gives (400 + 100) / 120 ≈
        // 4.1667. If the combined quantity is 0 or less, CostPrice becomes 0.
        if (goods.TotalPurchaseNum + stockNum > 0)
        {
          sellprice = (goods.TotalPurchaseNum * goods.CostPrice + unitPrice * stockNum) / (goods.TotalPurchaseNum + stockNum);
        }
        decimal totalnum = goods.TotalPurchaseNum + stockNum;
        goods.CostPrice = sellprice;
        // Only rows of type "采购入库" advance TotalPurchaseNum and store LastPurchasePrice, which is
        // the row's raw price rather than unitPrice; other types change only CostPrice.
        if (si.StockInType == "采购入库")
        {
          goods.TotalPurchaseNum = totalnum;
          goods.LastPurchasePrice = si.Price;
        }
        goods.MarkEdited();
        goods.Save();
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }
    #endregion

    #region StockManageDataOperation


    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public StStockEx Stock_Load(int storeID, int goodsID, ClientInfo client)
    {
      StStockEx entity = new StStockEx();
      entity.StoreID = storeID;
      entity.GoodsID = goodsID;
      // If no row exists for the store and goods pair, an unsaved entity carrying just those two
      // IDs is returned.
      if (entity.Exist("StoreID", "GoodsID"))
      {
        entity.Load("StoreID", "GoodsID");
      }
      return entity;
    }




    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public StStockCEx[] StockCheck_Query(DateTime start, DateTime end, ClientInfo client)
    {
      return new StStockCEx().StockC_Query(start, end);
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public StStockCEx[] StockCheck_QueryByBillNo(string billNo, ClientInfo client)
    {
      StStockCEx filterStockC = new StStockCEx();
      filterStockC.StockCkCode = billNo;
      return filterStockC.LoadAll("StockCkCode");
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public StStockCEx[] StockCk_Add(StStockCEx[] datas, ClientInfo client)
    {

      // Each store gets its own number from LoadStockCheckNumber, and every row of that store
      // shares it.
      var groupStoreIDs = from item in datas
                          group item by item.StoreID into g
                          select g;
      foreach (var group in groupStoreIDs)
      {
        string book3007 = new SyConfigEx().LoadStockCheckNumber();
        foreach (StStockCEx item in group)
        {
          item.StockCkCode = book3007;
          item.CreateUser = client.User;
          item.CreateTS = System.DateTime.Now;
          item.UpdateUser = item.CreateUser;
          item.UpdateTS = item.CreateTS;
          item.MarkAdded();
          item.Save();
          //更新库存
          StStockEx stock = new StStockEx();
          stock.StoreID = item.StoreID;
          stock.GoodsID = item.GoodsID;
          stock.Load("StoreID", "GoodsID");
          // The stock quantity is overwritten with the counted ActualQty rather than adjusted, and
          // only that column is written.
          stock.StockQuantity = item.ActualQty;
          stock.Update("StockQuantity");
        }
      }
      return datas;
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string StockIn_Add(StStockIEx[] datas, ClientInfo client)
    {
      string result = "";
      try
      {
        if (datas == null)
        {
          throw new Exception("没有入库数据!");
        }
        // The first row with a stock, a provider and a date supplies values for rows where those
        // fields are 0 or empty.
        StStockIEx first = datas.FirstOrDefault(item => item.StockID > 0 && item.ProviderID > 0 &&
          !StringExtend.IsEmptyOrNull(item.StockInDate));
        if (first == null)
        {
          throw new Exception("请至少输入一行完整入库数据!");
        }
        foreach (StStockIEx si in datas)
        {
          if (si.StockID == 0)
          {
            si.StockID = first.StockID;
            si.StockName = first.StockName;
          }
          if (si.ProviderID == 0)
          {
            si.ProviderID = first.ProviderID;
            si.ProviderName = first.ProviderName;
          }
          if (StringExtend.IsEmptyOrNull(si.StockInDate))
          {
            si.StockInDate = first.StockInDate;
          }
        }
        // Each stock and provider pair gets one stock-in number; rows for (store 1, provider 5)
        // and (store 1, provider 7) get two numbers.
        var groups = from item in datas
                     group item by new { item.StockID, item.ProviderID } into g
                     select g;
        foreach (var group in groups)
        {
          string bill3003 = new SyConfigEx().LoadStockInNumber();
          foreach (StStockIEx si in group)
          {
            si.StockInCode = bill3003;
            si.CreateUser = client.User;
            si.CreateTS = System.DateTime.Now;
            si.UpdateUser = si.CreateUser;
            si.UpdateTS = si.CreateTS;
            // Status "C" marks rows added here, and StockIn_Del reverses stock only for rows with
            // this status.
            si.Status = "C";
            si.MarkAdded();
            si.Save();
            // Rows with Qty below 1 are saved but change neither stock nor cost price.
            if (si.Qty >= 1)
            {
              StStockEx stock = new StStockEx();
              stock.StoreID = si.StockID;
              stock.GoodsID = si.GoodsID;
              //采购包装内数量
              stock.StockQuantity = Math.Floor(si.Qty);//采购包装数量之和    
              if (!StringExtend.IsEmptyOrNull(si.StGoods.PurchaseUnit) && si.Unit == si.StGoods.PurchaseUnit)
              {
                stock.StockQuantity = stock.StockQuantity * si.StGoods.PurchaseUnitCount;
              }
              new StStockEx().UpdateStockQty(stock);
              this.StGoods_CostpriceUpdate(si, stock.StockQuantity, client);
            }
          }
        }
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string StockIn_Del(StStockIEx s, ClientInfo client)
    {
      string result = "";
      try
      {
        StStockIEx oldItem = new StStockIEx();
        oldItem.ID = s.ID;
        oldItem.Load();
        // The reversal takes the store, goods and Qty from the stored row, but the Qty and Status
        // checks and the unit conversion use the incoming s. For example, 3 cases of 12 give -36.
        if (s.Qty >= 1 && s.Status == "C")
        {
          StStockEx stock = new StStockEx();
          stock.StoreID = oldItem.StockID;
          stock.GoodsID = oldItem.GoodsID;
          stock.StockQuantity = -oldItem.Qty;
          if (s.Unit == s.StGoods.PurchaseUnit && !StringExtend.IsEmptyOrNull(s.StGoods.PurchaseUnit))
          {
            stock.StockQuantity = stock.StockQuantity * s.StGoods.PurchaseUnitCount;
          }
          new StStockEx().UpdateStockQty(stock);
        }
        s.MarkDeleted();
        s.Save();
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }

    [WebMethod(TransactionOption = TransactionOption.Disabled)]
    public string StockIn_Edit(StStockIEx[] datas, ClientInfo client)
    {
      string result = "";
      try
      {
        foreach (StStockIEx si in datas)
        {
          StStockIEx oldItem = new StStockIEx();
          oldItem.ID = si.ID;
          oldItem.Load();
          // Rows of type "采购入库" take this path even when Qty is below 1.
          if (si.Qty >= 1 || si.StockInType == "采购入库")
          {
            StStockEx stock = new StStockEx();
            stock.StoreID = oldItem.StockID;
            stock.GoodsID = oldItem.GoodsID;
            // Only the stored quantity is taken out of stock, and the cost is recalculated with
            // that negative amount; the edited row's quantity is not applied to stock in this
            // method.
            stock.StockQuantity = -oldItem.Qty;
            if (si.Unit == si.StGoods.PurchaseUnit && !StringExtend.IsEmptyOrNull(si.StGoods.PurchaseUnit))
            {
              stock.StockQuantity = stock.StockQuantity * si.StGoods.PurchaseUnitCount;
            }
            new StStockEx().UpdateStockQty(stock);
            this.StGoods_CostpriceUpdate(oldItem, stock.StockQuantity, client);
          }
          si.UpdateUser = client.User;
          si.UpdateTS = System.DateTime.Now;
          // Status "A" replaces "C", so a later StockIn_Del on this row skips the stock reversal.
          si.Status = "A";
          si.MarkEdited();
          si.Save();
        }
      }
      catch (Exception ex)
      {
        result = ex.Message;
      }
      return result;
    }
    #endregion
  }
}
