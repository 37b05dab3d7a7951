namespace cylerel.ui
{
    /// <summary>
    /// 脏标志改变事件
    /// </summary>
    /// <param name="isDirty"></param>
    public delegate void DirtyChangedHandle(bool isDirty);
}
