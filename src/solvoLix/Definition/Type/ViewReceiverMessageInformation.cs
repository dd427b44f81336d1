namespace solvoLix.Definition.Type
{
	// 뷰 메시지 이름과 그 메시지를 받을 리시버 메서드 이름의 쌍
	public class ViewReceiverMessageInformation
	{
		public string message;
		public string method;

		public ViewReceiverMessageInformation(string _message, string _method)
		{
			message = _message;
			method = _method;
		}
	}
}
