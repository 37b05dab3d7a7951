/*
 * Lists the comparison kinds, including the Like variants, Between, In and Is.
 */
namespace cylerel.dal
{
	/// <summary>
	/// 比较操作符类型
	/// </summary>
	public enum CompareOperator
	{
		Equal,
		Less,
		LessEqual,
		Great,
		GreatEqual,
		NotLike,
		Like,
		LeftLike, 
		RightLike,
		Between,
		In,
        Is
	}
}
