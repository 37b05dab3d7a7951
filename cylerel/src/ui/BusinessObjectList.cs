/*
 * Keeps a list of BusinessObject<T> wrappers together with a separate list of removed items, so
 * callers can tell whether anything was added, changed or deleted since the last save. The list
 * subscribes to each added item's dirty-changed event and raises its own DirtyChangedEvent,
 * working out its state from the deleted list and each item's IsDirty. MakeClean resets the flags
 * after a save, and two static helpers convert between raw T arrays and wrapper arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cylerel.excep;

namespace cylerel.ui
{
    [Serializable]
    public class BusinessObjectList<T> : CollectionBase
    {

        /// <summary>
        /// 将源数据转化为业务对象
        /// </summary>
        public static BusinessObject<T>[] Convert(T[] items)
        {
            // A null input returns null rather than an empty array.
            if (null == items) return null;

            BusinessObject<T>[] result = new BusinessObject<T>[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = new BusinessObject<T>(items[i]);
            }
            return result;
        }

        /// <summary>
        /// 将业务对象转化为原始数据对象
        /// </summary>
        public static T[] Covert(BusinessObject<T>[] businessObjects)
        {
            T[] result = new T[businessObjects.Length];
            for (int i = 0; i < businessObjects.Length; i++)
            {
                // Each wrapper's Original is returned in the same order as the input.
                result[i] = businessObjects[i].Original;
            }
            return result;
        }


        /// <summary>
        /// Holds removed or replaced items so they keep the list dirty and still appear in
        /// DirtyBusinessObjects until MakeClean or Clear empties it.
        /// </summary>
        protected ArrayList _DeletedList = new ArrayList();

        public BusinessObjectList()
		{ }

        public BusinessObjectList(BusinessObject<T>[] items)
        {
            AddRange(items);
            OnDirtyChanged();
        }

        /// <summary>
        /// 判断列表中是否有数据改变
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // Any pending deletion makes the list dirty even when every remaining item is
                // clean.
                if (_DeletedList.Count > 0) return true;

                foreach (BusinessObject<T> item in this.List)
                    if (item.IsDirty) return true;

                return false;
            }
        }

        /// <summary>
        /// 该方法一般用于保存成功后，清除对象的数据改变状态
        /// </summary>
        public void MakeClean() {

            _DeletedList.Clear();
            foreach (BusinessObject<T> item in this.List) {

                // The added, edited and deleted flags of each remaining item are reset, and then
                // one not-dirty notification is raised for the whole list.
                item._IsAdded = false;
                item._IsEdited = false;
                item._IsDeleted = false;
            }
            
            OnDirtyChanged(false);
        }

        /// <summary>
        /// 对象脏状态改变事件
        /// </summary>
        public event DirtyChangedHandle DirtyChangedEvent;

        protected void OnDirtyChanged()
        {
            OnDirtyChanged(IsDirty);
        }

        protected void OnDirtyChanged(bool isDirty)
        {
            if (null == DirtyChangedEvent) return;
            DirtyChangedEvent(isDirty);
        }

        protected void OnBusinessObjectDirtyChanged(bool isDirty)
        {
            // An item turning dirty makes the list dirty at once. An item turning clean needs a
            // full recheck, because other items or the deleted list may still be dirty.
            if (isDirty) OnDirtyChanged(true);
            else OnDirtyChanged();
        }

        public virtual void AddRange(BusinessObject<T>[] items)
        {
            foreach (BusinessObject<T> item in items)
            {
                AddItem(item);
            }
            OnDirtyChanged();
        }

        public virtual IList<BusinessObject<T>> DirtyBusinessObjects
        {
            get
            {
                // Deleted items come first and then current items, each included only if its own
                // IsDirty is true.
                IList<BusinessObject<T>> DirtyBusinessObjects = new List<BusinessObject<T>>();

                BusinessObject<T> item;
                foreach (object obj in _DeletedList)
                {
                    item = (BusinessObject<T>)obj;
                    if (item.IsDirty)
                    {
                        DirtyBusinessObjects.Add(item);
                    }
                }
                foreach (object obj in List)
                {
                    item = (BusinessObject<T>)obj;
                    if (item.IsDirty)
                    {
                        DirtyBusinessObjects.Add(item);
                    }
                }
                return DirtyBusinessObjects;
            }
        }

        public virtual void Add(BusinessObject<T> item)
        {
            AddItem(item);
            OnDirtyChanged();
        }

        private void AddItem(BusinessObject<T> item)
        {
            // Null items are skipped. Adding the same item twice stores it twice and subscribes
            // the handler twice.
            if (null != item)
            {
                List.Add(item);
                item.DirtyChangedEvent += new DirtyChangedHandle(OnBusinessObjectDirtyChanged);
            }
        }

        public virtual bool Contains(BusinessObject<T> item)
        {
            return List.Contains(item);
        }

        public virtual int IndexOf(BusinessObject<T> item)
        {
            return List.IndexOf(item);
        }

        public virtual BusinessObject<T> this[int index]
        {
            get
            {
                return (BusinessObject<T>)List[index];
            }
            // The setter subscribes the new item and records the replaced one as deleted.
            set
            {
                BusinessObject<T> old = (BusinessObject<T>)List[index];
                List[index] = value;
                // Assigning the item already at that index stops here, so it is neither marked
                // deleted nor subscribed again.
                if (ReferenceEquals(old, value)) return;
                if (null != old)
                {
                    _DeletedList.Add(old);
                    old.MakeDeleted();
                }
                if (null != value)
                    value.DirtyChangedEvent += new DirtyChangedHandle(OnBusinessObjectDirtyChanged);
                OnDirtyChanged();
            }
        }

        public virtual void Remove(BusinessObject<T> item)
        {
            List.Remove(item);
            // The item moves to the deleted list and is marked deleted, so IsDirty stays true
            // until MakeClean.
            _DeletedList.Add(item);
            item.MakeDeleted();
            OnDirtyChanged(IsDirty);
        }

        public virtual void RemoveAt(int index)
        {
            BusinessObject<T> item = this[index];
            Remove(item);
        }

        public virtual void Clear()
        {
            // Both the current and the deleted lists are emptied, so removed items are no longer
            // reported as dirty.
            List.Clear();
            _DeletedList.Clear();
        }

        public virtual new Enumerator GetEnumerator()
        {
            // This hides CollectionBase.GetEnumerator so that foreach over this type yields typed
            // BusinessObject<T> items.
            return new Enumerator(this);
        }

        public class Enumerator : System.Collections.IEnumerator
        {
            System.Collections.IEnumerator wrapped;

            public Enumerator(BusinessObjectList<T> collection)
            {
                // The cast to CollectionBase reaches the base enumerator, because calling
                // GetEnumerator on the list itself would resolve to this class's hiding method.
                wrapped = ((CollectionBase)collection).GetEnumerator();
            }

            public virtual BusinessObject<T> Current
            {
                get { return (BusinessObject<T>)wrapped.Current; }
            }

            object IEnumerator.Current
            {
                get { return (BusinessObject<T>)wrapped.Current; }
            }

            public virtual bool MoveNext()
            {
                return wrapped.MoveNext();
            }

            public virtual void Reset()
            {
                wrapped.Reset();
            }
        }
    }
}
