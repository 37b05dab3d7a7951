namespace cylerel.dal
{
	/// <summary>
	/// 标记类业务状态
	/// </summary>
	public interface IState
	{
		/// <summary>
		/// Implementations track add, delete and edit state separately; Dirty is read-only and
		/// derived from that state.
		/// </summary>
		void MarkAdded();
		void MarkDeleted();
		void MarkEdited();
		void MarkClean();
		//新添加
		bool Added
		{
			get;set;
		}
		//编辑过
		bool Edited
		{
			get;set;
		}
		//已经删除
		bool Deleted
		{
			get;set;
		}

		// 脏数据
		bool Dirty{get;}
	}
}
