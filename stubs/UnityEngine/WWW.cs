// Stands in for Unity's engine: WWW, a real HTTP GET that a coroutine can wait on.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			task = client.GetByteArrayAsync(url);
		}

		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => !isDone ? null : task.IsFaulted ? task.Exception.InnerException?.Message ?? "error" : task.IsCanceled ? "timeout" : null;
		public string text => isDone && error == null ? System.Text.Encoding.UTF8.GetString(task.Result) : "";
		public void Dispose() { }
	}
}
