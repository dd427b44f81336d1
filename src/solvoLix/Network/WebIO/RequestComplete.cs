namespace solvoLix.Network.WebIO
{
	// 서버 응답(또는 실패)을 받는 콜백
	public delegate void RequestComplete(ZZWebRequest _req, ZZWebResponse _res);
}
