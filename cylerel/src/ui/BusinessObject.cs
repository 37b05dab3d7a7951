/*
 * Wraps an original value of type T with added, edited and deleted flags and raises events when
 * they are set. Each Make method sets one flag, fires DirtyChangedEvent with true, and then fires
 * its own event. MakeClean clears all three flags and fires only DirtyChangedEvent with false.
 * Flags are never cleared one at a time, so they accumulate until MakeClean.
 */
using System;

namespace cylerel.ui
{
	/// <summary>
	///  业务对象,该对像有三种状态(UnChanged:已保存和更改过的数据,New:新添加的数据,Edited:编辑过的数据)
	/// </summary>
	[Serializable]
    public class BusinessObject<T>
	{
        // 数据已修改事件
        public event DirtyChangedHandle DirtyChangedEvent;
        public event EventHandler AddedEvent;
        public event EventHandler EditedEvent;
        public event EventHandler DeletedEvent;
        //业务对象内部保存数据状态
        protected internal bool _IsAdded = false;
        protected internal bool _IsEdited = false;
        protected internal bool _IsDeleted = false;
        //原始数据
        private T _Original;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="original"></param>
        public BusinessObject(T original)
        {
            this._Original = original;
        }

		/// <summary>
		/// 原始数据,业务对象创建时保存的原始数据
		/// </summary>
		public T Original
		{
			get{ return this._Original; }
            set { this._Original = value; }
        }

		/// <summary>
		/// 是否被修改过(相对于原始数据状态而言)
		/// </summary>
		public virtual bool IsDirty
		{
			get
			{
                // An object that was added and then deleted counts as clean; MakeAdded followed by
                // MakeDeleted leaves both flags true and IsDirty false, while any other set flag
                // makes the object dirty.
                if (_IsAdded && _IsDeleted) return false;
                // The check above reads the fields, but this line reads the virtual properties, so
                // an override of IsAdded, IsEdited or IsDeleted changes this result and not the
                // added-and-deleted check.
                return (IsAdded || IsEdited || (IsDeleted)) ;
			}
		}
		/// <summary>
		/// 是否新添加的数据
		/// </summary>
		public virtual bool IsAdded
		{
			get{ return _IsAdded; }
		}
		/// <summary>
		/// 是否编辑过的已有数据
		/// </summary>
		public virtual bool IsEdited
		{
			get{ return _IsEdited; }
		}
		/// <summary>
		/// 是否删除
		/// </summary>
		public virtual bool IsDeleted
		{
			get{ return _IsDeleted; }
		}

		/// <summary>
		/// 标记为添加
		/// </summary>
		public virtual void MakeAdded()
		{
            _IsAdded = true;
            this.OnIsDirtyChanged(true);
            this.OnAdded(); 
		}

		/// <summary>
		/// 标记为修改
		/// </summary>
		public virtual void MakeEdited()
		{
            _IsEdited = true;
            this.OnIsDirtyChanged(true);
            this.OnEdited(); 
		}


		/// <summary>
		/// 是否删除
		/// </summary>
		protected internal virtual void MakeDeleted()
		{
            // This method is protected internal, so code outside the assembly can mark deletion
            // only from a subclass.
            _IsDeleted = true;
            this.OnIsDirtyChanged(true);
            this.OnDeleted(); 
		}

		/// <summary>
		/// 更改记录标记
		/// </summary>
		public virtual void MakeClean()
		{
			this._IsAdded = false;
			this._IsEdited = false;
            this._IsDeleted = false;
            this.OnIsDirtyChanged(false);
        }

        protected void OnIsDirtyChanged(bool isDirty)
        {
            if (this.DirtyChangedEvent != null)
            {
                DirtyChangedEvent(isDirty);
            }
        }
        protected virtual void OnAdded()
        {
            if (this.AddedEvent != null)
            {
                AddedEvent(this, EventArgs.Empty);
            }
        }
        protected virtual void OnEdited()
        {
            if (EditedEvent != null)
            {
                EditedEvent(this, EventArgs.Empty);
            }
        }
        protected virtual void OnDeleted()
        {
            if (DeletedEvent != null)
            {
                DeletedEvent(this, EventArgs.Empty);
            }
        }
	}
}
