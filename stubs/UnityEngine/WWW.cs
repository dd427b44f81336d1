// Stand-in for UnityEngine.WWW: a real HTTP POST through HttpClient; a coroutine that yields it resumes in the frame after the answer.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task<string> answer;

		public WWW(string _url, byte[] _postData)
		{
			answer = Post(_url, _postData);
		}

		async Task<string> Post(string _url, byte[] _postData)
		{
			using (HttpResponseMessage response = await client.PostAsync(_url, new ByteArrayContent(_postData), cancel.Token))
				return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
		}

		// read by the frame loop only: nothing calls back on another thread
		public bool isDone { get { return answer.IsCompleted; } }
		public string text { get { return answer.IsCompletedSuccessfully ? answer.Result : ""; } }
		public string error { get { return answer.IsCompleted && !answer.IsCompletedSuccessfully ? (answer.Exception?.InnerException.Message ?? "canceled") : null; } }
		internal override bool KeepWaiting { get { return !isDone; } }

		public void Dispose() { cancel.Cancel(); }
	}
}
