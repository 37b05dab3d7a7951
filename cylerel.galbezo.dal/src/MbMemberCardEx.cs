/*
 * Extends the generic member-card record with links Card and Member, each resolved from the stored
 * CardID or MemberID on first read and kept in a private field; their setters discard the value.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// v_mbMemberCard表对应类
	/// </summary>
	[Serializable()]
    public class MbMemberCardEx : MbMemberCard<MbMemberCardEx>
    {
        #region 关联对象

		/// <summary>
		/// Card
		/// </summary>
        private MbCardEx _Card;
        public MbCardEx Card
        {
            get
			{
				if ( this._Card == null )
				{
					// The cache keyed by _CardID is tried first; only on a miss is a new MbCardEx
					// given that ID and loaded. Member follows the same steps.
					this._Card = (new MbCardEx()).GetCache(this._CardID) as MbCardEx;

					if ( this._Card == null )
					{
						this._Card = new MbCardEx();
						this._Card.ID = this._CardID;
						this._Card.Load();
					}
				}
				
				return this._Card;
			}
			set
			{
			}
		} 
		/// <summary>
		/// Member
		/// </summary>
        private MbMemberEx _Member;
        public MbMemberEx Member
        {
            get 
			{
				if ( this._Member == null )
				{
					this._Member = (new MbMemberEx()).GetCache(this._MemberID) as MbMemberEx;

					if ( this._Member == null )
					{
						this._Member = new MbMemberEx();
						this._Member.ID = this._MemberID;
						this._Member.Load();
					}
				}
				
				return this._Member;
			}
			set
			{
			}
		} 
		#endregion
    }
}
