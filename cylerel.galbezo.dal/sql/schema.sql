-- =============================================================================================
-- Galbezo KTV / restaurant back office: database schema (T-SQL) and the rows the program needs
-- before any client writes one.
--
-- * One table per 004 table class (InitOrm column maps; table and column names in the classes'
--   case, columns in map order), plus syLog for 002's SQL log storage (ENABLE_SQL_STORAGE=true).
-- * Type codes: S -> nvarchar(MaxLength), B -> bit, DT -> datetime, I -> int,
--   N with MaxLength 9 (decimal fields) -> decimal(18,2), N with MaxLength 8 (double) -> float.
-- * ID is the key and comes from the application (select max(id) + 1), so no IDENTITY (except
--   syLog, whose insert lists no ID). Every other column allows NULL and has no default: the ORM
--   inserts NULL for null strings and empty Nullable<> fields, and queries test IS NULL.
-- * No stored procedures or views: the code names none.
-- * Batches are separated by GO, one statement per batch. String literals carry Chinese text
--   without N'' (as the program's own SQL does): on a real SQL Server use a Chinese collation.
-- =============================================================================================

-- baBuySend (004 baBuySend.cs)
CREATE TABLE dbo.baBuySend (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    BuyGoodsId int NULL,
    BuyCount int NULL,
    SendGoodsId int NULL,
    SendCount int NULL,
    StartTime datetime NULL,
    StopTime datetime NULL,
    IsPresent bit NULL,
    IsRoom bit NULL,
    IsViz bit NULL,
    IsDate bit NULL,
    IsTime bit NULL,
    IsOncePresent bit NULL,
    IsEnabled bit NULL
)
GO

-- baOrderRequire (004 BaOrderRequire.cs)
-- Require is a reserved word in MariaDB: the stand-in has to quote it (sql-dialect.md item 9).
CREATE TABLE dbo.baOrderRequire (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Require nvarchar(30) NULL
)
GO

-- baPayMode (004 BaPayMode.cs)
CREATE TABLE dbo.baPayMode (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PayModeName nvarchar(20) NULL,
    IsTruePay bit NULL,
    IsSystemUsing bit NULL,
    IsRecordUser bit NULL,
    IsDeduct bit NULL,
    IsUsing bit NULL
)
GO

-- baProduceSite (004 BaProduceSite.cs)
CREATE TABLE dbo.baProduceSite (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    ProduceSiteName nvarchar(50) NULL,
    ProduceSiteCode nvarchar(50) NULL,
    IsMain bit NULL,
    IsFenDan bit NULL,
    ComputerName nvarchar(50) NULL,
    PrintCopy int NULL,
    ProduceTypeID int NULL,
    StoreID int NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL,
    IsYunPrinter bit NULL,
    YunPrinterSN nvarchar(50) NULL,
    YunPrinterKey nvarchar(50) NULL,
    YunPrinterServer nvarchar(50) NULL
)
GO

-- baProduceType (004 baProduceType.cs)
CREATE TABLE dbo.baProduceType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    TypeName nvarchar(50) NULL,
    TypeCode nvarchar(50) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- baProductSiteRoom (004 BaProductSiteRoom.cs)
CREATE TABLE dbo.baProductSiteRoom (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    ProductSiteID int NULL,
    RoomID int NULL
)
GO

-- baSysPresent (004 BaSysPresent.cs)
CREATE TABLE dbo.baSysPresent (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    SysPresentWay nvarchar(30) NULL,
    GoodsId int NULL,
    GoodsCount int NULL,
    IsEnabled bit NULL
)
GO

-- baUnit (004 BaUnit.cs)
CREATE TABLE dbo.baUnit (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    UnitName nvarchar(20) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- mbCard (004 MbCard.cs)
CREATE TABLE dbo.mbCard (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CardTypeID int NULL,
    CardNo nvarchar(50) NULL,
    PhysicsNo nvarchar(50) NULL,
    Password nvarchar(50) NULL,
    CurrentAmount decimal(18,2) NULL,
    TotalChargeAmount decimal(18,2) NULL,
    TotalPresentAmount decimal(18,2) NULL,
    CurrentScore decimal(18,2) NULL,
    TotalScore decimal(18,2) NULL,
    TotalPresentScore decimal(18,2) NULL,
    IsActived bit NULL,
    Status nvarchar(50) NULL,
    ExpireTime datetime NULL,
    LastPresentDate nvarchar(10) NULL,
    CreateUserName nvarchar(20) NULL,
    CreateTime datetime NULL,
    CurrentChargeAmount decimal(18,2) NULL,
    CurrentPresentAmount decimal(18,2) NULL
)
GO

-- mbCardType (004 MbCardType.cs)
CREATE TABLE dbo.mbCardType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    TypeName nvarchar(50) NULL,
    TypeLevel int NULL,
    MinRequiredAmount decimal(18,2) NULL,
    MinRequiredScore decimal(18,2) NULL,
    PresentAmount decimal(18,2) NULL,
    PresentScore decimal(18,2) NULL,
    DisCount int NULL,
    ScoreBili decimal(18,2) NULL,
    Cost decimal(18,2) NULL,
    SetGoodsID nvarchar(100) NULL,
    SetGoods nvarchar(500) NULL,
    PresentLimit int NULL,
    IsOrderSms bit NULL,
    OtherScoreBili nvarchar(500) NULL
)
GO

-- mbMember (004 MbMember.cs)
CREATE TABLE dbo.mbMember (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    MemberName nvarchar(20) NULL,
    Sex nvarchar(20) NULL,
    BirthDay nvarchar(20) NULL,
    Sfzh nvarchar(18) NULL,
    Address nvarchar(50) NULL,
    Phone nvarchar(50) NULL,
    Telephone nvarchar(50) NULL,
    EMail nvarchar(50) NULL,
    SmsEnabled bit NULL,
    CreateUserName nvarchar(20) NULL,
    CreateTime datetime NULL
)
GO

-- mbMemberCard (004 MbMemberCard.cs)
CREATE TABLE dbo.mbMemberCard (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    MemberID int NULL,
    CardID int NULL
)
GO

-- mbMemberCategory (004 MbMemberCategory.cs)
CREATE TABLE dbo.mbMemberCategory (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    MemberCategoryName nvarchar(50) NULL,
    DeductRate float NULL,
    DisCountRate float NULL,
    UpgradeScore int NULL,
    IsPrintNc bit NULL,
    IsEnabled bit NULL
)
GO

-- mbMemberEvent (004 MbMemberEvent.cs)
-- IsBalance: the class maps it as B (MaxLength 4) on an int field, and OpPosEx.DoBalance sets it to 1: int.
CREATE TABLE dbo.mbMemberEvent (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    MemberID int NULL,
    CardID int NULL,
    EventType nvarchar(20) NULL,
    EventLog nvarchar(500) NULL,
    CardLog nvarchar(500) NULL,
    CreateUserName nvarchar(20) NULL,
    CreateTime datetime NULL,
    BalanceDate nvarchar(10) NULL,
    IsBalance int NULL
)
GO

-- mbMemberGoods (004 MbMemberGoods.cs)
CREATE TABLE dbo.mbMemberGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CardID int NULL,
    GoodsID int NULL,
    GoodsPrice decimal(18,2) NULL,
    Count int NULL,
    ExpireDate datetime NULL
)
GO

-- mbMemberPresent (004 MbMemberPresent.cs)
CREATE TABLE dbo.mbMemberPresent (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CardTypeID int NULL,
    ChargeAmount decimal(18,2) NULL,
    PresentAmount decimal(18,2) NULL,
    PresentScore decimal(18,2) NULL,
    GoodsID nvarchar(100) NULL,
    Goods nvarchar(500) NULL
)
GO

-- mbMemberTypeGoods (004 MbMemberTypeGoods.cs)
CREATE TABLE dbo.mbMemberTypeGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CardTypeID int NULL,
    GoodsID int NULL,
    GoodsPrice decimal(18,2) NULL,
    Count int NULL
)
GO

-- mbScoreExchangeSet (004 MbScoreExchangeSet.cs)
CREATE TABLE dbo.mbScoreExchangeSet (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Score int NULL,
    GoodsID int NULL,
    GoodsCount int NULL
)
GO

-- opEvent (004 OpEvent.cs)
CREATE TABLE dbo.opEvent (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    RoomID int NULL,
    EventType nvarchar(20) NULL,
    EventLog nvarchar(500) NULL,
    CreateUserName nvarchar(20) NULL,
    CreateTime datetime NULL
)
GO

-- opGoods (004 OpGoods.cs)
CREATE TABLE dbo.opGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    GoodsName nvarchar(30) NULL,
    GoodsCode nvarchar(30) NULL,
    GoodsPY nvarchar(30) NULL,
    Unit nvarchar(10) NULL,
    ProduceTypeID int NULL,
    GoodsTypeID int NULL,
    StGoodsID int NULL,
    UnitToBaseUnitNum int NULL,
    SetGoodsID nvarchar(100) NULL,
    SetGoods nvarchar(500) NULL,
    AtchSetID1 nvarchar(100) NULL,
    AtchSet1 nvarchar(500) NULL,
    AtchSetCount1 int NULL,
    AtchSetID2 nvarchar(100) NULL,
    AtchSet2 nvarchar(500) NULL,
    AtchSetCount2 int NULL,
    AtchSetID3 nvarchar(100) NULL,
    AtchSet3 nvarchar(500) NULL,
    AtchSetCount3 int NULL,
    HallPrice decimal(18,2) NULL,
    EnableHallPrice bit NULL,
    RoomPrice decimal(18,2) NULL,
    EnableRoomPrice bit NULL,
    MemberPrice decimal(18,2) NULL,
    EnableMemberPrice bit NULL,
    OtherPrice1 nvarchar(500) NULL,
    OtherPrice2 nvarchar(500) NULL,
    OtherPrice3 nvarchar(500) NULL,
    IsDazhe bit NULL,
    MaxDazhe int NULL,
    IsZengsong bit NULL,
    IsFuwufei bit NULL,
    IsZuidixiao bit NULL,
    IsTichenDingfang bit NULL,
    IsTichengLuodan bit NULL,
    IsPosEidtPrice bit NULL,
    IsPosVisible bit NULL,
    IsHallVisible bit NULL,
    IsRoomVisible bit NULL,
    IsMemberVisible bit NULL,
    IsClear bit NULL,
    Remarks nvarchar(100) NULL,
    CostPrice decimal(18,2) NULL,
    IsBusiness bit NULL,
    IsMember bit NULL,
    GoodsBom nvarchar(500) NULL,
    KeepDates int NULL,
    IsHot bit NULL,
    Sales int NULL
)
GO

-- opGoodsType (004 OpGoodsType.cs)
CREATE TABLE dbo.opGoodsType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    TypeCode nvarchar(30) NULL,
    TypeName nvarchar(30) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- opIP (004 OpIP.cs)
CREATE TABLE dbo.opIP (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Model nvarchar(20) NULL,
    IPAdress nvarchar(20) NULL,
    IsLogined bit NULL
)
GO

-- opKeepBeer (004 built/OpKeepBeer.cs)
CREATE TABLE dbo.opKeepBeer (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    KeepNo nvarchar(20) NULL,
    RoomID int NULL,
    RoomName nvarchar(20) NULL,
    ReservationUser nvarchar(30) NULL,
    Customer nvarchar(50) NULL,
    Telphone nvarchar(20) NULL,
    GoodsID int NULL,
    GoodsName nvarchar(50) NULL,
    KeepNum decimal(18,2) NULL,
    RemainNum decimal(18,2) NULL,
    Unit nvarchar(10) NULL,
    KeepDate datetime NULL,
    ExpireDate datetime NULL,
    DutyUser nvarchar(20) NULL,
    ProduceSiteID int NULL,
    ProduceSite nvarchar(20) NULL,
    Remarks nvarchar(500) NULL,
    IsStocked bit NULL,
    CreateTS datetime NULL,
    CreateUser nvarchar(20) NULL,
    IsBalance bit NULL,
    BalanceDate nvarchar(10) NULL
)
GO

-- opOpenRoom (004 OpOpenRoom.cs)
CREATE TABLE dbo.opOpenRoom (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OpCode nvarchar(20) NULL,
    RoomID int NULL,
    CheckOutMode nvarchar(30) NULL,
    CreateTime datetime NULL,
    CreateUserName nvarchar(30) NULL,
    CreateUserID int NULL,
    UpdateTime datetime NULL,
    UpdateUserID int NULL,
    IsService bit NULL,
    ServiceRate int NULL,
    DeServiceUserName nvarchar(30) NULL,
    IsMinConsume bit NULL,
    MinConsume int NULL,
    DeConsumeUserName nvarchar(30) NULL,
    IsFullDiscount bit NULL,
    DiscountRate int NULL,
    DiscountUserName nvarchar(30) NULL,
    IsMember bit NULL,
    BusinessAmount decimal(18,2) NULL,
    NonBusinessAmount decimal(18,2) NULL,
    ConsumeAmount decimal(18,2) NULL,
    CostAmount decimal(18,2) NULL,
    PresentAmount decimal(18,2) NULL,
    DiscountAmount decimal(18,2) NULL,
    ServiceAmount decimal(18,2) NULL,
    MinConsumeLackAmount decimal(18,2) NULL,
    TotalAmount decimal(18,2) NULL,
    IsBalance bit NULL,
    BalanceDate nvarchar(10) NULL,
    Ext1 nvarchar(50) NULL,
    PresentRemarks nvarchar(200) NULL
)
GO

-- opOrderCustomer (004 OpOrderCustomer.cs)
CREATE TABLE dbo.opOrderCustomer (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OpCode nvarchar(20) NULL,
    RoomID int NULL,
    OrderType nvarchar(20) NULL,
    InputCard nvarchar(30) NULL,
    PackNo int NULL,
    GoodsID int NULL,
    GoodsCount int NULL,
    GoodsDetailCount int NULL,
    Price decimal(18,2) NULL,
    SubTotal decimal(18,2) NULL,
    GroupName nvarchar(10) NULL,
    GroupCount int NULL,
    IsFixed bit NULL,
    Remarks nvarchar(50) NULL
)
GO

-- opOrderDetail (004 OpOrderDetail.cs)
CREATE TABLE dbo.opOrderDetail (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OrderID int NULL,
    OrderSerialNumber nvarchar(5) NULL,
    ProduceSerialNumber nvarchar(20) NULL,
    ProduceSite nvarchar(30) NULL,
    PackNo int NULL,
    GoodsID int NULL,
    GoodsCount int NULL,
    CostPrice decimal(18,2) NULL,
    Price decimal(18,2) NULL,
    SubTotal decimal(18,2) NULL,
    Status nvarchar(50) NULL,
    PrintCount int NULL,
    PrintTime datetime NULL,
    OrderUserName nvarchar(30) NULL,
    OrderTime datetime NULL,
    IsPresent bit NULL,
    PresentWay nvarchar(20) NULL,
    IsCanceled bit NULL,
    CancelUserName nvarchar(30) NULL,
    CancelTime datetime NULL,
    IsCancelPrint bit NULL,
    SendUserID int NULL,
    SendUserName nvarchar(30) NULL,
    SendTime datetime NULL,
    Remarks nvarchar(50) NULL,
    IsBusiness bit NULL
)
GO

-- opOrders (004 OpOrders.cs)
CREATE TABLE dbo.opOrders (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OpCode nvarchar(20) NULL,
    OrderType nvarchar(20) NULL,
    InputCard nvarchar(30) NULL,
    OrderCode nvarchar(20) NULL,
    RoomID int NULL,
    CreateTime datetime NULL,
    CreateUserName nvarchar(30) NULL,
    CreateUserID int NULL,
    IsBalance bit NULL,
    BalanceDate nvarchar(10) NULL,
    PosID int NULL,
    CashTime datetime NULL,
    CashUserName nvarchar(30) NULL,
    CashUserID int NULL,
    PayModeName nvarchar(30) NULL,
    CustomerRequirement nvarchar(500) NULL
)
GO

-- opPickBeer (004 OpPickBeer.cs)
CREATE TABLE dbo.opPickBeer (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PickNo nvarchar(10) NULL,
    KeepBeerID int NULL,
    GoodsID int NULL,
    GoodsName nvarchar(50) NULL,
    PickNum decimal(18,2) NULL,
    Unit nvarchar(10) NULL,
    PickDate datetime NULL,
    DutyUser nvarchar(20) NULL,
    CreateUser nvarchar(20) NULL,
    Remarks nvarchar(500) NULL,
    RoomID int NULL,
    RoomName nvarchar(20) NULL,
    OpCode nvarchar(20) NULL,
    IsBalance bit NULL,
    BalanceDate nvarchar(10) NULL
)
GO

-- opPos (004 OpPos.cs)
CREATE TABLE dbo.opPos (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PosMode nvarchar(20) NULL,
    OpCode nvarchar(20) NULL,
    PosCode nvarchar(20) NULL,
    RoomID int NULL,
    TotalAmount decimal(18,2) NULL,
    TruePayAmount decimal(18,2) NULL,
    PosUserID int NULL,
    PosUserName nvarchar(30) NULL,
    DutyUserName nvarchar(30) NULL,
    IsInvoice bit NULL,
    UpdateTime datetime NULL,
    UpdateUserID int NULL,
    BalanceDate nvarchar(10) NULL,
    IsBalance bit NULL,
    SubSummary nvarchar(100) NULL,
    Remarks nvarchar(50) NULL,
    IsClear bit NULL
)
GO

-- opPosDetail (004 OpPosDetail.cs)
CREATE TABLE dbo.opPosDetail (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PosID int NULL,
    PayModeName nvarchar(30) NULL,
    MemberCard nvarchar(30) NULL,
    Amount decimal(18,2) NULL,
    Remarks nvarchar(50) NULL
)
GO

-- opReservation (004 OpReservation.cs)
CREATE TABLE dbo.opReservation (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OpCode nvarchar(20) NULL,
    RoomID int NULL,
    GuestName nvarchar(30) NULL,
    GuestCount int NULL,
    Telphone nvarchar(20) NULL,
    ResTelphone nvarchar(20) NULL,
    IsNotice bit NULL,
    ReservationTime datetime NULL,
    ReservationUser nvarchar(30) NULL,
    CreateTime datetime NULL,
    CreateUserID int NULL,
    UpdateTime datetime NULL,
    UpdateUserID int NULL,
    Canceled bit NULL,
    CancelDateTime datetime NULL,
    CancelReason nvarchar(50) NULL,
    CancelUserID int NULL,
    BalanceDate nvarchar(10) NULL,
    IsBalance bit NULL,
    ExchangeLog nvarchar(200) NULL
)
GO

-- opRoomService (004 OpRoomService.cs)
-- IsBalance is an int field here (type I).
CREATE TABLE dbo.opRoomService (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OpenRoomID int NULL,
    EmpID int NULL,
    StartTime datetime NULL,
    IsBalance int NULL,
    BalanceDate nvarchar(10) NULL
)
GO

-- ptItem (004 PtItem.cs)
CREATE TABLE dbo.ptItem (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PrintType nvarchar(20) NULL,
    Position nvarchar(20) NULL,
    Name nvarchar(200) NULL,
    Field nvarchar(30) NULL,
    X int NULL,
    Y int NULL,
    Width int NULL,
    FontName nvarchar(20) NULL,
    FontSize float NULL,
    FontBold bit NULL,
    FontUnderline bit NULL,
    IsPrint bit NULL
)
GO

-- ptPaper (004 PtPaper.cs)
CREATE TABLE dbo.ptPaper (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    PrintType nvarchar(20) NULL,
    PaperWidth int NULL,
    PaperHeight int NULL,
    Margin int NULL,
    SpaceTop int NULL,
    SpaceBottom int NULL,
    ContextRowHeight int NULL,
    ContextRowSpace int NULL
)
GO

-- rmRoom (004 RmRoom.cs)
CREATE TABLE dbo.rmRoom (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    RoomName nvarchar(30) NULL,
    RoomCode nvarchar(30) NULL,
    MaxCustomer int NULL,
    RoomIpAddress nvarchar(15) NULL,
    RoomAreaID int NULL,
    RoomType nvarchar(20) NULL,
    RoomStateID int NULL,
    RoomOpenTimes int NULL,
    RoomOpCode nvarchar(20) NULL,
    PriceScheme int NULL,
    CheckOutMode nvarchar(30) NULL,
    IsUsePresentRate bit NULL,
    PresentRate int NULL,
    IsPresentLimit bit NULL,
    PresentLimit int NULL,
    ServiceRate int NULL,
    IsBaseMin bit NULL,
    BaseMinConsume int NULL,
    OtherMinConsume nvarchar(500) NULL,
    Remarks nvarchar(50) NULL
)
GO

-- rmRoomArea (004 RmRoomArea.cs)
CREATE TABLE dbo.rmRoomArea (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    AreaCode nvarchar(30) NULL,
    AreaName nvarchar(30) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- rmRoomGoods (004 RmRoomGoods.cs)
CREATE TABLE dbo.rmRoomGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    RoomID int NULL,
    GoodsID int NULL,
    Count int NULL
)
GO

-- rmRoomState (004 RmRoomState.cs)
CREATE TABLE dbo.rmRoomState (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    RoomStateName nvarchar(20) NULL,
    BgColor nvarchar(50) NULL,
    FColor nvarchar(50) NULL
)
GO

-- rmRoomType (004 RmRoomType.cs)
CREATE TABLE dbo.rmRoomType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    TypeCode nvarchar(30) NULL,
    TypeName nvarchar(30) NULL,
    PresentRate float NULL,
    DisplayNo int NULL,
    IsEnabled bit NULL
)
GO

-- SmsLoged (004 SmsLoged.cs)
-- IsBalance is an int field here (type I).
CREATE TABLE dbo.SmsLoged (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CategoryName nvarchar(20) NULL,
    Telphone nvarchar(15) NULL,
    Sms nvarchar(1000) NULL,
    UpdateTime datetime NULL,
    SendTime datetime NULL,
    Result int NULL,
    BalanceDate nvarchar(10) NULL,
    IsBalance int NULL,
    Success bit NULL,
    ResultCode nvarchar(20) NULL,
    ResultMsg nvarchar(50) NULL,
    ThirdID nvarchar(50) NULL,
    Extend nvarchar(500) NULL,
    SmsParam nvarchar(1000) NULL
)
GO

-- SmsLoging (004 SmsLoging.cs)
CREATE TABLE dbo.SmsLoging (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    CategoryName nvarchar(20) NULL,
    Telphone nvarchar(15) NULL,
    Sms nvarchar(1000) NULL,
    SmsParam nvarchar(1000) NULL,
    UpdateTime datetime NULL,
    FailCount int NULL
)
GO

-- SmsReceived (004 SmsReceived.cs)
CREATE TABLE dbo.SmsReceived (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Indx nvarchar(10) NULL,
    MsgCenter nvarchar(10) NULL,
    Telphone nvarchar(20) NULL,
    Sms nvarchar(100) NULL,
    ReceiveTime datetime NULL,
    ExpireTime datetime NULL,
    IsHandeled bit NULL,
    OpID int NULL,
    SendSms nvarchar(100) NULL,
    Remarks nvarchar(200) NULL
)
GO

-- SmsReceiving (004 discript.cs)
CREATE TABLE dbo.SmsReceiving (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Indx nvarchar(10) NULL,
    MsgCenter nvarchar(10) NULL,
    Telphone nvarchar(20) NULL,
    Sms nvarchar(100) NULL,
    ReceiveTime datetime NULL,
    ExpireTime datetime NULL,
    IsHandeled bit NULL,
    OpID int NULL,
    SendSms nvarchar(100) NULL,
    Remarks nvarchar(200) NULL
)
GO

-- stGoods (004 StGoods.cs)
CREATE TABLE dbo.stGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    GoodsName nvarchar(30) NULL,
    GoodsPY nvarchar(30) NULL,
    GoodsTypeID int NULL,
    BarCode nvarchar(50) NULL,
    LotNo nvarchar(50) NULL,
    CostPrice decimal(18,2) NULL,
    LastPurchasePrice decimal(18,2) NULL,
    TotalPurchaseNum decimal(18,2) NULL,
    Unit nvarchar(10) NULL,
    PurchaseUnit nvarchar(10) NULL,
    PurchaseUnitCount int NULL,
    MaxLimit int NULL,
    MinLimit int NULL,
    DisplayOrder int NULL
)
GO

-- stGoodsType (004 StGoodsType.cs)
CREATE TABLE dbo.stGoodsType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    TypeName nvarchar(30) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- stInStockType (004 StInStockType.cs)
CREATE TABLE dbo.stInStockType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    InStockTypeName nvarchar(30) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- stOutStockType (004 StOutStockType.cs)
CREATE TABLE dbo.stOutStockType (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    OutStockTypeName nvarchar(30) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- stProvider (004 StProvider.cs)
CREATE TABLE dbo.stProvider (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    ProviderName nvarchar(50) NULL,
    ProviderPy nvarchar(30) NULL,
    Telphone nvarchar(20) NULL,
    Remarks nvarchar(50) NULL
)
GO

-- stStock (004 StStock.cs)
CREATE TABLE dbo.stStock (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    StoreID int NULL,
    GoodsID int NULL,
    StockQuantity decimal(18,2) NULL
)
GO

-- stStockC (004 StStockC.cs)
CREATE TABLE dbo.stStockC (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    StockCkCode nvarchar(12) NULL,
    StoreID int NULL,
    GoodsID int NULL,
    OldQty decimal(18,2) NULL,
    ActualQty decimal(18,2) NULL,
    Difference decimal(18,2) NULL,
    DutyUser nvarchar(20) NULL,
    Remarks nvarchar(50) NULL,
    CreateTS datetime NULL,
    CreateUser nvarchar(20) NULL,
    UpdateTS datetime NULL,
    UpdateUser nvarchar(20) NULL
)
GO

-- stStockI (004 StStockI.cs)
CREATE TABLE dbo.stStockI (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    StockInCode nvarchar(12) NULL,
    StockInType nvarchar(20) NULL,
    StockInDate nvarchar(10) NULL,
    StockID int NULL,
    StockName nvarchar(50) NULL,
    ProviderID int NULL,
    ProviderName nvarchar(50) NULL,
    GoodsID int NULL,
    GoodsName nvarchar(50) NULL,
    Unit nvarchar(10) NULL,
    Price decimal(18,2) NULL,
    Qty decimal(18,2) NULL,
    SubTotal decimal(18,2) NULL,
    Status nvarchar(20) NULL,
    Ver int NULL,
    IsPay int NULL,
    DutyUser nvarchar(20) NULL,
    Remarks nvarchar(50) NULL,
    CreateTS datetime NULL,
    CreateUser nvarchar(20) NULL,
    UpdateTS datetime NULL,
    UpdateUser nvarchar(20) NULL
)
GO

-- stStockO (004 StStockO.cs)
CREATE TABLE dbo.stStockO (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    StockOutCode nvarchar(12) NULL,
    StockOutType nvarchar(20) NULL,
    StockOutDate nvarchar(10) NULL,
    SrcStockID int NULL,
    SrcStockName nvarchar(50) NULL,
    DesStockID int NULL,
    DesStockName nvarchar(50) NULL,
    GoodsID int NULL,
    GoodsName nvarchar(50) NULL,
    Unit nvarchar(10) NULL,
    Price decimal(18,2) NULL,
    Qty decimal(18,2) NULL,
    SubTotal decimal(18,2) NULL,
    Status nvarchar(20) NULL,
    Ver int NULL,
    DutyUser nvarchar(20) NULL,
    Remarks nvarchar(50) NULL,
    CreateTS datetime NULL,
    CreateUser nvarchar(20) NULL,
    UpdateTS datetime NULL,
    UpdateUser nvarchar(20) NULL
)
GO

-- stStore (004 built/StStore.cs)
CREATE TABLE dbo.stStore (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    StockName nvarchar(50) NULL,
    DisplayOrder int NULL,
    IsEnabled bit NULL
)
GO

-- syConfig (004 SyConfig.cs)
CREATE TABLE dbo.syConfig (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    Code nvarchar(30) NULL,
    Value nvarchar(30) NULL,
    Remarks nvarchar(50) NULL
)
GO

-- syDepartment (004 SyDepartment.cs)
CREATE TABLE dbo.syDepartment (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    DepartmentCode nvarchar(30) NULL,
    DeparmentName nvarchar(30) NULL,
    PID int NULL,
    LayerCode nvarchar(30) NULL,
    LastLayerFlag bit NULL,
    DisplayOrder int NULL,
    DeductRate int NULL
)
GO

-- syEmployee (004 SyEmployee.cs)
CREATE TABLE dbo.syEmployee (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    UserNo nvarchar(10) NULL,
    Password nvarchar(50) NULL,
    CardNo nvarchar(50) NULL,
    EmpName nvarchar(20) NULL,
    Py nvarchar(20) NULL,
    DepartmentID int NULL,
    Job nvarchar(50) NULL,
    Sfzh nvarchar(18) NULL,
    Salary decimal(18,2) NULL,
    MobileTel nvarchar(20) NULL,
    PresentWay nvarchar(50) NULL,
    PresentRate int NULL,
    AmountOfDay int NULL,
    AmountOfMonth int NULL,
    Deduct int NULL,
    Discount int NULL,
    IsFreezing bit NULL,
    PosLimit int NULL,
    WeChatID nvarchar(100) NULL
)
GO

-- syModule (004 SyModule.cs)
CREATE TABLE dbo.syModule (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    ModuleCode nvarchar(30) NULL,
    ModuleName nvarchar(30) NULL,
    DisplayNo int NULL
)
GO

-- syParamSet (004 SyParamSet.cs)
CREATE TABLE dbo.syParamSet (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    ParaCode nvarchar(30) NULL,
    ParaName nvarchar(100) NULL,
    ParaValue nvarchar(200) NULL
)
GO

-- syRights (004 SyRights.cs)
CREATE TABLE dbo.syRights (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    syModuleID int NULL,
    RightsCode nvarchar(30) NULL,
    RightsName nvarchar(30) NULL,
    URL nvarchar(50) NULL,
    DisplayOrder int NULL
)
GO

-- syRoomPresentGoods (004 SyRoomPresentGoods.cs)
CREATE TABLE dbo.syRoomPresentGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    RoomID int NULL,
    GoodsID nvarchar(1000) NULL,
    GoodsName nvarchar(3000) NULL,
    Num int NULL
)
GO

-- syUserPresentGoods (004 discript.cs)
CREATE TABLE dbo.syUserPresentGoods (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    UserID int NULL,
    GoodsID nvarchar(2000) NULL,
    GoodsName nvarchar(4000) NULL,
    NumOfEveryday int NULL,
    NumOfEverymonth int NULL
)
GO

-- syUserRights (004 SyUserRights.cs)
CREATE TABLE dbo.syUserRights (
    ID int NOT NULL PRIMARY KEY,
    TS datetime NULL,
    DF bit NULL,
    UserID int NULL,
    RightsID int NULL
)
GO

-- syLog (002 log/RecordFormat.cs): written only when ENABLE_SQL_STORAGE=true; the insert lists
-- Category, MachineName, Message (cut to 4000), Priority, Severity (ESeverity name), TimeStamp
-- (DateTime.Now.ToString("u")). Not a DataObject: no TS/DF, the key is an identity.
CREATE TABLE dbo.syLog (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Category nvarchar(100) NULL,
    MachineName nvarchar(100) NULL,
    Message nvarchar(4000) NULL,
    Priority int NULL,
    Severity nvarchar(20) NULL,
    TimeStamp datetime NULL
)
GO

-- ---------------------------------------------------------------------------------------------
-- rmRoomState: one row per EnumRoomState member (003 RestaurantEnum.cs), ID = enum value,
-- RoomStateName = member name; 9 = 续单 (paid, a new bill started). Room_Load/Room_LoadAll
-- INNER JOIN this table on rmRoom.RoomStateID, so every state a room can take needs its row.
-- BgColor/FColor are "r,g,b" (002 Utility.GetColorFromString splits on ',' and takes 3 ints).
-- ---------------------------------------------------------------------------------------------
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (1, GETDATE(), 0, '空房', '0,160,0', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (2, GETDATE(), 0, '订房', '0,112,192', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (3, GETDATE(), 0, '带位', '0,176,176', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (4, GETDATE(), 0, '开房', '255,140,0', '0,0,0')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (5, GETDATE(), 0, '消费', '220,0,0', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (6, GETDATE(), 0, '打单', '128,0,160', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (7, GETDATE(), 0, '收银', '128,128,128', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (8, GETDATE(), 0, '坏房', '64,64,64', '255,255,255')
GO
INSERT INTO dbo.rmRoomState (ID, TS, DF, RoomStateName, BgColor, FColor) VALUES (9, GETDATE(), 0, '续单', '255,192,0', '0,0,0')
GO

-- ---------------------------------------------------------------------------------------------
-- syConfig: read by Code (004 SyConfigEx.cs).
--   BalanceDate: the open business date, 'yyyy-MM-dd' (OpPosEx.DoBalance writes it the same way;
--     readers take Substring(0,7) as the month and DateTime.Parse it). It must be ID 2:
--     BaBuySendEx.BaBuySend_LoadALl (discript.cs) loads syConfig ID 2 and Convert.ToDateTime()s
--     its Value.
--   Daily counters (SyConfigEx.LoadConfigValue): Value = BalanceDate without '-' (8 digits) +
--     4-digit counter; a date other than the current BalanceDate restarts at 0001. Seeded with
--     today + '0000' so the first number handed out today is ...0001. Remarks is not read.
-- CAST(CAST(GETDATE() AS date) AS char(10)) gives 'yyyy-MM-dd' on SQL Server and on MariaDB.
-- ---------------------------------------------------------------------------------------------
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (1, GETDATE(), 0, 'OpCode', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '开房操作号 LoadOpCode')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (2, GETDATE(), 0, 'BalanceDate', CAST(CAST(GETDATE() AS date) AS char(10)), '当前营业日期 yyyy-MM-dd')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (3, GETDATE(), 0, 'PosCode', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '收银单号 LoadPosNumber')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (4, GETDATE(), 0, 'ProduceSerialNumber', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '出品单流水号 LoadProduceSerialNumber')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (5, GETDATE(), 0, 'KeepBeerNumber', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '存酒单号 LoadKeepNumber')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (6, GETDATE(), 0, 'StockInNo', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '入库单号 LoadStockInNumber')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (7, GETDATE(), 0, 'StockOutNo', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '出库单号 LoadStockOutNumber')
GO
INSERT INTO dbo.syConfig (ID, TS, DF, Code, Value, Remarks) VALUES (8, GETDATE(), 0, 'StockCheck', CONCAT(REPLACE(CAST(CAST(GETDATE() AS date) AS char(10)), '-', ''), '0000'), '盘点单号 LoadStockCheckNumber')
GO

-- ---------------------------------------------------------------------------------------------
-- syParamSet: every ParaCode the code reads (003 SystemParam.GetParaByCode). Several callers use
-- .ParaValue without a null check, so the rows must exist. Flags are read with bool.Parse or
-- compared with "True": "False" = off. Texts are empty = not set (callers test IsEmptyOrNull).
-- txtWeChatAccessToken is not seeded: WeChat.GetAccessToken() creates it (ParaName = lifetime).
-- ---------------------------------------------------------------------------------------------
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (1, GETDATE(), 0, 'txtPlaceName', '场所名称', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (2, GETDATE(), 0, 'txtPlaceAdress', '场所地址', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (3, GETDATE(), 0, 'txtPlacePhone', '场所电话', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (4, GETDATE(), 0, 'IsAutoResSms', '转房为订房时自动发短信', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (5, GETDATE(), 0, 'IsRoomPresentOnlyEmp', '开房赠送只允许员工赠送', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (6, GETDATE(), 0, 'IsServiceAmountDiscount', '服务费参与折扣', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (7, GETDATE(), 0, 'IsMinConsumeAfterDiscount', '折扣后补足最低消费', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (8, GETDATE(), 0, 'IsSuperPresentCalc', '超送和员工赠送计入已赠送金额', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (9, GETDATE(), 0, 'IsPrintSumAfterBalance', '营业结束后打印出品汇总单', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (10, GETDATE(), 0, 'rbtnScoreOnCharge', '会员充值送积分', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (11, GETDATE(), 0, 'rbtnScoreOnConsume', '会员卡消费送积分', 'False')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (12, GETDATE(), 0, 'txtMemScorePercent', '会员退款扣回积分比例', '0')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (13, GETDATE(), 0, 'txtBalanceTelPhone', '营业结束短信通知号码(逗号分隔)', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (14, GETDATE(), 0, 'txtPresentPhone', '员工赠送统计短信号码(逗号分隔)', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (15, GETDATE(), 0, 'txtWeChatID', '微信公众号AppID', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (16, GETDATE(), 0, 'txtWeChatSecret', '微信公众号AppSecret', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (17, GETDATE(), 0, 'txtElemeKey', '饿了么应用Key', '')
GO
INSERT INTO dbo.syParamSet (ID, TS, DF, ParaCode, ParaName, ParaValue) VALUES (18, GETDATE(), 0, 'txtElemeSecret', '饿了么应用Secret', '')
GO

-- ---------------------------------------------------------------------------------------------
-- ptPaper / ptItem: ticket layouts loaded by PrintType (001):
--   CPZD     PrintProduceMain    收款单 (ticket with prices and payment)
--   CPD      PrintProduce        出品单 (kitchen/bar ticket)
--   CPDQX    ProduceCancelPrint  出品取消单, and ProduceChangePrint 出品换单 (same layout)
--   CPDHZ    PrintProduceSum     出品汇总单 (per-site totals after closing)
--   PickBeer PrintBeerPick       取酒单
-- Units (as the print classes use them): PaperWidth/PaperHeight/Margin/SpaceTop/SpaceBottom/
-- ContextRowHeight and item X/Y are millimetres (MM2Atom -> 1/100 inch; 76 mm = 299/100 inch, an
-- 80 mm roll); item Width is 1/100 inch (line length, wrap width of 菜品/口味要求/备注, barcode
-- image width); FontSize is points, except for the 条形码 item where it is the barcode height.
-- ContextRowSpace is not read. Margin 0 would mean "printer default margins".
-- Position: 头部 = absolute X/Y; 内容 = one column each (Name is the caption, Y an offset in the
-- row); 底部 = X/Y offset below the last row. Items are told apart by Field (the value printed);
-- Name = '分割线' draws a line, Name = '条形码' (CPZD/CPD) draws a Code 128 barcode.
-- Font: 'Droid Sans Fallback', the CJK font installed here (fc-list :lang=zh); Mono resolves it
-- by that name, while '宋体'/'SimSun' fall back to DejaVu (no Chinese glyphs). On Windows use '宋体'.
-- ---------------------------------------------------------------------------------------------
INSERT INTO dbo.ptPaper (ID, TS, DF, PrintType, PaperWidth, PaperHeight, Margin, SpaceTop, SpaceBottom, ContextRowHeight, ContextRowSpace) VALUES (1, GETDATE(), 0, 'CPZD', 76, 297, 2, 2, 5, 6, 0)
GO
INSERT INTO dbo.ptPaper (ID, TS, DF, PrintType, PaperWidth, PaperHeight, Margin, SpaceTop, SpaceBottom, ContextRowHeight, ContextRowSpace) VALUES (2, GETDATE(), 0, 'CPD', 76, 297, 2, 2, 5, 7, 0)
GO
INSERT INTO dbo.ptPaper (ID, TS, DF, PrintType, PaperWidth, PaperHeight, Margin, SpaceTop, SpaceBottom, ContextRowHeight, ContextRowSpace) VALUES (3, GETDATE(), 0, 'CPDQX', 76, 297, 2, 2, 5, 7, 0)
GO
INSERT INTO dbo.ptPaper (ID, TS, DF, PrintType, PaperWidth, PaperHeight, Margin, SpaceTop, SpaceBottom, ContextRowHeight, ContextRowSpace) VALUES (4, GETDATE(), 0, 'CPDHZ', 76, 297, 2, 2, 5, 6, 0)
GO
INSERT INTO dbo.ptPaper (ID, TS, DF, PrintType, PaperWidth, PaperHeight, Margin, SpaceTop, SpaceBottom, ContextRowHeight, ContextRowSpace) VALUES (5, GETDATE(), 0, 'PickBeer', 76, 120, 2, 2, 5, 5, 0)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (1, GETDATE(), 0, 'CPZD', '头部', '收款单', '收款单', 3, 2, 0, 'Droid Sans Fallback', 14, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (2, GETDATE(), 0, 'CPZD', '头部', '出品点', '出品点', 3, 10, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (3, GETDATE(), 0, 'CPZD', '头部', '房台', '房台', 3, 16, 0, 'Droid Sans Fallback', 16, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (4, GETDATE(), 0, 'CPZD', '头部', '总单号', '总单号', 3, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (5, GETDATE(), 0, 'CPZD', '头部', '付款方式', '付款方式', 38, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (6, GETDATE(), 0, 'CPZD', '头部', '条形码', '条形码', 3, 31, 250, 'Droid Sans Fallback', 40, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (7, GETDATE(), 0, 'CPZD', '头部', '分割线', '分割线', 3, 43, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (8, GETDATE(), 0, 'CPZD', '内容', '序号', '序号', 3, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (9, GETDATE(), 0, 'CPZD', '内容', '菜品', '菜品', 10, 0, 94, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (10, GETDATE(), 0, 'CPZD', '内容', '单价', '单价', 35, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (11, GETDATE(), 0, 'CPZD', '内容', '数量', '数量', 48, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (12, GETDATE(), 0, 'CPZD', '内容', '小计', '小计', 59, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (13, GETDATE(), 0, 'CPZD', '底部', '分割线', '分割线', 3, 7, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (14, GETDATE(), 0, 'CPZD', '底部', '金额合计', '金额合计', 3, 9, 0, 'Droid Sans Fallback', 10, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (15, GETDATE(), 0, 'CPZD', '底部', '点单人', '点单人', 3, 15, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (16, GETDATE(), 0, 'CPZD', '底部', '落单时间', '落单时间', 3, 20, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (17, GETDATE(), 0, 'CPZD', '底部', '收款人', '收款人', 3, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (18, GETDATE(), 0, 'CPZD', '底部', '收款时间', '收款时间', 3, 30, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (19, GETDATE(), 0, 'CPZD', '底部', '出品时间', '出品时间', 3, 35, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (20, GETDATE(), 0, 'CPD', '头部', '出品单', '出品单', 3, 2, 0, 'Droid Sans Fallback', 14, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (21, GETDATE(), 0, 'CPD', '头部', '出品点', '出品点', 3, 10, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (22, GETDATE(), 0, 'CPD', '头部', '打印次数', '打印次数', 40, 10, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (23, GETDATE(), 0, 'CPD', '头部', '房台', '房台', 3, 16, 0, 'Droid Sans Fallback', 16, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (24, GETDATE(), 0, 'CPD', '头部', '流水号', '流水号', 3, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (25, GETDATE(), 0, 'CPD', '头部', '总单号', '总单号', 3, 30, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (26, GETDATE(), 0, 'CPD', '头部', '条形码', '条形码', 3, 36, 250, 'Droid Sans Fallback', 40, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (27, GETDATE(), 0, 'CPD', '头部', '分割线', '分割线', 3, 48, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (28, GETDATE(), 0, 'CPD', '内容', '序号', '序号', 3, 0, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (29, GETDATE(), 0, 'CPD', '内容', '菜品', '菜品', 11, 0, 134, 'Droid Sans Fallback', 12, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (30, GETDATE(), 0, 'CPD', '内容', '数量', '数量', 46, 0, 0, 'Droid Sans Fallback', 12, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (31, GETDATE(), 0, 'CPD', '内容', '小计', '小计', 58, 0, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (32, GETDATE(), 0, 'CPD', '底部', '分割线', '分割线', 3, 8, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (33, GETDATE(), 0, 'CPD', '底部', '金额合计', '金额合计', 3, 10, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (34, GETDATE(), 0, 'CPD', '底部', '点单人', '点单人', 3, 15, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (35, GETDATE(), 0, 'CPD', '底部', '落单时间', '落单时间', 3, 20, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (36, GETDATE(), 0, 'CPD', '底部', '出品时间', '出品时间', 3, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (37, GETDATE(), 0, 'CPD', '底部', '口味要求', '口味要求', 3, 30, 264, 'Droid Sans Fallback', 10, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (38, GETDATE(), 0, 'CPDQX', '头部', '出品取消单', '出品取消单', 3, 2, 0, 'Droid Sans Fallback', 14, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (39, GETDATE(), 0, 'CPDQX', '头部', '出品点', '出品点', 3, 10, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (40, GETDATE(), 0, 'CPDQX', '头部', '房台', '房台', 3, 16, 0, 'Droid Sans Fallback', 16, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (41, GETDATE(), 0, 'CPDQX', '头部', '流水号', '流水号', 3, 25, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (42, GETDATE(), 0, 'CPDQX', '头部', '分割线', '分割线', 3, 31, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (43, GETDATE(), 0, 'CPDQX', '内容', '序号', '序号', 3, 0, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (44, GETDATE(), 0, 'CPDQX', '内容', '菜品', '菜品', 11, 0, 150, 'Droid Sans Fallback', 12, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (45, GETDATE(), 0, 'CPDQX', '内容', '数量', '数量', 52, 0, 0, 'Droid Sans Fallback', 12, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (46, GETDATE(), 0, 'CPDQX', '底部', '分割线', '分割线', 3, 8, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (47, GETDATE(), 0, 'CPDQX', '底部', '点单人', '点单人', 3, 10, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (48, GETDATE(), 0, 'CPDQX', '底部', '落单时间', '落单时间', 3, 15, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (49, GETDATE(), 0, 'CPDQX', '底部', '出品时间', '出品时间', 3, 20, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (50, GETDATE(), 0, 'CPDHZ', '头部', '出品汇总单', '出品汇总单', 3, 2, 0, 'Droid Sans Fallback', 14, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (51, GETDATE(), 0, 'CPDHZ', '头部', '出品点', '出品点', 3, 10, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (52, GETDATE(), 0, 'CPDHZ', '头部', '打印时间', '打印时间', 3, 16, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (53, GETDATE(), 0, 'CPDHZ', '头部', '分割线', '分割线', 3, 22, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (54, GETDATE(), 0, 'CPDHZ', '内容', '序号', '序号', 3, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (55, GETDATE(), 0, 'CPDHZ', '内容', '菜品', '菜品', 10, 0, 150, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (56, GETDATE(), 0, 'CPDHZ', '内容', '出品', '出品', 50, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (57, GETDATE(), 0, 'CPDHZ', '内容', '取消', '取消', 62, 0, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (58, GETDATE(), 0, 'CPDHZ', '底部', '分割线', '分割线', 3, 7, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (59, GETDATE(), 0, 'PickBeer', '头部', '取酒单', '取酒单', 3, 2, 0, 'Droid Sans Fallback', 14, 1, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (60, GETDATE(), 0, 'PickBeer', '头部', '打印时间', '打印时间', 3, 10, 0, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (61, GETDATE(), 0, 'PickBeer', '头部', '分割线', '分割线', 3, 15, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (62, GETDATE(), 0, 'PickBeer', '头部', '存酒卡号', '存酒卡号', 3, 17, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (63, GETDATE(), 0, 'PickBeer', '头部', '存酒酒水', '存酒酒水', 3, 22, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (64, GETDATE(), 0, 'PickBeer', '头部', '取酒数量', '数量', 3, 27, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (65, GETDATE(), 0, 'PickBeer', '头部', '剩余数量', '剩余数量', 3, 32, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (66, GETDATE(), 0, 'PickBeer', '头部', '存酒日期', '存酒日期', 3, 37, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (67, GETDATE(), 0, 'PickBeer', '头部', '过期日期', '过期日期', 3, 42, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (68, GETDATE(), 0, 'PickBeer', '头部', '存酒房台', '存酒房', 3, 47, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (69, GETDATE(), 0, 'PickBeer', '头部', '订房人', '订房人', 3, 52, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (70, GETDATE(), 0, 'PickBeer', '头部', '存酒人', '存酒人', 3, 57, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (71, GETDATE(), 0, 'PickBeer', '头部', '客人', '客人', 3, 62, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (72, GETDATE(), 0, 'PickBeer', '头部', '电话', '电话', 3, 67, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (73, GETDATE(), 0, 'PickBeer', '头部', '取酒点', '取酒点', 3, 72, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (74, GETDATE(), 0, 'PickBeer', '头部', '取酒房台', '房号', 3, 77, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (75, GETDATE(), 0, 'PickBeer', '头部', '取酒人', '取酒人', 3, 82, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (76, GETDATE(), 0, 'PickBeer', '头部', '取酒时间', '操作时间', 3, 87, 0, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (77, GETDATE(), 0, 'PickBeer', '头部', '备注', '备注', 3, 92, 264, 'Droid Sans Fallback', 10, 0, 0, 1)
GO
INSERT INTO dbo.ptItem (ID, TS, DF, PrintType, Position, Name, Field, X, Y, Width, FontName, FontSize, FontBold, FontUnderline, IsPrint) VALUES (78, GETDATE(), 0, 'PickBeer', '头部', '分割线', '分割线', 3, 102, 264, 'Droid Sans Fallback', 9, 0, 0, 1)
GO
