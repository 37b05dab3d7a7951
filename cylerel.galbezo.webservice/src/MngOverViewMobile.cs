
/*
 * Flattens a management overview into a mobile-facing object of room and hall counts and money
 * totals. It also carries an array of PayBill name/amount pairs. The copy constructor mostly
 * copies values one for one from MngOverview and derives two totals from them. CurrentBill is set
 * by neither constructor, so it stays null until a caller assigns it.
 */
namespace cylerel.galbezo.webservice
{
    public class MngOverViewMobile
    {
        public MngOverViewMobile()
        { }
        /// <summary>
        /// Copies each value from the view. PosFinallyAmount is computed from properties already
        /// set earlier in this constructor, so it must stay after them.
        /// </summary>
        public MngOverViewMobile(MngOverview view) : this()
        {
            this.RoomTotal = view.RoomTotal;
            this.RoomOpenTotal = view.RoomOpenTotal;
            this.RoomOpen = view.RoomOpen;
            this.RoomPosed = view.RoomPosed;
            this.RoomOpenTotal = view.RoomOpenTotal;
            this.HallTotal = view.HallTotal;
            this.HallOpenTotal = view.HallOpenTotal;
            this.HallOpen = view.HallOpen;
            this.HallPosed = view.HallPosed;
            this.PosedAmount = view.PosedAmount;
            this.PosedRoomAmount = view.PosedRoomAmount;
            this.PosedHallAmount = view.PosedHallAmount;
            this.PosingAmount = view.PosingAmount;
            // Settled plus pending takes: PosedAmount 1200 and PosingAmount 300 give 1500.
            this.PosFinallyAmount = this.PosedAmount + this.PosingAmount;
            this.ConsumeAmount = view.ConsumeAmount;
            this.SumServiceAmount = view.SumServiceAmount;
            this.SumDiscountAmount = view.SumDiscountAmount;
            // Copied as the view gives it, not recomputed from the employee and company parts
            // below.
            PresentAmount = view.PresentAmount;
            // The employee share is the normal and super presents added together: 50 normal and 20
            // super give 70.
            PresentAmountEmp = view.NormalPresentAmount + view.SuperPresentAmount;
            // The company share is kept apart from the employee share.
            PresentAmountCompany = view.CompanyPresentAmount;
        }
        #region 属性
        public int RoomTotal
        {
            set;
            get;
        }
        public int RoomOpenTotal
        {
            set;
            get;
        }
        public int RoomOpen
        {
            set;
            get;
        }
        public int RoomPosed
        {
            set;
            get;
        }

        public int HallTotal
        {
            set;
            get;
        }
        public int HallOpenTotal
        {
            set;
            get;
        }
        public int HallOpen
        {
            set;
            get;
        }
        public int HallPosed
        {
            set;
            get;
        }

        public decimal PosedAmount
        {
            set;
            get;
        }
        public decimal PosedRoomAmount
        {
            set;
            get;
        }
        public decimal PosedHallAmount
        {
            set;
            get;
        }
        public decimal PosingAmount
        {
            set;
            get;
        }
        public decimal PosFinallyAmount
        {
            set;
            get;
        }

        public decimal ConsumeAmount
        {
            set;
            get;
        }
        public decimal SumServiceAmount
        {
            set;
            get;
        }
        public decimal SumDiscountAmount
        {
            set;
            get;
        }
        public decimal PresentAmount
        {
            set;
            get;
        }
        public decimal PresentAmountEmp
        {
            set;
            get;
        }
        public decimal PresentAmountCompany
        {
            set;
            get;
        }

        /// <summary>
        /// Starts as null after either constructor and holds whatever array the caller assigns.
        /// </summary>
        public PayBill[] CurrentBill
        {
            set;
            get;
        }

        #endregion
    }
    /// <summary>
    /// Has no parameterless constructor, so every instance is built with a payment name and an
    /// amount.
    /// </summary>
    public class PayBill
    {
        public PayBill(string payName, decimal amount)
        {
            this.PayName = payName;
            this.Amount = amount;
        }
        public string PayName
        {
            set;
            get;
        }
        public decimal Amount
        {
            set;
            get;
        }
    }
}
