namespace cylerel.galbezo.print
{
    /// <summary>
    /// 打印锁：打印单从创建到打印完、读取打印机列表，都在此锁内，一次一个线程
    /// (Mono 每次取打印机列表或默认打印机都清空并重填一个进程共享的列表)
    /// </summary>
    public static class PrintLock
    {
        public static readonly object SyncRoot = new object();
    }
}
