namespace solvoLix.Network.WebIO
{
	// 보낸 요청: 다시 보낼 때 그대로 쓴다
	public class ZZWebRequest
	{
		public string _json;
		public string _restApi;
		public RequestComplete _complete;
		public float _timeout;
		public bool _showTimeOut;
	}
}
