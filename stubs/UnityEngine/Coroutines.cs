// Stand-in for Unity's yield instructions (Coroutine, WaitForSeconds, AsyncOperation) and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitTime;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A level load or an unload of assets; done once the player has carried it out.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		internal AsyncOperation() { }

		public bool isDone { get { return m_Done; } }
	}

	/// <summary>Fetches file:// and local http URLs for real on a background task; any other host fails as unreachable.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();

		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			Task.Run(() => Fetch());
		}

		void Fetch()
		{
			try
			{
				Uri uri = new Uri(m_Url);
				if (uri.IsFile)
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.Host == "127.0.0.1" || uri.Host == "localhost"))
				{
					using (HttpResponseMessage res = s_Http.GetAsync(uri).Result)
					{
						if (res.IsSuccessStatusCode) m_Bytes = res.Content.ReadAsByteArrayAsync().Result;
						else m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				else
					m_Error = "Couldn't resolve host '" + uri.Host + "'";
			}
			catch (Exception e)
			{
				m_Error = (e is AggregateException && e.InnerException != null ? e.InnerException : e).Message;
			}
			m_Done = true;
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		/// <summary>
		/// Stored only and never read in this stub, so setting it changes nothing; Unity uses it as
		/// the priority of the thread that decompresses asset bundles.
		/// </summary>
		public ThreadPriority threadPriority { get; set; }

		/// <summary>
		/// Does nothing here, so a running fetch carries on to the end; Unity's Dispose stops the
		/// download and frees the object's data.
		/// </summary>
		public void Dispose() { }
	}
}
