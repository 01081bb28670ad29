namespace PribeVex
{
	/// <summary>
	/// 用于宏查询条件改变的事件触发
	/// </summary>
	public delegate void EventQueryChange(object sender, System.EventArgs e);

	/// <summary>
	/// 用于数据表发生改变的触发
	/// </summary>
	public delegate void EventTableChange(object sender, System.EventArgs e);
}
