namespace solvoLix.Network.WebIO
{
	// 서버 응답: success 는 응답을 받았는지, _txt 는 받은 JSON
	public class ZZWebResponse
	{
		public bool success;
		public string _txt;
	}
}
