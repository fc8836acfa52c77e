namespace masquerade.support
{
	/// <summary>
	/// A content newly opened by a stage clear, shown as a tooltip after the result: its title, its
	/// text and the Open_* formula that opened it (Formula.Max for none, such as a search region).
	/// </summary>
	public class OpenContentDetailInfo
	{
		public string Title;
		public string Content;
		public Formula Formula;
	}
}
