namespace cylerel.security
{
	/// <summary>
	/// 防止重放攻击库类
	/// </summary>
	public class AntiReplayAttack
	{
		
		/// <summary>
		/// 构造
		/// </summary>
		public AntiReplayAttack()
		{

		}
	}
}
