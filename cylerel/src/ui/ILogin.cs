namespace cylerel.ui
{
    /// <summary>
    /// 登录接口
    /// </summary>
    public interface ILogin
    {
        /// <summary>
        /// Identifier of the logged-in user, read-only to callers.
        /// </summary>
        int ID { get;}
        /// <summary>
        /// 登录ID
        /// </summary>
        string LoginID { get; set; }
        /// <summary>
        /// 登录口令
        /// </summary>
        string Password { get; set; }
        /// <summary>
        /// 执行登录
        /// </summary>
        void Login();
        /// <summary>
        /// The underlying user object this login wraps.
        /// </summary>
        object Original { get; }
        /// <summary>
        /// 是否具有管理员权限
        /// </summary>
        bool IsAdmin { get; }
        /// <summary>
        /// 是否已登录
        /// </summary>
        bool IsLogin { get; }
        /// <summary>
        /// Changes the password of the current login to the given value.
        /// </summary>
        void ChangePassword(string newPassword);
    }
}
